/// <summary>
/// Receives the time manager's beats (about ten a second) once registered with
/// Main.timeMgr.registComponent.
/// </summary>
public interface IHeartBeat
{
    void handleHeartBeat(uint beat);
}
