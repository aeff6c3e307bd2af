// Stand-in for the Unity engine: uGUI layout (LayoutUtility, LayoutRebuilder, ContentSizeFitter).
// A Text's preferred size comes from its characters (half the font size wide, a full size for CJK
// and other wide characters; one font size a line); an Image's from its sprite. Minimum sizes are
// 0, as for the engine's Text and Image.
using System;
using System.Linq;

namespace UnityEngine.UI
{
    /// <summary>Sizes its RectTransform to its content's minimum or preferred size when the layout
    /// is rebuilt.</summary>
    public class ContentSizeFitter : MonoBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }

        public FitMode horizontalFit { get; set; } = FitMode.Unconstrained;
        public FitMode verticalFit { get; set; } = FitMode.Unconstrained;

        internal void Fit()
        {
            var rt = GetComponent<RectTransform>();
            if (rt == null) return;
            for (int axis = 0; axis < 2; axis++)
            {
                FitMode mode = axis == 0 ? horizontalFit : verticalFit;
                if (mode == FitMode.Unconstrained) continue;
                float size = mode == FitMode.MinSize ? LayoutUtility.GetMinSize(rt, axis) : LayoutUtility.GetPreferredSize(rt, axis);
                if (axis == 0) rt.sizeDelta = new Vector2(size, rt.sizeDelta.y);
                else rt.sizeDelta = new Vector2(rt.sizeDelta.x, size);
            }
        }
    }

    public static class LayoutUtility
    {
        public static float GetMinSize(RectTransform rect, int axis) { return 0f; }

        /// <summary>The largest preferred size along the axis (0 across, 1 up) of the object's Text
        /// and Image.</summary>
        public static float GetPreferredSize(RectTransform rect, int axis)
        {
            float size = 0;
            foreach (Text t in rect.gameObject.GetComponents<Text>())
                size = Math.Max(size, axis == 0 ? TextWidth(t) : TextHeight(t));
            foreach (Image i in rect.gameObject.GetComponents<Image>())
                if (i.sprite != null) size = Math.Max(size, axis == 0 ? i.sprite.rect.width : i.sprite.rect.height);
            return size;
        }

        static float TextWidth(Text t)
        {
            return t.text.Split('\n').Max(line => line.Sum(ch => ch >= '\u2e80' ? t.fontSize : t.fontSize / 2f));
        }

        static float TextHeight(Text t) { return t.text.Split('\n').Length * t.fontSize; }
    }

    public static class LayoutRebuilder
    {
        /// <summary>Applies the ContentSizeFitters under the layout root, the innermost first.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            foreach (ContentSizeFitter f in layoutRoot.gameObject.GetComponentsInChildren<ContentSizeFitter>(true).Reverse())
                f.Fit();
        }
    }
}
