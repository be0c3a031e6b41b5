/*
 * Tests boosters from a known start. The constructor keeps the save's mode rows, then on the game
 * thread puts the player at level 40 with 150 apples, zeroes the rows with ids 2 to 4 except those
 * apples, and clears every in-memory booster count, unlock and selection. Tests open the map's
 * start panel, tap its slots or the boosters under the board, and compare the counts in memory
 * with the save, where the second mode row holds the apples and the in-game boosters' charges.
 * Dispose restores the rows, has the game read them again and returns to the main page.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using DBHelper;
using Microsoft.Xna.Framework;
using Shared;
using Toy_Blast;
using Xunit;

/// <summary>
/// The boosters: the three level-start boosters of the map's start panel, the five in-game
/// boosters under the board, the booster shop, and the pets that rescued toys set running. Each
/// test starts with the saved level at 40, every booster locked and 150 apples; the save's rows
/// and the game's copies of them are put back afterwards.
/// </summary>
[Collection("phone")]
public class BoosterTests : IDisposable
{
    readonly Phone phone;
    /// <summary>
    /// The mode rows as read before any change; Dispose writes back the first row's level and every
    /// later row by its own Id.
    /// </summary>
    readonly tblScore[] saved;
    /// <summary>
    /// The apples each test starts with; one shop purchase costs 100 and leaves 50.
    /// </summary>
    const int Apples = 150;

    public BoosterTests(Phone phone)
    {
        this.phone = phone;
        saved = Rows();
        phone.Run(() =>
        {
            ScreenManager._instance.setCurrentScreen(MainPage.Instance);
            // isPlayScreen is cleared so OpenPanel waits for this test's panel to open.
            LevelPage.Instance.isPlayScreen = false;
            LevelPage.camefromLevelPage = false;
            MainPage.LevelNumber = 40;
            MainPage.storeLevelAndTotalScore(1);
            MainPage.TotalCoins = Apples;
            var db = new DatabaseHelperClass();
            for (int id = 2; id <= 4; id++)
                db.UpdatePowerInfoFromServer(id, "0", "0", "0", "0", "0", id == 2 ? Apples + "" : "0");
            // Clears the in-memory booster state to match the zeroed rows.
            Array.Clear(MainPage._power_count);
            Array.Clear(GamePlay.Instance.is_power_active);
            Array.Clear(LevelPage.Instance._power_count);
            Array.Clear(LevelPage.Instance.is_active_power);
            Array.Clear(LevelPage.Instance.selected_power);
        });
    }

    public void Dispose()
    {
        phone.Run(() =>
        {
            // A test that turns the ScreenManager off turns it back on itself; this restores it if
            // that test fails first.
            ScreenManager._instance.Enabled = true;
            var db = new DatabaseHelperClass();
            db.UpdateMainLevel(saved[0].Level, 1);
            foreach (var row in saved.Skip(1))
                db.UpdatePowerInfoFromServer(row.Id, row.Language, row.Launch, row.Music, row.Review, row.Sound, row.TotalCoin);
            // Runs after the rows are restored, so the game's copies come from the restored
            // values.
            MainPage.GetCScoreList();
            Array.Clear(LevelPage.Instance.selected_power);
            LevelPage.Instance.isPlayScreen = false;
            ScreenManager._instance.setCurrentScreen(MainPage.Instance);
        });
    }

    static tblScore[] Rows() { return new DatabaseHelperClass().ReadModeInformation().ToArray(); }

    static object Private(object owner, string name)
    {
        return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }

    /// <summary>The map, as the main page's play button opens it, and its start panel of level 40 at rest.</summary>
    void OpenPanel()
    {
        phone.Run(() => ScreenManager._instance.setCurrentScreen(LevelPage.Instance));
        // Waits for the start panel, then 1.6 s more for it to come to rest before any tap.
        phone.Until(() => LevelPage.Instance.isPlayScreen);
        phone.Wait(1.6f);
    }

    /// <summary>
    /// Panel slots sit 80 apart from x 158 at y 490: slot 0 at 158, slot 1 at 238 and slot 2 at
    /// 318.
    /// </summary>
    void TapSlot(int i) { phone.Tap(158 + i * 80, 490); }

    /// <summary>PLAY on the start panel, then the board's first settle.</summary>
    void Play()
    {
        phone.Tap(240, 580);
        Assert.Same(GamePlay.Instance, phone.Screen());
        phone.Settle();
    }

    /// <summary>Fills the board with cubes 3 and 4 in a checkerboard, then with the given cells.</summary>
    void SetBoard(params (int row, int col, string key)[] cells)
    {
        phone.Run(() =>
        {
            for (int i = 0; i < GamePlay.rows; i++)
                for (int j = 0; j < GamePlay.cols; j++)
                {
                    // Cubes 3 and 4 alternate by the parity of i + j, so no two touching cells
                    // match until cells are given; timers are cleared and bubbles are left as they
                    // are.
                    GamePlay._matrix[i, j] = "Move_Block" + (3 + (i + j) % 2);
                    GamePlay.Instance._timer_matrix[i, j] = -1;
                }
            foreach (var cell in cells)
                GamePlay._matrix[cell.row, cell.col] = cell.key;
        });
    }

    /// <summary>
    /// In-game boosters sit 96 apart from x 48 at y 728, from the hammer (0) at 48 to the moves
    /// booster (4) at 432.
    /// </summary>
    void TapBooster(int i) { phone.Tap(48 + i * 96, 728); }

    int Goal(int i) { return phone.Run(() => GamePlay.Instance._list_of_target[i].Target_count); }

    int Count(string key)
    {
        // Matches by prefix, so Move_Toy counts every toy kind and each rocket direction is
        // counted separately.
        return phone.Run(() => GamePlay._matrix.Cast<string>().Count(k => k.StartsWith(key)));
    }

    /// <summary>The Buy button of the booster shop, once its panel has dropped in.</summary>
    void Buy()
    {
        phone.Wait(1.2f);
        // Buy sits 180 below the top of the shop panel, which is centred in an 800-high screen by
        // the button texture's height; a 100-high texture puts it at 350 + 180 = 530.
        int h = phone.Run(() => MainPage.Instance.button.Height);
        phone.Tap(240, (800 - h) / 2 + 180);
    }

    [Fact]
    public void AtLevel40TheFirstLevelStartBoosterUnlocksWithAChargeThatPlaySpendsOnARocket()
    {
        OpenPanel();
        // Reaching level 40 unlocks slot 0 with one charge, and the third mode row records it.
        Assert.Equal((true, 1), phone.Run(() => (LevelPage.Instance.is_active_power[0], LevelPage.Instance._power_count[0])));
        Assert.Equal(("1", "1"), (Rows()[2].Language, Rows()[2].Review));
        TapSlot(0);
        Assert.True(phone.Run(() => LevelPage.Instance.selected_power[0]));
        Play();
        // PLAY with slot 0 selected spends its charge, the save's count for it drops to 0, and the
        // board starts with one rocket.
        Assert.Equal(0, phone.Run(() => LevelPage.Instance._power_count[0]));
        Assert.Equal(("0", "1"), (Rows()[2].Language, Rows()[2].Review));
        Assert.Equal(1, Count("Move_Vertical_Blast") + Count("Move_Horizontal_Blast"));

        // A retry (as the pause box and the summary run it) rebuilds the level without the
        // booster, which was spent once.
        phone.Run(() => GamePlay.Instance.ReInitialize());
        phone.Settle();
        Assert.Equal(0, Count("Move_Vertical_Blast") + Count("Move_Horizontal_Blast"));
    }

    [Fact]
    public void PanelSlotsToggleOwnedBoostersFreeOfChargeSellEmptyOnesForApplesAndIgnoreLockedOnes()
    {
        phone.Run(() =>
        {
            // Slot 0 owns two charges, slots 0 and 1 are unlocked and slot 2 is locked; 60 apples
            // are short of the 100 a purchase costs.
            LevelPage.Instance._power_count[0] = 2;
            LevelPage.Instance.is_active_power[0] = LevelPage.Instance.is_active_power[1] = true;
            MainPage.TotalCoins = 60;
        });
        OpenPanel();
        // Two taps on slot 0 select and then deselect it, and the locked slot 2 ignores its tap,
        // so nothing ends up selected.
        TapSlot(0);
        TapSlot(0);
        TapSlot(2);
        Assert.Same(LevelPage.Instance, phone.Screen());
        Assert.Equal(new[] { false, false, false }, phone.Run(() => LevelPage.Instance.selected_power.ToArray()));

        // An empty one opens the shop, which takes no apples that are not there.
        TapSlot(1);
        Assert.Same(PowerAddScreen.Instance, phone.Screen());
        Assert.Equal(6, phone.Run(() => PowerAddScreen.Instance._selected_power));
        Buy();
        Assert.Same(PowerAddScreen.Instance, phone.Screen());
        // With 60 apples the purchase takes nothing and adds no charge; the close button at
        // texture 10's centre returns to the map.
        Assert.Equal((60, 0), phone.Run(() => (MainPage.TotalCoins, LevelPage.Instance._power_count[1])));
        Point close = phone.Run(() => new Point(LevelPage.Instance._textures[10].Width, LevelPage.Instance._textures[10].Height));
        phone.Tap(370 + close.X / 2, 305 + close.Y / 2);
        Assert.Same(LevelPage.Instance, phone.Screen());

        phone.Run(() => MainPage.TotalCoins = Apples);
        TapSlot(1);
        Buy();
        Assert.Same(LevelPage.Instance, phone.Screen());
        // At 150 apples the purchase costs 100, gives three charges and closes the shop; the save
        // shows 50 apples and 3 for this booster.
        Assert.Equal((Apples - 100, 3), phone.Run(() => (MainPage.TotalCoins, LevelPage.Instance._power_count[1])));
        tblScore[] rows = Rows();
        Assert.Equal((Apples - 100 + "", "3", "0"), (rows[1].TotalCoin, rows[2].Launch, rows[2].TotalCoin));

        TapSlot(1);
        Play();
        // PLAY spends one charge of the selected slot 1 (3 to 2), while the unselected slot 0
        // keeps its 2, and the board starts with one bomb.
        Assert.Equal((2, 2), phone.Run(() => (LevelPage.Instance._power_count[0], LevelPage.Instance._power_count[1])));
        Assert.Equal("2", Rows()[2].Launch);
        Assert.Equal(1, Count("Move_Bomb_Blast"));
    }

    [Fact]
    public void InGameBoostersUnlockWithAChargeAndTheHammerStopsTouchUntilItsHitLandsThenTheShopRefillsIt()
    {
        OpenPanel();
        Play();
        // The first level played at 40 unlocks all five in-game boosters with one charge each, in
        // memory and in the save.
        Assert.Equal(new[] { true, true, true, true, true }, phone.Run(() => GamePlay.Instance.is_power_active.ToArray()));
        Assert.Equal(new[] { 1, 1, 1, 1, 1 }, phone.Run(() => MainPage._power_count.ToArray()));
        tblScore[] rows = Rows();
        Assert.All(new[] { rows[1], rows[3] }, row => Assert.Equal(new[] { "1", "1", "1", "1", "1" }, new[] { row.Language, row.Launch, row.Music, row.Review, row.Sound }));

        SetBoard((4, 3, "Move_Block1"));
        int moves = phone.Run(() => GamePlay.moves);
        TapBooster(0);
        // The swing lasts 0.6 s of game time, which here runs only through the steps.
        phone.Run(() => ScreenManager._instance.Enabled = false);
        phone.TapCell(4, 3);
        // With the ScreenManager off, the hammer's hit is still pending: touch is off, one swing
        // animation runs, the cube is still in place and the charge is already spent.
        Assert.Equal((false, 1, "Move_Block1", 0), phone.Run(() => (GamePlay.Instance.canDetectTouch, GamePlay.Instance._listOfSpineAnimations.Count,
            GamePlay._matrix[4, 3], MainPage._power_count[0])));
        Assert.Equal("0", Rows()[1].Language);
        // A tap on the moves booster while touch is off changes nothing.
        TapBooster(4);
        Assert.Equal(moves, phone.Run(() => GamePlay.moves));
        // After 0.6 s of steps the hit lands: touch returns and the colour 1 cube counts toward
        // goal 0, without spending a move.
        phone.Wait(0.6f);
        Assert.True(phone.Run(() => GamePlay.Instance.canDetectTouch));
        Assert.Equal(19, Goal(0));
        Assert.Equal(moves, phone.Run(() => GamePlay.moves));
        phone.Run(() => ScreenManager._instance.Enabled = true);

        // With no charge left the hammer opens the shop on its own slot.
        phone.Settle();
        TapBooster(0);
        Assert.Same(PowerAddScreen.Instance, phone.Screen());
        Assert.Equal(0, phone.Run(() => PowerAddScreen.Instance._selected_power));
        Buy();
        Assert.Same(GamePlay.Instance, phone.Screen());
        // The purchase costs 100 apples for three hammer charges, saved in the second mode row,
        // and the goal is unchanged.
        Assert.Equal((Apples - 100, 3), phone.Run(() => (MainPage.TotalCoins, MainPage._power_count[0])));
        Assert.Equal((Apples - 100 + "", "3"), (Rows()[1].TotalCoin, Rows()[1].Language));
        Assert.Equal(19, Goal(0));
    }

    [Fact]
    public void RocketBombColourAndMovesBoostersActOnTheBoardWithoutAMoveAndSpendTheirCharge()
    {
        OpenPanel();
        Play();
        int moves = phone.Run(() => GamePlay.moves);

        // A full row 0 of eight colour 1 cubes; the rocket booster on (0, 3) clears them all,
        // leaving goal 0 at 12.
        SetBoard(Enumerable.Range(0, 8).Select(c => (0, c, "Move_Block1")).ToArray());
        TapBooster(1);
        phone.TapCell(0, 3);
        phone.Settle();
        Assert.Equal(12, Goal(0));

        // A rocket under the bomb goes off as well, along its row.
        SetBoard(Enumerable.Range(0, 9).Select(k => (4 + k / 3, 4 + k % 3, "Move_Block2")).Concat(Enumerable.Range(0, 8).Select(c => (5, c, "Move_Block2")))
            .Append((5, 5, "Move_Horizontal_Blast")).ToArray());
        // The bomb square holds eight colour 2 cubes besides the rocket, and the rocket adds five
        // more along row 5, which makes 13 and leaves goal 1 at 7.
        TapBooster(2);
        phone.TapCell(5, 5);
        phone.Settle();
        Assert.Equal(7, Goal(1));

        // The colour blast waits for a cube: the brick neither takes it nor its charge.
        SetBoard((0, 0, "Move_Block2"), (2, 5, "Move_Block2"), (6, 1, "Move_Block2"), (7, 7, "Move_Block2"), (3, 3, "Fixed_Brick"));
        // A tap on the brick keeps the charge; the tap on (2, 5) takes all four colour 2 cubes, so
        // goal 1 goes from 7 to 3.
        TapBooster(3);
        phone.TapCell(3, 3);
        Assert.Equal(1, phone.Run(() => MainPage._power_count[3]));
        phone.TapCell(2, 5);
        phone.Settle();
        Assert.Equal(3, Goal(1));
        // None of the three boosters spent a move.
        Assert.Equal(moves, phone.Run(() => GamePlay.moves));

        TapBooster(4);
        // The moves booster adds five moves; only the hammer's charge is left, in memory and in
        // the save.
        Assert.Equal(moves + 5, phone.Run(() => GamePlay.moves));
        Assert.Equal(new[] { 1, 0, 0, 0, 0 }, phone.Run(() => MainPage._power_count.ToArray()));
        tblScore row = Rows()[1];
        Assert.Equal(new[] { "1", "0", "0", "0", "0" }, new[] { row.Language, row.Launch, row.Music, row.Review, row.Sound });
    }

    [Fact]
    public void AToyThatReachesTheBottomRunsOffAsItsPet()
    {
        OpenPanel();
        Play();
        int rows = phone.Run(() => GamePlay.rows);
        // The toy sits just above a two-cube colour 1 group in the bottom row, so the blast drops
        // it to the bottom.
        SetBoard((rows - 2, 0, "Move_Toy_One"), (rows - 1, 0, "Move_Block1"), (rows - 1, 1, "Move_Block1"));
        phone.TapCell(rows - 1, 1);
        phone.Settle();
        // The pet list is private and is read by reflection; exactly one pet is made, and no toy
        // key is left on the board.
        var pets = phone.Run(() => ((IList)Private(GamePlay.Instance, "_list_of_pets")).Cast<object>().ToArray());
        Assert.Single(pets);
        Assert.Equal(0, Count("Move_Toy"));
        float start = phone.Run(() => ((Vector2)Private(pets[0], "_position")).X);
        phone.Wait(0.5f);
        // The pet's x grows over 0.5 s, so it is moving to the right.
        Assert.True(phone.Run(() => ((Vector2)Private(pets[0], "_position")).X) > start);
    }
}
