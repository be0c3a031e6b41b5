namespace Toy_Blast
{
    /// <summary>
    /// How a board key or goal is drawn: the sprite name, the texture slot it is on (the same in
    /// GamePlay._assets and LevelPage._textures) and the scale on the board.
    /// </summary>
    class ImageMapping
    {
        public string image_name;
        public int texture_index;
        public float scale;
    }
}
