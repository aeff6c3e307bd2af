using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Undo and redo of the 2D plan edits: each step keeps copies of the plan data an edit changed;
/// undo and redo put them back and draw the plan again.
/// </summary>
public class CHouse2D_UndoAndRedo
{
    public static CHouse2D_UndoAndRedo cHouse2D_UndoAndRedo = new CHouse2D_UndoAndRedo();

    List<UndoRedoRecord> undoList = new List<UndoRedoRecord>();
    List<UndoRedoRecord> redoList = new List<UndoRedoRecord>();

    /// <summary>
    /// Keeps the state of the given plan data objects before an edit changes them.
    /// </summary>
    public void InsertOperation(params object[] datas)
    {
        undoList.Add(new UndoRedoRecord(null, null, datas));
        redoList.Clear();
        ReportStatus();
    }

    /// <summary>
    /// Undoes the last 2D edit (a native app command).
    /// </summary>
    public void Undo()
    {
        Step(undoList, redoList);
    }

    /// <summary>
    /// Redoes the last undone 2D edit (a native app command).
    /// </summary>
    public void Redo()
    {
        Step(redoList, undoList);
    }

    void Step(List<UndoRedoRecord> from, List<UndoRedoRecord> to)
    {
        if (from.Count == 0)
        {
            return;
        }
        UndoRedoRecord record = from[from.Count - 1];
        from.RemoveAt(from.Count - 1);
        record.Swap();
        to.Add(record);
        GlobalObject.houseAnchor.GetComponent<CHouse2D>().DrawHouse();
        ReportStatus();
    }

    public void ClearUndoAndRedo()
    {
        undoList.Clear();
        redoList.Clear();
    }

    void ReportStatus()
    {
        UndoRedoDisplayStatusData status = new UndoRedoDisplayStatusData();
        status.canUndo = undoList.Count > 0;
        status.canRedo = redoList.Count > 0;
        CSencesController.Instance.fnUndoOrRedoDisplayStatus(JsonMapper.ToJson(status));
    }
}
