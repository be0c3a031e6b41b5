using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Toy_Blast.Code_Files;
using Shared;

namespace Toy_Blast
{
    /// <summary>
    /// The board screen: a level's pieces on a grid of cells, the goals, moves and boosters around
    /// it, and the flow from the first tap to the summary. It is created very early, from
    /// ScreenManager's constructor, so the constructor touches no content; LoadAssetOnThread
    /// loads everything on the splash's thread.
    /// </summary>
    sealed partial class GamePlay : GameScreen
    {
        #region Variables
        static GamePlay instance;

        public enum ROW_COL { Up, Down, Left, Right }

        /// <summary>
        /// The goal items. The values are the numbers the levels name: the six cubes are 1 to 6,
        /// the crystal cubes 11 to 16 (only their last digits go into the goal key, so those
        /// differ), and 300 stays free for the bomb goal, which has no name here.
        /// </summary>
        public enum ResourcesType
        {
            Move_Block_One = 1, Move_Block_Two, Move_Block_Three, Move_Block_Four, Move_Block_Five, Move_Block_Six,
            Move_Block_Crystal_One = 11, Move_Block_Crystal_Two, Move_Block_Crystal_Three, Move_Block_Crystal_Four, Move_Block_Crystal_Five, Move_Block_Crystal_Six,
            Move_Toy_One = 21, Move_Toy_Two, Move_Toy_Three, Move_Toy_Four, Move_Toy_Five, Move_Beach, Move_Piggy_Bank, H_V_Blast, Collect_Color_Blast, Bubble, Cage,
            Fixed_Brick, Fixed_Metal, Colored_Brick, Fixed_Ice, Toast, Rotor, Hat, Jar, Chicken, Pearl, Bowling_Pin, Colored_Bowling_Pin, Tube, Move_Cat, ButterFly,
            Fixed_Coin_Four, Fixed_Gum, Ring, Move_Ginger, Move_Ufo_Two, Shell, Move_Duck, Move_Crab, Box_Teddy_, Bird_Blast
        }

        /// <summary>Where the level stands: being played, giving its bonus, won, out of moves or lost.</summary>
        enum LevelState { Playing, Bonus, Won, OutOfMoves, Failed }

        /// <summary>
        /// The board's cell keys: "Blank" is empty, "None" is not part of the board. A key starting
        /// with "F" never falls, one starting with "M" does.
        /// </summary>
        public static string[,] _matrix = new string[0, 0];
        public static int rows, cols;
        public static int leftGap, upperGap, imageWidth = 50, imageHeight = 50;
        string[,] temp_calculation_matrix;
        int[,] temp_move_index_matrix;
        int countGap;
        public bool[,] _Bubble_matrix = new bool[0, 0];
        /// <summary>Moves left on a timer cube, or -1 for none.</summary>
        public int[,] _timer_matrix = new int[0, 0];
        string[,] borderMatrix, borderMatrix_above;
        List<Point> bonusGemsList = new List<Point>();
        int previousRow, previousCol, bullet_number;
        int SimpleGem = 10;
        Random ran = new Random();

        public List<Block> _listOfMatchedBlock = new List<Block>();
        List<Pet_Blast_Rescue.Script.Code_Files.Rocket> line_Bullets = new List<Pet_Blast_Rescue.Script.Code_Files.Rocket>();
        public List<Collect> _listOfCollect = new List<Collect>();
        public List<Target> _list_of_target = new List<Target>();
        public List<Tick> _list_of_tick = new List<Tick>();
        public List<Xml_Animation> _xml_animations = new List<Xml_Animation>();
        public List<SpineAnimation> _listOfSpineAnimations = new List<SpineAnimation>();
        public List<SuperNova_Particle_Effect> _supernova_particle_effects = new List<SuperNova_Particle_Effect>();
        public List<ProjectileMotion> listOfProjectileStone = new List<ProjectileMotion>();
        List<NewBlock> _list_of_new_created_blocks = new List<NewBlock>();
        List<Merge_Power_Action> _list_Of_Merge_Power = new List<Merge_Power_Action>();
        List<Color_Blast> _list_of_color_blast = new List<Color_Blast>();
        List<JumpingMatrixObjects> _listOfJumping = new List<JumpingMatrixObjects>();
        List<Bowling_Board> _list_of_boards = new List<Bowling_Board>();
        /// <summary>The bowling board covering each cell, if any.</summary>
        Bowling_Board[,] _board_matrix = new Bowling_Board[0, 0];
        List<PetRun> _list_of_pets = new List<PetRun>();

