using System.Collections.Generic;

/// <summary>
/// A skirting (波打线) path of a room.
/// </summary>
public class BoDaXianDto
{
    public List<BoDaXianPointDto> BoDaXianPoints = new List<BoDaXianPointDto>();
}
