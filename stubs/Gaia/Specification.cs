// Stand-in for the Gaia drawing engine: Specification, the measured size of an attachment (plan
// units).
namespace GaiaDrawingEnginee.Attachment
{
    public class Specification
    {
        public float Length;
        public float Height;
    }
}
