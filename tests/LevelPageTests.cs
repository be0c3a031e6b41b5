/*
 * Tests the level map opened from the main page's play button. It checks the start panel's open
 * and close paths, drag scrolling with its limits, and the episode arrows. The constructor puts
 * level 1, a closed panel and the main page in place, so each test starts from the same map. The
 * map's private scroll offset and episode are read by reflection on the game thread.
 */
using System.Reflection;
using Microsoft.Xna.Framework;
using Shared;
using Xunit;

/// <summary>The level map, from the main page's play button.</summary>
[Collection("phone")]
public class LevelPageTests
{
    readonly Phone phone;

    public LevelPageTests(Phone phone)
    {
        this.phone = phone;
        phone.Run(() =>
        {
            MainPage.LevelNumber = 1;
            LevelPage.Instance.isPlayScreen = false;
            ScreenManager._instance.setCurrentScreen(MainPage.Instance);
        });
    }

    static T Field<T>(string name)
    {
        // A renamed field makes GetField return null, and the cast then throws inside the step.
        return (T)typeof(LevelPage).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(LevelPage.Instance);
    }

    bool PanelOpen() { return phone.Run(() => LevelPage.Instance.isPlayScreen); }

    void OpenMap()
    {
        phone.Tap(240, 520);
        // 1.2 seconds of game time let the screen change finish before the check.
        phone.Wait(1.2f);
        Assert.Same(LevelPage.Instance, phone.Run(() => ScreenManager.updateableGameScreen));
    }

    [Fact]
    public void PlayOpensTheMapWhoseMarkerOpensTheStartPanelThatCloseAndBackLeave()
    {
        OpenMap();
        Assert.True(PanelOpen());
        // Lets 1.6 seconds of game time pass before the close tap at (400,195).
        phone.Wait(1.6f);
        phone.Tap(400, 195);
        Assert.False(PanelOpen());
        phone.Tap(218, 659);
        Assert.True(PanelOpen());
        // The first Back only closes the panel. The second leaves the map.
        phone.Back();
        Assert.False(PanelOpen());
        phone.Back();
        Assert.Same(MainPage.Instance, phone.Run(() => ScreenManager.updateableGameScreen));
    }

    [Fact]
    public void DragScrollsWithinTheMapALockedLevelDoesNothingAndTheArrowsChangeEpisode()
    {
        OpenMap();
        phone.Back();
        // Three moves of 60 drag 180 screen units downward. The offset is checked only against the
        // range 1 to 200.
        phone.Touch(240, 300, new Vector2(0, 60), new Vector2(0, 60), new Vector2(0, 60));
        float scrolled = phone.Run(() => Field<float>("CurrentYCord"));
        Assert.InRange(scrolled, 1f, 200f);
        // Four drags of 600 each would pass any limit, so the offset stops at its upper bound of
        // 200.
        for (int i = 0; i < 4; i++)
            phone.Touch(240, 100, new Vector2(0, 200), new Vector2(0, 200), new Vector2(0, 200));
        Assert.Equal(200f, phone.Run(() => Field<float>("CurrentYCord")));
        // One upward drag of 900 brings the offset down to its floor of 0.
        phone.Touch(240, 700, new Vector2(0, -300), new Vector2(0, -300), new Vector2(0, -300));
        Assert.Equal(0f, phone.Run(() => Field<float>("CurrentYCord")));
        phone.Tap(249, 604);
        Assert.False(PanelOpen());
        Assert.Equal(1, phone.Run(() => Field<int>("current_episode")));
        // The right arrow moves to episode 2. Two left taps return to 1, so a left tap at episode
        // 1 stays at 1.
        phone.Tap(430, 750);
        Assert.Equal(2, phone.Run(() => Field<int>("current_episode")));
        phone.Tap(50, 750);
        phone.Tap(50, 750);
        Assert.Equal(1, phone.Run(() => Field<int>("current_episode")));
    }
}
