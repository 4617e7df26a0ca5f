using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using IBatisNetDemo.Domain;
using IBatisNetDemo.Service;
using Xunit;

namespace IBatisNetDemo.Tests
{
    /// <summary>
    /// The site as start.sh serves it, opened over HTTP as a browser opens it.
    /// </summary>
    public class SiteTests
    {
        private const string Site = "http://127.0.0.1:8080/";

        private static string Get(string page)
        {
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                return client.DownloadString(Site + page);
            }
        }

        private static string HiddenField(string html, string name)
        {
            // Finds the input whose id equals name and returns its value attribute, HTML-decoded.
            // A field that is absent yields the empty value of the failed match's group.
            return WebUtility.HtmlDecode(Regex.Match(html, "id=\"" + name + "\" value=\"([^\"]*)\"").Groups[1].Value);
        }

        [Fact]
        public void DefaultAddsTheFixedRowAndSearchesByName()
        {
            PersonService service = new PersonService();
            int before = service.GetAllPerson().Count(p => p.FirstName == "joy" && p.LastName == "coder");
            // Loading the page runs the fixed insert once, so the joy coder count must rise by
            // exactly one.
            string page = Get("Default.aspx?pageIndex=1&firstName=joy");
            Assert.Contains("Direct excute a insert sql:<br/>Direct excute a select sql:<br/><br/>(The End)", page);
            Assert.Equal(before + 1, service.GetAllPerson().Count(p => p.FirstName == "joy" && p.LastName == "coder"));
            Assert.Contains("<td>joy</td><td>coder</td>", page);

            Person person = new Person();
            person.FirstName = "Ann";
            person.LastName = PersonServiceTests.NewName();
            int id = service.Create(person);
            NameValueCollection form = new NameValueCollection();
            form["__VIEWSTATE"] = HiddenField(page, "__VIEWSTATE");
            form["__EVENTVALIDATION"] = HiddenField(page, "__EVENTVALIDATION");
            // An empty first name with the fresh last name must find only the row created just
            // above.
            form["txtFirstName"] = "";
            form["txtLastName"] = person.LastName;
            form["btnSearch"] = "Search";
            using (WebClient client = new WebClient())
            {
                string found = Encoding.UTF8.GetString(client.UploadValues(Site + "Default.aspx", form));
                // Exactly one cell holding only digits, the id column, means the search returned a
                // single row.
                Assert.Single(Regex.Matches(found, "<td>\\d+</td>"));
                Assert.Contains("<td>" + id + "</td><td>Ann</td><td>" + person.LastName + "</td>", found);
            }
        }

        [Fact]
        public void PersonTestRunsTheStoredProcedures()
        {
            string page = Get("PersonTest.aspx");
            // That the page renders its form is taken to mean the procedures ran without an error
            // page.
            Assert.Contains("id=\"form1\"", page);
        }

        [Fact]
        public void ExportExcelTestSendsASpreadsheet()
        {
            using (WebClient client = new WebClient())
            {
                string sheet = Encoding.UTF8.GetString(client.DownloadData(Site + "ExportExcelTest.aspx"));
                Assert.StartsWith("application/vnd.ms-excel", client.ResponseHeaders["Content-Type"]);
                Assert.Contains(".xls", client.ResponseHeaders["Content-Disposition"]);
                // These are the header texts and the names the export must contain. Each is
                // wrapped in angle brackets, so it must be the whole text of an element.
                foreach (string text in new[] { ">ID<", ">姓<", ">名<", ">生日<", ">Doe<", ">John<", ">Roe<", ">Richard<" })
                {
                    Assert.Contains(text, sheet);
                }
            }
        }
    }
}
