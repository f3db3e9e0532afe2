/*
 * The part every UltEvent shares: its persistent calls, in the order they were added (each a target
 * and a method, as a scene file stores them), and the arguments of the invoke in progress. An event
 * caches its arguments in parameter order, then BeginInvoke runs the persistent calls with them; the
 * event runs its own runtime listeners after that.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UltEvents
{
    [Serializable]
    public abstract class UltEventBase : IUltEventBase
    {
        private readonly List<Delegate> _PersistentCalls = new List<Delegate>();
        private readonly List<object> _CachedParameters = new List<object>();

        /// <summary>The runtime listeners, untyped; each event keeps them in its own delegate field.</summary>
        protected abstract Delegate DynamicCallsBase { get; set; }

        protected void AddPersistentCall(Delegate call)
        {
            _PersistentCalls.Add(call);
        }

        /// <summary>Removes the first call with the same target and method; an absent one changes nothing.</summary>
        protected void RemovePersistentCall(Delegate call)
        {
            _PersistentCalls.Remove(call);
        }

        protected void CacheParameter(object value)
        {
            _CachedParameters.Add(value);
        }

        /// <summary>
        /// Takes the cached arguments (so the next invoke starts empty) and runs every persistent call
        /// with them. A call's exception is rethrown as itself, which skips the calls after it.
        /// </summary>
        protected void BeginInvoke()
        {
            var parameters = _CachedParameters.ToArray();
            _CachedParameters.Clear();
            foreach (var call in _PersistentCalls.ToArray())
            {
                try
                {
                    call.DynamicInvoke(parameters);
                }
                catch (TargetInvocationException exception)
                {
                    ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
                }
            }
        }
    }
}
