using UnityEngine;

/// <summary>
/// The phone's small panel for editing a mini model's materials.
/// </summary>
public class MobileMiniPanel : MonoBehaviour
{
    public static MobileMiniPanel Instance;
    /// <summary>The panel's menu, shown again when a gesture over the model ends.</summary>
    public GameObject menu;

    void Awake()
    {
        Instance = this;
    }

    public void ShowMenu()
    {
        menu.SetActive(true);
    }
}
