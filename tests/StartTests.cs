/*
 * Checks that the fixture's start created the database file in the tests' data folder and left the
 * main page playing music, and that running CreateDatabase again on an existing save keeps its
 * four rows.
 */
using System.IO;
using Microsoft.Xna.Framework.Media;
using Shared;
using Xunit;

[Collection("phone")]
public class StartTests
{
    readonly Phone phone;
    public StartTests(Phone phone) { this.phone = phone; }

    [Fact]
    public void LauncherStartsTheGameOnTheMainPageWithMusic()
    {
        Assert.True(File.Exists(Path.Combine(DBHelper.DatabaseHelperClass.DataFolder, "game.db3")));
        Assert.Same(MainPage.Instance, phone.Run(() => ScreenManager.updateableGameScreen));
        Assert.Equal(MediaState.Playing, phone.Run(() => MediaPlayer.State));
    }

    [Fact]
    public void ALaterStartKeepsTheSave()
    {
        var db = new DBHelper.DatabaseHelperClass();
        // The launch count is changed before CreateDatabase, so a rebuilt save would show a
        // different value.
        db.UpdateInfo(4, "7");
        db.CreateDatabase();
        Assert.Equal(4, db.ReadModeInformation().Count);
        Assert.Equal("7", db.ReadModeInformation()[0].Launch);
    }
}
