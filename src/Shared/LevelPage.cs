/*
 * Runs the episode map screen. Each episode is a tall, scrollable background with level buttons at
 * fixed coordinates, a marker and avatar on the player's current level, and a panel that slides in
 * to preview a level's goals and power-ups before play. ReInitialize finds the episode that holds
 * MainPage.LevelNumber. ReInitializeNew then loads that episode's background and button layout and
 * tweens the avatar from the previous level's button to the current one. Update reads touch
 * gestures only after that tween has ended: drags scroll the map, and taps switch episode, act on
 * the open panel, or are stored for checkTapping to match against level buttons in the same frame.
 * Call_Play_Screen prepares the chosen level in GamePlay and opens the panel, and the panel's play
 * button spends the selected power-ups and switches to GamePlay.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using MonoGame.Extended.BitmapFonts;

using TweenEngine;
using System.IO;
using TweenAccesors;
using System.Xml.Serialization;

using Toy_Blast;
using System.IO.IsolatedStorage;

using Android.Content;

using Shared.Helpers;

namespace Shared
{
    /// <summary>
    /// Singleton screen. The constructor is private and Instance creates the single object on first
    /// use, so every caller shares this map state and the static fields below.
    /// </summary>
    sealed class LevelPage : GameScreen
    {
        #region Variables
        // ----------------------------------------
        public static int actualLevel = 0;
        /// <summary>
        /// Scroll offset added to the background and to every level position. At 0 the bottom of
        /// the background meets the bottom of the screen, and vertical drags keep the value between
        /// 0 and y_boudary.
        /// </summary>
        private float CurrentYCord = 0;
        /// <summary>
        /// Holds the position of a tap that hit none of the fixed controls, so that checkTapping
        /// can test it against the level buttons later in the same Update.
        /// </summary>
        private Vector2 tappingPosition;
        /// <summary>
        /// Set true by updateLevel when a tap is stored in tappingPosition. checkTapping clears it
        /// on a miss, and panel and episode changes reset it.
        /// </summary>
        private bool isTap = false;
        private int tempLevelNumber = 0;

        /// <summary>
        /// Read here by fixed index: 1 sizes the review hit box, 2 is drawn under each unlocked
        /// power-up, 4 covers the screen on the last episode, 9 and 15 surround and form the
        /// default avatar, 10 is the close button, and 14 replaces a locked power-up. Index 0,
        /// index 3 and the GameSpriteSheet atlas index are also drawn on the panel. All entries
        /// start null and must be assigned before LoadContent and Draw read them.
        /// </summary>
        public Texture2D[] _textures = new Texture2D[16];
        /// <summary>
        /// Two star images for the panel. star[1] is drawn in all three slots, and star[0] is drawn
        /// over the first one, two or three slots to match the saved star count of the level.
        /// </summary>
        public static Texture2D[] star = new Texture2D[2];

        /// <summary>
        /// Animation drawn under the "Free Coins" label whenever a video ad is available.
        /// </summary>
        SpineAnimation _video_ad;
        private int episode_number;

        //page Setup
        static LevelPage levelPage;

        public Texture2D textCoin;
        /// <summary>
        /// Button centres for the episode currently shown, filled by AddLevelPositions in level
        /// order and in background coordinates before CurrentYCord is added. Each layout holds at
        /// least as many points as any episode that uses it, because DrawLevel and checkTapping
        /// index it up to Max_Level - 1.
        /// </summary>
        List<Vector2> _levelPositions = new List<Vector2>(); //to store location of levels on page
        int TotalStars;
        /// <summary>
        /// Avatar image. It starts as _textures[15] from LoadContent and is replaced in
        /// ReInitialize by the activity's profile picture when that picture is larger than 25 by
        /// 25.
        /// </summary>
        Texture2D textIcon;
        int bossDelay;
        /// <summary>
        /// Increased by 1 and wrapped at 360 on each Update. Draw passes it negated as the angle of
        /// the sprite behind the video-ad button, and SpriteBatch.Draw reads that angle in radians,
        /// so the sprite turns one radian per update.
        /// </summary>
        float rotation;

        /// <summary>
        /// True while the level panel is open. In that state drags are ignored, checkTapping does
        /// nothing, taps go to the panel's controls and Draw adds Target_Screen_Draw.
        /// </summary>
        public bool isPlayScreen = false;
        /// <summary>
        /// Global level number the panel shows. The play button copies it into
        /// GamePlay.levelNumber.
        /// </summary>
        public int calculateLevel;
        /// <summary>
        /// Counter that Update steps through 0..23, returning to 0 after 23.
        /// </summary>
        int animateIndex;
        /// <summary>
        /// Target of the avatar tween. Draw, Update and updateLevel compare _icon_move.Location
        /// with it using == to decide whether the avatar has arrived.
        /// </summary>
        Vector2 iconFinal;
        /// <summary>
        /// Looping marker animation that Draw places beneath the current level's button.
        /// </summary>
        Xml_Animation _current_level_anim;
        /// <summary>
        /// Loop index shared by DrawLevelNumber, DrawCoins and DrawNumber. It is a field rather
        /// than a local, so those methods must not run nested inside one another.
        /// </summary>
        int counter;

        /// <summary>
        /// One reusable sprite. Each digit renderer switches its image name before drawing a digit.
        /// </summary>
        TweenAccesors.TweenTexture2D _number_show;
        /// <summary>
        /// Position the avatar slides along after ReInitializeNew starts its one-second tween.
        /// </summary>
        TweenAccesors.TweenObject _icon_move;
        /// <summary>
        /// Panel offset. Call_Play_Screen animates Y from -500 to 0, and the draw methods add X to
        /// several scales as a bounce amount.
        /// </summary>
        TweenAccesors.TweenObject _tweenObject;
        /// <summary>
        /// Direction flag for the play button's pulse in UpdateButton.
        /// </summary>
        bool up;
        /// <summary>
        /// Current play-button scale, which UpdateButton keeps between 0.75 and 0.80. The PLAY
        /// label is drawn at this value minus 0.20.
        /// </summary>
        float _scale_button;
        /// <summary>
        /// Lets Update open the panel by itself once, when the avatar reaches the current level.
        /// ReInitializeNew sets it again every time the player's own episode is shown.
        /// </summary>
        bool is_first_time = true;
        /// <summary>
        /// Vertical centre of the play button. Drawing and the play hit test both use it.
        /// </summary>
        int play_button_y;
        /// <summary>
        /// Top-left corner of the close button. Drawing adds the panel offset, but the hit test
        /// does not, so the two line up once the slide-in tween settles at zero.
        /// </summary>
        Point _close_button_position;

        /// <summary>
        /// Count of each of the three power-ups that the panel lists as "Rotor", "Bomb" and
        /// "Collect_Color_Blast", in that index order.
        /// </summary>
        public int[] _power_count = new int[3];
        /// <summary>
        /// Power-ups chosen for the next level. The play button spends one of each selected item,
        /// and the close button clears all three.
        /// </summary>
        public bool[] selected_power = new bool[3];
        /// <summary>
        /// Power-ups that EnablePowers has unlocked. Locked ones draw _textures[14] and ignore
        /// taps.
        /// </summary>
        public bool[] is_active_power = new bool[3];

        /// <summary>
        /// Static flag set true when play starts from this screen's panel, so other code can read
        /// where GamePlay was entered from.
        /// </summary>
        internal static bool camefromLevelPage = false;
        /// <summary>
        /// 1-based number of the episode on screen, kept in 1.._level_per_episode.Length by
        /// ReInitialize and the arrow taps.
        /// </summary>
        int current_episode;

        #endregion
        // ----------------------------------------
        int Max_Level = 210;
        /// <summary>
        /// Pixels to shift a level label left for a 1-, 2- or 3-digit number. The table totals 983
        /// levels, so labels never exceed three digits. For example, "40" is drawn 7 px left of the
        /// button centre.
        /// </summary>
        float[] _number_shift = new float[] { 0, 7, 12 };

        /// <summary>
        /// Base size of a level button hit box. checkTapping widens it by 12 and heightens it by 8.
        /// </summary>
        int button_height = 35;
        int button_width = 35;
        /// <summary>
        /// Image name built per digit by the three digit renderers, such as "white_" + "7".
        /// </summary>
        string sub_string = "";

        Color _bak_goal = new Color(54, 23, 15);

        Texture2D _title_back, _button;
        Texture2D _level_button;

        /// <summary>
        /// Alpha applied to the marker and avatar. The code here sets only 0, which hides both, and
        /// 1, which shows both. It is 1 only when the episode on screen contains the player's
        /// current level.
        /// </summary>
        float icon_transparency = 0.0f;

        /// <summary>
        /// Background of the current episode. Load_BackGround disposes the previous texture before
        /// loading the next.
        /// </summary>
        public Texture2D _backGround;

        /// <summary>
        /// Number of levels in all episodes before the current one, so that level i of the episode
        /// has global number initialNumber_of_page + i + 1. For episode 3 this is 17 + 21 = 38.
        /// </summary>
        int initialNumber_of_page;

        /// <summary>
        /// Sum of _level_per_episode, computed in Initialize. It is 983 with the table below and is
        /// the cap on the level ReInitializeNew will locate.
        /// </summary>
        int Total_Levels_Currently_Available;

        /// <summary>
        /// Level count for each of the 46 episodes. The first sixteen counts repeat once, and the
        /// third run ends early with a 9-level final episode. Episode n uses layout and background
        /// (n - 1) % 16, so episodes 1, 17 and 33 share one layout.
        /// </summary>
        int[] _level_per_episode = new int[]{17, 21, 22, 22, 22, 24, 24, 22, 22, 24, 22, 21, 21, 20, 19, 22, 17, 
                21, 22, 22, 22, 24, 24, 22, 22, 24, 22, 21, 21, 20, 19, 22, 17, 21, 22, 22, 22, 24, 24, 22, 22, 24, 22, 21, 21, 9};

        /// <summary>
        /// Scale for both the unlocked and locked level button images in DrawLevel.
        /// </summary>
        float level_button_scale;
        /// <summary>
        /// Avatar scale. ReInitialize resets it to 0.65 and recomputes it when a profile picture is
        /// used.
        /// </summary>
        float ICON_SCALE = 0.65f;

        /// <summary>
        /// Largest scroll offset, equal to the background height minus the screen height.
        /// </summary>
        int y_boudary;

        #region Constructor
        /// <summary>
        /// Private so that Instance is the only way to get a LevelPage. Turns off the three ad
        /// flags the base screen provides.
        /// </summary>
        private LevelPage()
        {
            this.isTopAddAvailable = false;
            this.isBottomAddAvailable = false;
            this.isServerAddAvailable = false;
        }
        #endregion

        #region Setters
        /// <summary>
        /// Creates the screen lazily on first access and returns the same object afterwards.
        /// </summary>
        public static LevelPage Instance
        {
            get
            {
                if (levelPage == null)
                {
                    levelPage = new LevelPage();
                }
                return levelPage;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Must run before ReInitialize. It creates the tween objects that Update and Draw compare
        /// and move, and it totals the level table that ReInitializeNew clamps against.
        /// </summary>
        public override void Initialize()
        {
            _tweenObject = new TweenObject();
            _icon_move = new TweenAccesors.TweenObject();
            // Sets button positions and resets the scroll before the totals and animations are
            // built.
            UpdateConfiguration();

            // Adds up every episode's count. With the table above the sum is 983, the highest
            // level the map can locate.
            Total_Levels_Currently_Available = 0;
            for (int i = 0; i < _level_per_episode.Length; i++)
                Total_Levels_Currently_Available = Total_Levels_Currently_Available + _level_per_episode[i];

            // Builds two animations by name. One is kept for this screen's video-ad button, and
            // the other replaces GamePlay.Instance's own video-ad animation.
            _video_ad = new SpineAnimation(Vector2(0, 0), "lihe", 0, 0, true);
            GamePlay.Instance._video_ad = new SpineAnimation(Vector2(0, 0), "lihe2", 0, 0, true);

            _current_level_anim = new Xml_Animation(5, 4, "currentLevelMarker_0", true);
            // The digit renderers reuse this sprite built on GamePlay asset 22, changing only its
            // image name for each character.
            _number_show = new TweenTexture2D(GamePlay.Instance._assets[22], Vector2(0, 0), Vector2(0.6f, 0.6f), 0.0f, Color.White);

            base.Initialize();

        }

        /// <summary>
        /// Replaces _levelPositions with the hand-placed button centres of one of sixteen layouts.
        /// currentPage arrives 0-based, from (episode - 1) % 16, and is made 1-based to match the
        /// branches. Any other value leaves the list empty. The point order is the level order, so
        /// for episode 17 the call passes 0 and gets branch 1's 17 points, matching its 17 levels.
        /// </summary>
        private void AddLevelPositions(int currentPage)
        {
            currentPage = currentPage + 1;
            _levelPositions.Clear();

            // 22 points, used by episodes 16 and 32, which both have 22 levels.
            if (currentPage == 16)
            {
                _levelPositions.Add(Vector2(202.9834f, 667.9688f));
                _levelPositions.Add(Vector2(281.9824f, 648.0236f));
                _levelPositions.Add(Vector2(365.316f, 626.9775f));
                _levelPositions.Add(Vector2(402.3141f, 558.96f));
                _levelPositions.Add(Vector2(332.9883f, 522.9404f));
                _levelPositions.Add(Vector2(243.9771f, 523.9746f));
                _levelPositions.Add(Vector2(158.1638f, 502.9785f));
                _levelPositions.Add(Vector2(141.9873f, 433.0462f));
                _levelPositions.Add(Vector2(235.4426f, 440.9668f));
                _levelPositions.Add(Vector2(326.9824f, 438.8066f));
                _levelPositions.Add(Vector2(335.9193f, 370.9717f));
                _levelPositions.Add(Vector2(257.9921f, 364.9658f));
                _levelPositions.Add(Vector2(170.0853f, 364.9658f));
                _levelPositions.Add(Vector2(121.4868f, 324.4751f));
                _levelPositions.Add(Vector2(193.9893f, 300.6333f));
                _levelPositions.Add(Vector2(235.9863f, 251.8711f));
                _levelPositions.Add(Vector2(137.9529f, 229.9805f));
                _levelPositions.Add(Vector2(181.9922f, 180.481f));
                _levelPositions.Add(Vector2(263.9795f, 182.1803f));
                _levelPositions.Add(Vector2(329.9927f, 151.9775f));
                _levelPositions.Add(Vector2(272.9883f, 117.6892f));
                _levelPositions.Add(Vector2(182.0164f, 119.9951f));
            }
            else if (currentPage == 15)
            {
                _levelPositions.Add(Vector2(285.645f, 649.64f));
                _levelPositions.Add(Vector2(213.9844f, 650.1904f));
                _levelPositions.Add(Vector2(140.9912f, 631.958f));
                _levelPositions.Add(Vector2(125.9912f, 560.8992f));
                _levelPositions.Add(Vector2(194.0501f, 521.002f));
                _levelPositions.Add(Vector2(270.9436f, 523.9746f));
                _levelPositions.Add(Vector2(344.9854f, 493.9697f));
                _levelPositions.Add(Vector2(295.1585f, 451.9775f));
                _levelPositions.Add(Vector2(222.7928f, 433.1848f));
                _levelPositions.Add(Vector2(258.9844f, 377.061f));
                _levelPositions.Add(Vector2(351.7733f, 370.1141f));
                _levelPositions.Add(Vector2(352.9436f, 312.0474f));
                _levelPositions.Add(Vector2(237.9785f, 290.3722f));
                _levelPositions.Add(Vector2(354.9756f, 243.9697f));
                _levelPositions.Add(Vector2(322.9834f, 185.8758f));
                _levelPositions.Add(Vector2(241.9922f, 197.9855f));
                _levelPositions.Add(Vector2(164.4083f, 188.9893f));
                _levelPositions.Add(Vector2(155.7086f, 125.8346f));
                _levelPositions.Add(Vector2(266.9057f, 129.9805f));
            }
            else if (currentPage == 14)
            {
                _levelPositions.Add(Vector2(266.8164f, 647.9736f));
                _levelPositions.Add(Vector2(182.0451f, 644.9971f));
                _levelPositions.Add(Vector2(131.9824f, 596.9727f));
                _levelPositions.Add(Vector2(169.9805f, 529.9304f));
                _levelPositions.Add(Vector2(258.9844f, 526.1764f));
                _levelPositions.Add(Vector2(346.9103f, 510.9619f));
                _levelPositions.Add(Vector2(344.9854f, 450.1005f));
                _levelPositions.Add(Vector2(264.9902f, 451.9775f));
                _levelPositions.Add(Vector2(241.3691f, 390.9668f));
                _levelPositions.Add(Vector2(331.9229f, 374.0287f));
                _levelPositions.Add(Vector2(391.9785f, 335.9799f));
                _levelPositions.Add(Vector2(325.4883f, 310.9863f));
                _levelPositions.Add(Vector2(249.9902f, 288.9648f));
                _levelPositions.Add(Vector2(367.0213f, 252.9785f));
                _levelPositions.Add(Vector2(376.953f, 193.9575f));
                _levelPositions.Add(Vector2(292.0467f, 191.9922f));
                _levelPositions.Add(Vector2(210.9814f, 195.4709f));
                _levelPositions.Add(Vector2(151.9922f, 152.3071f));
                _levelPositions.Add(Vector2(210.8898f, 120.1767f));
                _levelPositions.Add(Vector2(298.2963f, 122.6543f));
            }
            else if (currentPage == 13)
            {
                _levelPositions.Add(Vector2(182.9949f, 672.9869f));
                _levelPositions.Add(Vector2(260.4932f, 651.9775f));
                _levelPositions.Add(Vector2(334.9805f, 620.2184f));
                _levelPositions.Add(Vector2(355.9863f, 553.479f));
                _levelPositions.Add(Vector2(284.9872f, 528.9795f));
                _levelPositions.Add(Vector2(201.8931f, 535.148f));
                _levelPositions.Add(Vector2(140.9912f, 505.6484f));
                _levelPositions.Add(Vector2(171.1606f, 451.8098f));
                _levelPositions.Add(Vector2(252.9785f, 447.9736f));
                _levelPositions.Add(Vector2(313.8785f, 411.9873f));
                _levelPositions.Add(Vector2(264.9902f, 367.126f));
                _levelPositions.Add(Vector2(182.9883f, 364.8117f));
                _levelPositions.Add(Vector2(113.9941f, 334.4958f));
                _levelPositions.Add(Vector2(197.9883f, 302.1784f));
                _levelPositions.Add(Vector2(134.9622f, 241.9922f));
                _levelPositions.Add(Vector2(163.9893f, 185.9863f));
                _levelPositions.Add(Vector2(259.105f, 191.9922f));
                _levelPositions.Add(Vector2(329.1733f, 172.9736f));
                _levelPositions.Add(Vector2(329.6433f, 114.7622f));
                _levelPositions.Add(Vector2(255.1331f, 131.9824f));
                _levelPositions.Add(Vector2(194.9854f, 112.2418f));
            }
            else if (currentPage == 12)
            {
                _levelPositions.Add(Vector2(304.9805f, 651.925f));
                _levelPositions.Add(Vector2(225.4792f, 646.9727f));
                _levelPositions.Add(Vector2(151.9922f, 634.9609f));
                _levelPositions.Add(Vector2(137.9883f, 567.9688f));
                _levelPositions.Add(Vector2(200.7392f, 525.9766f));
                _levelPositions.Add(Vector2(282.1638f, 526.7953f));
                _levelPositions.Add(Vector2(357.9785f, 498.1919f));
                _levelPositions.Add(Vector2(326.9824f, 447.5072f));
                _levelPositions.Add(Vector2(244.9805f, 449.9756f));
                _levelPositions.Add(Vector2(255.9814f, 380.0432f));
                _levelPositions.Add(Vector2(343.9893f, 374.4751f));
                _levelPositions.Add(Vector2(379.9805f, 326.0967f));
                _levelPositions.Add(Vector2(301.6852f, 302.5566f));
                _levelPositions.Add(Vector2(364.1842f, 252.9785f));
                _levelPositions.Add(Vector2(369.4702f, 196.9727f));
                _levelPositions.Add(Vector2(293.9941f, 200.9766f));
                _levelPositions.Add(Vector2(225.4761f, 199.4751f));
                _levelPositions.Add(Vector2(166.8677f, 184.9854f));
                _levelPositions.Add(Vector2(160.9863f, 133.015f));
                _levelPositions.Add(Vector2(234.9902f, 141.9922f));
                _levelPositions.Add(Vector2(301.8722f, 128.9795f));
            }
            else if (currentPage == 11)
            {
                _levelPositions.Add(Vector2(143.6615f, 697.9736f));
                _levelPositions.Add(Vector2(143.8289f, 635.293f));
                _levelPositions.Add(Vector2(226.9922f, 619.9989f));
                _levelPositions.Add(Vector2(285.9814f, 578.645f));
                _levelPositions.Add(Vector2(222.9932f, 547.0552f));
                _levelPositions.Add(Vector2(147.0267f, 531.9824f));
                _levelPositions.Add(Vector2(176.8564f, 470.9717f));
                _levelPositions.Add(Vector2(261.656f, 463.9648f));
                _levelPositions.Add(Vector2(346.6429f, 458.9844f));
                _levelPositions.Add(Vector2(396.6407f, 413.9648f));
                _levelPositions.Add(Vector2(355.9863f, 364.0331f));
                _levelPositions.Add(Vector2(273.0997f, 364.9658f));
                _levelPositions.Add(Vector2(213.8872f, 319.9707f));
                _levelPositions.Add(Vector2(278.9795f, 300.0074f));
                _levelPositions.Add(Vector2(354.9756f, 306.1822f));
                _levelPositions.Add(Vector2(305.8889f, 251.9775f));
                _levelPositions.Add(Vector2(226.9922f, 229.9805f));
                _levelPositions.Add(Vector2(343.9893f, 197.9736f));
                _levelPositions.Add(Vector2(333.0895f, 132.1828f));
                _levelPositions.Add(Vector2(248.9941f, 149.9756f));
                _levelPositions.Add(Vector2(177.0174f, 194.9707f));
                _levelPositions.Add(Vector2(148.4985f, 140.9912f));
            }
            else if (currentPage == 10)
            {
                _levelPositions.Add(Vector2(141.9299f, 713.9648f));
                _levelPositions.Add(Vector2(198.4863f, 664.9658f));
                _levelPositions.Add(Vector2(275.7401f, 644.9707f));
                _levelPositions.Add(Vector2(353.4218f, 625.536f));
                _levelPositions.Add(Vector2(387.9785f, 562.2143f));
                _levelPositions.Add(Vector2(328.9893f, 523.5821f));
                _levelPositions.Add(Vector2(246.9873f, 523.8076f));
                _levelPositions.Add(Vector2(167.0104f, 510.9619f));
                _levelPositions.Add(Vector2(121.3338f, 456.3159f));
                _levelPositions.Add(Vector2(191.9824f, 427.478f));
                _levelPositions.Add(Vector2(270.9814f, 449.9756f));
                _levelPositions.Add(Vector2(335.9766f, 416.9678f));
                _levelPositions.Add(Vector2(291.6208f, 367.3361f));
                _levelPositions.Add(Vector2(213.9844f, 368.1105f));
                _levelPositions.Add(Vector2(136.0036f, 364.9881f));
                _levelPositions.Add(Vector2(113.7443f, 311.9873f));
                _levelPositions.Add(Vector2(186.0829f, 302.9785f));
                _levelPositions.Add(Vector2(231.4893f, 257.9834f));
                _levelPositions.Add(Vector2(138.7319f, 220.7198f));
                _levelPositions.Add(Vector2(207.9932f, 195.0127f));
                _levelPositions.Add(Vector2(290.4712f, 193.9697f));
                _levelPositions.Add(Vector2(338.6428f, 151.9775f));
                _levelPositions.Add(Vector2(272.9123f, 129.9805f));
                _levelPositions.Add(Vector2(192.1958f, 140.7768f));
            }
            else if (currentPage == 9)
            {
                _levelPositions.Add(Vector2(263.9795f, 649.0822f));
                _levelPositions.Add(Vector2(180.0253f, 649.9756f));
                _levelPositions.Add(Vector2(119.9854f, 618.1703f));
                _levelPositions.Add(Vector2(131.9824f, 536.5328f));
                _levelPositions.Add(Vector2(211.9922f, 522.957f));
                _levelPositions.Add(Vector2(298.9893f, 525.9766f));
                _levelPositions.Add(Vector2(364.9805f, 490.9668f));
                _levelPositions.Add(Vector2(357.8801f, 431.9824f));
                _levelPositions.Add(Vector2(276.9355f, 451.9515f));
                _levelPositions.Add(Vector2(208.2154f, 425.9766f));
                _levelPositions.Add(Vector2(253.4766f, 371.4722f));
                _levelPositions.Add(Vector2(335.091f, 373.9746f));
                _levelPositions.Add(Vector2(397.919f, 334.9854f));
                _levelPositions.Add(Vector2(346.9647f, 302.9912f));
                _levelPositions.Add(Vector2(273.9844f, 286.0432f));
                _levelPositions.Add(Vector2(349.9805f, 241.8873f));
                _levelPositions.Add(Vector2(317.5905f, 193.9697f));
                _levelPositions.Add(Vector2(244.9805f, 202.9785f));
                _levelPositions.Add(Vector2(169.9263f, 188.9893f));
                _levelPositions.Add(Vector2(140.7921f, 137.9883f));
                _levelPositions.Add(Vector2(224.0518f, 141.9922f));
                _levelPositions.Add(Vector2(285.9814f, 125.9766f));
            }
            else if (currentPage == 8)
            {
                _levelPositions.Add(Vector2(296.8247f, 644.9707f));
                _levelPositions.Add(Vector2(213.9844f, 649.9756f));
                _levelPositions.Add(Vector2(138.9844f, 623.9746f));
                _levelPositions.Add(Vector2(119.6079f, 554.9805f));
                _levelPositions.Add(Vector2(201.9873f, 529.0046f));
                _levelPositions.Add(Vector2(290.9766f, 526.9775f));
                _levelPositions.Add(Vector2(369.9756f, 501.4771f));
                _levelPositions.Add(Vector2(357.4805f, 443.9697f));
                _levelPositions.Add(Vector2(272.9883f, 464.0902f));
                _levelPositions.Add(Vector2(228.4935f, 414.9658f));
                _levelPositions.Add(Vector2(297.9785f, 379.9805f));
                _levelPositions.Add(Vector2(381.9873f, 357.2051f));
                _levelPositions.Add(Vector2(361.9775f, 297.3636f));
                _levelPositions.Add(Vector2(281.9824f, 294.0075f));
                _levelPositions.Add(Vector2(222.6483f, 264.6825f));
                _levelPositions.Add(Vector2(376.3053f, 241.6618f));
                _levelPositions.Add(Vector2(346.8508f, 190.8657f));
                _levelPositions.Add(Vector2(270.2698f, 208.7006f));
                _levelPositions.Add(Vector2(194.9854f, 208.0186f));
                _levelPositions.Add(Vector2(182.8072f, 142.2651f));
                _levelPositions.Add(Vector2(261.1189f, 141.9922f));
                _levelPositions.Add(Vector2(329.9854f, 133.0502f));
            }
            else if (currentPage == 7)
            {
                _levelPositions.Add(Vector2(188.9941f, 666.9678f));
                _levelPositions.Add(Vector2(271.3189f, 641.645f));
                _levelPositions.Add(Vector2(343.9893f, 604.9805f));
                _levelPositions.Add(Vector2(382.0558f, 538.9648f));
                _levelPositions.Add(Vector2(308.9795f, 519.899f));
                _levelPositions.Add(Vector2(231.6363f, 531.9824f));
                _levelPositions.Add(Vector2(151.9922f, 518.0276f));
                _levelPositions.Add(Vector2(117.9932f, 457.9834f));
                _levelPositions.Add(Vector2(197.9883f, 462.4512f));
                _levelPositions.Add(Vector2(281.9824f, 469.9475f));
                _levelPositions.Add(Vector2(352.9834f, 430.022f));
                _levelPositions.Add(Vector2(301.833f, 384.9854f));
                _levelPositions.Add(Vector2(222.4951f, 382.9834f));
                _levelPositions.Add(Vector2(146.9052f, 375.9766f));
                _levelPositions.Add(Vector2(104.48f, 323.9746f));
                _levelPositions.Add(Vector2(164.0683f, 285.9863f));
                _levelPositions.Add(Vector2(244.7809f, 294.1688f));
                _levelPositions.Add(Vector2(297.9785f, 263.8648f));
                _levelPositions.Add(Vector2(167.9671f, 205.9814f));
                _levelPositions.Add(Vector2(244.1504f, 211.9873f));
                _levelPositions.Add(Vector2(322.8601f, 203.1024f));
                _levelPositions.Add(Vector2(333.1886f, 144.9951f));
                _levelPositions.Add(Vector2(266.9751f, 127.478f));
                _levelPositions.Add(Vector2(186.3337f, 141.9922f));
            }
            else if (currentPage == 6)
            {
                _levelPositions.Add(Vector2(35.99121f, 637.956f));
                _levelPositions.Add(Vector2(111.8484f, 664.1727f));
                _levelPositions.Add(Vector2(191.7813f, 673.9746f));
                _levelPositions.Add(Vector2(270.3045f, 653.3162f));
                _levelPositions.Add(Vector2(290.8138f, 590.9668f));
                _levelPositions.Add(Vector2(216.7552f, 564.9658f));
                _levelPositions.Add(Vector2(135.9814f, 541.9678f));
                _levelPositions.Add(Vector2(111.0154f, 472.9736f));
                _levelPositions.Add(Vector2(197.4966f, 478.9795f));
                _levelPositions.Add(Vector2(278.6512f, 487.9895f));
                _levelPositions.Add(Vector2(364.9805f, 462.522f));
                _levelPositions.Add(Vector2(355.9863f, 397.1726f));
                _levelPositions.Add(Vector2(279.6735f, 387.9639f));
                _levelPositions.Add(Vector2(188.9795f, 396.4722f));
                _levelPositions.Add(Vector2(131.9598f, 355.9814f));
                _levelPositions.Add(Vector2(167.9883f, 302.3153f));
                _levelPositions.Add(Vector2(241.9922f, 305.4825f));
                _levelPositions.Add(Vector2(320.9766f, 317.5676f));
                _levelPositions.Add(Vector2(391.1204f, 286.1943f));
                _levelPositions.Add(Vector2(261.9873f, 231.4852f));
                _levelPositions.Add(Vector2(328.9229f, 217.8614f));
                _levelPositions.Add(Vector2(396.7952f, 196.9727f));
                _levelPositions.Add(Vector2(366.9873f, 140.7765f));
                _levelPositions.Add(Vector2(266.9414f, 150.058f));
            }
            else if (currentPage == 5)
            {
                _levelPositions.Add(Vector2(162.4805f, 707.959f));
                _levelPositions.Add(Vector2(128.4961f, 647.9736f));
                _levelPositions.Add(Vector2(219.4922f, 629.9805f));
                _levelPositions.Add(Vector2(288.9917f, 585.9619f));
                _levelPositions.Add(Vector2(208.9893f, 548.0352f));
                _levelPositions.Add(Vector2(125.9912f, 527.1436f));
                _levelPositions.Add(Vector2(173.9941f, 467.9688f));
                _levelPositions.Add(Vector2(254.9854f, 464.7447f));
                _levelPositions.Add(Vector2(338.4865f, 460.9619f));
                _levelPositions.Add(Vector2(396.9873f, 414.2946f));
                _levelPositions.Add(Vector2(349.9805f, 364.88f));
                _levelPositions.Add(Vector2(276.9873f, 368.0938f));
                _levelPositions.Add(Vector2(217.0986f, 337.9883f));
                _levelPositions.Add(Vector2(272.9883f, 307.9834f));
                _levelPositions.Add(Vector2(355.876f, 298.0845f));
                _levelPositions.Add(Vector2(224.1693f, 232.8633f));
                _levelPositions.Add(Vector2(299.9854f, 211.8183f));
                _levelPositions.Add(Vector2(372.879f, 182.9834f));
                _levelPositions.Add(Vector2(311.6946f, 145.1387f));
                _levelPositions.Add(Vector2(234.9625f, 165.0181f));
                _levelPositions.Add(Vector2(163.9893f, 170.8382f));
                _levelPositions.Add(Vector2(199.9458f, 125.9766f));
            }
            else if (currentPage == 4)
            {
                _levelPositions.Add(Vector2(322.7671f, 663.9648f));
                _levelPositions.Add(Vector2(241.597f, 632.3503f));
                _levelPositions.Add(Vector2(184.9805f, 585.971f));
                _levelPositions.Add(Vector2(265.4736f, 555.9814f));
                _levelPositions.Add(Vector2(369.9961f, 547.9839f));
                _levelPositions.Add(Vector2(379.3188f, 478.9795f));
                _levelPositions.Add(Vector2(287.4902f, 463.9648f));
                _levelPositions.Add(Vector2(208.9608f, 464.9801f));
                _levelPositions.Add(Vector2(127.0705f, 455.9814f));
                _levelPositions.Add(Vector2(93.95272f, 405.0432f));
                _levelPositions.Add(Vector2(148.5941f, 360.9863f));
                _levelPositions.Add(Vector2(225.947f, 370.0389f));
                _levelPositions.Add(Vector2(301.9922f, 335.9863f));
                _levelPositions.Add(Vector2(224.0048f, 311.9873f));
                _levelPositions.Add(Vector2(166.9922f, 287.2368f));
                _levelPositions.Add(Vector2(234.9902f, 249.9756f));
                _levelPositions.Add(Vector2(285.9814f, 221.0387f));
                _levelPositions.Add(Vector2(188.5982f, 214.9902f));
                _levelPositions.Add(Vector2(137.7885f, 181.9824f));
                _levelPositions.Add(Vector2(207.9408f, 147.9736f));
                _levelPositions.Add(Vector2(292.9828f, 169.9707f));
                _levelPositions.Add(Vector2(307.9834f, 125.9766f));
            }
            else if (currentPage == 3)
            {
                _levelPositions.Add(Vector2(54.49951f, 635.0317f));
                _levelPositions.Add(Vector2(134.9854f, 666.7895f));
                _levelPositions.Add(Vector2(223.9323f, 653.0493f));
                _levelPositions.Add(Vector2(290.4712f, 577.0483f));
                _levelPositions.Add(Vector2(210.8451f, 556.0522f));
                _levelPositions.Add(Vector2(119.9854f, 564.0356f));
                _levelPositions.Add(Vector2(85.98633f, 500.0463f));
                _levelPositions.Add(Vector2(140.4932f, 447.0434f));
                _levelPositions.Add(Vector2(238.7012f, 450.0463f));
                _levelPositions.Add(Vector2(325.979f, 462.5341f));
                _levelPositions.Add(Vector2(402.0052f, 442.0385f));
                _levelPositions.Add(Vector2(401.9824f, 365.1034f));
                _levelPositions.Add(Vector2(325.8871f, 358.0541f));
                _levelPositions.Add(Vector2(231.9561f, 355.0512f));
                _levelPositions.Add(Vector2(258.9844f, 286.0683f));
                _levelPositions.Add(Vector2(317.9883f, 258.4568f));
                _levelPositions.Add(Vector2(197.9956f, 236.0571f));
                _levelPositions.Add(Vector2(270.7582f, 212.1694f));
                _levelPositions.Add(Vector2(366.9873f, 205.123f));
                _levelPositions.Add(Vector2(338.9795f, 144.4295f));
                _levelPositions.Add(Vector2(256.4795f, 150.0463f));
                _levelPositions.Add(Vector2(167.9883f, 155.0946f));
            }
            else if (currentPage == 2)
            {
                _levelPositions.Add(Vector2(160.9863f, 705.0799f));
                _levelPositions.Add(Vector2(191.9824f, 643.5687f));
                _levelPositions.Add(Vector2(272.9883f, 599.0939f));
                _levelPositions.Add(Vector2(217.9834f, 553.368f));
                _levelPositions.Add(Vector2(137.9799f, 553.57f));
                _levelPositions.Add(Vector2(92.52841f, 506.0354f));
                _levelPositions.Add(Vector2(158.9941f, 460.5853f));
                _levelPositions.Add(Vector2(244.9377f, 462.6049f));
                _levelPositions.Add(Vector2(332.9402f, 457.5823f));
                _levelPositions.Add(Vector2(404.9854f, 410.9572f));
                _levelPositions.Add(Vector2(358.9077f, 363.5882f));
                _levelPositions.Add(Vector2(267.8801f, 369.5696f));
                _levelPositions.Add(Vector2(191.3838f, 349.5745f));
                _levelPositions.Add(Vector2(247.8006f, 309.5843f));
                _levelPositions.Add(Vector2(313.9893f, 290.5901f));
                _levelPositions.Add(Vector2(264.9728f, 248.591f));
                _levelPositions.Add(Vector2(194.9854f, 225.638f));
                _levelPositions.Add(Vector2(322.9834f, 212.5371f));
                _levelPositions.Add(Vector2(364.0838f, 172.5726f));
                _levelPositions.Add(Vector2(288.4864f, 145.595f));
                _levelPositions.Add(Vector2(173.9941f, 162.6132f));
            }
            else if (currentPage == 1)
            {
                _levelPositions.Add(Vector2(216.9873f, 658.0807f));
                _levelPositions.Add(Vector2(248.4814f, 602.9785f));
                _levelPositions.Add(Vector2(276.7664f, 546.9727f));
                _levelPositions.Add(Vector2(204.9902f, 540.7173f));
                _levelPositions.Add(Vector2(144.9902f, 508.8576f));
                _levelPositions.Add(Vector2(197.4967f, 460.9619f));
                _levelPositions.Add(Vector2(278.7297f, 447.1392f));
                _levelPositions.Add(Vector2(321.0462f, 387.9639f));
                _levelPositions.Add(Vector2(243.9844f, 367.9715f));
                _levelPositions.Add(Vector2(178.2125f, 341.9678f));
                _levelPositions.Add(Vector2(243.9844f, 315.0405f));
                _levelPositions.Add(Vector2(270.9814f, 266.9678f));
                _levelPositions.Add(Vector2(213.9509f, 223.9073f));
                _levelPositions.Add(Vector2(294.7872f, 214.1932f));
                _levelPositions.Add(Vector2(334.9805f, 169.6435f));
                _levelPositions.Add(Vector2(261.9398f, 157.9834f));
                _levelPositions.Add(Vector2(196.9922f, 146.9727f));
            }
            
        }

        /// <summary>
        /// Prepares the screen each time it is shown. It enables tap and drag gestures, picks the
        /// avatar, unlocks power-ups for milestone levels, clears power-up selections, finds the
        /// episode holding the player's level, then loads that episode through ReInitializeNew.
        /// </summary>
        public override void ReInitialize()
        {
            // Declares the gestures this screen reads from TouchPanel: taps for buttons and
            // vertical drags for scrolling.
            myGestureType = GestureType.Tap | GestureType.VerticalDrag;
            ICON_SCALE = 0.65f;
            // A profile picture is used only when it exists and is larger than 25 by 25. Otherwise
            // the avatar keeps its current texture with the default 0.65 scale.
            if (screenManager._activiy.myfacebookvar.profilePicture != null &&
                screenManager._activiy.myfacebookvar.profilePicture.Width > 25 &&
                screenManager._activiy.myfacebookvar.profilePicture.Height > 25)
            {
                textIcon = screenManager._activiy.myfacebookvar.profilePicture;
                // Scales the picture to 45% of the default avatar's width. For example, a 200 px
                // _textures[15] gives a target of 90 px, so a 180 px picture gets ICON_SCALE 0.5.
                float required_width = _textures[15].Width * 0.45f;
                ICON_SCALE = required_width / screenManager._activiy.myfacebookvar.profilePicture.Width;
            }

            // Still a global level number here, which is what EnablePowers compares against 40, 50
            // and 60.
            actualLevel = MainPage.LevelNumber;

            icon_transparency = 1.0f;

            // Sets the shared flag that allows a rewarded video to be loaded when none is ready.
            if (!screenManager.IsRewardLoaded())
                ScreenManager.can_load_reward_video = true;
            EnablePowers();
            
            for (int i = 0; i < selected_power.Length; i++)
                this.selected_power[i] = false;

            // Walks the running totals of episode sizes until the player's level fits. For level
            // 40 the totals are 17, 38, 60, so episode 3 is chosen.
            int sum = 0;
            current_episode = 0;
            bool is_found = false;
            for (int i = 1; i <= _level_per_episode.Length; i++)
            {
                sum = sum + _level_per_episode[i - 1];
                if (actualLevel <= sum)
                {
                    current_episode = i;
                    is_found = true;
                    break;
                }
            }
            // A level beyond all 983 falls through the loop and opens the last episode.
            if(!is_found)
                current_episode = _level_per_episode.Length;

            // Loads the found episode, then clears any stored tap and scroll so the map opens at
            // the bottom of the background.
            ReInitializeNew();
            isTap = false;
            CurrentYCord = 0;

            TotalStars = 0;

            base.ReInitialize();
        }

        /// <summary>
        /// Loads whichever episode current_episode names. Both ReInitialize and the episode arrows
        /// call it. It sets the level count, converts the player's global level to a position
        /// within its own episode, loads the layout and background, and either starts the avatar
        /// tween or hides the avatar when the player's level lies in a different episode.
        /// </summary>
        private void ReInitializeNew()
        {
            actualLevel = MainPage.LevelNumber;
            Max_Level = _level_per_episode[current_episode - 1];
            // Caps the global level at the table total so the subtraction loop below always ends
            // inside the last episode.
            if (actualLevel > Total_Levels_Currently_Available)
                actualLevel = Total_Levels_Currently_Available;
            // Subtracts whole episodes while the remainder exceeds the next episode's size. For
            // level 40: 40 - 17 = 23, 23 - 21 = 2, and 2 fits in episode 3, so actualLevel becomes
            // 2.
            for (int i = 1; i <= _level_per_episode.Length; i++)
            {
                if (actualLevel - _level_per_episode[i - 1] <= 0)
                    break;
                actualLevel = actualLevel - _level_per_episode[i - 1];
            }
            // The position is computed from the player's episode, but when another episode is
            // being viewed it must still index that episode's layout, so it is capped at
            // Max_Level.
            if (actualLevel > Max_Level)
                actualLevel = Max_Level;
            // Counts the levels in earlier episodes. Viewing episode 3 gives 17 + 21 = 38.
            initialNumber_of_page = 0;
            for (int i = 1; i < current_episode; i++)
                initialNumber_of_page = initialNumber_of_page + _level_per_episode[i - 1];

            // Equals MainPage.LevelNumber only when the episode on screen holds the player's
            // level. For level 40, episode 3 gives 38 + 2 = 40 and shows the avatar, while episode
            // 2 gives 17 + 2 = 19 and hides it.
            int last_level = initialNumber_of_page + actualLevel;
            Vector2 initialPos = Vector2(0, 0);
            CurrentYCord = 0;
            AddLevelPositions((current_episode - 1) % 16);
            if (last_level == MainPage.LevelNumber)
            {
                icon_transparency = 1.0f;
                is_first_time = true;
                // On the first level of an episode there is no earlier button, so the tween starts
                // at its end point and the avatar counts as arrived at once.
                if (actualLevel == 1)
                {
                    initialPos = _levelPositions[actualLevel - 1] + Vector2(0, CurrentYCord - 60);
                    iconFinal = _levelPositions[actualLevel - 1] + Vector2(0, CurrentYCord - 60);
                }
                else
                {
                    iconFinal = _levelPositions[actualLevel - 1] + Vector2(0, CurrentYCord - 60);
                    initialPos = _levelPositions[actualLevel - 2] + Vector2(0, CurrentYCord - 60);
                }
                // Stops any running avatar tween before restarting it over one second from the
                // previous button to the current one, 60 px above each. CurrentYCord was just set
                // to 0, so these points carry no scroll offset.
                screenManager.tweenManager.killTarget(_icon_move);
                _icon_move.Equation = TweenEquations.easeNone;
                _icon_move.Location = initialPos;
                screenManager.UpdateTween(_icon_move, Vector2Accessor.XY, 1.0f, iconFinal);
            }
            else
            {
                icon_transparency = 0.0f;
            }
            isTap = false;
            // Loads the background that matches the layout index, for example "Episode_0.jpg" for
            // episodes 1, 17 and 33.
            Load_BackGround("Episode_" + ((current_episode - 1) % 16) + ".jpg");
        }

        /// <summary>
        /// Opens a file from the Android activity's assets and decodes it into a texture on the
        /// game's graphics device. It disposes the old background first, then recomputes the scroll
        /// limit. A 1600 px image on an 800 px screen gives y_boudary 800. An image shorter than
        /// the screen gives a negative limit, and the drag clamp then holds the scroll at 0.
        /// </summary>
        private void Load_BackGround(string path)
        {
            using (Stream s = Activity1._instance.Assets.Open(path))
            {
                _backGround?.Dispose();
                _backGround = Texture2D.FromStream(screenManager.GraphicsDevice, s);
            }
            y_boudary = _backGround.Height - Device_Height;
        }

        /// <summary>
        /// Unlocks the three power-ups on reaching global levels 40, 50 and 60 respectively,
        /// granting one of the newly unlocked item. Each unlock happens once per instance because
        /// of the is_active_power check. It writes two records through MainPage.UpdateDatabaseInfo,
        /// using indices i and i + 3.
        /// </summary>
        private void EnablePowers()
        {
            if (actualLevel == 40)
            {
                if (!this.is_active_power[0])
                {
                    this._power_count[0] = 1;
                    this.is_active_power[0] = true;
                    MainPage.UpdateDatabaseInfo(0, 1, 3, 0);
                    MainPage.UpdateDatabaseInfo(3, 1, 3, 0);
                }
            }
            else if (actualLevel == 50)
            {
                if (!this.is_active_power[1])
                {
                    this._power_count[1] = 1;
                    this.is_active_power[1] = true;
                    MainPage.UpdateDatabaseInfo(1, 1, 3, 0);
                    MainPage.UpdateDatabaseInfo(4, 1, 3, 0);
                }
            }
            else if (actualLevel == 60)
            {
                if (!this.is_active_power[2])
                {
                    this._power_count[2] = 1;
                    this.is_active_power[2] = true;
                    MainPage.UpdateDatabaseInfo(2, 1, 3, 0);
                    MainPage.UpdateDatabaseInfo(5, 1, 3, 0);
                }
            }
        }

        /// <summary>
        /// Loads the panel's star images and the title ribbon and button images, and sets the
        /// default avatar. _textures must already hold index 15 at this point.
        /// </summary>
        public override void LoadContent()
        {
            star[0] = this.LoadAsset<Texture2D>("gamePage\\star");
            star[1] = this.LoadAsset<Texture2D>("gamePage\\star1");

            _title_back = this.LoadAsset<Texture2D>("LevelPage\\TitleRibbons");
            _button = this.LoadAsset<Texture2D>("LevelPage\\button");
            _level_button = this.LoadAsset<Texture2D>("LevelPage\\LevelButton");
            
            textIcon = _textures[15];

            base.LoadContent();
        }

        /// <summary>
        /// Rebuilds GamePlay._sprites from three sprite-sheet XML files. For each file it reads the
        /// "frames" dictionary and stores each frame rectangle and rotation flag under the frame's
        /// name with ".png" removed. The collection is cleared first, so only frames from these
        /// files remain.
        /// </summary>
        public void Load_Files_Per_Mode()
        {
            GamePlay._sprites.Clear();
            SpriteReader.PList _pList = new SpriteReader.PList();
            SpriteReader.PList _framesArray = new SpriteReader.PList();

            String[] fileArrays = {"_images.xml", "animation.xml",
                "numbers.xml"};

            for (int i = 0; i < fileArrays.Length; i++)
            {
                _pList = new SpriteReader.PList();
                _pList.Load(fileArrays[i]);

                _framesArray = (SpriteReader.PList)_pList["frames"];
                foreach (var kvp in _framesArray)
                {
                    String key = (kvp.Key).Replace(".png", "");
                    SpriteReader.PList frameData = (SpriteReader.PList)_framesArray[kvp.Key];

                    String frame = (String)frameData["frame"];
                    Boolean rotated = (Boolean)frameData["rotated"];
                    if (fileArrays[i] == "bubble_animation.xml")
                        GamePlay._sprites.Add(key, new SpriteReader.SpriteFrame(frame, rotated, false, true));
                    else
                        GamePlay._sprites.Add(key, new SpriteReader.SpriteFrame(frame, rotated, false, false));
                }
            }
        }

        /// <summary>
        /// Reads one more sprite sheet into GamePlay._sprites without clearing it. This format
        /// keeps its rectangle under "textureRect" and its rotation flag under "textureRotated"
        /// rather than "frame" and "rotated".
        /// </summary>
        private void LoadNewPlist()
        {
            SpriteReader.PList _pList = new SpriteReader.PList();
            SpriteReader.PList _framesArray = new SpriteReader.PList();

            String[] fileArrays = {"480X320_3.xml"};

            for (int i = 0; i < fileArrays.Length; i++)
            {
                _pList = new SpriteReader.PList();
                _pList.Load(fileArrays[i]);

                _framesArray = (SpriteReader.PList)_pList["frames"];
                foreach (var kvp in _framesArray)
                {
                    String key = (kvp.Key).Replace(".png", "");
                    SpriteReader.PList frameData = (SpriteReader.PList)_framesArray[kvp.Key];

                    String frame = (String)frameData["textureRect"];
                    Boolean rotated = (Boolean)frameData["textureRotated"];

                    GamePlay._sprites.Add(key, new SpriteReader.SpriteFrame(frame, rotated, false, false));
                }
            }

        }


        /// <summary>
        /// Resets the portrait layout values: play button height, close button corner, level button
        /// scale and scroll offset.
        /// </summary>
        public override void UpdateConfiguration()
        {
            play_button_y = 580;
            _close_button_position = new Point(375, 170);

            this.level_button_scale = 0.5f;
            this.CurrentYCord = 0;

            base.UpdateConfiguration();
        }

        /// <summary>
        /// Landscape counterpart of AddLevelPositions with only layout 1 filled. Its Y values run
        /// negative towards later levels. Every other page leaves the list empty.
        /// </summary>
        private void AddLevelPositionsForLandScape(int currentPage)
        {
            currentPage = currentPage + 1;
            _levelPositions.Clear();

            if (currentPage == 1)
            {
                _levelPositions.Add(Vector2(446.97270f, 177.02350f));
                _levelPositions.Add(Vector2(557.95900f, 125.48470f));
                _levelPositions.Add(Vector2(663.96480f, 57.560940f));
                _levelPositions.Add(Vector2(711.22880f, -43.43790f));
                _levelPositions.Add(Vector2(610.46140f, -118.4379f));
                _levelPositions.Add(Vector2(447.97360f, -115.4496f));
                _levelPositions.Add(Vector2(313.98930f, -87.47629f));
                _levelPositions.Add(Vector2(190.89980f, -81.43594f));
                _levelPositions.Add(Vector2(94.158740f, -140.6868f));
                _levelPositions.Add(Vector2(82.973140f, -249.9310f));
                _levelPositions.Add(Vector2(186.48680f, -329.4280f));
                _levelPositions.Add(Vector2(334.97090f, -335.9027f));
                _levelPositions.Add(Vector2(476.97750f, -320.9319f));
                _levelPositions.Add(Vector2(614.98120f, -312.9193f));
                _levelPositions.Add(Vector2(705.95700f, -385.9893f));
                _levelPositions.Add(Vector2(593.96970f, -461.9095f));
                _levelPositions.Add(Vector2(466.93410f, -477.9193f));
                _levelPositions.Add(Vector2(343.91820f, -480.7836f));
                _levelPositions.Add(Vector2(231.91590f, -500.7617f));
                _levelPositions.Add(Vector2(141.99220f, -560.4651f));
                _levelPositions.Add(Vector2(210.96190f, -645.7180f));
                _levelPositions.Add(Vector2(313.88330f, -714.7607f));
            }
        }


        /// <summary>
        /// Paints the map from back to front. The order is: scrolled background, episode arrows,
        /// current-level marker, level buttons, avatar, last-episode overlay, title, the panel if
        /// open, coin count, and the video-ad button when an ad is available. Later calls overlap
        /// earlier ones.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Aligns the bottom of the background with the bottom of the screen and moves it down
            // by the scroll offset, so scrolling reveals higher parts of the image.
            spriteBatch.Draw(_backGround, Vector2(0,Device_Height - _backGround.Height + CurrentYCord), Color.White);

            // The left arrow appears only after episode 1. The right arrow, drawn mirrored,
            // appears only before the last episode. Both sit 190 px from the centre, where
            // updateLevel's 76 by 55 hit boxes are centred.
            if (current_episode > 1)
                spriteBatch.Draw(_button, Vector2(Device_Width / 2 - 190, Device_Height - 50), null, Color.White, 
                    0.0f, new Vector2(_button.Width / 2, _button.Height / 2), 1.0f, SpriteEffects.None, 0.0f);
            if (current_episode < _level_per_episode.Length)
                spriteBatch.Draw(_button, Vector2(Device_Width / 2 + 190, Device_Height - 50), null, Color.White,
                    0.0f, new Vector2(_button.Width / 2, _button.Height / 2), 1.0f, SpriteEffects.FlipHorizontally, 0.0f);
            // The marker is drawn before DrawLevel so the level button sits on top of it.
            if(icon_transparency != 0)
                _current_level_anim.Draw(spriteBatch, 0.0f, _levelPositions[actualLevel - 1] + Vector2(0, CurrentYCord), 0.55f);
            
            DrawLevel();
            if (icon_transparency != 0)
            {
                // Once arrived, the avatar follows the scroll at 70 and 80 px above the button.
                // While moving it sits 10 and 20 px above the tween point, which is already 60 px
                // up. Gestures are ignored until arrival, and ReInitializeNew sets the scroll to
                // 0, so the two branches meet without a jump.
                if (_icon_move.Location == iconFinal)
                {
                    spriteBatch.Draw(_textures[9], _levelPositions[actualLevel - 1] + Vector2(0, CurrentYCord - 70), null, Color.White * icon_transparency,
                        0.0f, new Vector2(_textures[9].Width / 2, _textures[9].Height / 2), 0.65f, SpriteEffects.None, 0.0f);
                    spriteBatch.Draw(textIcon, _levelPositions[actualLevel - 1] + Vector2(0, CurrentYCord - 80), null, Color.White * icon_transparency,
                         0.0f, new Vector2(textIcon.Width / 2, textIcon.Height / 2), ICON_SCALE, SpriteEffects.None, 0.0f);
                }
                else
                {
                    spriteBatch.Draw(_textures[9], _icon_move.Location + Vector2(0, -10), null, Color.White * icon_transparency,
                        0.0f, new Vector2(_textures[9].Width / 2, _textures[9].Height / 2), 0.65f, SpriteEffects.None, 0.0f);
                    spriteBatch.Draw(textIcon,_icon_move.Location  + Vector2(0,-20), null, Color.White * icon_transparency,
                         0.0f, new Vector2(textIcon.Width / 2, textIcon.Height / 2), ICON_SCALE, SpriteEffects.None, 0.0f);
                }
            }
            if (current_episode == _level_per_episode.Length)
                spriteBatch.Draw(_textures[4], Vector2(0, 0), Color.White);
            spriteBatch.Draw(_title_back, Vector2(Device_Width / 2, Device_Height - 50), null, Color.White, 
                0.0f, new Vector2(_title_back.Width / 2,_title_back.Height / 2), 1.0f, SpriteEffects.None, 0.0f);
            // Centres the episode title at half scale: x = (screen width - 0.5 x measured width) /
            // 2, about 18 px above the ribbon's centre line.
            spriteBatch.DrawString(Bitmap_Font, "Episode " +  current_episode,
                Vector2((Device_Width - 0.50f * Bitmap_Font.MeasureString("Episode " + current_episode).Width)/2, Device_Height - 50 - 18), 
                Color.White, 0.0f, new Vector2(0,0), 0.50f, SpriteEffects.None, 0.0f);

            if (isPlayScreen)
            {
                Target_Screen_Draw();
            }

            spriteBatch.Draw(Toy_Blast.GamePlay.Instance._assets[2], Vector2(10, 10), Color.White);
            // Draws the coin total as digit images at 0.6 scale, next to GamePlay asset 2 in the
            // top-left corner.
            DrawCoins((MainPage.TotalCoins) + "", "score_", Vector2(90, 40), 0.6f);

            // The free-coins button is drawn only when an ad can be shown. updateLevel checks the
            // same condition before its tap region responds.
            if (screenManager.Is_Any_Vidoe_Ad_Available())
            {
                spriteBatch.Draw(Toy_Blast.GamePlay.Instance.SpriteArray[33], Vector2(Device_Width - 70, 60), null, Color.White, -rotation, new Vector2(
                    Toy_Blast.GamePlay.Instance.SpriteArray[33].Width / 2, Toy_Blast.GamePlay.Instance.SpriteArray[33].Height / 2), 1.8f, SpriteEffects.None, 0.0f);
                _video_ad.Draw(gameTime, spriteBatch, screenManager, Vector2(Device_Width - 70, 100));
                spriteBatch.DrawString(Bitmap_Font, "Free",
                    Vector2(Device_Width - 90, 70), Color.Yellow, 0.0f, new Vector2(0, 0), 0.35f, SpriteEffects.None, 0.0f);
                spriteBatch.DrawString(Bitmap_Font, "Coins",
                    Vector2(Device_Width - 95, 92), Color.Yellow, 0.0f, new Vector2(0, 0), 0.35f, SpriteEffects.None, 0.0f);
            }
            base.Draw(gameTime);
        }

        /// <summary>
        /// Draws one button per level of the current episode, using global number
        /// initialNumber_of_page + i + 1. Levels up to MainPage.LevelNumber get the unlocked
        /// button, their saved stars and a white number. Later levels get the locked button and a
        /// gray number with 12 px digit spacing instead of 15.
        /// </summary>
        public void DrawLevel()
        {
            for (int i = 0; i < Max_Level; i++)
            {
                int levelNumber = initialNumber_of_page + (i + 1);
                if (MainPage.LevelNumber >= levelNumber)
                {
                    spriteBatch.Draw(Toy_Blast.GamePlay.Instance._assets[29], _levelPositions[i] + Vector2(0, CurrentYCord), null, Color.White,
                     0.0f, new Vector2(Toy_Blast.GamePlay.Instance._assets[29].Width / 2, Toy_Blast.GamePlay.Instance._assets[29].Height / 2), level_button_scale, SpriteEffects.None, 0.0f);
                    // The star list is indexed by global level minus one. One star sits centred
                    // below the button, two adds one to the left, and three adds one to the right
                    // as well.
                    switch (MainPage.Instance.adventure_starList_[levelNumber - 1])
                    {
                        case 1:
                            spriteBatch.Draw(Toy_Blast.GamePlay.Instance.SpriteArray[36], _levelPositions[i] + Vector2(0, CurrentYCord + 15), null, Color.White,
                                0.0f, new Vector2(13, 13), 0.55f, SpriteEffects.None, 0.0f);
                            break;
                        case 2:
                            spriteBatch.Draw(Toy_Blast.GamePlay.Instance.SpriteArray[35], _levelPositions[i] + Vector2(-13, CurrentYCord + 8), null, Color.White,
                                0.0f, new Vector2(13, 13), 0.55f, SpriteEffects.None, 0.0f);
                            spriteBatch.Draw(Toy_Blast.GamePlay.Instance.SpriteArray[36], _levelPositions[i] + Vector2(0, CurrentYCord + 15), null, Color.White,
                                0.0f, new Vector2(13, 13), 0.55f, SpriteEffects.None, 0.0f);
                            break;
                        case 3:
                            spriteBatch.Draw(Toy_Blast.GamePlay.Instance.SpriteArray[35], _levelPositions[i] + Vector2(-13, CurrentYCord + 8), null, Color.White,
                                0.0f, new Vector2(13, 13), 0.55f, SpriteEffects.None, 0.0f);
                            spriteBatch.Draw(Toy_Blast.GamePlay.Instance.SpriteArray[36], _levelPositions[i] + Vector2(0, CurrentYCord + 15), null, Color.White,
                                0.0f, new Vector2(13, 13), 0.55f, SpriteEffects.None, 0.0f);
                            spriteBatch.Draw(Toy_Blast.GamePlay.Instance.SpriteArray[37], _levelPositions[i] + Vector2(13, CurrentYCord + 8), null, Color.White,
                                0.0f, new Vector2(13, 13), 0.55f, SpriteEffects.None, 0.0f);
                            break;
                    }
                    string levelText = (levelNumber) + "";
                    // Moves the label left by _number_shift for its digit count and 21 px up, so
                    // "40" starts 7 px left of the centre.
                    this.DrawNumber(levelText, "white_", _levelPositions[i] + Vector2(0, CurrentYCord) - new Vector2(_number_shift[levelText.Length - 1], 21), 15);//Draw the actual level number
                }
                else
                {
                    spriteBatch.Draw(Toy_Blast.GamePlay.Instance._assets[30], _levelPositions[i] + Vector2(0, CurrentYCord), null, Color.White,
                        0.0f, new Vector2(Toy_Blast.GamePlay.Instance._assets[30].Width / 2, Toy_Blast.GamePlay.Instance._assets[30].Height / 2), level_button_scale, SpriteEffects.None, 0.0f);
                    string levelText = (levelNumber) + "";
                    this.DrawNumber(levelText, "gray_", _levelPositions[i] + Vector2(0, CurrentYCord) - new Vector2(_number_shift[levelText.Length - 1], 21), 12);
                }
            }
        }

        /// <summary>
        /// Draws a number one digit image at a time, with names built as prefix plus digit. Both
        /// the spacing (30 x scaleOffset) and the image scale grow with scaleOffset. The panel uses
        /// it for power-up counts at 0.5, which gives a 15 px spacing.
        /// </summary>
        public void DrawLevelNumber(String myScore, String image_name, Vector2 position, float scaleOffset = 1.0f)
        {
            float gap = 30 * scaleOffset;
            for (this.counter = 0; this.counter < myScore.Length; this.counter += 1)
            {
                this.sub_string = image_name + myScore.Substring(this.counter, 1);

                _number_show.SetImagename(sub_string);
                spriteBatch.Draw(_number_show._image, position + new Vector2(this.counter * gap, 0), _number_show.getSource(), Color.White, _number_show.getAngle(),
                    _number_show.getCenter(), _number_show.getScale() * scaleOffset, SpriteEffects.None, 0.0f);
            }
        }

        /// <summary>
        /// Same digit-by-digit drawing with 35 x scaleOffset spacing. The coin total "125" at 0.6
        /// scale places "score_1", "score_2" and "score_5" at x 90, 111 and 132.
        /// </summary>
        public void DrawCoins(String myScore, String image_name, Vector2 position, float scaleOffset = 1.0f)
        {
            float gap = 35 * scaleOffset;
            for (this.counter = 0; this.counter < myScore.Length; this.counter += 1)
            {
                this.sub_string = image_name + myScore.Substring(this.counter, 1);

                _number_show.SetImagename(sub_string);
                spriteBatch.Draw(_number_show._image, position + new Vector2(this.counter * gap, 0), _number_show.getSource(), Color.White, _number_show.getAngle(),
                    _number_show.getCenter(), _number_show.getScale() * scaleOffset, SpriteEffects.None, 0.0f);
            }
        }

        /// <summary>
        /// Digit renderer with a fixed spacing and the sprite's own scale. DrawLevel passes 15 for
        /// unlocked labels and 12 for locked ones.
        /// </summary>
        public void DrawNumber(String myScore, String image_name, Vector2 position, float gap = 15f)
        {
            for (this.counter = 0; this.counter < myScore.Length; this.counter += 1)
            {
                this.sub_string = image_name + myScore.Substring(this.counter, 1);

                _number_show.SetImagename(sub_string);
                spriteBatch.Draw(_number_show._image, position + new Vector2(this.counter * gap, 0), _number_show.getSource(), Color.White, _number_show.getAngle(),
                    _number_show.getCenter(), _number_show.getScale(), SpriteEffects.None, 0.0f);
            }
        }

        /// <summary>
        /// Landscape version of the level panel. It uses smaller, repositioned stars, goals and
        /// power-up slots, and draws no PLAY label. The panel and buttons ride on _tweenObject, and
        /// bounce_distance (its X) is added to several scales.
        /// </summary>
        private void Target_Screen_DrawforLandScape()
        {
            Vector2 gameSummaryPosition = Vector2(0, _tweenObject.Location.Y);
            float bounce_distance = _tweenObject.Location.X;
            spriteBatch.Draw(screenManager.blank, new Rectangle(0, 0, Device_Width, Device_Height), Color.Black * 0.7f);
            spriteBatch.Draw(GameSummary.Instance.gameSummaryImage, Vector2(Device_Width / 2, Device_Height / 2) + _tweenObject.Location, null, Color.White, 0.0f,
                Vector2(GameSummary.Instance.gameSummaryImage.Width / 2, GameSummary.Instance.gameSummaryImage.Height / 2),
                new Vector2(0.85f, 0.85f), SpriteEffects.None, 0.0f);
            spriteBatch.DrawString(Bitmap_Font, "LEVEL " + calculateLevel,
                Vector2((Device_Width - 0.8f * Bitmap_Font.MeasureString("LEVEL " + calculateLevel).Width) / 2, 25) + _tweenObject.Location,
                Color.White, 0, new Vector2(0, 0), 0.8f, SpriteEffects.None, 0.0f);
            spriteBatch.Draw(star[1], Vector2(305, 145) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(-13), new Vector2(star[1].Width / 2, star[1].Height / 2), 0.5f, SpriteEffects.None, 0.0f);
            spriteBatch.Draw(star[1], Vector2(399, 125) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(0), new Vector2(star[1].Width / 2, star[1].Height / 2), 0.5f, SpriteEffects.None, 0.0f);
            spriteBatch.Draw(star[1], Vector2(493, 145) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(16), new Vector2(star[1].Width / 2, star[1].Height / 2), 0.5f, SpriteEffects.None, 0.0f);

            int starCount = MainPage.Instance.adventure_starList_[calculateLevel - 1];
            switch (starCount)
            {
                case 1:
                    spriteBatch.Draw(star[0], Vector2(305, 145) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(-13), new Vector2(star[0].Width / 2, star[0].Height / 2), 0.5f, SpriteEffects.None, 0.0f);
                    break;
                case 2:
                    spriteBatch.Draw(star[0], Vector2(305, 145) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(-13), new Vector2(star[0].Width / 2, star[0].Height / 2), 0.5f, SpriteEffects.None, 0.0f);
                    spriteBatch.Draw(star[0], Vector2(399, 125) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(0), new Vector2(star[0].Width / 2, star[0].Height / 2), 0.5f, SpriteEffects.None, 0.0f);
                    break;
                case 3:
                    spriteBatch.Draw(star[0], Vector2(305, 145) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(-13), new Vector2(star[0].Width / 2, star[0].Height / 2), 0.5f, SpriteEffects.None, 0.0f);
                    spriteBatch.Draw(star[0], Vector2(399, 125) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(0), new Vector2(star[0].Width / 2, star[0].Height / 2), 0.5f, SpriteEffects.None, 0.0f);
                    spriteBatch.Draw(star[0], Vector2(493, 145) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(16), new Vector2(star[0].Width / 2, star[0].Height / 2), 0.5f, SpriteEffects.None, 0.0f);
                    break;
            }
            gameSummaryPosition = Vector2(0, _tweenObject.Location.Y - 140);
            spriteBatch.Draw(_textures[0], Vector2(Device_Width / 2 - 4, 375) + gameSummaryPosition, null, Color.White, 0.0f, 
                Vector2(_textures[0].Width / 2, _textures[0].Height / 2), 0.9f + bounce_distance, SpriteEffects.None, 0.0f);
            spriteBatch.DrawString(Bitmap_Font, "Start Level With:",
                Vector2((Device_Width - 0.65f * Bitmap_Font.MeasureString("Start Level With:").Width) / 2, 425) + gameSummaryPosition, Color.White, 
                0, new Vector2(0, 0), 0.65f + bounce_distance, SpriteEffects.None, 0.0f);

            spriteBatch.DrawString(Bitmap_Font, "Goal",
                Vector2((Device_Width - 0.65f * Bitmap_Font.MeasureString("Goal").Width) / 2, 320) + gameSummaryPosition, Color.White, 
                0, new Vector2(0, 0), 0.65f + bounce_distance, SpriteEffects.None, 0.0f);

            // Centres the goal icons 65 px apart and moves the row a further 2.5 px left per goal.
            float start_of_x = (Device_Width - (Toy_Blast.GamePlay.Instance._list_of_target.Count) * (65)) / 2 - 2.5f * Toy_Blast.GamePlay.Instance._list_of_target.Count;
            for (int i = 0; i < Toy_Blast.GamePlay.Instance._list_of_target.Count; i++)
            {
                Toy_Blast.GamePlay.Instance._list_of_target[i].Draw(spriteBatch, Vector2(start_of_x + i * 65, 350) + gameSummaryPosition, 0.9f);
                spriteBatch.DrawString(Bitmap_Font, (Toy_Blast.GamePlay.Instance._list_of_target[i]._level_display_count) + "",
                        Vector2(start_of_x + i * 65, 377) + new Vector2(45, -10) + gameSummaryPosition, Color.White, 0, 
                        new Vector2(0, 0), 0.5f + bounce_distance, SpriteEffects.None, 0.0f);
            }
            string[] power_ups = { "Rotor", "Bomb", "Collect_Color_Blast" };
            float[] scales = { 0.83f, 0.86f, 0.74f };

            // Moves the power-up row 160 px right and 160 px up. The slots therefore land at x 335
            // + i x 65 and y 347 plus the tween offset, the same centres updateLevel tests in
            // landscape.
            gameSummaryPosition = Vector2(160, _tweenObject.Location.Y - 160);
            float bounce_portion = -0.45f;
            spriteBatch.Draw(_textures[3], Vector2(Device_Width / 2, 505 + gameSummaryPosition.Y), null, Color.White, 0.0f, 
                Vector2(_textures[3].Width / 2, _textures[3].Height / 2), new Vector2(0.85f, 0.88f), SpriteEffects.None, 0.0f);

            for (int i = 0; i < 3; i++)
            {
                if (is_active_power[i])
                {
                    spriteBatch.Draw(_textures[2], Vector2(175 + i * 65, 507) + gameSummaryPosition, null, Color.White, 0.0f,
                        new Vector2(_textures[2].Width / 2, _textures[2].Height / 2), 1f + bounce_portion, SpriteEffects.None, 0.0f);
                    spriteBatch.Draw(_textures[(int)Toy_Blast.Code_Files.TextureAtlases.GameSpriteSheet], Vector2(175 + i * 65, 508) + gameSummaryPosition, GamePlay._sprites[power_ups[i]]._source, Color.White, GamePlay._sprites[power_ups[i]].angle,
                        GamePlay._sprites[power_ups[i]].center, scales[i] + bounce_portion, SpriteEffects.None, 0.0f);
                    if (this.selected_power[i])
                        spriteBatch.Draw(Toy_Blast.GamePlay.Instance._assets[9], Vector2(190 + i * 65, 520) + gameSummaryPosition, null, Color.White,
                            0.0f, new Vector2(Toy_Blast.GamePlay.Instance._assets[9].Width / 2, Toy_Blast.GamePlay.Instance._assets[9].Height / 2), 0.45f, SpriteEffects.None, 0.0f);
                    else if (this._power_count[i] > 0)
                    {
                        spriteBatch.DrawString(Bitmap_Font, "" + this._power_count[i], Vector2(180 + i * 65, 510) + gameSummaryPosition, Color.White, 0.0f,
                            new Vector2(0, 0), 0.7f, SpriteEffects.None, 0.0f);
                    }
                    else
                    {
                        spriteBatch.Draw(Toy_Blast.GamePlay.Instance._assets[7], Vector2(192 + i * 65, 525) + gameSummaryPosition, null,
                            Color.White, 0.0f, new Vector2(Toy_Blast.GamePlay.Instance._assets[7].Width / 2, Toy_Blast.GamePlay.Instance._assets[7].Height / 2), 0.5f, SpriteEffects.None, 0.0f);
                    }
                }
                else
                    spriteBatch.Draw(_textures[14], Vector2(175 + i * 65, 507) + gameSummaryPosition, null,
                        Color.White, 0.0f, new Vector2(_textures[14].Width / 2, _textures[14].Height / 2), 1.0f + bounce_portion, SpriteEffects.None, 0.0f);
            }

            int _w = MainPage.Instance.button.Width;
            int _h = MainPage.Instance.button.Height;
            spriteBatch.Draw(_textures[10], Vector2(_close_button_position.X, _close_button_position.Y) + _tweenObject.Location, Color.White); //this is drawn to the right upper corner
            spriteBatch.Draw(MainPage.Instance.button, Vector2(Device_Width / 2, play_button_y) + _tweenObject.Location, null, Color.White,
                0.0f, Vector2(_w / 2, _h / 2), _scale_button, SpriteEffects.None, 0.0f);
        }

        /// <summary>
        /// Pulses the play button between 0.75 and 0.80 in 0.005 steps, so each direction takes
        /// about ten updates. The scale starts at 0, so the first call snaps it to 0.75 and starts
        /// the upward phase.
        /// </summary>
        public void UpdateButton()
        {
            if (up)
            {
                if (_scale_button + 0.005f < 0.80f)
                    _scale_button = _scale_button + 0.005f;
                else
                {
                    _scale_button = 0.80f;
                    up = false;
                }
            }
            else
            {
                if (_scale_button - 0.005f > 0.75f)
                    _scale_button = _scale_button - 0.005f;
                else
                {
                    _scale_button = 0.75f;
                    up = true;
                }
            }
        }

        /// <summary>
        /// Portrait level panel: it dims the map, then draws the summary frame, level title, star
        /// slots, goal icons with counts, three power-up slots, the close button and the pulsing
        /// play button. Every element adds _tweenObject.Location, so the whole panel slides and
        /// bounces together.
        /// </summary>
        void Target_Screen_Draw()
        {
            Vector2 gameSummaryPosition = Vector2(0, _tweenObject.Location.Y);
            float bounce_distance = _tweenObject.Location.X;
            spriteBatch.Draw(screenManager.blank, new Rectangle(0, 0, Device_Width, Device_Height), Color.Black * 0.7f);
            spriteBatch.Draw(GameSummary.Instance.gameSummaryImage, Vector2(Device_Width / 2, Device_Height / 2) + _tweenObject.Location, null, Color.White, 0.0f,
                Vector2(GameSummary.Instance.gameSummaryImage.Width / 2, GameSummary.Instance.gameSummaryImage.Height / 2),
                new Vector2(1, 1), SpriteEffects.None, 0.0f);
            spriteBatch.Draw(GamePlay.Instance._assets[4], new Vector2(Device_Width / 2, 160) + _tweenObject.Location, null, Color.White,
                0.0f, new Vector2(GamePlay.Instance._assets[4].Width / 2, GamePlay.Instance._assets[4].Height / 2), 1.0f, SpriteEffects.None, 0.0f);
            // Draws the title twice, first in green at 0.51 scale shifted 2 px left and 2 px down,
            // then in white at 0.5, giving a shadow.
            spriteBatch.DrawString(gameFont, "Level " + calculateLevel,
                Vector2((Device_Width - 0.51f * gameFont.MeasureString("Level " + calculateLevel).X) / 2 - 2, 130) + _tweenObject.Location,
                Color.Green, 0, new Vector2(0, 0), 0.51f, SpriteEffects.None, 0.0f);
            spriteBatch.DrawString(gameFont, "Level " + calculateLevel,
                Vector2((Device_Width - 0.50f * gameFont.MeasureString("Level " + calculateLevel).X) / 2, 128) + _tweenObject.Location,
                Color.White, 0, new Vector2(0, 0), 0.50f, SpriteEffects.None, 0.0f);
            spriteBatch.Draw(star[1], Vector2(140, 275) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(-13), new Vector2(star[1].Width / 2, star[1].Height / 2), 1f, SpriteEffects.None, 0.0f);
            spriteBatch.Draw(star[1], Vector2(239, 235) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(0), new Vector2(star[1].Width / 2, star[1].Height / 2), 1f, SpriteEffects.None, 0.0f);
            spriteBatch.Draw(star[1], Vector2(338, 275) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(16), new Vector2(star[1].Width / 2, star[1].Height / 2), 1f, SpriteEffects.None, 0.0f);

            int starCount = MainPage.Instance.adventure_starList_[calculateLevel - 1];
            switch (starCount)
            {
                case 1:
                    spriteBatch.Draw(star[0], Vector2(140, 275) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(-13), 
                        new Vector2(star[0].Width / 2, star[0].Height / 2), 1.14f, SpriteEffects.None, 0.0f);
                    break;
                case 2:
                    spriteBatch.Draw(star[0], Vector2(140, 275) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(-13), 
                        new Vector2(star[0].Width /2, star[0].Height / 2), 1.14f, SpriteEffects.None, 0.0f);
                    spriteBatch.Draw(star[0], Vector2(239, 235) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(0), 
                        new Vector2(star[0].Width / 2, star[0].Height / 2), 1.14f, SpriteEffects.None, 0.0f);
                    break;
                case 3:
                    spriteBatch.Draw(star[0], Vector2(140, 275) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(-13), 
                        new Vector2(star[0].Width / 2, star[0].Height / 2), 1.14f, SpriteEffects.None, 0.0f);
                    spriteBatch.Draw(star[0], Vector2(239, 235) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(0), 
                        new Vector2(star[0].Width / 2, star[0].Height / 2), 1.14f, SpriteEffects.None, 0.0f);
                    spriteBatch.Draw(star[0], Vector2(338, 275) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(16), 
                        new Vector2(star[0].Width / 2, star[0].Height / 2), 1.14f, SpriteEffects.None, 0.0f);
                    break;
            }
            // The goal and power-up sections sit 20 px below the tweened Y.
            gameSummaryPosition = Vector2(0, _tweenObject.Location.Y + 20);
            spriteBatch.Draw(_textures[0], Vector2(Device_Width / 2, 370) + gameSummaryPosition, null, Color.White, 0.0f, 
                Vector2(_textures[0].Width / 2, _textures[0].Height / 2), 1.0f + bounce_distance, SpriteEffects.None, 0.0f); 
                spriteBatch.DrawString(Bitmap_Font, "Start Level With:",
                Vector2((Device_Width - 0.45f * Bitmap_Font.MeasureString("Start Level With:").Width) / 2, 422) + gameSummaryPosition, Color.White, 
                0, new Vector2(0, 0), 0.45f + bounce_distance, SpriteEffects.None, 0.0f);

            spriteBatch.DrawString(Bitmap_Font, "Goal",
                Vector2((Device_Width - 0.60f * Bitmap_Font.MeasureString("Goal").Width) / 2, 278) + gameSummaryPosition, Color.White, 
                0, new Vector2(0, 0), 0.60f, SpriteEffects.None, 0.0f);

            // Centres the goal icons 75 px apart. Two goals on a 480 px screen start at (480 -
            // 150) / 2 = 165, giving x 165 and 240.
            float start_of_x = (Device_Width - (Toy_Blast.GamePlay.Instance._list_of_target.Count) * (75)) / 2;
            for (int i = 0; i < Toy_Blast.GamePlay.Instance._list_of_target.Count; i++)
            {
                Toy_Blast.GamePlay.Instance._list_of_target[i].Draw(spriteBatch, Vector2(start_of_x + i * 75, 345) + gameSummaryPosition, 1f);
                spriteBatch.DrawString(Bitmap_Font, (Toy_Blast.GamePlay.Instance._list_of_target[i]._level_display_count) + "",
                        Vector2(start_of_x + i * 75, 368) + new Vector2(48, -10) + gameSummaryPosition, Color.White, 0, 
                        new Vector2(0, 0), 0.40f + bounce_distance, SpriteEffects.None, 0.0f);
            }
            string[] power_ups = { "Rotor", "Bomb", "Collect_Color_Blast" };
            float[] scales = { 0.42f, 0.47f, 0.28f};
            // For each unlocked power-up the slot shows a mark (GamePlay asset 9) if it is
            // selected. Otherwise it shows the owned count when that is above 0, or GamePlay asset
            // 7 when it is 0. Locked power-ups show _textures[14] only.
            for (int i = 0; i < 3; i++)
            {
                if (is_active_power[i])
                {
                    spriteBatch.Draw(_textures[2], Vector2(158 + i * 80, 490) + gameSummaryPosition, null, Color.White, 0.0f,
                        new Vector2(_textures[2].Width / 2, _textures[2].Height / 2), 0.7f + bounce_distance, SpriteEffects.None, 0.0f);
                    spriteBatch.Draw(_textures[(int)Toy_Blast.Code_Files.TextureAtlases.GameSpriteSheet], Vector2(158 + i * 80, 490) + gameSummaryPosition, GamePlay._sprites[power_ups[i]]._source, Color.White, GamePlay._sprites[power_ups[i]].angle,
                        GamePlay._sprites[power_ups[i]].center, scales[i] + bounce_distance, SpriteEffects.None, 0.0f);
                    if (this.selected_power[i])
                        spriteBatch.Draw(Toy_Blast.GamePlay.Instance._assets[9], Vector2(172 + i * 80, 510) + gameSummaryPosition, null, Color.White,
                            0.0f, new Vector2(Toy_Blast.GamePlay.Instance._assets[9].Width / 2, Toy_Blast.GamePlay.Instance._assets[9].Height / 2), 0.5f, SpriteEffects.None, 0.0f);
                    else if(this._power_count[i] > 0)
                    {
                        this.DrawLevelNumber("" + this._power_count[i], "score_", Vector2(170 + i * 80, 505) + gameSummaryPosition, 0.5f);
                    }
                    else
                    {
                        spriteBatch.Draw(Toy_Blast.GamePlay.Instance._assets[7], Vector2(175 + i * 80, 510) + gameSummaryPosition, null, 
                            Color.White, 0.0f, new Vector2(Toy_Blast.GamePlay.Instance._assets[7].Width / 2, Toy_Blast.GamePlay.Instance._assets[7].Height / 2), 0.65f, SpriteEffects.None, 0.0f);
                    }
                }
                else
                    spriteBatch.Draw(_textures[14], Vector2(158 + i * 80, 490) + gameSummaryPosition, null, 
                        Color.White, 0.0f, new Vector2(_textures[14].Width / 2, _textures[14].Height / 2), 0.75f + bounce_distance, SpriteEffects.None, 0.0f);
            }

            int _w = MainPage.Instance.button.Width;
            int _h = MainPage.Instance.button.Height;
            spriteBatch.Draw(_textures[10], Vector2(_close_button_position.X, _close_button_position.Y) + _tweenObject.Location, Color.White); //this is drawn to the right upper corner
            spriteBatch.Draw(MainPage.Instance.button, Vector2(Device_Width / 2, play_button_y) + _tweenObject.Location, null, Color.White,
                0.0f, Vector2(_w / 2, _h / 2), _scale_button, SpriteEffects.None, 0.0f);
            // Draws the PLAY label at the button's pulse scale minus 0.20, with a green copy 0.01
            // larger and offset by 2 px as a shadow.
            spriteBatch.DrawString(gameFont, "PLAY",
                    Vector2((Device_Width - (_scale_button - 0.20f + 0.01f) * gameFont.MeasureString("PLAY").X) / 2 - 2, play_button_y - 20 + 2) + _tweenObject.Location, 
                    Color.Green, 0, new Vector2(0, 0), _scale_button - 0.20f + 0.01f, SpriteEffects.None, 0.0f);
            spriteBatch.DrawString(gameFont, "PLAY",
                    Vector2((Device_Width - (_scale_button - 0.20f) * gameFont.MeasureString("PLAY").X) / 2, play_button_y - 20) + _tweenObject.Location, 
                    Color.White, 0, new Vector2(0, 0), _scale_button - 0.20f, SpriteEffects.None, 0.0f);
        }

        /// <summary>
        /// Runs once per frame. It advances the marker, opens the panel when the avatar first
        /// arrives, handles touch, resolves a stored tap against level buttons, pulses the play
        /// button and animates the video-ad button. updateLevel must run before checkTapping
        /// because it stores the tap that checkTapping reads.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            _current_level_anim.Update();
            // Opens the panel for the player's current level once after the avatar tween ends.
            // is_first_time stops this from repeating every frame.
            if(is_first_time && _icon_move.Location == iconFinal && !isPlayScreen)
            {
                is_first_time = false;
                calculateLevel = initialNumber_of_page + actualLevel;
                Call_Play_Screen(calculateLevel);
            }
            if (animateIndex < 23)
                animateIndex = animateIndex + 1;
            else
                animateIndex = 0;
            // Adds one per frame and wraps at 360.
            rotation = rotation + 1.0f;
            rotation %= 360;

            updateLevel(gameTime);
            checkTapping();

            if (isPlayScreen)
            {
                UpdateButton();
            }
            _video_ad.UpdatePosition(gameTime);
            base.Update(gameTime);
        }
        #endregion
        // ----------------------------------------
        // Update this page
        // ----------------------------------------
        public void updateLevel(GameTime gameTime)
        {
            // Drains every pending gesture. Gestures that arrive while the avatar is still moving
            // are read and dropped, so nothing on the map responds until it arrives.
            while (TouchPanel.IsGestureAvailable)
            {
                gesture = TouchPanel.ReadGesture();
                if(_icon_move.Location == iconFinal)
                switch (gesture.GestureType)
                {
                    case GestureType.Tap:
                        // Controls are tested in order: review button, free-coins area, then the
                        // panel's controls if it is open, otherwise the episode arrows. Anything
                        // else is stored for checkTapping. The first match wins.
                        if (screenManager.checkPoints(Vector2(20, 40), _textures[1].Width, _textures[1].Height))
                        {
                            FeedbackHelper.Default.Review();
                        }
                        else if (screenManager.checkPoints(new Rectangle(Device_Width - 112, 5, 90, 100)) && screenManager.Is_Any_Vidoe_Ad_Available())
                        {
                            // Sets the static free_coins flag and then asks the screen manager to
                            // show a rewarded video.
                            ScreenManager.free_coins = true;
                            screenManager.ShowRewardedVideo();
                        }
                        else if (isPlayScreen)
                        {
                            // The play button's hit box is the button's size at its current pulse
                            // scale, centred horizontally and vertically on play_button_y.
                            int _w = (int)(MainPage.Instance.button.Width * _scale_button);
                            int _h = (int)(MainPage.Instance.button.Height * _scale_button);
                            if (screenManager.checkPoints(new Rectangle((Device_Width - _w) / 2, play_button_y - _h / 2, _w, _h)))
                            {
                                AudioManager.PlaySound("click");
                                // Spends one of each selected power-up and saves the new count
                                // before leaving. The count is only lowered here because a
                                // power-up can be selected only while its count is above 0.
                                for (int i = 0; i < this.selected_power.Length; i++)
                                {
                                    if (this.selected_power[i] == true)
                                    {
                                        this._power_count[i] = this._power_count[i] - 1;
                                        MainPage.UpdateDatabaseInfo(i, this._power_count[i], 3, 0);
                                    }
                                }
                                isPlayScreen = false;
                                isTap = false;
                                camefromLevelPage = true;
                                GamePlay.Instance.retry_count = 0;
                                // Hands the panel's level to GamePlay and resets its retry count,
                                // then makes GamePlay the current screen.
                                GamePlay.levelNumber = calculateLevel;
                                screenManager.setCurrentScreen(GamePlay.Instance, false, false);
                            }
                            else if (screenManager.checkPoints(new Rectangle(_close_button_position.X, _close_button_position.Y, _textures[10].Width, _textures[10].Height)))
                            {
                                // Closing the panel also clears all power-up selections, so a
                                // reopened panel starts with none chosen.
                                AudioManager.PlaySound("click");
                                isTap = false;
                                isPlayScreen = false;
                                for (int i = 0; i < this.selected_power.Length; i++)
                                    this.selected_power[i] = false;
                            }
                            else
                            {
                                if (screenManager.screen_orientation == ScreenManager.Orientation.Portrait)
                                {
                                    // Portrait power-up boxes are 70% of the slot texture and 15
                                    // px taller, centred at x 158 + i x 80 and y 490 plus the
                                    // panel's tweened Y.
                                    int w = (int)(_textures[2].Width * 0.70f);
                                    int h = (int)(_textures[2].Height * 0.70f);
                                    for (int i = 0; i < 3; i++)
                                    {
                                        if (screenManager.checkPoints(new Rectangle(158 + i * 80 - w / 2, 490 - h / 2 + (int)_tweenObject.Location.Y, w, h + 15)))
                                        {
                                            // A tap toggles a power-up that has stock. A locked
                                            // one ignores the tap. An unlocked one with none left
                                            // opens PowerAddScreen with _selected_power set to 5 +
                                            // i. The loop stops at the first box hit.
                                            if (this._power_count[i] > 0)
                                                this.selected_power[i] = !this.selected_power[i];
                                            else if (!this.is_active_power[i])
                                                break;
                                            else
                                            {
                                                PowerAddScreen.Instance._selected_power = 5 + i;
                                                screenManager.setCurrentScreen(PowerAddScreen.Instance, true);
                                            }
                                            break;

                                        }
                                    }
                                }
                                else
                                {
                                    // Landscape boxes use the full slot size, centred at 335 + i x
                                    // 65 and 347, which match the slot positions drawn by
                                    // Target_Screen_DrawforLandScape.
                                    int w = (int)(_textures[2].Width * 1f);
                                    int h = (int)(_textures[2].Height * 1f);
                                    for (int i = 0; i < 3; i++)
                                    {
                                        if (screenManager.checkPoints(new Rectangle(335 + i * 65 - w / 2, 347 - h / 2 + (int)_tweenObject.Location.Y, w, h)))
                                        {
                                            if (this._power_count[i] > 0)
                                                this.selected_power[i] = !this.selected_power[i];
                                            else if (!this.is_active_power[i])
                                                break;
                                            else
                                            {
                                                PowerAddScreen.Instance._selected_power = 5 + i;
                                                screenManager.setCurrentScreen(PowerAddScreen.Instance, true);
                                            }
                                            break;

                                        }
                                    }
                                }
                            }
                        }
                        else if(!isTap)
                        {
                            // The left arrow box spans x from centre - 228 to centre - 152 and y
                            // from 78 to 23 px above the bottom. It is centred on the drawn arrow.
                            // It changes episode only when an earlier one exists.
                            if (screenManager.checkPoints(new Rectangle(Device_Width / 2 - 228, Device_Height - 50 - 28, 76, 55)))
                            {
                                if (current_episode > 1)
                                {
                                    current_episode--;
                                    ReInitializeNew();
                                }
                            }
                            else if (screenManager.checkPoints(new Rectangle(Device_Width / 2 + 152, Device_Height - 50 - 28, 76, 55)))
                            {
                                if (current_episode < _level_per_episode.Length)
                                {
                                    current_episode++;
                                    ReInitializeNew();
                                }
                            }
                            else
                            {
                                // Anything else is a possible level tap. It is stored and tested
                                // against the buttons by checkTapping in this same Update.
                                isTap = true;
                                tappingPosition = gesture.Position;
                            }
                        }
                        break;
                    case GestureType.VerticalDrag:
                        if (!isPlayScreen)
                        {
                            // Drags scroll at a third of the finger's movement. The result is
                            // clamped to the top limit first and then to 0, so a negative limit
                            // leaves the scroll at 0.
                            CurrentYCord += (gesture.Delta.Y / 3.0f);
                            if (CurrentYCord > y_boudary)
                                CurrentYCord = y_boudary;
                            if (CurrentYCord < 0)
                                CurrentYCord = 0;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Tests the stored tap against each level button of the episode. A button at (200, 500)
        /// with no scroll gets the box x 178..225, y 480..523. Tapping an unlocked level plays the
        /// click and opens the panel. Tapping a locked one, or missing a button, clears isTap.
        /// </summary>
        public void checkTapping()
        {
            if (isTap && !isPlayScreen)
            {
                for (int i = 0; i < Max_Level; i++)
                {
                    if (screenManager.checkPoints(
                        new Rectangle(Convert.ToInt32(_levelPositions[i].X - 34 + 12), Convert.ToInt32(_levelPositions[i].Y + CurrentYCord - 20), button_width + 12, button_height + 8),
                        tappingPosition))
                    {
                        calculateLevel = initialNumber_of_page + i + 1;
                        // Only levels up to the player's progress can be opened. A tap on a locked
                        // button just clears the tap.
                        if (MainPage.LevelNumber >= calculateLevel)
                        {
                            AudioManager.PlaySound("click");
                            Call_Play_Screen(calculateLevel);
                            return;
                        }
                        else
                            isTap = false;
                    }
                    else
                        isTap = false;

                }
            }
        }

        /// <summary>
        /// Prepares the level and slides the panel in. It empties GamePlay's target list,
        /// re-initialises GamePlay and builds the level from the valid_levels entry at
        /// calculateLevel - 1. It then restarts the panel tween from 500 px above to rest over 1.5
        /// s with an elastic ease-out. Any earlier panel tween is stopped first, so a new one does
        /// not conflict with it.
        /// </summary>
        private void Call_Play_Screen(int calculateLevel)
        {
            GamePlay.Instance._list_of_target.Clear();
            GamePlay.Instance.Initialize();
            LevelMatrix.Instance.Level(GamePlay.Instance.valid_levels[calculateLevel - 1]);
            isPlayScreen = true;
            screenManager.tweenManager.killTarget(_tweenObject);
            _tweenObject.Location = Vector2(0, -500);
            Timeline.createSequence().beginSequence().push(Tween.to(_tweenObject, Vector2Accessor.Y, 1.5f).target(0).ease(TweenEquations.easeOutElastic)).end().start(screenManager.tweenManager);
        }

        /// <summary>
        /// Back closes the panel if it is open and otherwise returns to MainPage. Only the panel
        /// flags are reset here, and power-up selections are left as they were.
        /// </summary>
        public void onBackKey()
        {
            if (isPlayScreen)
            {
                isTap = false;
                isPlayScreen = false;
                return;
            }
            screenManager.setCurrentScreen(MainPage.Instance, false);
        }

    }
}
