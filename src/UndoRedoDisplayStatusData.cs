/// <summary>
/// Whether undo and redo are available, for the native app's buttons.
/// </summary>
public class UndoRedoDisplayStatusData
{
    public bool canUndo;
    public bool canRedo;
}
