/// <summary>
/// The kind of device the program runs on.
/// </summary>
public enum MyDeviceType
{
    None,
    iOS,
    iPad,
    Android,
    MacOS,
    Windows
}
