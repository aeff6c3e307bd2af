// Stand-in for the Gaia drawing engine: GaiaWall, a measured wall (GUID, start point) and
// the attachments on it.
using System.Collections.Generic;

namespace GaiaDrawingEnginee
{
    public class GaiaWall
    {
        public string GUID;
        public GaiaPoint StartingPoint;
        /// <summary>Every attachment on this wall (either face).</summary>
        public List<global::Attachment.DoubleFaceAttachment> Attachments = new List<global::Attachment.DoubleFaceAttachment>();

        /// <summary>The wall's attachments but the L-shaped window bay.</summary>
        public List<global::Attachment.DoubleFaceAttachment> GetDoubleFaceAttachments()
        {
            return Attachments.FindAll(a => a.Type != global::Attachment.AttachmentType.LWinB);
        }

        /// <summary>The wall's L-shaped window bay, or null when it has none.</summary>
        public global::Attachment.DoubleFaceAttachment GetLWinBDoubleFaceAttachments()
        {
            return Attachments.Find(a => a.Type == global::Attachment.AttachmentType.LWinB);
        }
    }
}
