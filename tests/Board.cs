using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Shared;
using Toy_Blast;
using Xunit;

/// <summary>
/// A level started from the map as a player starts it, and its board as a test sets, taps and
/// reads it on the game thread.
/// </summary>
static class Board
{
    static readonly MethodInfo quiet = typeof(GamePlay).GetMethod("IsBoardQuiet", BindingFlags.NonPublic | BindingFlags.Instance);
    static readonly FieldInfo refill = typeof(GamePlay).GetField("canSetMoveindexMatrix", BindingFlags.NonPublic | BindingFlags.Instance);

    public static GameScreen Screen(this Phone phone) { return phone.Run(() => ScreenManager.updateableGameScreen); }

    /// <summary>Lets the game run in steps of 0.1 s until the condition holds.</summary>
    public static void WaitFor(this Phone phone, Func<bool> condition, float seconds = 15)
    {
        for (float t = 0; t < seconds && !phone.Run(condition); t += 0.1f)
            phone.Wait(0.1f);
        Assert.True(phone.Run(condition), "timed out in game time");
    }

    /// <summary>The map opens on the level (made the player's level, so the marker walks to it and
    /// opens its start panel), and PLAY starts it.</summary>
    public static void Play(this Phone phone, int level)
    {
        phone.Run(() =>
        {
            MainPage.LevelNumber = level;
            LevelPage.Instance.isPlayScreen = false;
            ScreenManager._instance.setCurrentScreen(LevelPage.Instance);
        });
        phone.WaitFor(() => LevelPage.Instance.isPlayScreen);
        Assert.Equal(level, phone.Run(() => LevelPage.Instance.calculateLevel));
        phone.Tap(240, 580);
        Assert.Same(GamePlay.Instance, phone.Screen());
        phone.Settle();
    }

    /// <summary>Nothing on the board moves, blasts or waits to, and no goal item is in flight.</summary>
    public static bool Quiet()
    {
        return (bool)quiet.Invoke(GamePlay.Instance, null) && !(bool)refill.GetValue(GamePlay.Instance) && GamePlay.Instance._listOfCollect.Count == 0;
    }

    /// <summary>Lets the board settle; asked to, it settles as after a move even when nothing moved.</summary>
    public static void Settle(this Phone phone, bool again = false)
    {
        if (again)
            phone.Run(() => refill.SetValue(GamePlay.Instance, true));
        phone.WaitFor(Quiet);
    }

    /// <summary>Sets every cell, one character each: 1-6 a cube of that colour, V and H a rocket,
    /// B a bomb, C a colour blast of colour 1, K a brick, T a toy, x a hole. No timers or bubbles
    /// are left.</summary>
    public static void Set(this Phone phone, Func<int, int, char> cell)
    {
        phone.Run(() =>
        {
            for (int r = 0; r < GamePlay.rows; r++)
            {
                for (int c = 0; c < GamePlay.cols; c++)
                {
                    char k = cell(r, c);
                    GamePlay._matrix[r, c] = k == 'V' ? "Move_Vertical_Blast" : k == 'H' ? "Move_Horizontal_Blast" : k == 'B' ? "Move_Bomb_Blast"
                        : k == 'C' ? "Move_Color_Blast1" : k == 'K' ? "Fixed_Brick" : k == 'T' ? "Move_Toy_One" : k == 'x' ? "None" : "Move_Block" + k;
                    GamePlay.Instance._timer_matrix[r, c] = -1;
                    GamePlay.Instance._Bubble_matrix[r, c] = false;
                }
            }
        });
    }

    public static void Set(this Phone phone, params string[] rows)
    {
        Assert.Equal((rows.Length, rows[0].Length), phone.Run(() => (GamePlay.rows, GamePlay.cols)));
        phone.Set((r, c) => rows[r][c]);
    }

    /// <summary>Rows of colours 2 and 3 in turn, with a group of colour 1 on the cells given.</summary>
    public static void Group(this Phone phone, Func<int, int, bool> group)
    {
        phone.Set((r, c) => group(r, c) ? '1' : r % 2 == 0 ? '2' : '3');
    }

    /// <summary>The level's goals replaced by these, in their slots.</summary>
    public static void Goals(this Phone phone, params (GamePlay.ResourcesType type, int count)[] goals)
    {
        phone.Run(() =>
        {
            GamePlay.Instance._list_of_target.Clear();
            for (int i = 0; i < goals.Length; i++)
                GamePlay.Instance._list_of_target.Add(new Target((int)goals[i].type, goals[i].count, i, 0));
        });
    }

    public static Target Goal(int i) { return GamePlay.Instance._list_of_target[i]; }

    /// <summary>A tap on the centre of the cell.</summary>
    public static void TapCell(this Phone phone, int row, int col)
    {
        Vector2 at = phone.Run(() => new Vector2(GamePlay.leftGap + col * GamePlay.imageWidth + GamePlay.imageWidth / 2,
            GamePlay.upperGap + row * GamePlay.imageHeight + GamePlay.imageHeight / 2));
        phone.Tap(at.X, at.Y);
    }

    /// <summary>With this many moves left, a tap blasts a group of three in the bottom-left corner.</summary>
    public static void Move(this Phone phone, int moves)
    {
        int last = phone.Run(() => GamePlay.rows - 1);
        phone.Group((r, c) => (r == last && c < 2) || (r == last - 1 && c == 0));
        phone.Run(() => GamePlay.moves = moves);
        phone.TapCell(last, 0);
    }

    /// <summary>The goal met by a group of three with two moves to spare, then the summary.</summary>
    public static void Win(this Phone phone)
    {
        phone.Goals((GamePlay.ResourcesType.Move_Block_One, 3));
        phone.Run(() => GamePlay.Instance._star_scores = new[] { 1, 1000000 });
        phone.Move(3);
        phone.WaitFor(() => ScreenManager.updateableGameScreen == GameSummary.Instance, 30);
    }
}
