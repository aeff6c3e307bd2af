// Stand-in for the Gaia drawing engine: WallMark, a mark measured on a wall (a bevelled or
// rectangular piece, ...) and WallMarkType, its kind.
namespace GaiaDrawingEnginee.Attachment
{
    public enum WallMarkType
    {
        Beveled,
        Rect
    }

    public class WallMark
    {
        public string GUID;
        public WallMarkType WallMarkType;
        /// <summary>True once the mark has been set up (placed) in the plan.</summary>
        public bool isSetted;
    }
}
