/*
 * Plays level 1 or 20 from the map and checks what taps do: group blasts and the power pieces they
 * leave, falls through holes and refills, goal counts and ticks, the win summary and the save, the
 * out-of-moves offers, the failed summary and the pause box. Board setup, taps and waits come from
 * the Board extension methods, and every read of game state goes through phone.Run on the game
 * thread. The constructor records the player's level, coins, stars, scores, a setting and the
 * booster flags in memory, plus the level, coin and two star rows in the save. Dispose writes all
 * of them back, since wins and purchases change them.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DBHelper;
using Shared;
using Toy_Blast;
using Xunit;
using static Board;
using R = Toy_Blast.GamePlay.ResourcesType;

/// <summary>
/// Levels started from the map and played with taps on the board: blasts, falls and goals, the
/// win and its summary, running out of moves, the pause box, and the rules of the board.
/// </summary>
[Collection("phone")]
public class BoardTests : IDisposable
{
    readonly Phone phone;
    // What the tests change, as it was: in memory, then in the save.
    int level, coins, reviewed;
    bool[] powers;
    int[] stars, scores;
    /// <summary>
    /// The level and coin total as the first and second mode rows store them, as strings.
    /// </summary>
    readonly string savedLevel, savedCoins;
    /// <summary>
    /// The star rows of levels 1 and 20 before the test, either of which may be null; Dispose
    /// deletes both levels' rows and re-inserts only the non-null ones.
    /// </summary>
    readonly tblStar[] rows;

    public BoardTests(Phone phone)
    {
        this.phone = phone;
        var db = new DatabaseHelperClass();
        (savedLevel, savedCoins) = (db.ReadModeInformation()[0].Level, db.ReadModeInformation()[1].TotalCoin);
        rows = new[] { db.ReadLevelInfo(1), db.ReadLevelInfo(20) };
        // The arrays are cloned because the game keeps writing into the same instances; Dispose
        // copies the values back into those instances rather than replacing them.
        phone.Run(() =>
        {
            (level, coins, reviewed) = (MainPage.LevelNumber, MainPage.TotalCoins, MainPage.settingArray[2]);
            (stars, scores) = ((int[])MainPage.Instance.adventure_starList_.Clone(), (int[])MainPage.Instance.score_list.Clone());
            // The in-game boosters count as unlocked, so no level here unlocks them in the save.
            powers = (bool[])GamePlay.Instance.is_power_active.Clone();
            Array.Fill(GamePlay.Instance.is_power_active, true);
            // The third setting is zeroed for the test; Dispose restores its earlier value.
            MainPage.settingArray[2] = 0;
        });
        // Consumes the log so a test reads only what it printed.
        phone.Printed();
    }

    public void Dispose()
    {
        phone.Run(() =>
        {
            // Back to the main page with the summary, play-screen and free-coins flags off, so the
            // next test's Play opens the map anew.
            ScreenManager._instance.setCurrentScreen(MainPage.Instance);
            GamePlay.isGameSummaryPage = LevelPage.Instance.isPlayScreen = false;
            ScreenManager.free_coins = false;
            (MainPage.LevelNumber, MainPage.TotalCoins, MainPage.settingArray[2]) = (level, coins, reviewed);
            stars.CopyTo(MainPage.Instance.adventure_starList_, 0);
            scores.CopyTo(MainPage.Instance.score_list, 0);
            powers.CopyTo(GamePlay.Instance.is_power_active, 0);
        });
        var db = new DatabaseHelperClass();
        // The level and coins go back into the mode rows from the strings read in the constructor.
        db.UpdateMainLevel(savedLevel, 1);
        db.UpdatePowerInfo(5, 2, savedCoins, savedCoins);
        // Star rows of levels 1 and 20 are removed with a direct SQL delete on the game's database
        // file, with levels matched as the strings the rows store; then the rows read before the
        // test are inserted again, so a level with no row before has none after.
        using (var sql = new SQLite.SQLiteConnection(Path.Combine(DatabaseHelperClass.DataFolder, "game.db3")))
            sql.Execute("DELETE FROM tblStar WHERE Level IN (?, ?)", "1", "20");
        foreach (var row in rows)
            if (row != null)
                db.Insert(row);
    }

    static string Cell(int r, int c) { return GamePlay._matrix[r, c]; }

    /// <summary>
    /// Reads a private instance field declared on the screen's own type; a wrong name gives a null
    /// FieldInfo and a NullReferenceException.
    /// </summary>
    static T Field<T>(object screen, string name)
    {
        return (T)screen.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
    }

    [Fact]
    public void ATapOnAGroupBlastsItSpendsAMoveAndThePiecesFallAndRefillAsTheGoalCountsDown()
    {
        phone.Play(1);
        // An L of three colour 1 cubes in the bottom-left corner, with rows of colours 2 and 3
        // everywhere else.
        phone.Group((r, c) => (r == 6 && c < 2) || (r == 5 && c == 0));
        phone.TapCell(6, 0);
        // Right after the tap, one of level 1's 25 moves is spent and the goal has dropped from 10
        // to 7, while the displayed count still reads 10 until the collected pieces arrive.
        Assert.Equal((24, 7, 10), phone.Run(() => (GamePlay.moves, Goal(0).Target_count, Goal(0).Level_display_count)));
        phone.Settle();
        // Once the board settles, the display has caught up to 7, and no tick is shown because the
        // goal is not met.
        Assert.Equal((7, 0), phone.Run(() => (Goal(0).Level_display_count, GamePlay.Instance._list_of_tick.Count)));
        // Column 0 drops two rows and column 1 one; new cubes fill the top.
        Assert.Equal(("Move_Block2", "Move_Block3", "Move_Block3", "Move_Block2"), phone.Run(() => (Cell(6, 0), Cell(5, 0), Cell(6, 1), Cell(5, 1))));
        // No cell is left as Blank, so every emptied cell was refilled.
        Assert.DoesNotContain("Blank", phone.Run(() => string.Join(" ", GamePlay._matrix.Cast<string>())));
    }

    [Fact]
    public void AWonLevelGivesItsBonusAndASummaryOfStarsScoreBestAndCoinsKeptWithTheNextLevelOpen()
    {
        // Level 1's best is set to 1 star and a score of 5, in the save and in memory, so this win
        // is higher and replaces it.
        new DatabaseHelperClass().Insert(new tblStar("1", "1", "5"));
        phone.Run(() => (MainPage.Instance.adventure_starList_[0], MainPage.Instance.score_list[0]) = (1, 5));
        phone.Play(1);
        int before = phone.Run(() => MainPage.TotalCoins);
        phone.Win();
        int score = phone.Run(() => GamePlay.levelScore);
        // The two moves left became bonus blasts, worth 50 each and more for what they cleared.
        Assert.Equal(0, phone.Run(() => GamePlay.moves));
        // The lower bound adds 9 for the group, 100 for the two bonus blasts and at least 10 for
        // what they cleared, which makes 119.
        Assert.InRange(score, 9 + 100 + 10, 10000);
        Assert.True(GameSummary.isLevelComplete);
        // Win sets the star thresholds to 1 and 1000000, so a score between them earns two stars;
        // the summary shows this game's score and the earlier best of 5.
        Assert.Equal((2, score, 5), phone.Run(() => (Field<int>(GameSummary.Instance, "starCount"), Field<int>(GameSummary.Instance, "currentScore"), Field<int>(GameSummary.Instance, "best_score"))));
        // A win adds ten coins and moves the player's level on to 2, in memory and in the first
        // mode row of the save.
        Assert.Equal((before + 10, 2), phone.Run(() => (MainPage.TotalCoins, MainPage.LevelNumber)));
        var db = new DatabaseHelperClass();
        Assert.Equal("2", db.ReadModeInformation()[0].Level);
        Assert.Equal(("2", score + ""), (db.ReadLevelInfo(1).Star, db.ReadLevelInfo(1).Score));
        // The summary's coin figure climbs to the new total over time; the test waits for it
        // before checking the saved coins.
        phone.WaitFor(() => Field<int>(GameSummary.Instance, "coinCount") == before + 10);
        Assert.Equal(before + 10 + "", db.ReadModeInformation()[1].TotalCoin);

        // Next, at (342, 572), returns to the map, whose start panel then opens on level 2.
        phone.Tap(342, 572);
        phone.WaitFor(() => ScreenManager.updateableGameScreen == LevelPage.Instance);
        phone.WaitFor(() => LevelPage.Instance.isPlayScreen);
        Assert.Equal(2, phone.Run(() => LevelPage.Instance.calculateLevel));
    }

    [Fact]
    public void AWinBelowTheLevelsBestKeepsTheBestStarsAndScoreInTheSave()
    {
        // A best of 3 stars and 999999 points beats this two-star win, so the save keeps both
        // values even though levelStar for this game is 2.
        new DatabaseHelperClass().Insert(new tblStar("1", "3", "999999"));
        phone.Run(() => (MainPage.Instance.adventure_starList_[0], MainPage.Instance.score_list[0]) = (3, 999999));
        phone.Play(1);
        phone.Win();
        Assert.Equal(2, phone.Run(() => GamePlay.levelStar));
        var row = new DatabaseHelperClass().ReadLevelInfo(1);
        Assert.Equal(("3", "999999"), (row.Star, row.Score));
    }

    [Fact]
    public void TheSummarysNextButtonOffersTheRatePromptAfterTheTwentiethLevel()
    {
        // Level 20 is won, and after 1.2 s Next opens the rate prompt instead of the map.
        phone.Play(20);
        phone.Win();
        phone.Wait(1.2f);
        phone.Tap(342, 572);
        phone.WaitFor(() => ScreenManager.updateableGameScreen == RatePopUp.Instance);
    }

    /// <summary>
    /// Spends the last move on a group of three and waits for the expected offer: the buy screen
    /// the first time a level runs out, the video popup the second time.
    /// </summary>
    void RunOutOfMoves(GameScreen offer)
    {
        phone.Move(1);
        phone.WaitFor(() => ScreenManager.updateableGameScreen == offer);
        Assert.Equal(0, phone.Run(() => GamePlay.moves));
        phone.Wait(1.2f);
    }

    [Fact]
    public void OutOfMovesFiveMovesCostFiftyCoinsAndTheLevelGoesOnThenTheSecondTimeAVideoGivesThem()
    {
        phone.Play(1);
        int before = phone.Run(() => MainPage.TotalCoins);
        RunOutOfMoves(BuyScreen.Instance);
        // The Buy button is centred vertically in an 800-pixel-high screen by the height of sprite
        // 16, then 180 pixels lower; for a 300-high sprite that is 250 + 180 = 430.
        int buy = phone.Run(() => (800 - GamePlay.Instance.SpriteArray[16].Height) / 2 + 180);
        phone.Tap(240, buy);
        // Buying gives five moves for 50 coins, and the coin total is saved at once.
        Assert.Equal((5, before - 50), phone.Run(() => (GamePlay.moves, MainPage.TotalCoins)));
        Assert.Equal(before - 50 + "", new DatabaseHelperClass().ReadModeInformation()[1].TotalCoin);
        Assert.Same(GamePlay.Instance, phone.Screen());
        phone.Settle();
        phone.Group((r, c) => r == 6 && c < 2);
        phone.TapCell(6, 0);
        // A blast after the purchase spends one of the five moves.
        Assert.Equal(4, phone.Run(() => GamePlay.moves));

        phone.Settle();
        RunOutOfMoves(RewardVideoPopUp.Instance);
        // The video button sits at 480 plus 0.35 of the videonex1 sprite's height; for a 200-high
        // sprite that is 550.
        phone.Tap(240, phone.Run(() => 480 + GamePlay._sprites["videonex1"]._source.Height * 0.35f));
        // Waits until the video's reward sets the moves back to 5.
        phone.Until(() => GamePlay.moves == 5);
        phone.UiIdle();
        Assert.Same(GamePlay.Instance, phone.Screen());
        Assert.Contains("video", phone.Printed());
    }

    /// <summary>
    /// Waits for the summary in its failed form, then 1.2 s before the caller taps its buttons.
    /// </summary>
    void Failed()
    {
        phone.WaitFor(() => ScreenManager.updateableGameScreen == GameSummary.Instance);
        Assert.False(GameSummary.isLevelComplete);
        phone.Wait(1.2f);
    }

    [Fact]
    public void DecliningMoreMovesEndsInTheFailedSummaryWhoseRetryRestartsTheLevelAndHomeLeaves()
    {
        phone.Play(1);
        RunOutOfMoves(BuyScreen.Instance);
        // The close button's centre is texture 10's half size added to its corner at (370, 305).
        var close = phone.Run(() => LevelPage.Instance._textures[10].Bounds.Size);
        phone.Tap(370 + close.X / 2, 305 + close.Y / 2);
        Failed();
        // Retry, at (312, 582), restarts level 1 with its 25 moves and counts one retry; Home, at
        // (162, 582), leaves for the main page.
        phone.Tap(312, 582);
        phone.WaitFor(() => ScreenManager.updateableGameScreen == GamePlay.Instance);
        Assert.Equal((25, 1), phone.Run(() => (GamePlay.moves, GamePlay.Instance.retry_count)));

        // A video for moves closed without its reward declines them too.
        phone.Settle();
        RunOutOfMoves(BuyScreen.Instance);
        phone.Run(() => ScreenManager._instance.CloseVideo());
        Failed();
        phone.Tap(162, 582);
        phone.WaitFor(() => ScreenManager.updateableGameScreen == MainPage.Instance);
    }

    /// <summary>
    /// Back opens the pause box, whose buttons sit 85 apart from x 222: button 0 goes home at 222,
    /// button 1 retries at 307 and button 2 resumes at 392, as the test below expects.
    /// </summary>
    void Pause(int button, GameScreen then)
    {
        phone.Back();
        Assert.Same(MessageBox.Instance, phone.Screen());
        phone.Wait(1.2f);
        phone.Tap(222 + 85 * button, 415);
        phone.WaitFor(() => ScreenManager.updateableGameScreen == then);
    }

    [Fact]
    public void BackPausesTheLevelWhoseBoxResumesRetriesOrGoesHome()
    {
        phone.Play(1);
        // With seven moves left, resume can be seen to keep them and retry to reset them to 25.
        phone.Run(() => GamePlay.moves = 7);
        Pause(2, GamePlay.Instance);
        Assert.Equal(7, phone.Run(() => GamePlay.moves));
        Pause(1, GamePlay.Instance);
        Assert.Equal((25, 1), phone.Run(() => (GamePlay.moves, GamePlay.Instance.retry_count)));
        Pause(0, MainPage.Instance);
    }

    [Fact]
    public void BackOnTheBuyScreenDeclinesAndBackOnTheSummaryGoesToTheMap()
    {
        phone.Play(1);
        RunOutOfMoves(BuyScreen.Instance);
        // Back on the buy screen counts as declining the moves; on the failed summary, Back goes
        // to the map.
        phone.Back();
        Failed();
        phone.Back();
        Assert.Same(LevelPage.Instance, phone.Screen());
    }

    [Fact]
    public void AGroupOfOneDoesNothingFiveAndSixLeaveARocketSevenAndEightABombAndNineAColourBlast()
    {
        phone.Play(1);
        // A goal of 100 keeps the level from being won while the groups are cleared.
        phone.Goals((R.Move_Block_One, 100));
        // Without a power piece the cube above falls into the tapped cell.
        foreach (var (size, left) in new[] { (1, "Move_Block1"), (2, "Move_Block3"), (4, "Move_Block3"), (5, "Rocket"), (6, "Rocket"), (7, "Move_Bomb_Blast"), (8, "Move_Bomb_Blast"), (9, "Move_Color_Blast1") })
        {
            // The group runs along the bottom row and on into the row above.
            phone.Group((r, c) => (r == 6 && c < size) || (r == 5 && c < size - 7));
            // For size 9, c < 9 covers all seven bottom cells and c < 2 two more in row 5; size 8
            // adds one cell in row 5, and smaller sizes stay in row 6. A group of one is not
            // blasted and spends no move.
            int moves = phone.Run(() => GamePlay.moves);
            phone.TapCell(6, 0);
            phone.Settle();
            // Both rocket directions count as Rocket, so the check does not depend on which one
            // the game picks.
            string cell = phone.Run(() => Cell(6, 0).Replace("Move_Vertical_Blast", "Rocket").Replace("Move_Horizontal_Blast", "Rocket"));
            Assert.Equal((size, left, moves - (size > 1 ? 1 : 0)), (size, cell, phone.Run(() => GamePlay.moves)));
        }
    }

    /// <summary>A tap on the power piece in the middle spends a move, and the pieces it clears all
    /// count toward their goals: those of colour 1 must all go, those of colour 2 must stay.</summary>
    void Fire(int cleared, params string[] board)
    {
        phone.Set(board);
        phone.Goals((R.Move_Block_One, 30), (R.Move_Block_Two, 30));
        int moves = phone.Run(() => GamePlay.moves);
        phone.TapCell(3, 3);
        phone.Settle();
        // Goal 0 drops by exactly the number of colour 1 cubes cleared, and goal 1 stays at 30.
        Assert.Equal((30 - cleared, 30, moves - 1), phone.Run(() => (Goal(0).Target_count, Goal(1).Target_count, GamePlay.moves)));
    }

    [Fact]
    public void ARocketClearsItsColumnABombTheSquareAroundItAColourBlastEveryCubeOfItsColourAndTwoBombsAFiveSquare()
    {
        phone.Play(1);
        // The vertical rocket's column holds six colour 1 cubes, and its row of colour 2 is
        // untouched.
        Fire(6, "4441444", "5551555", "4441444", "222V222", "4441444", "5551555", "4441444");
        // The bomb's 3x3 square holds eight colour 1 cubes, and the colour 2 ring around it stays.
        Fire(8, "4444444", "4222224", "4211124", "421B124", "4211124", "4222224", "4444444");
        // The colour blast of colour 1 takes the four corner cubes and the one in row 1: five.
        Fire(5, "1222221", "5551555", "2222222", "555C555", "2222222", "5555555", "1222221");
        // Two touching bombs clear the 5x5 square around them: 20 cubes from rows 1, 2, 4 and 5
        // and 3 from the bombs' own row make 23.
        Fire(23, "2222222", "2111112", "2111112", "211BB12", "2111112", "2111112", "2222222");
    }

    [Fact]
    public void PiecesFallThroughAHoleAndNewOnesFillEveryEmptyCell()
    {
        phone.Play(1);
        phone.Set("4222222", "5333333", "6222222", "x333333", "1222222", "1333333", "1122222");
        // The group is the four colour 1 cubes below the hole at (3, 0); the cubes 4, 5 and 6
        // above the hole drop past it to rows 4 to 6 in order, and the hole stays None.
        phone.TapCell(6, 0);
        phone.Settle();
        Assert.Equal(("Move_Block6", "Move_Block5", "Move_Block4", "None"), phone.Run(() => (Cell(6, 0), Cell(5, 0), Cell(4, 0), Cell(3, 0))));
        Assert.DoesNotContain("Blank", phone.Run(() => string.Join(" ", GamePlay._matrix.Cast<string>())));
    }

    [Fact]
    public void AGoalStopsAtZeroWithOneTickAndPiecesBeyondItDoNotCount()
    {
        phone.Play(1);
        // Goal 0 needs two, so the first group of three takes it to 0 and the second leaves it
        // there with a single tick.
        phone.Goals((R.Move_Block_One, 2), (R.Move_Block_Two, 50));
        for (int i = 0; i < 2; i++)
        {
            phone.Group((r, c) => r == 6 && c < 3);
            phone.TapCell(6, 0);
            Assert.Equal(0, phone.Run(() => Goal(0).Target_count));
            phone.Settle();
            Assert.Equal((0, 1), phone.Run(() => (Goal(0).Level_display_count, GamePlay.Instance._list_of_tick.Count)));
        }
    }

    [Fact]
    public void AGroupBreaksTheBrickBesideItAndPopsItsBubbleAndAToyThatFallsToTheBottomIsRescued()
    {
        phone.Play(1);
        phone.Set("2222222", "3333333", "2222222", "3333333", "2T22222", "K133333", "1122222");
        phone.Run(() => GamePlay.Instance._Bubble_matrix[6, 1] = true);
        phone.Goals((R.Fixed_Brick, 5), (R.Bubble, 5), (R.Move_Toy_One, 5));
        // The group is (6, 0), (6, 1) and (5, 1): the brick at (5, 0) touches it, the bubble sits
        // on (6, 1), and the toy at (4, 1) falls two rows to the bottom, so each goal drops from 5
        // to 4.
        phone.TapCell(6, 0);
        phone.Settle();
        Assert.Equal((4, 4, 4), phone.Run(() => (Goal(0).Level_display_count, Goal(1).Level_display_count, Goal(2).Level_display_count)));
        Assert.DoesNotContain("Move_Toy_One", phone.Run(() => string.Join(" ", GamePlay._matrix.Cast<string>())));
        Assert.False(phone.Run(() => GamePlay.Instance._Bubble_matrix[6, 1]));
    }

    [Fact]
    public void ATimerCubeFallsWithItsCountAndACountThatRunsOutLosesTheLevel()
    {
        phone.Play(1);
        phone.Group((r, c) => (r == 6 && c < 2) || (r == 5 && c == 0));
        // A count of 3 at (4, 0) falls with its cube two rows to (6, 0) and loses one for the
        // move, leaving 2; the cell it left holds -1, meaning no timer.
        phone.Run(() => GamePlay.Instance._timer_matrix[4, 0] = 3);
        phone.TapCell(6, 0);
        phone.Settle();
        Assert.Equal((2, -1), phone.Run(() => (GamePlay.Instance._timer_matrix[6, 0], GamePlay.Instance._timer_matrix[4, 0])));
        Assert.Same(GamePlay.Instance, phone.Screen());
        phone.Group((r, c) => r == 6 && c < 2);
        // A count of 1 at the top right runs out with this move, and the level ends as failed.
        phone.Run(() => GamePlay.Instance._timer_matrix[0, 6] = 1);
        phone.TapCell(6, 0);
        Failed();
    }

    [Fact]
    public void ABoardWithNoGroupLeftIsRearrangedIntoOneWithAGroup()
    {
        phone.Play(1);
        phone.Set((r, c) => (r + c) % 2 == 0 ? '2' : '3');
        // A checkerboard has no group to tap, so Settle(true) runs the after-move settle without a
        // tap.
        phone.Settle(true);
        var cells = phone.Run(() => GamePlay._matrix.Cast<string>().ToArray());
        // The rearranged board keeps the same pieces: 25 of colour 2 and 24 of colour 3, as in the
        // 7 by 7 layout.
        Assert.Equal(25, cells.Count(k => k == "Move_Block2"));
        Assert.Equal(24, cells.Count(k => k == "Move_Block3"));
        // Cell i is row i / 7 and column i % 7; the check passes if any cell matches its right
        // neighbour (not across a row end) or the cell below it.
        Assert.Contains(Enumerable.Range(0, 49), i => (i % 7 < 6 && cells[i] == cells[i + 1]) || (i < 42 && cells[i] == cells[i + 7]));
    }
}
