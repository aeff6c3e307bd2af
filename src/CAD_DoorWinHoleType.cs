/// <summary>
/// Kind of opening in the CAD export: door, sliding door, double door, window, bay window, hole.
/// </summary>
public enum CAD_DoorWinHoleType
{
    door,
    TuiLaMen,
    ShuangKaiMen,
    win,
    outwin,
    hole
}
