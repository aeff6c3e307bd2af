/// <summary>
/// Delete marks of the plan data (the DTOs' int DeleteStatus).
/// </summary>
public enum Enum_DeleteStatus
{
    delete_personSign = 1
}
