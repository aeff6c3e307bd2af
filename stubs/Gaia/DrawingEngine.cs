// Stand-in for the Gaia drawing engine: DrawingEngine, the engine the accurate drawing holds
// (AccurateDrawCreateGObj.drawingEnginee); its Result carries the DataContext, the measured plan:
// rooms, walls, attachments and wall marks.
using System.Collections.Generic;

namespace GaiaDrawingEnginee
{
    public class DrawingEngine
    {
        public DrawingResult Result = new DrawingResult();
    }

    public class DrawingResult
    {
        public DataContext DataContext = new DataContext();
    }

    public class DataContext
    {
        public List<GaiaRoom> Rooms = new List<GaiaRoom>();
        public List<GaiaWall> Walls = new List<GaiaWall>();
        public List<Attachment.WallMark> WallMarks = new List<Attachment.WallMark>();

        /// <summary>Every attachment of every wall (each once).</summary>
        public List<Attachment.DoubleFaceAttachment> GetDoubleFaceAttachments()
        {
            var result = new List<Attachment.DoubleFaceAttachment>();
            foreach (GaiaWall wall in Walls)
                foreach (Attachment.DoubleFaceAttachment a in wall.Attachments)
                    if (!result.Contains(a)) result.Add(a);
            return result;
        }

        public List<Attachment.WallMark> GetWallMarks()
        {
            return WallMarks;
        }
    }
}
