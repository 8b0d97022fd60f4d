// Stand-in for the Unity engine API (not the real engine): UnityEngine.WWW. The constructor
// starts a real HTTP GET in the background; a coroutine that yields the WWW resumes once isDone.
// Setting UNITY_WWW_BASE_URL (e.g. http://127.0.0.1:5123) replaces every request's scheme, host
// and port, keeping path and query.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
        static readonly object sync = new object();
        static readonly List<WWW> inFlight = new List<WWW>();

        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly Task task;
        volatile bool done;
        string errorText;
        byte[] data = new byte[0];

        public WWW(string url)
        {
            string target = Rewrite(url);
            lock (sync)
                inFlight.Add(this);
            task = Task.Run(() => Get(target));
        }

        public bool isDone
        {
            get { return done; }
        }

        /// <summary>Null on success; the failure, or the status of a non-2xx answer.</summary>
        public string error
        {
            get { return done ? errorText : null; }
        }

        public string text
        {
            get { return done ? System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF') : ""; }
        }

        public void Dispose()
        {
            if (!done)
                cancel.Cancel();
        }

        /// <summary>URL-encodes a string (UTF-8, space as '+').</summary>
        public static string EscapeURL(string s)
        {
            return s == null ? null : WebUtility.UrlEncode(s);
        }

        async Task Get(string target)
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(target, cancel.Token).ConfigureAwait(false))
                {
                    data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                        errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                errorText = e is TaskCanceledException && !cancel.IsCancellationRequested ? "Request timeout" : e.Message;
                data = new byte[0];
            }
            finally
            {
                done = true;
                lock (sync)
                    inFlight.Remove(this);
            }
        }

        static string Rewrite(string url)
        {
            string baseUrl = Environment.GetEnvironmentVariable("UNITY_WWW_BASE_URL");
            if (string.IsNullOrEmpty(baseUrl) || url == null)
                return url;
            int scheme = url.IndexOf("://", StringComparison.Ordinal);
            if (scheme < 0)
                return url;
            int pathStart = url.IndexOfAny(new[] { '/', '?', '#' }, scheme + 3);
            string rest = pathStart < 0 ? "/" : url.Substring(pathStart);
            if (!rest.StartsWith("/", StringComparison.Ordinal))
                rest = "/" + rest;
            return baseUrl.TrimEnd('/') + rest;
        }

        /// <summary>Blocks until every request in flight has finished, at most about 15 seconds.</summary>
        internal static void WaitAll()
        {
            DateTime deadline = DateTime.UtcNow.AddSeconds(15);
            while (true)
            {
                Task[] tasks;
                lock (sync)
                {
                    tasks = new Task[inFlight.Count];
                    for (int i = 0; i < tasks.Length; i++)
                        tasks[i] = inFlight[i].task;
                }
                TimeSpan left = deadline - DateTime.UtcNow;
                if (tasks.Length == 0 || left <= TimeSpan.Zero)
                    return;
                // A request may start from the constructor before its task is assigned.
                for (int i = 0; i < tasks.Length; i++)
                    if (tasks[i] == null)
                        tasks[i] = Task.Delay(10);
                try
                {
                    Task.WaitAll(tasks, left);
                }
                catch (AggregateException)
                {
                }
            }
        }

        /// <summary>Forgets requests still in flight (they finish on their own).</summary>
        internal static void ForgetAll()
        {
            lock (sync)
                inFlight.Clear();
        }
    }
}