        public Texture2D[] _assets = new Texture2D[34];
        public Texture2D[] SpriteArray = new Texture2D[38];
        /// <summary>0 is the logo, loaded by the splash itself; 1 the sheet of the board animations.</summary>
        public Texture2D[] _animation_assets = new Texture2D[2];
        public static Dictionary<string, SpriteReader.SpriteFrame> _sprites = new Dictionary<string, SpriteReader.SpriteFrame>();
        public Dictionary<string, ImageMapping> _image_mapping_data = new Dictionary<string, ImageMapping>();
        public Dictionary<string, Spine.SkeletonData> _skeletonData = new Dictionary<string, Spine.SkeletonData>();
        /// <summary>The six cube colours; colour digit c is entry c - 1.</summary>
        public string[] _blocks_color = { "Red", "Green", "Blue", "Yellow", "Purple", "Orange" };
        /// <summary>The count colour of a timer cube, by its colour digit.</summary>
        Color[] _timer_bomb_moves_color_actual = { new Color(255, 220, 220), new Color(220, 255, 220), new Color(220, 230, 255), new Color(90, 60, 0), new Color(245, 220, 255), new Color(80, 40, 0) };
        public float scale_for_orientation = 1f;
        Texture2D gameBackground;
        Rectangle gameBackgroundSource = new Rectangle(0, 0, 480, 800);
        Texture2D[] textCorner = new Texture2D[10];
        Color _border_Color = new Color(250, 230, 170);

        public SpineAnimation _video_ad;
        public GamePets panda_game;
        /// <summary>The pet that runs off for each toy, Move_Toy_One to Move_Toy_Five.</summary>
        string[] _toy_pets = { "panda", "rabbit", "squiral", "dog", "Elephant" };
        static readonly string[] _toy_names = { "One", "Two", "Three", "Four", "Five" };

        bool isUpdateTween, canSetMoveindexMatrix;
        public bool canDetectTouch, canGoFurther;
        public static int moves, levelNumber, levelScore, levelStar, starCount;
        public static bool isGameSummaryPage, is_user_rewarded;
        /// <summary>
        /// The five in-game boosters, unlocked (kept in DB row 4) and their charges in
        /// MainPage._power_count (DB row 2): 0 hammer, 1 rocket, 2 bomb, 3 colour blast, 4 five
        /// more moves. Each unlocks with one charge on reaching its level. Their icons are the
        /// frames Power_0 to Power_4.
        /// </summary>
        public bool[] is_power_active = new bool[5];
        int[] _power_unlock_level = { 5, 10, 15, 20, 25 };
        /// <summary>The booster waiting for a tap on the board, or -1.</summary>
        int _selected_booster = -1;
        SpineAnimation _hammer_animation;
        public int retry_count;
        /// <summary>
        /// The level id of each level on the map, indexed by level number minus one. The map has
        /// 983 levels (the sum of LevelPage's episode sizes); they run through the levels of
        /// levels.xml in turn.
        /// </summary>
        public int[] valid_levels = new int[983];

