// Stand-in for the Unity engine: MonoBehaviour.Invoke, InvokeRepeating and CancelInvoke. The method is
// found by name (private ones too) and called from a coroutine that waits on the engine's clock.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class MonoBehaviour
    {
        readonly List<(string name, Coroutine routine)> invokes = new List<(string, Coroutine)>();

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.RemoveAll(i => i.routine.IsDone);
            invokes.Add((methodName, StartCoroutine(Invoking(methodName, time, repeatRate))));
        }

        IEnumerator Invoking(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Engine.Send(this, methodName);
                if (repeatRate < 0) yield break;
                yield return new WaitForSeconds(repeatRate);
            }
        }

        public void CancelInvoke(string methodName)
        {
            foreach (var i in invokes.Where(i => i.name == methodName).ToList()) { StopCoroutine(i.routine); invokes.Remove(i); }
        }

    }
}
