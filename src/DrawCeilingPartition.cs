using UnityEngine;

/// <summary>
/// State of the ceiling-partition drawing tool: whether it is on and which partition is chosen.
/// </summary>
public class DrawCeilingPartition
{
    static DrawCeilingPartition instance;

    public static DrawCeilingPartition current
    {
        get
        {
            if (instance == null)
            {
                instance = new DrawCeilingPartition();
            }
            return instance;
        }
    }

    /// <summary>The ceiling partition the next fine-tuning applies to.</summary>
    public GameObject currentChooseCeilingObj;
    /// <summary>True while partitions are being drawn.</summary>
    public bool isDrawCeilingState;
}
