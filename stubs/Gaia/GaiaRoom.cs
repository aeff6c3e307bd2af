// Stand-in for the Gaia drawing engine: GaiaRoom, a measured room.
namespace GaiaDrawingEnginee
{
    public class GaiaRoom
    {
        public string GUID;
    }
}
