using System.Collections.Generic;

/// <summary>
/// A floor border (波打线) area of a room: its outline points and the edges between them; DeleteStatus
/// 1 when deleted.
/// </summary>
public class BoDaXianDto
{
    public string GUID;
    public List<BoDaXianPointDto> BoDaXianPoints = new List<BoDaXianPointDto>();
    public List<BoDaXianWallDto> BoDaXianWalls = new List<BoDaXianWallDto>();
    public int DeleteStatus;
}
