namespace database1.pages
{
    public partial class Joins
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.RadioButtonList rblDB;
        protected global::System.Web.UI.WebControls.GridView gvPlayers_Join;
        protected global::System.Web.UI.WebControls.TextBox txtMsg;
    }
}
