// Stand-in for UnityEngine.EventSystems (engine not available here): input goes through the game's own controllers.
namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }
}
