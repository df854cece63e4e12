// The game's centring component on NGUI's UICenterOnChild, with the callback type that DelegateFactory builds.
public class MyUICenterOnChild : UICenterOnChild
{
    public delegate void OnFinishedCallback(string name);
}
