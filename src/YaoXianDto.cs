/// <summary>
/// A waist line (腰线) on a face of a wall ("a" WallMesh_A or "b" WallMesh_B), along the whole
/// face: its bottom marginFloor (cm) above the floor, height (mm) high, with its texture strip.
/// </summary>
public class YaoXianDto
{
    public string GUID;
    public string wallSide;
    public double marginFloor;
    public double height;
    public WallTexDto WallTex;

    /// <summary>
    /// The texture strip of a waist line.
    /// </summary>
    public class WallTexDto
    {
        public string GUID;
    }
}
