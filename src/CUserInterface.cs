using UnityEngine;

/// <summary>
/// The program's calls to the native app's user interface: loading, CAD export result, wall size,
/// product and ceiling-partition edits.
/// </summary>
public class CUserInterface : MonoBehaviour
{
    public static CUserInterface userInterface;

    void Awake()
    {
        userInterface = this;
    }

    /// <summary>Shows ("1") or hides ("0") the native loading indicator.</summary>
    public static void fnSetLoading(string status)
    {
        NativeApp.Call("fnSetLoading", status);
    }

    /// <summary>The CAD export ended (JSON ExportCADUnityCallStatus).</summary>
    public static void fnCADExportCommitComplete(string json)
    {
        NativeApp.Call("fnCADExportCommitComplete", json);
    }

    /// <summary>The size typed on the number pad for the selected wall.</summary>
    public void fnSetWallSize(string size)
    {
        NativeApp.Call("fnSetWallSize", size);
    }

    /// <summary>A 3D product edit (JSON ChangeType), e.g. a fine-tuning step.</summary>
    public void fnModifyProduce3D(string json)
    {
        NativeApp.Call("fnModifyProduce3D", json);
    }

    /// <summary>A fine-tuning step ("up", "down", "left", "right") of the chosen ceiling partition.</summary>
    public void fnFineTuningDrawCeilingPartition(string dir)
    {
        NativeApp.Call("fnFineTuningDrawCeilingPartition", dir);
    }
}
