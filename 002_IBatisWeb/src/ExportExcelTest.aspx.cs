/*
 * Builds two sample Person rows on first load, along with matching header and property-name lists,
 * and hands them with the Response to ExcelUtil.ExportExcel.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DotNet.Common.Util;
using IBatisNetDemo.Domain;

public partial class ExportExcelTest : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            //表头
            List<string> headText = new List<string>();
            headText.Add("ID");
            headText.Add("姓");
            headText.Add("名");
            headText.Add("生日");

            //表列名
            List<string> columnsName = new List<string>();
            // Property names of Person, in the same order as the header texts above.
            columnsName.Add("Id");
            columnsName.Add("FirstName");
            columnsName.Add("LastName");
            columnsName.Add("BirthDate");

            //导出的数据，请将数据转换成List<Person>

            List<Person> members = new List<Person>();
            Person member = new Person();
            member.Id = 1;
            member.FirstName = "Doe";
            member.LastName = "John";
            member.BirthDate = DateTime.Now.AddYears(-26);
            members.Add(member);
            // A fresh Person is needed here, because reusing the first object would change the row
            // already added. BirthDate is left unset on this one.
            member = new Person();
            member.Id = 2;
            member.FirstName = "Roe";
            member.LastName = "Richard";
            members.Add(member);

            ExcelUtil.ExportExcel(Response, headText, columnsName, members);
        }
    }
}
