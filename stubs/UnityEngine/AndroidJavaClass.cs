// Stand-in for the Unity engine: AndroidJavaClass. There is no Java here: the stand-in records each
// static call it gets (class, method, arguments) and answers with the value set for that method.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class AndroidJavaClass
    {
        /// <summary>Every static call made so far, oldest first.</summary>
        public static readonly List<(string className, string method, object[] args)> Calls = new List<(string, string, object[])>();
        /// <summary>What CallStatic&lt;T&gt; answers, by method name (default(T) when absent).</summary>
        public static readonly Dictionary<string, object> Answers = new Dictionary<string, object>();
        readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        public void CallStatic(string methodName, params object[] args) => Calls.Add((className, methodName, args));

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Calls.Add((className, methodName, args));
            return Answers.TryGetValue(methodName, out var v) ? (T)v : default;
        }
    }
}
