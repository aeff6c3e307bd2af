using System.Collections.Generic;

/// <summary>
/// Undo and redo of the 2D plan edits: each step keeps copies of the plan data an edit changed;
/// undo and redo put them back and draw the plan again.
/// </summary>
public class CHouse2D_UndoAndRedo : UndoRedoHistory
{
    public static CHouse2D_UndoAndRedo cHouse2D_UndoAndRedo = new CHouse2D_UndoAndRedo();

    /// <summary>
    /// Keeps the state of the given plan data objects before an edit changes them.
    /// </summary>
    public void InsertOperation(params object[] datas)
    {
        Insert(new UndoRedoRecord(null, null, datas));
    }

    protected override void Refresh(UndoRedoRecord record, List<object> before)
    {
        GlobalObject.houseAnchor.GetComponent<CHouse2D>().DrawHouse();
    }

    public void ClearUndoAndRedo()
    {
        Clear();
    }
}
