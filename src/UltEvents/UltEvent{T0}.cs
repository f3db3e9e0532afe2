/*
 * A serializable one-argument event whose runtime listeners live in a multicast Action<T0>, next
 * to the persistent calls managed by UltEventBase. Invoke wraps invoke in a catch that logs any
 * exception. invoke passes the argument to CacheParameter, calls BeginInvoke, and then calls the
 * listeners with that argument.
 */
using System;
using UnityEngine;

namespace UltEvents
{
    [Serializable]
    public class UltEvent<T0> : UltEventBase, IUltEvent<T0>, IUltEventBase
    {
        private Action<T0> _DynamicCalls;
        protected override Delegate DynamicCallsBase {
            get { return _DynamicCalls; }
            set { _DynamicCalls = value as Action<T0>; }
        }

        public event Action<T0> OnInvoke {
            add { _DynamicCalls += value; }
            remove { _DynamicCalls -= value; }
        }

        public event Action<T0> PersistentCalls {
            add { AddPersistentCall(value); }
            remove { RemovePersistentCall(value); }
        }

        public virtual void Invoke( T0 arg0 )
        {
            try
            {
                invoke(arg0);
            }
            catch ( Exception exception )
            {
                Debug.LogException( exception );
            }
        }

        public virtual void invoke(T0 arg0)
        {
            CacheParameter(arg0);
            BeginInvoke();

            // The delegate is null once every listener has been removed, so calling it unguarded
            // would throw.
            if ( _DynamicCalls != null )
                _DynamicCalls(arg0);
        }

        public static void AddCall(ref UltEvent<T0> ultEvent, Action<T0> call)
        {
            if(ultEvent == null) ultEvent = new UltEvent<T0>();
            ultEvent.OnInvoke += call;
        }

        public static UltEvent<T0> operator +(UltEvent<T0> ultEvent, Action<T0> call)
        {
            // The same instance is mutated and returned. So e += handler on a null field stores a
            // new event, and other references to an existing event see the new listener too.
            if(ultEvent == null) ultEvent = new UltEvent<T0>();
            ultEvent.OnInvoke += call;
            return ultEvent;
        }

        public static implicit operator UltEvent<T0>( Action<T0> call )
        {
            if (call == null) return null;
            return new UltEvent<T0>() + call;
        }

        public static UltEvent<T0> operator -(UltEvent<T0> ultEvent, Action<T0> call)
        {
            // Subtracting from a null event gives null instead of an empty event.
            if(ultEvent == null) return null;
            ultEvent.OnInvoke -= call;
            return ultEvent;
        }

		public static void RemoveListener( ref UltEvent<T0> ultEvent, Action<T0> call )
        {
            if (ultEvent != null)
                ultEvent.OnInvoke -= call;
        }

    }
}
