/*
 * Shows the modal end-of-level panel over the game, in a completed or a failed layout chosen by
 * the static isLevelComplete flag. ReInitialize loads the score, best score, stars and coin
 * reward, and starts the panel sliding in from X = -500. Update waits for the panel's X to reach
 * exactly 0 before it accepts taps and starts the star and coin animations. A tapped button pulses
 * through UpdateScale, which starts the slide-out. When X reaches 600, Update switches screens
 * according to ButtonNumber. All layout offsets come from UpdateConfiguration, so it must run
 * before drawing.
 */
namespace Shared
{
	using DBHelper;
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;
	using Microsoft.Xna.Framework.Input.Touch;
	using MonoGame.Extended.BitmapFonts;
	using Shared.Helpers;
	using System;
	using System.Collections.Generic;
	using Toy_Blast;
	using Xamarin.Facebook.Share.Model;
	using Xamarin.Facebook.Share.Widget;
	using Activity = Android.App.Activity;
	internal sealed class GameSummary : GameScreen
	{
		public Texture2D gameSummaryImage;
		/// <summary>
		/// Base Y for the score row and target row; the constructor sets it from the language, so
		/// it is fixed for the singleton's lifetime.
		/// </summary>
		private int Initial_YGap;
		private Color color = Color.Black;
		private Vector2 diff = new Vector2(0f, 0f);
		/// <summary>
		/// The three animated reward stars; only the first starCount of them are updated and drawn.
		/// </summary>
		private Star[] _stars = new Star[3];
		/// <summary>
		/// Per-button pulse size from 0 to 4 pixels, shared by drawing and hit-testing so the tap
		/// area grows with the image.
		/// </summary>
		private int[] _scale = new int[3];
		/// <summary>
		/// True while a button's pulse is growing; cleared at the peak so UpdateScale shrinks it
		/// back.
		/// </summary>
		private bool[] isClick = new bool[3];
		/// <summary>
		/// Blocks further button taps once one has been chosen, until the next ReInitialize.
		/// </summary>
		private bool IsHomeNextClicked;
		private bool isScreenMove;
		public static int starNumber;
		public static bool isLevelComplete;
		public GamePets _sad_panda;
		public AudioEffect _coin_sound = new AudioEffect("coin", 3);
		private static GameSummary gameSummary;
		private bool canDetectTouch;
		public Texture2D effect;
		private TweenAccesors.TweenObject _tweenObject;
		private List<TweenAccesors.TweenTexture2D> _coins = new List<TweenAccesors.TweenTexture2D>();
		private string tempSTR = "";
		private int y_extra_gap_orientation;
		private int x_extra_gap_orientation;
		/// <summary>
		/// Copied from GamePlay in ReInitialize; it bounds the star loops in Update and
		/// DrawCompleteAlertScreen, so values above 3 would overrun _stars.
		/// </summary>
		private int starCount;
		private int currentScore;
		private int best_score;
		private bool isStartCoins;
		/// <summary>
		/// Displayed coin total; it starts at the pre-reward total and rises by one as each flying
		/// coin lands.
		/// </summary>
		private int coinCount;
		public static int coin_given;
		/// <summary>
		/// Private so that Instance is the only way to get the screen.
		/// </summary>
		private GameSummary()
		{
			myGestureType = GestureType.Tap;
			switch (ScreenManager.language)
			{
				case ScreenManager.Language.English:
					Initial_YGap = 140;
					break;
				case ScreenManager.Language.NonEnglish:
					Initial_YGap = 147;
					break;
			}
		}
		public static GameSummary Instance
		{
			get
			{
				if (gameSummary == null)
				{
					gameSummary = new GameSummary();
				}
				return gameSummary;
			}
		}
		public override void Initialize()
		{
			_tweenObject = new TweenAccesors.TweenObject();
			int bonusAdd= 10;
			// These positions are replaced by UpdateConfiguration, which ReInitialize calls; only
			// the scale, rotation and last argument persist.
			_stars[0] = new Star(Vector2(129f, 316 + bonusAdd), 1.2f, MathHelper.ToRadians(-13f), 1);
			_stars[1] = new Star(Vector2(238f, 273 + bonusAdd), 1.48f, MathHelper.ToRadians(0f), 10);
			_stars[2] = new Star(Vector2(347f, 316 + bonusAdd), 1.2f, MathHelper.ToRadians(16f), 19);
			base.Initialize();
		}
		public override void ReInitialize()
		{
			IsHomeNextClicked = false;
			// Runs before the slide-in setup below, because UpdateConfiguration resets the panel
			// to X = 0 and the next lines then move it back off screen.
			UpdateConfiguration();
			best_score = 0;
			isStartCoins = false;
			if (isLevelComplete)
			{
				// isLevelComplete must already be set by the caller, since it picks this whole
				// branch.
				screenManager.ShowInterstitialAd(GamePlay.levelNumber);
				for (int i = 0; i < _stars.Length; i++)
				{
					_stars[i].Reset(1 + i * 15, i + 1);
				}
				DatabaseHelperClass databaseHelperClass = new DatabaseHelperClass();
				// best_score stays 0 when the database has no row for this level.
				tblStar leveldetails = databaseHelperClass.ReadLevelInfo(GamePlay.levelNumber);
				starCount = GamePlay.starCount;
				currentScore = GamePlay.levelScore;
				if (leveldetails != null)
				{
					best_score = Convert.ToInt32(leveldetails.Score);
				}
				_coins.Clear();
				// Subtracting the reward makes the counter start at the old total; for example,
				// with 120 total coins and 5 given, it shows 115 and counts up to 120 as the coins
				// arrive.
				coinCount = MainPage.TotalCoins - coin_given;
				// Coins start below centre at 0.85 scale in portrait, and at the left middle at
				// 0.45 in landscape.
				if (screenManager.screen_orientation == ScreenManager.Orientation.Portrait)
				{
					for (int i = 0; i < coin_given; i++)
					{
						_coins.Add(new TweenAccesors.TweenTexture2D(GamePlay.Instance._assets[3], Vector2(Device_Width/2, 700f), Vector2(0.85f, 0.85f), 0f, Color.White));
					}
				}
				else
				{

					for (int i = 0; i < coin_given; i++)
					{
						_coins.Add(new TweenAccesors.TweenTexture2D(GamePlay.Instance._assets[3], Vector2(100f, Device_Height / 2), Vector2(0.45f, 0.45f), 0f, Color.White));
					}
				}
			}
			// Both layouts need every button un-pulsed, including the third one that only the
			// completed layout draws.
			for (int i = 0; i < isClick.Length; i++)
			{
				isClick[i] = false;
				_scale[i] = 0;
			}
			IsButtonClicked = false;
			ButtonNumber = -1;
			isScreenMove = true;
			starNumber = 1;
			canDetectTouch = false;
			screenManager.tweenManager.killTarget(_tweenObject);
			_tweenObject.Equation = TweenEngine.TweenEquations.easeOutElastic;
			// The panel starts off screen to the left; Update treats an X of exactly 0 as the end
			// of the slide-in.
			_tweenObject.Location = Vector2(-500f, 0f);
			screenManager.UpdateTween(_tweenObject, TweenAccesors.Vector2Accessor.X, 1f, 500f);
			base.ReInitialize();
		}
		public override void LoadContent()
		{
			base.LoadContent();
		}
		/// <summary>
		/// Advances the clicked button's pulse by one pixel per call. Its _scale goes 0, 1, 2, 3,
		/// then 4 with isClick cleared, then back through 3, 2, 1 to 0, so a tap lasts about eight
		/// updates. When the clicked button returns to 0, the panel is reset to X = 0 and tweened
		/// out; Update acts once X equals 600. Unclicked buttons just stay clamped at 0.
		/// </summary>
		public void UpdateScale()
		{
			//Clicked thumb
			if (IsButtonClicked)
			{
				for (int i = 0; i < isClick.Length; i++)
				{
					if (isClick[i])
					{
						if (_scale[i] + 1 < 4)
						{
							_scale[i]++;
						}
						else
						{
							_scale[i] = 4;
							isClick[i] = false;
						}
					}
					else
					{
						if (_scale[i] - 1 > 0)
						{
							_scale[i]--;
						}
						else
						{
							_scale[i] = 0;
							// Only the clicked button triggers the exit, so the other buttons
							// reaching 0 have no effect.
							if (i == ButtonNumber)
							{
								IsButtonClicked = false;
								screenManager.tweenManager.killTarget(_tweenObject);
								_tweenObject.Equation = TweenEngine.TweenEquations.easeInOutElastic;
								_tweenObject.Location = Vector2(0f, 0f);
								screenManager.UpdateTween(_tweenObject, TweenAccesors.Vector2Accessor.X, 1f, 600f);
							}
						}
					}
				}
			}
		}
		public override void Draw(GameTime gameTime)
		{
			// Darkens the screen behind the panel at 75% opacity.
			spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black * 0.75f);
			if (isLevelComplete)
			{
				DrawCompleteAlertScreen();
			}
			else
			{
				DrawFailedAlertScreen();
			}
			base.Draw(gameTime);
		}
		public override void SetAdRectangle()
		{
			screenManager.adProviderRectangle = Rectangle(0, 0, 480, 80);
			base.SetAdRectangle();
		}
		public override void UpdateConfiguration()
		{
			// Landscape shifts every element 160 right and 120 up and sets an empty ad rectangle;
			// portrait only shifts down by 10.
			if (screenManager.screen_orientation == ScreenManager.Orientation.Landscape)
			{
				y_extra_gap_orientation = -120;
				x_extra_gap_orientation = 160;
				screenManager.adProviderRectangle = Rectangle(0, 0, 0, 0);
				isTopAddAvailable = true;
				isBottomAddAvailable = false;
				isServerAddAvailable = false;
				_stars[0].SetPosition(144 + x_extra_gap_orientation, 296 + y_extra_gap_orientation);
				_stars[1].SetPosition(238 + x_extra_gap_orientation, 253 + y_extra_gap_orientation);
				_stars[2].SetPosition(332 + x_extra_gap_orientation, 296 + y_extra_gap_orientation);
			}
			else
			{
				isTopAddAvailable = true;
				isBottomAddAvailable = false;
				isServerAddAvailable = true;
				y_extra_gap_orientation = 10;
				x_extra_gap_orientation = 0;
				screenManager.adProviderRectangle = Rectangle(0, 0, 720, 80);
				_stars[0].SetPosition(129 + x_extra_gap_orientation, 276 + y_extra_gap_orientation);
				_stars[1].SetPosition(238 + x_extra_gap_orientation, 233 + y_extra_gap_orientation);
				_stars[2].SetPosition(347 + x_extra_gap_orientation, 276 + y_extra_gap_orientation);
			}
			// Stops any running slide and snaps the panel into place, so an orientation change
			// mid-animation leaves the panel centred.
			screenManager.tweenManager.killTarget(_tweenObject);
			_tweenObject.Location = Vector2(0f, 0f);
			base.UpdateConfiguration();
		}
		private void DrawFailedAlertScreen()
		{
			// The failed layout sits 50 pixels higher than the shared vertical offset.
			int y_offset = y_extra_gap_orientation - 50;
			spriteBatch.Draw(GamePlay.Instance.SpriteArray[10], Vector2(_tweenObject.Location.X + Device_Width / 2, Device_Height / 2), null, Color.White, 0f, Vector2(GamePlay.Instance.SpriteArray[10].Width / 2, GamePlay.Instance.SpriteArray[10].Height / 2), 0.85f, SpriteEffects.None, 0f);
			spriteBatch.DrawString(Bitmap_Font, "LEVEL FAILED", Vector2(70f + (Device_Width - 0.5f * Bitmap_Font.MeasureString("LEVEL FAILED").Width) / 2f + _tweenObject.Location.X, 415 + y_offset), Color.White, 0f, Vector2(0f, 0f), 0.5f, SpriteEffects.None, 0f);
			y_offset = y_extra_gap_orientation + 10;
			Vector2 location = _tweenObject.Location;
			// Centres the row of level targets: with a 480-wide screen and 3 targets, (480 - 195)
			// / 2 + 55 gives 197 under integer division, so targets sit at 197, 267 and 337.
			float x = (Device_Width - GamePlay.Instance._list_of_target.Count * 65) / 2 + 55;
			for (int i = 0; i < GamePlay.Instance._list_of_target.Count; i++)
			{
				GamePlay.Instance._list_of_target[i].Draw(spriteBatch, Vector2(x + i * 70, Initial_YGap + 270 + y_offset) + location, 0.75f);
				// One of two status sprites is drawn beside each target, chosen by whether its
				// Level_display_count is still above zero.
				if (GamePlay.Instance._list_of_target[i].Level_display_count > 0)
				{
					spriteBatch.Draw(GamePlay.Instance.SpriteArray[8], Vector2(x + i * 70 - 3f, Initial_YGap + 270 + y_offset + 28f) + Vector2(62f, 0f) + location, null, Color.White, 0f, Vector2(GamePlay.Instance.SpriteArray[8].Width / 2, GamePlay.Instance.SpriteArray[8].Height / 2), 0.75f, SpriteEffects.None, 0f);
				}
				else
				{
					spriteBatch.Draw(GamePlay.Instance.SpriteArray[9], Vector2(x + i * 70 - 3f, Initial_YGap + 270 + y_offset + 28f) + Vector2(62f, 0f) + location, null, Color.White, 0f, Vector2(GamePlay.Instance.SpriteArray[9].Width / 2, GamePlay.Instance.SpriteArray[9].Height / 2), 0.75f, SpriteEffects.None, 0f);
				}
			}
			// Only two buttons here, so only ButtonNumber 0 or 1 can be set from this layout.
			for (int i = 0; i < 2; i++)
			{
				// Subtracting _scale from the position while adding 2 * _scale to the size keeps
				// the button centred as it pulses; at _scale 4 it grows from 85 to 93 pixels
				// square.
				spriteBatch.Draw(GamePlay.Instance._assets[31 + i], Rectangle((int)_tweenObject.Location.X + 120 + i * 150 - _scale[i] + x_extra_gap_orientation, 530 + y_extra_gap_orientation - _scale[i], 85 + 2 * _scale[i], 85 + 2 * _scale[i]), Color.White);
			}
		}
		private void DrawCompleteAlertScreen()
		{
			int y_offset = y_extra_gap_orientation;
			spriteBatch.Draw(gameSummaryImage, Vector2(_tweenObject.Location.X + Device_Width / 2, Device_Height / 2), null, Color.White, 0f, Vector2(gameSummaryImage.Width / 2, gameSummaryImage.Height / 2), 1f, SpriteEffects.None, 0f);
			spriteBatch.Draw(GamePlay.Instance._assets[4], Vector2(Device_Width / 2, 160f) + _tweenObject.Location, null, Color.White, 0f, Vector2(GamePlay.Instance._assets[4].Width / 2, GamePlay.Instance._assets[4].Height / 2), 1f, SpriteEffects.None, 0f);
			// The title is drawn twice: a slightly larger green copy 2 pixels left of and below a
			// white copy, giving a shadow.
			spriteBatch.DrawString(GameScreen.gameFont, "Level " + GamePlay.levelNumber, Vector2((Device_Width - 0.51f * GameScreen.gameFont.MeasureString("Level " + GamePlay.levelNumber).X) / 2f - 2f, 130f) + _tweenObject.Location, Color.Green, 0f, Vector2(0f, 0f), 0.51f, SpriteEffects.None, 0f);
			spriteBatch.DrawString(GameScreen.gameFont, "Level " + GamePlay.levelNumber, Vector2((Device_Width - 0.5f * GameScreen.gameFont.MeasureString("Level " + GamePlay.levelNumber).X) / 2f, 128f) + _tweenObject.Location, Color.White, 0f, Vector2(0f, 0f), 0.5f, SpriteEffects.None, 0f);
			// Empty star outlines are always drawn; the earned stars are drawn on top of them
			// later.
			spriteBatch.Draw(LevelPage.star[1], Vector2(_tweenObject.Location.X + 129f + x_extra_gap_orientation, 276 + y_offset), null, Color.White, MathHelper.ToRadians(-13f), Vector2(LevelPage.star[1].Width / 2, LevelPage.star[1].Height / 2), 1.0500001f, SpriteEffects.None, 0f);
			spriteBatch.Draw(LevelPage.star[1], Vector2(_tweenObject.Location.X + 238f + x_extra_gap_orientation, 233 + y_offset), null, Color.White, MathHelper.ToRadians(0f), Vector2(LevelPage.star[1].Width / 2, LevelPage.star[1].Height / 2), 1.2950001f, SpriteEffects.None, 0f);
			spriteBatch.Draw(LevelPage.star[1], Vector2(_tweenObject.Location.X + 347f + x_extra_gap_orientation, 276 + y_offset), null, Color.White, MathHelper.ToRadians(16f), Vector2(LevelPage.star[1].Width / 2, LevelPage.star[1].Height / 2), 1.0500001f, SpriteEffects.None, 0f);
			// These rectangles must match the hit boxes in Update, which compute the same values
			// as 100 + i * 100.
			spriteBatch.Draw(GamePlay.Instance._assets[31], Rectangle((int)_tweenObject.Location.X + 100 + x_extra_gap_orientation - _scale[0], 520 + y_extra_gap_orientation - _scale[0], 85 + 2 * _scale[0], 85 + 2 * _scale[0]), Color.White);
			spriteBatch.Draw(GamePlay.Instance._assets[32], Rectangle((int)_tweenObject.Location.X + 100 + x_extra_gap_orientation + 100 - _scale[1], 520 + y_extra_gap_orientation - _scale[1], 85 + 2 * _scale[1], 85 + 2 * _scale[1]), Color.White);
			spriteBatch.Draw(GamePlay.Instance._assets[33], Rectangle((int)_tweenObject.Location.X + 100 + x_extra_gap_orientation + 200 - _scale[2], 520 + y_extra_gap_orientation - _scale[2], 85 + 2 * _scale[2], 85 + 2 * _scale[2]), Color.White);
			spriteBatch.Draw(MainPage.Instance._fb_buttons[1], Vector2(Device_Width - MainPage.Instance._fb_buttons[1].Width - 25 + (int)_tweenObject.Location.X, Device_Height - MainPage.Instance._fb_buttons[1].Height - 25 + y_extra_gap_orientation), Color.White);
			spriteBatch.DrawString(Bitmap_Font, "LEVEL COMPLETED", Vector2((Device_Width - 0.5f * Bitmap_Font.MeasureString("LEVEL COMPLETED").Width) / 2f + _tweenObject.Location.X, 340 + y_offset), Color.White, 0f, Vector2(0f, 0f), 0.5f, SpriteEffects.None, 0f);
			y_offset = y_extra_gap_orientation + 50;
			spriteBatch.DrawString(Bitmap_Font, "Score", Vector2(_tweenObject.Location.X + 140f + x_extra_gap_orientation, Initial_YGap + 250 - 30 + y_offset), Color.White, 0f, Vector2(0f, 0f), 0.45f, SpriteEffects.None, 0f);
			// Centres the value under its label: the offset is half the difference between the
			// label width at 0.45 scale and the value width at 0.4 scale.
			spriteBatch.DrawString(Bitmap_Font, currentScore.ToString(), Vector2(_tweenObject.Location.X + 140f + x_extra_gap_orientation + (0.45f * Bitmap_Font.MeasureString("Score").Width - 0.4f * Bitmap_Font.MeasureString(currentScore.ToString()).Width) / 2f, Initial_YGap + 290 - 30 + y_offset), Color.White, 0f, Vector2(0f, 0f), 0.4f, SpriteEffects.None, 0f);
			spriteBatch.DrawString(Bitmap_Font, "Best", Vector2(_tweenObject.Location.X + 280f + x_extra_gap_orientation, Initial_YGap + 250 - 30 + y_offset), Color.White, 0f, Vector2(0f, 0f), 0.45f, SpriteEffects.None, 0f);
			spriteBatch.DrawString(Bitmap_Font, best_score.ToString(), Vector2(_tweenObject.Location.X + 280f + x_extra_gap_orientation + (0.45f * Bitmap_Font.MeasureString("Best").Width - 0.4f * Bitmap_Font.MeasureString(best_score.ToString()).Width) / 2f, Initial_YGap + 290 - 30 + y_offset), Color.White, 0f, Vector2(0f, 0f), 0.4f, SpriteEffects.None, 0f);
			// Only earned stars are drawn, so zero stars leaves just the outlines.
			for (int i = 0; i < starCount; i++)
			{
				_stars[i].Draw(spriteBatch, _tweenObject.Location);
			}
			spriteBatch.Draw(GamePlay.Instance._assets[2], Vector2(10f, 715f), Color.White);
			LevelPage.Instance.DrawCoins(coinCount.ToString(), "score_", Vector2(90f, 745f), 0.6f);
			if (_coins.Count > 0)
			{
				for (int i = 0; i < _coins.Count; i++)
				{
					spriteBatch.Draw(_coins[i]._image, _coins[i].getPosition(), null, _coins[i].getColor(), 0f, Vector2(_coins[i]._image.Width / 2, _coins[i]._image.Height / 2), _coins[i].getScale(), SpriteEffects.None, 0f);
				}
			}
		}
		public override void Update(GameTime gameTime)
		{
			if (isLevelComplete)
			{

				// An exact float comparison: nothing below starts until the slide-in tween lands
				// exactly on 0.
				if (_tweenObject.Location.X == 0f)
				{
					canDetectTouch = true;
					for (int i = 0; i < starCount; i++)
					{
						_stars[i].Movement(gameTime);
					}

					// Starts the coin tweens once per showing; isStartCoins is reset in
					// ReInitialize.
					if (!isStartCoins)
					{
						// Each coin starts 0.2 seconds after the one before it; three coins start
						// at 0, 0.2 and 0.4 seconds.
						float delay = 0;
						for (int i = 0; i < _coins.Count; i++)
						{
							// For each coin, this runs two parallel tracks: a scale sequence up to
							// 1.2 over 0.5 s and then down to 0.8 over 1 s, and a 1.5 s move to
							// the coin counter at (55, 749). Both tracks end together.
							TweenEngine.Timeline.createParallel().beginParallel()
								.beginSequence()
								.push(TweenEngine.Tween.to(_coins[i], (int)TweenAccesors.Texture2DAccessor.SCALE_XY, 0.5f).target(1.2f, 1.2f).ease(TweenEngine.TweenEquations.easeNone))
								.push(TweenEngine.Tween.to(_coins[i], (int)TweenAccesors.Texture2DAccessor.SCALE_XY, 1f).target(0.8f, 0.8f).ease(TweenEngine.TweenEquations.easeNone))
								.end()
								.push(TweenEngine.Tween.to(_coins[i], (int)TweenAccesors.Texture2DAccessor.POS_XY, 1.5f).target(55f, 749f).ease(TweenEngine.TweenEquations.easeInBack))
								.end()
								.Delay(delay)
								.start(screenManager.tweenManager);
							delay += 0.2f;
						}
						isStartCoins = true;
					}
					else
					{
						for (int i = 0; i < _coins.Count; i++)
						{
							// A coin counts as landed only when its position equals the tween's
							// target exactly.
							if (_coins[i].getPosition() == Vector2(55f, 749f))
							{
								_coin_sound.PlaySound();
								coinCount++;
								screenManager.tweenManager.killTarget(_coins[i]);
								// Decrementing i after RemoveAt keeps the loop from skipping the
								// coin that shifts into this index.
								_coins.RemoveAt(i);
								i--;

							}

							// Once every coin has landed, the coin total is written to the
							// database through MainPage.
							if (_coins.Count == 0)
							{
                                MainPage.UpdateDatabaseInfo(5, MainPage.TotalCoins, 2, MainPage.TotalCoins);
							}
						}
					}
				}
			}
			else
			{
				if (_tweenObject.Location.X == 0f)
				{
					canDetectTouch = true;
				}
			}
			UpdateScale();
			// An X of 600 marks the end of the slide-out started by UpdateScale; ButtonNumber is
			// reset so the switch does not fire again.
			if (_tweenObject.Location.X == 600f)
			{
				switch (ButtonNumber)
				{
					// Button 0 returns to the main page.
					case 0:
						ButtonNumber = -1;
						IsHomeNextClicked = true;
						screenManager.setCurrentScreen(MainPage.Instance, false, false);
						break;
					// Button 2 goes to the level page. On every 20th level, the feedback prompt is
					// also shown when setting 2 is 0.
					case 2:
						IsHomeNextClicked = true;
						ButtonNumber = -1;
						screenManager.swapScreen();
						screenManager.setCurrentScreen(LevelPage.Instance, false, false);
                        if (MainPage.settingArray[2] == 0 && Toy_Blast.GamePlay.levelNumber % 20 == 0)
                        {
                            FeedbackHelper.Default.Initialise(this.screenManager, true);
                        }
                        break;
					// Button 1 restarts the level by reinitialising gameplay.
					case 1:
						ButtonNumber = -1;
						IsHomeNextClicked = true;
						screenManager.swapScreen();
						GamePlay.Instance.ReInitialize();
						break;
				}
			}
			// Drains the gesture queue so that old taps do not pile up; taps are ignored until the
			// panel has finished sliding in.
			while (TouchPanel.IsGestureAvailable)
			{
				gesture = TouchPanel.ReadGesture();
				if (gesture.GestureType == GestureType.Tap && canDetectTouch)
				{
					// A tap on the ad exits the loop, which leaves any remaining gestures in the
					// queue for the next update.
					if (screenManager.isClickOnAdd() == false)
					{
						if (isLevelComplete)
						{
							if (!IsHomeNextClicked)
							{
								// The share button's hit box repeats its draw position. Checking
								// it first means a tap on it opens the share dialog and exits the
								// gesture loop without testing the other buttons.
								if (screenManager.checkPoints(Vector2(Device_Width - MainPage.Instance._fb_buttons[1].Width - 25 + (int)_tweenObject.Location.X, Device_Height - MainPage.Instance._fb_buttons[1].Height - 25 + y_extra_gap_orientation), MainPage.Instance._fb_buttons[1].Width, MainPage.Instance._fb_buttons[1].Height))
								{
									ShareDialog shareDialog = new Xamarin.Facebook.Share.Widget.ShareDialog(Activity1._instance);
									ShareLinkContent.Builder builder = new ShareLinkContent.Builder();
									builder.SetContentUrl(
										Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=" + Activity1._instance.ApplicationContext.PackageName));
									ShareContent content = builder.Build();
									shareDialog.Show(content);
									break;
								}
								// The hit boxes use the current _scale, matching
								// DrawCompleteAlertScreen. All three cases perform the same steps
								// and differ only in the index they store.
								for (int i = 0; i < 3; i++)
								{
									if (screenManager.checkPoints(Rectangle((int)_tweenObject.Location.X + 100 + x_extra_gap_orientation + i * 100 - _scale[i], 520 + y_extra_gap_orientation - _scale[i], 85 + 2 * _scale[i], 85 + 2 * _scale[i])))
									{
										switch (i)
										{
											case 0:
												AudioManager.PlaySound("click");
												isScreenMove = false;
												ButtonNumber = i;
												isClick[i] = true;
												IsButtonClicked = true;
												// Setting IsHomeNextClicked blocks other taps while
												// the pulse and slide-out run.
												IsHomeNextClicked = true;
												break;
											case 1:
												AudioManager.PlaySound("click");
												isScreenMove = false;
												ButtonNumber = i;
												isClick[i] = true;
												IsButtonClicked = true;
												IsHomeNextClicked = true;
												break;
											case 2:
												AudioManager.PlaySound("click");
												isScreenMove = false;
												ButtonNumber = i;
												isClick[i] = true;
												IsButtonClicked = true;
												IsHomeNextClicked = true;
												break;
										}
									}
								}
							}
						}
						else
						{
							if (!IsHomeNextClicked)
							{
								for (int i = 0; i < 2; i++)
								{
									// These hit boxes match the two buttons drawn in
									// DrawFailedAlertScreen; break stops at the first match.
									if (screenManager.checkPoints(Rectangle((int)_tweenObject.Location.X + 120 + i * 150 - _scale[i] + x_extra_gap_orientation, 530 + y_extra_gap_orientation - _scale[i], 85 + 2 * _scale[i], 85 + 2 * _scale[i])))
									{
										AudioManager.PlaySound("click");
										isScreenMove = false;
										ButtonNumber = i;
										isClick[i] = true;
										IsButtonClicked = true;
										IsHomeNextClicked = true;
										break;
									}
								}
							}
						}
					}
					else
					{
						break;
					}
				}
			}
			base.Update(gameTime);
		}
	}
}
