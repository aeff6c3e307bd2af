/// <summary>
/// A waist line (腰线) on a wall, with its texture strip.
/// </summary>
public class YaoXianDto
{
    public string GUID;
    public WallTexDto WallTex;

    /// <summary>
    /// The texture strip of a waist line.
    /// </summary>
    public class WallTexDto
    {
        public string GUID;
    }
}
