// Stand-in for the Unity engine: UnityEvent.GetPersistentEventCount (the listeners a scene gave the event;
// the stand-in does not tell scene listeners from runtime ones).
namespace UnityEngine.Events
{
    public partial class UnityEvent
    {
        public int GetPersistentEventCount() => calls == null ? 0 : calls.GetInvocationList().Length;
    }
}
