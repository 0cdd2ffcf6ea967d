namespace database1.pages
{
    public partial class ReadFilter
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.Button btnDisplay;
        protected global::System.Web.UI.WebControls.RadioButtonList rblDB;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.RadioButton radCustom;
        protected global::System.Web.UI.WebControls.TextBox txtSql;
        protected global::System.Web.UI.WebControls.Label lblError;
        protected global::System.Web.UI.WebControls.RadioButtonList rblSql;
        protected global::System.Web.UI.WebControls.GridView gvPlayers;
        protected global::System.Web.UI.WebControls.TextBox txtMessage;
    }
}
