/// <summary>
/// Kinds of 3D edits kept for undo.
/// </summary>
public enum ThreeDUndoOrRedoType
{
    ChangeDoorWinHole,
    ChangeTiJiaoXian,
    ChangeDingXian,
    ChangeCustomerImage
}
