/*
 * The reply to one web request, as the send coroutine hands it to the callbacks: the status code,
 * the error text and the body text of the finished UnityWebRequest, read once when the reply is
 * made. The callback files reach the body text under many names; each is Text.
 */
using UnityEngine.Networking;

namespace Proyecto26
{
    public class ResponseHelper
    {
        public ResponseHelper(UnityWebRequest request)
        {
            StatusCode = request.responseCode;
            Error = request.error;
            Text = request.downloadHandler == null ? null : request.downloadHandler.text;
        }

        public long StatusCode { get; private set; }

        public string Error { get; private set; }

        public string Text { get; private set; }

        public string GetText() => Text;
        public string ReadText() => Text;
        public string GetBody() => Text;
        public string ReadBody() => Text;
        public string GetBodyText() => Text;
        public string GetAltText() => Text;
        public string GetDataText() => Text;
        public string GetDecodedText() => Text;
        public string GetContent() => Text;
        public string GetJson() => Text;
        public string ReadJson() => Text;
        public string GetJsonText() => Text;
        public string ReadJsonText() => Text;

        /// <summary>
        /// One line for the log: the status code, the error (empty when none) and the body text.
        /// </summary>
        public string GetDescription()
        {
            return string.Format("{0} {1} {2}", StatusCode, Error, Text);
        }
    }
}
