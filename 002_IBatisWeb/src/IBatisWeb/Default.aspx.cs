/*
 * On first load, runs a demo insert through PersonService. Then, when a pageIndex value arrives in
 * the request or the search button is clicked, it fills the searchCondition query with first and
 * last names and binds the matching page of Person rows to the grid. BindingData asks for the
 * total count before the page SQL is built.
 */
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
        /// <summary>
        /// Page objects are created per request, so this condition starts again at its constructor
        /// values each time.
        /// </summary>
        protected PersonQuery searchCondition = new PersonQuery(1, 10, "PER_ID", "DESC");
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
                    // int.Parse throws if pageIndex is not a number, and names missing from the
                    // request stay null.
                    searchCondition.NowPage = int.Parse(Request["pageIndex"]);
                    Person person = new Person();
                    person.FirstName = Request["firstName"];
                    person.LastName = Request["lastName"];
                    searchCondition.Query = person;
                    BindingData(searchCondition);
                }
                #endregion
            }
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            Person person = new Person();
            person.FirstName = txtFirstName.Text.Trim();
            person.LastName = txtLastName.Text.Trim();
            searchCondition.Query = person;
            BindingData(searchCondition);
        }

        /// <summary>
        /// Reads the searchCondition field rather than the query parameter, and both callers pass
        /// that same field.
        /// </summary>
        private void BindingData(PersonQuery query)
        {
            try
            {
                PersonService service = new PersonService();
              
               
                string countSql = searchCondition.GetTotalCountSqlString();
                // TotalCount is stored on the condition before GetSqlString is called.
                searchCondition.TotalCount = service.ExecuteSelectCountSql(countSql);
                string selectSql = searchCondition.GetSqlString();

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
