// Stand-in for Dest.Math: Orientations, the winding of a polygon's vertices.
namespace Dest.Math
{
    public enum Orientations
    {
        CW,
        CCW,
        None
    }
}
