/*
 * A serializable event with two arguments that keeps its runtime listeners in a multicast
 * delegate, alongside the persistent calls held by UltEventBase. Invoke goes through invoke.
 * invoke hands both arguments to CacheParameter, calls BeginInvoke, and then runs the runtime
 * listeners with the same arguments. The static helpers and operators add or remove listeners on
 * an event that may be null. On add they create the event, so callers can write e += handler on an
 * unset field.
 */
using System;
using UnityEngine;

namespace UltEvents
{
    [Serializable]
    public class UltEvent<T0, T1> : UltEventBase, IUltEvent<T0, T1>, IUltEventBase
    {
        private Action<T0, T1> _DynamicCalls;
        protected override Delegate DynamicCallsBase {
            get { return _DynamicCalls; }
            // The as cast leaves the field null when it is given a delegate of any other type.
            set { _DynamicCalls = value as Action<T0, T1>; }
        }

        public event Action<T0, T1> OnInvoke {
            add { _DynamicCalls += value; }
            remove { _DynamicCalls -= value; }
        }

        public event Action<T0, T1> PersistentCalls {
            add { AddPersistentCall(value); }
            remove { RemovePersistentCall(value); }
        }

        public virtual void Invoke( T0 arg0, T1 arg1 )
        {
            // Exceptions from listeners are logged here and not rethrown; call invoke instead to
            // let them reach the caller.
            try
            {
                invoke(arg0, arg1);
            }
            catch ( Exception exception )
            {
                Debug.LogException( exception );
            }
        }

        public virtual void invoke(T0 arg0, T1 arg1)
        {
            CacheParameter(arg0);
            CacheParameter(arg1);
            BeginInvoke();

            if ( _DynamicCalls != null )
                _DynamicCalls(arg0, arg1);
        }

        public static void AddCall(ref UltEvent<T0, T1> ultEvent, Action<T0, T1> call)
        {
            if(ultEvent == null) ultEvent = new UltEvent<T0, T1>();
            ultEvent.OnInvoke += call;
        }

        public static UltEvent<T0, T1> operator +(UltEvent<T0, T1> ultEvent, Action<T0, T1> call)
        {
            if(ultEvent == null) ultEvent = new UltEvent<T0, T1>();
            ultEvent.OnInvoke += call;
            return ultEvent;
        }

        public static implicit operator UltEvent<T0, T1>( Action<T0, T1> call )
        {
            // A null action converts to a null event, not an empty one.
            if (call == null) return null;
            return new UltEvent<T0, T1>() + call;
        }

        public static UltEvent<T0, T1> operator -(UltEvent<T0, T1> ultEvent, Action<T0, T1> call)
        {
            if(ultEvent == null) return null;
            ultEvent.OnInvoke -= call;
            return ultEvent;
        }

		public static void RemoveListener( ref UltEvent<T0, T1> ultEvent, Action<T0, T1> call )
        {
            if (ultEvent != null)
                ultEvent.OnInvoke -= call;
        }

    }

}
