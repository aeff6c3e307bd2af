/// <summary>
/// Whether the program designs a single area (room by room) or a whole home.
/// </summary>
public enum AppMode
{
    AreaMode,
    HomeMode
}
