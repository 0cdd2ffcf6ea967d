/*
 * Shows the players of one team chosen from a drop-down, in whichever database rblDB selects.
 * Page_Load clears the txtMsg log, fills ddTeams from the Teams table only on the first request,
 * and then on every request rebinds gvPlayers for the current ddTeams value, which is why
 * ddTeams_SelectedIndexChanged needs no body. Switching database rebinds both controls after
 * Page_Load has already bound the grid once.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;

namespace database1.pages
{
    public partial class Filtering : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            txtMsg.Text = "";

            if (!Page.IsPostBack)
            {
                DisplayTeams(ddTeams);
                // Selecting index 0 makes the alphabetically first team the filter before
                // DisplayPlayers runs below.
                ddTeams.SelectedIndex = 0;
            }

            // Runs on postbacks too, so a new team choice takes effect here, before any change
            // handler fires.
            DisplayPlayers(gvPlayers);
        }
        private void GenerateSelectPlayersSQL(IDbCommand cmd)
        {
            cmd.CommandText =
                "SELECT " +
                    "Players.PlayerID, " +
                    "Players.TeamID, " +
                    "Players.LName, " +
                    "Players.FName, " +
                    "Players.PNumber, " +
                    "Players.BDate, " +
                    "Teams.Name, " +
                    "Teams.CoachLName, " +
                    "Teams.CoachFName " +
                "FROM " +
                    "Players " +
                    "INNER JOIN Teams ON Players.TeamID = Teams.TeamID " +
                "WHERE " +
                    "Teams.TeamID = @TeamID " +
                "ORDER BY " +
                    "Players.LName Asc, " +
                    "Players.FName Asc, " +
                    "Teams.Name Asc";

            cmd.Parameters.Clear();
            IDbDataParameter p = cmd.CreateParameter();
            p.ParameterName = "@TeamID";
            // SelectedValue is a TeamID because DisplayTeams binds DataValueField to TeamID; the
            // INNER JOIN then keeps only players whose TeamID exists in Teams, filtered to that
            // one team.
            p.Value = ddTeams.SelectedValue;
            cmd.Parameters.Add(p);
        }
        private void GenerateSelectTeamsSQL(IDbCommand cmd)
        {
            cmd.CommandText =
                "SELECT " +
                    "Teams.TeamID, " +
                    "Teams.Name " +
                "FROM " +
                    "Teams " +
                "ORDER BY " +
                    "Teams.Name ASC";
        }

        private void DisplayPlayers(GridView gv)
        {
            IDataReader dr;

            IDbCommand cmd = ConnectionFactory.GetCommand(rblDB.SelectedValue);
            this.GenerateSelectPlayersSQL(cmd);
            try
            {
                cmd.Connection.Open();
                dr = cmd.ExecuteReader();
                gv.DataSource = dr;
                gv.DataBind();
                this.txtMsg.Text += "Attempting to display filtered Players table from: " + this.rblDB.SelectedValue + " database\r\n";
                cmd.Connection.Close();
                dr.Close();
            }
            catch(Exception ex)
            {
                this.txtMsg.Text = "Error displaying players\r\n";
                this.txtMsg.Text += ex.ToString();
            }
        }

        private void DisplayTeams(DropDownList dd)
        {
            IDataReader dr;

            IDbCommand cmd = ConnectionFactory.GetCommand(rblDB.SelectedValue);
            this.GenerateSelectTeamsSQL(cmd);
            try
            {
                cmd.Connection.Open();
                dr = cmd.ExecuteReader();
                dd.DataSource = dr;
                // Text and value fields are set before DataBind so each item shows the team name
                // while carrying its TeamID.
                dd.DataTextField = "Name";
                dd.DataValueField = "TeamID";
                dd.DataBind();
                cmd.Connection.Close();
                dr.Close();
            }
            catch(Exception ex)
            {
                this.txtMsg.Text = "Error displaying teams\r\n";
                this.txtMsg.Text += ex.ToString();
            }
       }

        protected void rblDB_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clears the message Page_Load just appended, since both controls are rebound against
            // the newly chosen database.
            this.txtMsg.Text = "";
            DisplayTeams(ddTeams);
            DisplayPlayers(gvPlayers);
        }

        protected void ddTeams_SelectedIndexChanged(object sender, EventArgs e)
        {
            
        }
    }
}
