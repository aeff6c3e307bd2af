// Stand-in for the Unity engine: UnityEngine.Sprite, a rectangle of a texture.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { rect = rect };
        }
    }
}
