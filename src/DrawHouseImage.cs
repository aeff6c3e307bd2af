using UnityEngine;

/// <summary>
/// Draws the outline of a rectangle room while it is being drawn (rectangle-room mode); the
/// pieces it draws are its children.
/// </summary>
public class DrawHouseImage : MonoBehaviour
{
    public static DrawHouseImage current;
    public bool isRectRoom;

    void Awake()
    {
        current = this;
    }

    /// <summary>
    /// Ends rectangle-room mode: the rectangle being drawn is removed.
    /// </summary>
    public void EndRectRoom()
    {
        isRectRoom = false;
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
    }
}
