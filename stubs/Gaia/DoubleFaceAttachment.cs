// Stand-in for the Gaia drawing engine: DoubleFaceAttachment, an attachment seen from both faces
// of its wall (the face it was measured on and the back), with its size and height above the
// floor (plan units).
namespace GaiaDrawingEnginee.Attachment
{
    public class DoubleFaceAttachment : global::Attachment
    {
        /// <summary>GUID of the wall face the attachment was measured on.</summary>
        public string AttachedWallFaceGUID;
        /// <summary>GUID of the wall on the other face.</summary>
        public string AttachedWallBackGUID;
        public Specification Specification = new Specification();
        /// <summary>The size of an L-shaped window bay (Type LWinB).</summary>
        public Specification LWinBSpecification = new Specification();
        public float? HeightFromGround;
        /// <summary>True once the measured attachment has been set up (placed) in the plan.</summary>
        public bool isSetted;
    }
}
