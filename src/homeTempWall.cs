using UnityEngine;

/// <summary>
/// A piece of a wall line (plan units) from p1 to p2, where lights may be placed.
/// </summary>
public class homeTempWall
{
    public Vector2 p1;
    public Vector2 p2;

    public homeTempWall(Vector2 p1, Vector2 p2)
    {
        this.p1 = p1;
        this.p2 = p2;
    }
}
