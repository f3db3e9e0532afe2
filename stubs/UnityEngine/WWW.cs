// Stand-in for the Unity engine: the old WWW download (a yield instruction that waits until the page
// has come, then gives its text or an error), over System.Net.Http; and Mathf.Clamp01.
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public partial class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<string> download;

        public WWW(string url) { download = client.GetStringAsync(url); }

        public override bool keepWaiting => !download.IsCompleted;
        public string error => download.IsFaulted ? download.Exception.GetBaseException().Message : null;
        public string text => download.IsCompletedSuccessfully ? download.Result : "";
    }

    public static partial class Mathf
    {
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);
    }
}
