using System;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework;

namespace Toy_Blast
{
    /// <summary>
    /// The levels, read once from levels.xml at the assets root. Level(id) loads one into
    /// GamePlay: the board, the bubbles, timers and bowling boards, the moves, the star scores
    /// and the goals. The file's comment lists the cell codes.
    /// </summary>
    class LevelMatrix
    {
        static LevelMatrix _instance;
        XElement[] _levels;

        public static LevelMatrix Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new LevelMatrix();
                return _instance;
            }
        }

        LevelMatrix()
        {
            using (var stream = TitleContainer.OpenStream("levels.xml"))
                _levels = XDocument.Load(stream).Root.Elements("level").ToArray();
        }

        /// <summary>How many levels the file holds; their ids run from 1.</summary>
        public int Count
        {
            get { return _levels.Length; }
        }

        public void Level(int id)
        {
            XElement level = _levels.First(l => (int)l.Attribute("id") == id);
            GamePlay game = GamePlay.Instance;
            string[][] cells = level.Elements("row").Select(r => r.Value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)).ToArray();

            GamePlay.moves = (int)level.Attribute("moves");
            game.colors = (int)level.Attribute("colors");
            game._star_scores = level.Attribute("stars").Value.Split(' ').Select(int.Parse).ToArray();
            game.SetBoardSize(cells.Length, cells[0].Length);

            for (int i = 0; i < GamePlay.rows; i++)
            {
                for (int j = 0; j < GamePlay.cols; j++)
                {
                    string code = cells[i][j];
                    int at = code.IndexOf('@');
                    if (at >= 0)
                    {
                        game._timer_matrix[i, j] = Convert.ToInt32(code.Substring(at + 1));
                        code = code.Substring(0, at);
                    }
                    if (code.EndsWith("o"))
                    {
                        game._Bubble_matrix[i, j] = true;
                        code = code.Substring(0, code.Length - 1);
                    }
                    GamePlay._matrix[i, j] = Key(code);
                }
            }
            // Boards go in after the whole board is read, since each covers the three cells
            // right and below its code as well.
            for (int i = 0; i < GamePlay.rows; i++)
            {
                for (int j = 0; j < GamePlay.cols; j++)
                {
                    string code = cells[i][j];
                    if (code[0] == 'P' || code[0] == 'Q')
                        game.AddBoard(i, j, code[0] == 'P' ? code.Substring(1) : "");
                }
            }

            game._list_of_target.Clear();
            int position = 0;
            foreach (XElement target in level.Elements("target"))
            {
                int type = (int)Enum.Parse(typeof(GamePlay.ResourcesType), target.Attribute("type").Value);
                int leaf = target.Attribute("leaf") == null ? 0 : (int)target.Attribute("leaf");
                game._list_of_target.Add(new Target(type, (int)target.Attribute("count"), position++, leaf));
            }
        }

        /// <summary>The board key of one cell code.</summary>
        static string Key(string code)
        {
            string[] toys = { "One", "Two", "Three", "Four", "Five" };
            switch (code[0])
            {
                case '.': return GamePlay.Instance.RandomBlock();
                case 'x': return "None";
                case 'V': return "Move_Vertical_Blast";
                case 'H': return "Move_Horizontal_Blast";
                case 'B': return "Move_Bomb_Blast";
                case 'K': return "Fixed_Brick";
                case 'C': return "Move_Color_Blast" + code.Substring(1);
                case 'c': return "Move_Block_Crystal" + code.Substring(1);
                case 'T': return "Move_Toy_" + toys[Convert.ToInt32(code.Substring(1)) - 1];
                case 'P':
                case 'Q':
                case '#': return "Fixed_Board";
                default: return "Move_Block" + code;
            }
        }
    }
}
