using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using IBatisNetDemo.Domain;
using IBatisNetDemo.QueryCondition;
using IBatisNetDemo.Service;

namespace IBatisWeb
{
    public partial class Default : System.Web.UI.Page
    {
        protected PersonQuery searchCondtion = new PersonQuery(1, 10, "PER_ID", "DESC");
        protected void Page_Load(object sender, EventArgs e)
        {
          
            if (!IsPostBack)
            {
                

                #region Sql cache test
                PersonService service = new PersonService();
                Response.Write("Direct excute a insert sql:<br/>");
                service.ExecuteInsertSql();

                Response.Write("Direct excute a select sql:<br/>");
                Response.Write("<br/>(The End)");
                #endregion

                #region 查询列表

                if (!string.IsNullOrEmpty(Request["pageIndex"]))
                {
                    searchCondtion.NowPage = int.Parse(Request["pageIndex"]);
                    Person person = new Person();
                    person.FirstName = Request["firstName"];
                    person.LastName = Request["lastName"];
                    searchCondtion.Query = person;
                    BindingData(searchCondtion);
                }
                #endregion
            }
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            Person person = new Person();
            person.FirstName = txtFirstName.Text.Trim();
            person.LastName = txtLastName.Text.Trim();
            searchCondtion.Query = person;
            BindingData(searchCondtion);
        }

        private void BindingData(PersonQuery query)
        {
            try
            {
                PersonService service = new PersonService();
              
               
                string countSql = searchCondtion.GetTotalCountSqlString();
                searchCondtion.TotalCount = service.ExecuteSelectCountSql(countSql);
                string selectSql = searchCondtion.GetSqlString();

                IList<Person> modelList = service.ExecuteSelectSql(selectSql);

              
                gvModel.DataSource = modelList;
                gvModel.DataBind();

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
