namespace database1.pages
{
    public partial class ActionQueries
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.RadioButtonList rblDB;
        protected global::System.Web.UI.WebControls.Panel Panel5;
        protected global::System.Web.UI.WebControls.Button btnClearFields;
        protected global::System.Web.UI.WebControls.Panel Panel2;
        protected global::System.Web.UI.WebControls.TextBox txtTeamName;
        protected global::System.Web.UI.WebControls.TextBox txtCoachFName;
        protected global::System.Web.UI.WebControls.TextBox txtCoachLName;
        protected global::System.Web.UI.WebControls.Button btnInsertTeam;
        protected global::System.Web.UI.WebControls.Label lblTeamInsert;
        protected global::System.Web.UI.WebControls.TextBox txtTeamID_insert;
        protected global::System.Web.UI.WebControls.TextBox txtLName_insert;
        protected global::System.Web.UI.WebControls.TextBox txtFName_insert;
        protected global::System.Web.UI.WebControls.TextBox txtJerNum_insert;
        protected global::System.Web.UI.WebControls.TextBox txtBDate_insert;
        protected global::System.Web.UI.WebControls.Button btnInsertPlayer;
        protected global::System.Web.UI.WebControls.Label lblPlayerInsert;
        protected global::System.Web.UI.WebControls.Panel Panel3;
        protected global::System.Web.UI.WebControls.TextBox txtPlayerID_update;
        protected global::System.Web.UI.WebControls.TextBox txtTeamID_update;
        protected global::System.Web.UI.WebControls.TextBox txtLName_update;
        protected global::System.Web.UI.WebControls.TextBox txtFName_update;
        protected global::System.Web.UI.WebControls.TextBox txtJerNum_update;
        protected global::System.Web.UI.WebControls.TextBox txtBDate_update;
        protected global::System.Web.UI.WebControls.Button btnUpdate;
        protected global::System.Web.UI.WebControls.Label lblPlayerUpdate;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.TextBox txtPlayerIDDelete;
        protected global::System.Web.UI.WebControls.Button btnDeletePlayer;
        protected global::System.Web.UI.WebControls.Label lblPlayerDelete;
        protected global::System.Web.UI.WebControls.TextBox txtTeamIDDelete;
        protected global::System.Web.UI.WebControls.Button btnDeleteTeam;
        protected global::System.Web.UI.WebControls.Label lblTeamDelete;
        protected global::System.Web.UI.WebControls.Button btnShowHide;
        protected global::System.Web.UI.WebControls.Panel Panel4;
        protected global::System.Web.UI.WebControls.GridView gvPlayers;
        protected global::System.Web.UI.WebControls.GridView gvTeams;
        protected global::System.Web.UI.WebControls.TextBox txtMsg;
    }
}
