using System;
using System.Collections.Generic;
using System.IO;
using SQLite;

namespace DBHelper
{
    /// <summary>
    /// The game's save, a SQLite file in the app's data folder. Every value is stored as text and
    /// never as NULL, so the readers can compare it with "" and convert it.
    /// </summary>
    public class DatabaseHelperClass
    {
        /// <summary>The app's data folder, as on the phone; tests set a folder of their own.</summary>
        public static string DataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "game");

        static readonly object dbLock = new object();

        /// <summary>The columns of a tblScore row by the power index that its callers use.</summary>
        static readonly string[] powerColumns = { "Language", "Launch", "Music", "Review", "Sound", "TotalCoin" };

        /// <summary>The columns of row 1 by the field index of UpdateInfo.</summary>
        static readonly string[] infoColumns = { "Sound", "Music", "Language", "Review", "Launch" };

        static string DatabasePath { get { return Path.Combine(DataFolder, "game.db3"); } }

        static T Use<T>(Func<SQLiteConnection, T> work)
        {
            lock (dbLock)
            {
                Directory.CreateDirectory(DataFolder);
                using (var connection = new SQLiteConnection(DatabasePath))
                    return work(connection);
            }
        }

        static void Use(Action<SQLiteConnection> work)
        {
            Use(connection => { work(connection); return 0; });
        }

        /// <summary>Makes the tables and the four rows once; what is there already stays.</summary>
        public void CreateDatabase()
        {
            Use(db =>
            {
                db.CreateTable<tblScore>();
                db.CreateTable<tblStar>();
                if (db.Table<tblScore>().Count() == 0)
                {
                    db.Insert(new tblScore { Id = 1, Level = "1", Sound = "0", Music = "0", Review = "0", Launch = "0" });
                    for (int id = 2; id <= 4; id++)
                        db.Insert(new tblScore { Id = id, Level = "0", Sound = "0", Music = "0", Review = "0", Launch = "0", Language = "0", TotalCoin = "0" });
                }
            });
        }

        public IList<tblScore> ReadModeInformation()
        {
            return Use(db => db.Table<tblScore>().OrderBy(row => row.Id).ToList());
        }

        public IList<tblStar> ReadLevelInformation()
        {
            return Use(db => db.Table<tblStar>().ToList());
        }

        /// <summary>The row of the level, or null when it has none.</summary>
        public tblStar ReadLevelInfo(int level)
        {
            string key = level.ToString();
            return Use(db => db.Table<tblStar>().Where(row => row.Level == key).FirstOrDefault());
        }

        public void Insert(tblStar row)
        {
            Use(db => db.InsertOrReplace(row));
        }

        public void InsertMultipleRows(List<tblStar> rows)
        {
            Use(db => db.RunInTransaction(() => { foreach (var row in rows) db.InsertOrReplace(row); }));
        }

        public void UpdateLevelInfo(string level, string star, string score)
        {
            Use(db => db.Execute("UPDATE tblStar SET Star = ?, Score = ? WHERE Level = ?", star, score, level));
        }

        public void UpdateMainLevel(string level, int id)
        {
            Use(db => db.Execute("UPDATE tblScore SET Level = ? WHERE Id = ?", level, id));
        }

        public void UpdateMainLevel(string level, int id, string totalCoins)
        {
            Use(db => db.Execute("UPDATE tblScore SET Level = ?, TotalCoin = ? WHERE Id = ?", level, totalCoins, id));
        }

        /// <summary>Writes one setting of row 1: 0 sound, 1 music, 3 reviewed, 4 launch count.</summary>
        public void UpdateInfo(int field, string value)
        {
            Use(db => db.Execute("UPDATE tblScore SET " + infoColumns[field] + " = ? WHERE Id = 1", value));
        }

        /// <summary>
        /// Writes the column of the power index into row id. The coins go into row 2 only, the
        /// one that holds them.
        /// </summary>
        public void UpdatePowerInfo(int power, int id, string value, string coins)
        {
            Use(db =>
            {
                db.Execute("UPDATE tblScore SET " + powerColumns[power] + " = ? WHERE Id = ?", value, id);
                if (id == 2)
                    db.Execute("UPDATE tblScore SET TotalCoin = ? WHERE Id = 2", coins);
            });
        }

        public void UpdateInfoFromServer(string level, string sound, string music, string review)
        {
            Use(db => db.Execute("UPDATE tblScore SET Level = ?, Sound = ?, Music = ?, Review = ? WHERE Id = 1", level, sound, music, review));
        }

        /// <summary>Writes a whole power row, in the order of the power indexes.</summary>
        public void UpdatePowerInfoFromServer(int id, string language, string launch, string music, string review, string sound, string totalCoin)
        {
            Use(db => db.Execute("UPDATE tblScore SET Language = ?, Launch = ?, Music = ?, Review = ?, Sound = ?, TotalCoin = ? WHERE Id = ?",
                language, launch, music, review, sound, totalCoin, id));
        }
    }
}
