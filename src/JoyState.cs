/// <summary>
/// States a stick slot (JoyParam.type) can be in.
/// </summary>
public class JoyState
{
    public const int NORMAL = 0;
}
