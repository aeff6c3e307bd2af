using System.Collections.Generic;

/// <summary>
/// A vertical cut line across a wall face, its points from top to bottom.
/// </summary>
public class MyDoorWinInWallPoints
{
    public List<MyDoorWinInWallPointAndRelation> pointsAndRelation;
}
