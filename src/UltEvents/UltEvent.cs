using System;
using UnityEngine;

namespace UltEvents
{
    /// <summary>
    /// The event with no argument, which UltEventHolder holds: UltEvent&lt;T0&gt; with nothing to
    /// cache. Invoke runs the persistent calls, then the runtime listeners.
    /// </summary>
    [Serializable]
    public class UltEvent : UltEventBase, IUltEventBase
    {
        private Action _DynamicCalls;
        protected override Delegate DynamicCallsBase {
            get { return _DynamicCalls; }
            set { _DynamicCalls = value as Action; }
        }

        public event Action OnInvoke {
            add { _DynamicCalls += value; }
            remove { _DynamicCalls -= value; }
        }

        public event Action PersistentCalls {
            add { AddPersistentCall(value); }
            remove { RemovePersistentCall(value); }
        }

        /// <summary>
        /// Exceptions are logged, not rethrown; a throw still skips every call after it.
        /// </summary>
        public virtual void Invoke()
        {
            try
            {
                invoke();
            }
            catch ( Exception exception )
            {
                Debug.LogException( exception );
            }
        }

        public virtual void invoke()
        {
            BeginInvoke();

            if ( _DynamicCalls != null )
                _DynamicCalls();
        }
    }
}
