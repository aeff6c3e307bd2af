/// <summary>
/// The server's answer to removing a favourite: ActionResult.Result is "Success" when it was
/// removed.
/// </summary>
public class DelFavoriteResponeData
{
    public ActionResultData ActionResult { get; set; } = new ActionResultData();

    public class ActionResultData
    {
        public string Result { get; set; }
        public string Message { get; set; }
    }
}
