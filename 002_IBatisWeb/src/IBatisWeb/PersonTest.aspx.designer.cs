namespace IBatisWeb
{
    public partial class PersonTest
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
