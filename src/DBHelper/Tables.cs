using SQLite;

namespace DBHelper
{
    /// <summary>
    /// The four rows of saved state, with Id 1 to 4. Row 1 holds the level and the settings
    /// (sound, music, reviewed flag, launch count, language); row 2 the coins and the in-game
    /// booster counts; row 3 the level-start boosters; row 4 the in-game booster switches. Rows 2
    /// to 4 reuse the settings columns, as their readers in MainPage say.
    /// </summary>
    public class tblScore
    {
        [PrimaryKey]
        public int Id { get; set; }
        public string Level { get; set; } = "";
        public string Sound { get; set; } = "";
        public string Music { get; set; } = "";
        public string Review { get; set; } = "";
        public string Launch { get; set; } = "";
        public string Language { get; set; } = "";
        public string TotalCoin { get; set; } = "";
    }

    /// <summary>The stars and the score of one won level.</summary>
    public class tblStar
    {
        [PrimaryKey]
        public string Level { get; set; }
        public string Star { get; set; } = "";
        public string Score { get; set; } = "";

        public tblStar() { }

        public tblStar(string level, string star, string score)
        {
            Level = level;
            Star = star;
            Score = score;
        }
    }
}
