// Stand-in for the Gaia drawing engine: Attachment, the base of everything attached to a measured
// wall (doors, windows, holes, double-face walls, L-shaped window bays), with its kind.
// The program writes Attachment.AttachmentType and Attachment.DoubleFaceAttachment with only
// `using GaiaDrawingEnginee;` in scope, where the namespace GaiaDrawingEnginee.Attachment (named by
// other files' using lines) cannot be reached as "Attachment"; so this class sits in the global
// namespace, and its nested DoubleFaceAttachment is the engine's
// GaiaDrawingEnginee.Attachment.DoubleFaceAttachment: every attachment the engine holds is one.

public class Attachment
{
    public enum AttachmentType
    {
        Hole,
        DoubleFaceWall,
        LWinB
    }

    public string GUID;
    public AttachmentType Type;

    /// <summary>The double-face attachment as the engine's walls hand it out.</summary>
    public class DoubleFaceAttachment : GaiaDrawingEnginee.Attachment.DoubleFaceAttachment
    {
    }
}
