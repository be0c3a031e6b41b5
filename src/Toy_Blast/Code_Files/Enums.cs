namespace Toy_Blast.Code_Files
{
    /// <summary>
    /// Texture slots shared by GamePlay._assets and LevelPage._textures. GameSpriteSheet is the
    /// game sprite sheet, slot 13 in both arrays. ToyBlast is passed as a Collect delay (in steps of
    /// 0.05 s), so it is kept small.
    /// </summary>
    enum TextureAtlases
    {
        ToyBlast = 0,
        GameSpriteSheet = 13
    }

    /// <summary>The position and scale channels of TweenTexture2D.</summary>
    enum TweenType
    {
        Position = 1,
        Scale = 3
    }

    /// <summary>
    /// The inner border corners, as indexes of GamePlay.textCorner. Slots 0 to 3 hold the outer
    /// corners and 8 and 9 the two halves of an upper corner.
    /// </summary>
    enum Corner_Name
    {
        Left_Up = 4,
        Left_Down = 5,
        Right_Up = 6,
        Right_Down = 7
    }
}