        /// <summary>Number of cube colours that new pieces are drawn from.</summary>
        public int colors = 4;
        /// <summary>The scores for a second and a third star.</summary>
        public int[] _star_scores = { 0, 0 };
        LevelState level_state;
        int _moves_outs, _end_delay, _frame_count;
        // The pieces being rearranged when no group is left, with their keys and timers, over 20 frames.
        List<Point> _shuffle_from = new List<Point>(), _shuffle_to = new List<Point>();
        List<string> _shuffle_keys = new List<string>();
        List<int> _shuffle_timers = new List<int>();
        int _shuffle_frame;

        // The layout of the screen around the board, per orientation.
        Rectangle _goal_panel, _moves_panel;
        Vector2 _score_position, _stars_position, _panda_position, _video_position;
        Vector2[] _booster_position = new Vector2[5];
        #endregion

        #region Properties
        public static GamePlay Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GamePlay();
                }
                return instance;
            }
        }

        /// <summary>Where the moves counter sits, the start of the end-of-level bonus jumps.</summary>
        public Vector2 MovesPosition
        {
            get { return new Vector2(_moves_panel.Center.X, _moves_panel.Center.Y); }
        }
        #endregion

        #region Constructor
        GamePlay()
        {
            isTopAddAvailable = false;
            isBottomAddAvailable = false;
            isServerAddAvailable = false;
        }
        #endregion

        #region Inherited Functions
        /// <summary>
        /// Runs on the splash's thread: the textures, the image mapping, the level list and the
        /// Spine skeletons, raising the splash's progress after each and setting 100 at the end.
        /// </summary>
        public void LoadAssetOnThread()
        {
            string spineFolder = Path.Combine(AppContext.BaseDirectory, screenManager.screenManagerContent.RootDirectory, "Spine");
            string[] skeletons = Directory.GetFiles(spineFolder, "*.json");
            int total = _assets.Length + SpriteArray.Length + textCorner.Length + skeletons.Length + 5, loaded = 0;

            for (int i = 0; i < _assets.Length; i++)
            {
                _assets[i] = LoadAsset<Texture2D>("gamePage\\" + i);
                SplashScreen.progressvalue = ++loaded * 99 / total;
            }
            for (int i = 0; i < SpriteArray.Length; i++)
            {
                SpriteArray[i] = LoadAsset<Texture2D>("SpriteArray\\" + i);
                SplashScreen.progressvalue = ++loaded * 99 / total;
            }
            for (int i = 0; i < textCorner.Length; i++)
            {
                textCorner[i] = LoadAsset<Texture2D>("gamePage\\corner" + i);
                SplashScreen.progressvalue = ++loaded * 99 / total;
            }
            gameBackground = LoadAsset<Texture2D>("gamePage\\background");
            _animation_assets[1] = LoadAsset<Texture2D>("gamePage\\animation");
            GameSummary.Instance.gameSummaryImage = LoadAsset<Texture2D>("gamePage\\summary");
            GameSummary.Instance.effect = LoadAsset<Texture2D>("gamePage\\effect");
            loaded += 4;
            SplashScreen.progressvalue = loaded * 99 / total;

            using (var stream = TitleContainer.OpenStream("mapping.xml"))
            {
                foreach (XElement image in XDocument.Load(stream).Root.Elements("image"))
                {
                    _image_mapping_data[image.Attribute("key").Value] = new ImageMapping
                    {
                        image_name = image.Attribute("name").Value,
                        texture_index = (int)image.Attribute("texture"),
                        scale = (float)image.Attribute("scale")
                    };
                }
            }
            for (int i = 0; i < valid_levels.Length; i++)
                valid_levels[i] = i % LevelMatrix.Instance.Count + 1;
            SplashScreen.progressvalue = ++loaded * 99 / total;

            foreach (string path in skeletons)
            {
                _skeletonData[Path.GetFileNameWithoutExtension(path)] = new Spine.SkeletonJson().ReadSkeletonData(path);
                SplashScreen.progressvalue = ++loaded * 99 / total;
            }
            SplashScreen.progressvalue = 100;
        }

        /// <summary>
        /// Clears everything a level leaves behind, ready for the next one to load. LevelPage calls
        /// it before loading a level's goals for its start panel.
        /// </summary>
        public override void Initialize()
        {
            _listOfMatchedBlock.Clear();
            line_Bullets.Clear();
            _listOfCollect.Clear();
            _list_of_tick.Clear();
            _xml_animations.Clear();
            _listOfSpineAnimations.Clear();
            _supernova_particle_effects.Clear();
            listOfProjectileStone.Clear();
            _list_of_new_created_blocks.Clear();
            _list_Of_Merge_Power.Clear();
            _list_of_color_blast.Clear();
            _listOfJumping.Clear();
            _list_of_boards.Clear();
            _list_of_pets.Clear();
            _shuffle_frame = 0;
            bullet_number = 0;
            levelScore = 0;
            level_state = LevelState.Playing;
            _moves_outs = 0;
            _selected_booster = -1;
            _hammer_animation = null;
            canDetectTouch = true;
            canGoFurther = false;
            canSetMoveindexMatrix = false;
            isUpdateTween = false;
            base.Initialize();
        }

        /// <summary>
        /// Starts the current level from scratch. Opened from the map it also places the level-start
        /// boosters chosen there; a replay or retry does not, since they were spent once.
        /// </summary>
        public override void ReInitialize()
        {
            Initialize();
            isGameSummaryPage = false;
            LevelMatrix.Instance.Level(valid_levels[levelNumber - 1]);
            if (LevelPage.camefromLevelPage)
            {
                LevelPage.camefromLevelPage = false;
                PlaceLevelStartBoosters();
            }
            else
                retry_count++;
            EnablePowers();
            InitializeBorderMatrix();
            SetAboveBorders();
            panda_game.Initialize();
            // The first settle rescues toys already at the bottom and rearranges a board with no
            // group.
            canSetMoveindexMatrix = true;
            base.ReInitialize();
        }

        /// <summary>
        /// The assets are already loaded by LoadAssetOnThread; only the panda is built here, once
        /// its skeleton is in. The gestures are set here and not in Initialize, which LevelPage
        /// also calls while the map (with its drags) is showing.
        /// </summary>
        public override void LoadContent()
        {
            myGestureType = GestureType.Tap;
            panda_game = new GamePets("panda");
            base.LoadContent();
        }

        /// <summary>
        /// The board is laid out again for the new orientation; each goal takes the place of its
        /// slot there (a new Target of the same kind tells it), and the bowling boards follow.
        /// </summary>
        public override void UpdateConfiguration()
        {
            SetBoardLayout();
            for (int i = 0; i < _list_of_target.Count; i++)
                _list_of_target[i].position = new Target(_list_of_target[i].Matrix_value, 0, i, 4).position;
            for (int i = 0; i < _list_of_boards.Count; i++)
                _list_of_boards[i].UpdateConfiguration();
            base.UpdateConfiguration();
        }
        #endregion

        #region Level set-up
        /// <summary>Sizes every per-cell table for a board of this size and lays it out.</summary>
        public void SetBoardSize(int _rows, int _cols)
        {
            rows = _rows;
            cols = _cols;
            _matrix = new string[rows, cols];
            temp_calculation_matrix = new string[rows, cols];
            temp_move_index_matrix = new int[rows, cols];
            _Bubble_matrix = new bool[rows, cols];
            _timer_matrix = new int[rows, cols];
            borderMatrix = new string[rows, cols];
            borderMatrix_above = new string[rows, cols];
            _board_matrix = new Bowling_Board[rows, cols];
            NewBlock._gap = new int[cols];
            for (int i = 0; i < rows; i++)
                for (int j = 0; j < cols; j++)
                    _timer_matrix[i, j] = -1;
            _list_of_boards.Clear();
            SetBoardLayout();
        }

        /// <summary>
        /// Portrait: 50 px cells centred under the goals, with the boosters below. Landscape: 45 px
        /// cells right of the goals, with the boosters in a column on the right.
        /// </summary>
        void SetBoardLayout()
        {
            if (screenManager.screen_orientation == ScreenManager.Orientation.Landscape)
            {
                imageWidth = imageHeight = 45;
                scale_for_orientation = 0.9f;
                leftGap = 200 + (520 - cols * imageWidth) / 2;
                upperGap = (480 - rows * imageHeight) / 2;
                _goal_panel = new Rectangle(8, 180, 160, 120);
                _moves_panel = new Rectangle(38, 20, 100, 120);
                _score_position = new Vector2(12, 315);
                _stars_position = new Vector2(40, 360);
                _panda_position = new Vector2(100, 470);
                _video_position = new Vector2(170, 40);
                for (int i = 0; i < 5; i++)
                    _booster_position[i] = new Vector2(755, 50 + i * 92);
            }
            else
            {
                imageWidth = imageHeight = 50;
                scale_for_orientation = 1f;
                leftGap = (480 - cols * imageWidth) / 2;
                upperGap = 200 + (9 - rows) * imageHeight / 2;
                _goal_panel = new Rectangle(12, 34, 160, 124);
                _moves_panel = new Rectangle(186, 34, 104, 124);
                _score_position = new Vector2(16, 166);
                _stars_position = new Vector2(196, 178);
                _panda_position = new Vector2(385, 190);
                _video_position = new Vector2(440, 40);
                for (int i = 0; i < 5; i++)
                    _booster_position[i] = new Vector2(48 + i * 96, 728);
            }
        }

        /// <summary>A bowling board (color "1" to "6") or cake plate (color "") on the 2x2 cells from (row, col).</summary>
        public void AddBoard(int row, int col, string color)
        {
            Bowling_Board board = new Bowling_Board(row, col, color);
            _list_of_boards.Add(board);
            for (int i = row; i <= row + 1; i++)
                for (int j = col; j <= col + 1; j++)
                    _board_matrix[i, j] = board;
        }

        /// <summary>A random cube of the level's colours.</summary>
        public string RandomBlock()
        {
            return "Move_Block" + ran.Next(1, colors + 1);
        }

        /// <summary>
        /// The level-start boosters chosen on the map (and already charged there) go onto random
        /// cubes: Rotor a rocket, Bomb a bomb and Collect_Color_Blast a colour blast.
        /// </summary>
        void PlaceLevelStartBoosters()
        {
            for (int i = 0; i < LevelPage.Instance.selected_power.Length; i++)
            {
                if (!LevelPage.Instance.selected_power[i])
                    continue;
                List<Point> cubes = new List<Point>();
                for (int r = 0; r < rows; r++)
                    for (int c = 0; c < cols; c++)
                        if (_matrix[r, c].StartsWith("Move_Block"))
                            cubes.Add(new Point(r, c));
                Point p = cubes[ran.Next(cubes.Count)];
                if (i == 0)
                    _matrix[p.X, p.Y] = ran.Next(2) == 0 ? "Move_Vertical_Blast" : "Move_Horizontal_Blast";
                else if (i == 1)
                    _matrix[p.X, p.Y] = "Move_Bomb_Blast";
                else
                    _matrix[p.X, p.Y] = "Move_Color_Blast" + ran.Next(1, colors + 1);
                _timer_matrix[p.X, p.Y] = -1;
            }
        }

        /// <summary>
        /// An in-game booster unlocks with one charge once its level is reached, as the map's
        /// boosters do; both are saved.
        /// </summary>
        void EnablePowers()
        {
            for (int i = 0; i < is_power_active.Length; i++)
            {
                if (levelNumber >= _power_unlock_level[i] && !is_power_active[i])
                {
                    is_power_active[i] = true;
                    MainPage._power_count[i] = 1;
                    MainPage.UpdateDatabaseInfo(i, 1, 2, MainPage.TotalCoins);
                    MainPage.UpdateDatabaseInfo(i, 1, 4, 0);
                }
            }
        }
        #endregion
    }
}
