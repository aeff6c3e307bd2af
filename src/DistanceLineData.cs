using System.Collections.Generic;

/// <summary>
/// A ruler's distance between the selected item and another item (or a wall), as exchanged with
/// the native app: Direction 1 vertical, 2 horizontal; Distance in mm.
/// </summary>
public class DistanceLineData
{
    public int Direction;
    public double Distance;
    public string SelectGUID;
    public string wallGUID;
    public List<DistanceLine> LineData = new List<DistanceLine>();
}
