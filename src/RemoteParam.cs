/// <summary>
/// 遥控器事件参数: the remote key (AxisAndButton.Remote_*) and whether it went down or up.
/// </summary>
public class RemoteParam
{
    public string button;

    public ButtonEvent beEvent;
}
