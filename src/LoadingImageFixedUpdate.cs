/*
 * Shows the Image as a flipbook while it is active, stepping through the sprite array at 20 frames
 * per second.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loading图动画
/// </summary>
public class LoadingImageFixedUpdate : MonoBehaviour {

    public Sprite[] sprite;
    public Image tipImage;
    private float time;
    private float fps = 20;

    private void Update()
    {
        if (tipImage.gameObject.activeSelf && sprite.Length > 0)
        {
            time += Time.deltaTime;
            // After 0.7 seconds, 14 frames have passed, so with 5 sprites frame 4 is shown.
            var frame = ((int)(time * fps)) % sprite.Length;
            if (tipImage != null)
            {
                tipImage.sprite = sprite[frame];
            }
        }
    }

}
