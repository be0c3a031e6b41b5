// TEMPORARY compile skeleton of the missing board core: declarations only, to be replaced.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Shared;
using Toy_Blast.Code_Files;

namespace Toy_Blast.Code_Files
{
    class Block { public int Row, Col; public string attaching_object; public Block(int row, int col, string attaching_object) { Row = row; Col = col; this.attaching_object = attaching_object; } public void DeleteBlockFromList(int row, int col, bool flag) { } }
    class NewBlock { public static int[] _gap = new int[20]; public int final_row, final_col; public NewBlock(int row, int col, int gap, bool fromBoard) { final_row = row; final_col = col; } }
    class Merge_Power_Action { public int row, col; public Merge_Power_Action(int row, int col, string type, string s2, int i, bool canCheckForCollect) { this.row = row; this.col = col; } }
    class Color_Blast { public Color_Blast(int row, int col, string color) { } public Color_Blast(int row, int col, string color, string change) { } }
    class JumpingMatrixObjects { public JumpingMatrixObjects(int row, int col, string image_name, int timeToMove) { } }
    class SuperNova_Particle_Effect
    {
        public SuperNova_Particle_Effect(string image, Vector2 pos) { }
        public SuperNova_Particle_Effect(int kind, int row, int col, int[] frames) { }
        public SuperNova_Particle_Effect(string targetIndex, int row, int col) { }
        public SuperNova_Particle_Effect(int kind, Vector2 pos, int[] frames) { }
    }
    class ProjectileMotion { public ProjectileMotion(string image, float x, float y, int a, int b, int c, int d) { } }
    enum TextureAtlases { ToyBlast = 0, GameSpriteSheet = 13 }
    enum TweenType { Position = 1, Scale = 3 }
    enum Corner_Name { Left_Up = 4, Left_Down = 5, Right_Up = 6, Right_Down = 7 }
}

namespace Pet_Blast_Rescue.Script.Code_Files
{
    class Rocket { public Rocket(string dir, int row, int col, int bulletNumber, bool showRocket, bool createFog, int rocketTexture, bool canBlank, bool checkForCollect) { } }
}

namespace Toy_Blast
{
    class Xml_Animation
    {
        public Xml_Animation(int row, int col, string name, bool b1) { }
        public Xml_Animation(int row, int col, string name, bool b1, bool b2) { }
        public void Draw(SpriteBatch spriteBatch, float f, Vector2 position, float scale) { }
        public void Update() { }
        public void UpdateTillEnd() { }
    }

    class LevelMatrix
    {
        public static LevelMatrix Instance { get; } = new LevelMatrix();
        public void Level(int id) { }
    }

    class ImageMapping { public string image_name; public int texture_index; public float scale; }

    sealed partial class GamePlay
    {
        static GamePlay instance;
        public static GamePlay Instance { get { return instance ??= new GamePlay(); } }
        public enum ROW_COL { Up, Down, Left, Right }
        public enum ResourcesType
        {
            Move_Block_One = 1, Move_Block_Two, Move_Block_Three, Move_Block_Four, Move_Block_Five, Move_Block_Six,
            Move_Block_Crystal_One = 11, Move_Block_Crystal_Two, Move_Block_Crystal_Three, Move_Block_Crystal_Four, Move_Block_Crystal_Five, Move_Block_Crystal_Six,
            Move_Toy_One = 21, Move_Toy_Two, Move_Toy_Three, Move_Toy_Four, Move_Toy_Five, Move_Beach, Move_Piggy_Bank, H_V_Blast, Collect_Color_Blast, Bubble, Cage,
            Fixed_Brick, Fixed_Metal, Colored_Brick, Fixed_Ice, Toast, Rotor, Hat, Jar, Chicken, Pearl, Bowling_Pin, Colored_Bowling_Pin, Tube, Move_Cat, ButterFly,
            Fixed_Coin_Four, Fixed_Gum, Ring, Move_Ginger, Move_Ufo_Two, Shell, Move_Duck, Move_Crab, Box_Teddy_, Bird_Blast
        }
        public static string[,] _matrix = new string[9, 9];
        int rows = 9, cols = 9;
        public static int leftGap, upperGap, imageWidth = 50, imageHeight = 50;
        string[,] temp_calculation_matrix = new string[9, 9];
        int[,] temp_move_index_matrix = new int[9, 9];
        int countGap;
        public bool[,] _Bubble_matrix = new bool[9, 9];
        string[,] borderMatrix = new string[9, 9], borderMatrix_above = new string[9, 9];
        List<Point> bonusGemsList = new List<Point>();
        int previousRow, previousCol, bullet_number, SimpleGem = 10;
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
        public Texture2D[] _assets = new Texture2D[34], SpriteArray = new Texture2D[38], _animation_assets = new Texture2D[1];
        public static Dictionary<string, SpriteReader.SpriteFrame> _sprites = new Dictionary<string, SpriteReader.SpriteFrame>();
        public Dictionary<string, ImageMapping> _image_mapping_data = new Dictionary<string, ImageMapping>();
        public Dictionary<string, Spine.SkeletonData> _skeletonData = new Dictionary<string, Spine.SkeletonData>();
        public string[] _blocks_color = new string[6];
        Color[] _timer_bomb_moves_color_actual = new Color[6];
        public float scale_for_orientation = 1f;
        Texture2D gameBackground;
        Rectangle gameBackgroundSource;
        Texture2D[] textCorner = new Texture2D[10];
        Color _border_Color;
        public SpineAnimation _video_ad;
        public GamePets panda_game;
        bool isUpdateTween, canSetMoveindexMatrix;
        public bool canDetectTouch, canGoFurther;
        public static int moves, levelNumber, levelScore, levelStar, starCount;
        public static bool isGameSummaryPage, is_user_rewarded;
        public bool[] is_power_active = new bool[5];
        public int retry_count;
        public int[] valid_levels = new int[1000];
        void GemsTypeDraw(int row, int col) { }
        Color ColorUpdate(int r, int g, int b, int a) => new Color(r, g, b, a);
        void ReArrangeMatrix(GameTime gameTime) { }
        void DrawCorner(int row, int col) { }
        void DrawBorder(int row, int col) { }
        bool NotInMatchedBlocks(int row, int col) => false;
        bool NotInMergedAction(int row, int col) => false;
        bool CheckSimpleBlock(int row, int col) => false;
        public bool ResourcesToCollect(string key, out int targetIndex) { targetIndex = -1; return false; }
        void Initialize_Achievement(int id) { }
        public void LoadAssetOnThread()
        {
            for (int i = 0; i < _assets.Length; i++) _assets[i] = LoadAsset<Texture2D>("gamePage\\" + i);
            for (int i = 0; i < SpriteArray.Length; i++) SpriteArray[i] = LoadAsset<Texture2D>("SpriteArray\\" + i);
            GameSummary.Instance.gameSummaryImage = LoadAsset<Texture2D>("gamePage\\summary");
            GameSummary.Instance.effect = LoadAsset<Texture2D>("gamePage\\effect");
            foreach (string file in System.IO.Directory.GetFiles(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Content", "Spine"), "*.json"))
                _skeletonData[System.IO.Path.GetFileNameWithoutExtension(file)] = new Spine.SkeletonJson().ReadSkeletonData(file);
            SplashScreen.progressvalue = 100;
        }
        public void RewardUserMoves() { }
        public void UserClosedVideoWithoutReward() { }
    }
}
