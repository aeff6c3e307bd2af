/// <summary>
/// The automatic lighting package applied to a room before rendering.
/// </summary>
public enum RenderLightPackage
{
    DefOffice,
    Paint,
    Plywood,
    Normal,
    SolriTia,
    SolriTia2,
    Balance,
    Empty
}
