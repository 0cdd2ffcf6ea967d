using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;

namespace database1.pages
{
    public partial class Joins : System.Web.UI.Page
    {
        /// <summary>
        /// Only the first load binds here. After that, the grid is rebound when rblDB changes.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                DisplayPlayers(gvPlayers_Join);
            }
        }

        protected void rblDB_SelectedIndexChanged(object sender, EventArgs e)
        {
            //Update the table GridView
            DisplayPlayers(this.gvPlayers_Join);
        }

        /// <summary>
        /// There is no try block, so a failed open or query propagates out of the page event.
        /// </summary>
        private void DisplayPlayers(GridView gv1)
        {
            IDataReader dr;

            IDbCommand cmd = ConnectionFactory.GetCommand(rblDB.SelectedValue);
            this.GenerateSelectPlayersSQL_Join(cmd);

            cmd.Connection.Open();
            dr = cmd.ExecuteReader();
            gv1.DataSource = dr;
            gv1.DataBind();
            // DataBind has already consumed every row, so closing the connection ahead of the
            // reader loses no data.
            cmd.Connection.Close();
            dr.Close();
            this.txtMsg.Text += "Attempting to display Players table Inner Joined with Teams table from: " + this.rblDB.SelectedValue + " database\r\n";
            this.txtMsg.Text += "Sql statement:\r\n";
            // CommandText stays readable after the connection closes, so the executed SQL is
            // echoed to txtMsg.
            this.txtMsg.Text += cmd.CommandText + "\r\n";
        }

        /// <summary>
        /// Sorting by team name first keeps each team's players together in the grid.
        /// </summary>
        private void GenerateSelectPlayersSQL_Join(IDbCommand cmd)
        {
            /*Inner Join
             * An Inner Join includes all rows from the two tables whose 
             * join column have the same value.
             * If there are values in the joined columns for which there 
             * are no matches in both tables, then those rows are excluded 
             * from the result.
             */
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
            "ORDER BY " +
            "Teams.Name Asc, " +
            "Players.LName Asc, " +
            "Players.FName Asc";
        }
        /// <summary>
        /// This returns the same rows as GenerateSelectPlayersSQL_Join, because an inner join's
        /// result does not depend on which table is named first. The ORDER BY fixes the row order.
        /// </summary>
        private void GenerateSelectPlayersSQL_Join2(IDbCommand cmd)
        {
            /*Inner Join - Reverses table order
             * An Inner Join includes all rows from the two tables whose 
             * join column have the same value.
             * If there are values in the joined columns for which there 
             * are no matches in both tables, then those rows are excluded 
             * from the result.
             */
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
            "Teams " +
            "INNER JOIN Players ON Players.TeamID = Teams.TeamID " +
            "ORDER BY " +
            "Teams.Name Asc, " +
            "Players.LName Asc, " +
            "Players.FName Asc";
        }
        /// <summary>
        /// The comma join relies on the WHERE equality to match rows, giving the same rows as the
        /// INNER JOIN forms. Without the WHERE, every player pairs with every team, for example 10
        /// players and 3 teams give 30 rows.
        /// </summary>
        private void GenerateSelectPlayersSQL_NoJoin(IDbCommand cmd)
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
            "Players, " +
            "Teams " +
            "WHERE " +
            "Players.TeamID = Teams.TeamID " +
            "ORDER BY " +
            "Teams.Name Asc, " +
            "Players.LName Asc, " +
            "Players.FName Asc";
        }
    }
}
