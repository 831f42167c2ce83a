// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest: a GET sent with System.Net.Http.
// The answer is picked up on the player loop, where the returned operation completes.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class UnityWebRequest
    {
        /// <summary>
        /// Requests give up after 30 seconds here, while Unity's default timeout of 0 never times
        /// out.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        public string url { get; }
        public bool isDone { get; private set; }
        public string error { get; private set; }

        UnityWebRequest(string url)
        {
            this.url = url;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri);
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            Task<HttpResponseMessage> task = client.GetAsync(url);
            Action<float, float> poll = null;
            poll = (dt, unscaled) =>
            {
                if (!task.IsCompleted)
                    return;
                EngineLoop.Frame -= poll;
                if (task.IsCompletedSuccessfully)
                {
                    HttpResponseMessage answer = task.Result;
                    if (!answer.IsSuccessStatusCode)
                        error = "HTTP/1.1 " + (int)answer.StatusCode + " " + answer.ReasonPhrase;
                }
                else
                    error = task.Exception?.GetBaseException().Message ?? "Request aborted";
                isDone = true;
                op.Complete();
            };
            EngineLoop.Frame += poll;
            return op;
        }
    }
}
