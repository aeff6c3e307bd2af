using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The edit view of a sculpted furred ceiling or cabinet body: while it is open, the 3D edit
/// commands move, size and re-price the material piece being edited instead of the selected
/// product.
/// </summary>
public class EditSculptureFurredCeiling
{
    static EditSculptureFurredCeiling instance;

    public static EditSculptureFurredCeiling Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new EditSculptureFurredCeiling();
            }
            return instance;
        }
    }

    /// <summary>True while the edit view is open.</summary>
    public bool isEditView;
    /// <summary>True while the material of a mini model is being edited.</summary>
    public bool isEditMiniModelMaterial;
    /// <summary>The material piece (素材) being edited.</summary>
    public GameObject curEditSuCai;
    /// <summary>The price ID chosen for each edited piece, by its name.</summary>
    public Dictionary<string, int> suCaiPriceIDs = new Dictionary<string, int>();

    public bool GetCurIsEditView()
    {
        return isEditView;
    }

    /// <summary>
    /// Moves the edited piece one fine-tuning step (up/down along z, left/right along x).
    /// </summary>
    public void moveGuiZaoNiSuCai(ChangeType ct)
    {
        if (curEditSuCai == null)
        {
            return;
        }
        float step = ChangeProduct.fineTuningStep / ShareMethods.exceptNum;
        switch (ct.paramsAry.changeType)
        {
            case "up":
                curEditSuCai.transform.position += Vector3.forward * step;
                break;
            case "down":
                curEditSuCai.transform.position += Vector3.back * step;
                break;
            case "left":
                curEditSuCai.transform.position += Vector3.left * step;
                break;
            case "right":
                curEditSuCai.transform.position += Vector3.right * step;
                break;
        }
    }

    /// <summary>
    /// Scales the edited piece so its bounds become length x height x width (mm).
    /// </summary>
    public void changeGuiZaoNiSuCaiSize(ChangeType ct)
    {
        if (curEditSuCai == null)
        {
            return;
        }
        Vector3 target = new Vector3((float)ct.paramsAry.length, (float)ct.paramsAry.height, (float)ct.paramsAry.width) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
        Renderer renderer = curEditSuCai.GetComponent<Renderer>();
        Vector3 size = renderer != null ? renderer.bounds.size : Vector3.zero;
        Vector3 scale = curEditSuCai.transform.localScale;
        curEditSuCai.transform.localScale = new Vector3(
            size.x != 0 ? scale.x * target.x / size.x : target.x,
            size.y != 0 ? scale.y * target.y / size.y : target.y,
            size.z != 0 ? scale.z * target.z / size.z : target.z);
    }

    /// <summary>
    /// Keeps the price ID chosen for the edited piece.
    /// </summary>
    public void changeGuiZaoNiPrice(ChangeType ct)
    {
        if (curEditSuCai == null)
        {
            return;
        }
        suCaiPriceIDs[curEditSuCai.name] = ct.paramsAry.PriceID;
    }
}
