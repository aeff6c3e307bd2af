using System.Collections.Generic;
using LitJson;

/// <summary>
/// The undo and redo lists of one view's edits: a new step clears the redo list, undo and redo
/// swap a step's kept states back into the plan data, and the native app is told whether undo
/// and redo are possible. Refresh brings the view in line with the restored data.
/// </summary>
public abstract class UndoRedoHistory
{
    List<UndoRedoRecord> undoList = new List<UndoRedoRecord>();
    List<UndoRedoRecord> redoList = new List<UndoRedoRecord>();

    protected void Insert(UndoRedoRecord record)
    {
        undoList.Add(record);
        redoList.Clear();
        ReportStatus();
    }

    /// <summary>
    /// Undoes the last edit (a native app command).
    /// </summary>
    public void Undo()
    {
        Step(undoList, redoList);
    }

    /// <summary>
    /// Redoes the last undone edit (a native app command).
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
        Refresh(record, record.Swap());
        to.Add(record);
        ReportStatus();
    }

    /// <summary>
    /// Brings the view in line with the record's restored data; before holds copies of the data
    /// as it was.
    /// </summary>
    protected abstract void Refresh(UndoRedoRecord record, List<object> before);

    /// <summary>
    /// Forgets every step.
    /// </summary>
    protected void Clear()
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
