using UnityEngine;

/// <summary>
/// The size label of the selected 2D wall: the number pad writes into it while a wall size is
/// typed.
/// </summary>
public class WallSizeController : MonoBehaviour
{
    public static WallSizeController Instance;

    public UILabel myLabel;
    /// <summary>The largest wall size (mm) the number pad takes.</summary>
    public int changePointWallMaxNum = 100000;

    void Awake()
    {
        Instance = this;
        if (myLabel == null)
        {
            myLabel = GetComponentInChildren<UILabel>();
        }
    }
}
