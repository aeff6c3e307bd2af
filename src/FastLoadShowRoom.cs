using UnityEngine;

/// <summary>
/// Fast loading of a room for showing: isFastLoad is set while a room is being loaded this way,
/// and gestures wait until it ends.
/// </summary>
public class FastLoadShowRoom : MonoBehaviour
{
    public static FastLoadShowRoom current;
    public bool isFastLoad;

    void Awake()
    {
        current = this;
    }
}
