using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The loading boxes shown while models download.
/// </summary>
public static class DownloadBoxExtensions
{
    /// <summary>
    /// Destroys the loading box of guid and takes it out of boxes.
    /// </summary>
    public static void Destroy(Dictionary<string, GameObject> boxes, string guid)
    {
        GameObject box;
        if (boxes.TryGetValue(guid, out box))
        {
            if (box != null)
            {
                Object.Destroy(box);
            }
            boxes.Remove(guid);
        }
    }
}
