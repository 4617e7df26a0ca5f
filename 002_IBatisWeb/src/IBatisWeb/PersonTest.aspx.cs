/*
 * On first load, runs a fixed sequence of TestPersonService calls: a name lookup, then an insert,
 * an update, a second update and a delete through stored procedures. The later steps use the id
 * returned by the insert, so this order must hold.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using IBatisNetDemo.Domain;
using IBatisNetDemo.Service;

namespace IBatisWeb
{
    public partial class PersonTest : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {

                TestPersonService service = new TestPersonService();

                #region 查询余测试

                TestPerson p = new TestPerson();
                p.FirstName = "Bill";
                p.LastName = "Roe";
                var listTestPerson = service.GetPersonsByName(p);
                #endregion

                #region 调用存储过程插入

                p = new TestPerson();
                p.BirthDate = DateTime.Now.AddYears(-56);
                p.FirstName = "Bill";
                p.LastName = "Gates";
                p.WeightInKilograms = 70.0D;
                p.HeightInMeters = 1.77D;
                int id = service.CreateByProc(p);
                #endregion

                #region 调用存储过程更新

                // The inserted object is reused, so its earlier field values go along with the new
                // Id.
                p.Id = id;
                p.WeightInKilograms = 70.0D;
                p.HeightInMeters = 1.77D;
                p.FirstName = "Richard";
                p.LastName = "Ritcher";

                // Overrides the 1.77 set above, so the update sends 1.80.
                p.HeightInMeters = 1.80D;

                int ret = service.UpdateByProc(p);
                #endregion

                #region 调用存储过程更新并返回WeightInPounds重产成的字段
                // This new object carries only Id and names, so weight, height and birth date keep
                // their defaults.
                p = new TestPerson();
                p.Id = id;
                p.FirstName = "John";
                p.LastName = "Doe";
                int ret2 = service.UpdateAndGetOutput(p);
                #endregion

                #region 调用存储过程删除

                // p still holds the inserted id, so this targets the row created above.
                service.DeleteByProc(p);
                #endregion
            }
        }
    }
}
