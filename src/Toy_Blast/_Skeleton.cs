// TEMPORARY compile skeleton of the missing board core: declarations only, to be replaced.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Shared;
using Toy_Blast.Code_Files;

namespace Toy_Blast
{
    class SpineAnimation
    {
        public SpineAnimation(Vector2 pos, string a, string b) { }
        public SpineAnimation(Vector2 pos, string a, string b, bool loop) { }
        public SpineAnimation(Vector2 pos, string a, int i, int j, bool loop) { }
        public SpineAnimation(string a, bool loop) { }
        public void Initialize(bool a, bool b) { }
        public void Draw(SpriteBatch spriteBatch, ScreenManager screenManager, Vector2 position) { }
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, ScreenManager screenManager, Vector2 position) { }
        public void SetAnimation(int index, bool loop) { }
        public void UpdateSlow(GameTime gameTime) { }
        public void UpdatePosition(GameTime gameTime) { }
    }

    public class AdRequest
    {
        public string CLickURL = "";
        public AdRequest(ScreenManager owner, string s) { }
        public void RequestAd() { }
    }

    sealed class PowerAddScreen : GameScreen
    {
        public static PowerAddScreen Instance { get; } = new PowerAddScreen();
        public int _selected_power;
    }

    // TEMPORARY, until the Spine stand-in gives SpineAnimation its is_finished: nothing plays
    // here, so every animation counts as finished at once.
    static class SpineAnimationFinished
    {
        extension(SpineAnimation animation)
        {
            public bool is_finished { get { return true; } }
        }
    }
}
