/// <summary>
/// Kinds of wall edits kept for undo: the skirting and crown line heights of a wall's faces A and B.
/// </summary>
public enum UndoOrRedoType
{
    ChangeMeshATiJiaoXianHeight,
    ChangeMeshBTiJiaoXianHeight,
    ChangeMeshADingXianHeight,
    ChangeMeshBDingXianHeight
}
