// Stand-in for NGUI: UIWidget, a sized, coloured element of the UI drawn in depth order; UILabel
// (text) and UITexture (an image) are widgets.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width = 100;
    public int height = 100;
    public int depth;
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UITexture : UIWidget
{
}
