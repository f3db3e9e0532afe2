/*
 * Unity component that holds a serialized UltEvent and fires it when Invoke is called.
 */
using UnityEngine;

namespace UltEvents
{
    [HelpURL("https://docs.example/api/UltEvents/UltEventHolder")]
    [AddComponentMenu("UltEvents/Ult Event Holder")]
    public class UltEventHolder : MonoBehaviour
    {
        [SerializeField]
        private UltEvent _Event;

        public UltEvent Event
        {
            get
            {
                // Lazily creates an empty event so the getter never returns null, even after the
                // setter assigned null.
                if (_Event == null)
                {
                    _Event = new UltEvent();
                }
                return _Event;
            }
            set => _Event = value;
        }

        public virtual void Invoke()
        {
            // Reading _Event directly means invoking a missing event does nothing and creates no
            // instance.
            if (_Event != null)
            {
                _Event.Invoke();
            }
        }
    }

}
