// The game's CDN failure report, serialized to JSON for SDKHelper.SubmitExtraData.
public class cdnSubmitData
{
    public string url;
    public string error;
}
