/*
 * Plain data holder for one player row; Read.aspx.cs fills it field by field from a data reader
 * and later reads the fields back for display and age averaging.
 */
using System;

namespace database1
{
	public class Player
	{
        public int PlayerID;
        public int TeamID;
        public string LastName;
        public string FirstName;
        public int JerseyNum;
        public DateTime BirthDate;

        public Player(int pID, int tID, string lName, string fName, int jerNum, DateTime bDate)
        {
            this.PlayerID = pID;
            this.TeamID = tID;
            this.LastName = lName;
            this.FirstName = fName;
            this.JerseyNum = jerNum;
            this.BirthDate = bDate;
        }
    }
}
