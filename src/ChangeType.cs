/// <summary>
/// An edit command as the native app sends it (JSON): the command name and its values. It is
/// also sent back to the native app to fill its edit panels.
/// </summary>
public class ChangeType
{
    public string methodType;
    public ParamsAry paramsAry = new ParamsAry();
}
