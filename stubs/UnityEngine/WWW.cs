// Stand-in for UnityEngine.WWW and WWWForm: real HTTP to this machine only; any other host fails at once as a network error.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                h["Content-Type"] = "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, string> kv in fields)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append('&');
                    }
                    sb.Append(Uri.EscapeDataString(kv.Key)).Append('=').Append(Uri.EscapeDataString(kv.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private static readonly List<Task> pending = new List<Task>();
        private volatile bool done;
        private string m_Error;
        private byte[] m_Bytes = new byte[0];
        private readonly string m_Url;

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_Url = url;
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || !IsThisMachine(uri))
            {
                m_Error = "Cannot resolve destination host";
                done = true;
                return;
            }
            HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            }
            if (headers != null)
            {
                foreach (KeyValuePair<string, string> kv in headers)
                {
                    // Unity sends the Content-Type given in headers, but this stub drops it and
                    // always posts with the form-urlencoded type set above.
                    if (kv.Key != "Content-Type")
                    {
                        request.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                    }
                }
            }
            Task sending = Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage response = await client.SendAsync(request);
                    m_Bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
                }
                done = true;
            });
            lock (pending)
            {
                pending.Add(sending);
            }
        }

        // the player loop waits, in real time, for the requests of the last frame: a reply from this machine is there by
        // the next frame, so game time and runs stay the same however fast the frames go
        internal static void WaitPending()
        {
            Task[] tasks;
            lock (pending)
            {
                tasks = pending.ToArray();
                pending.Clear();
            }
            Task.WaitAll(tasks, TimeSpan.FromSeconds(35));
        }

        private static bool IsThisMachine(Uri uri)
        {
            if (uri.IsLoopback)
            {
                return true;
            }
            IPAddress ip;
            return IPAddress.TryParse(uri.Host, out ip) && IPAddress.IsLoopback(ip);
        }

        public string url
        {
            get { return m_Url; }
        }

        public bool isDone
        {
            get { return done; }
        }

        public float progress
        {
            // Unity reports fractional download progress, but here it jumps from 0 to 1 when the
            // request ends.
            get { return done ? 1f : 0f; }
        }

        public string error
        {
            get { return done ? m_Error : null; }
        }

        public string text
        {
            get { return done ? Encoding.UTF8.GetString(m_Bytes) : string.Empty; }
        }

        public byte[] bytes
        {
            get { return m_Bytes; }
        }

        public void Dispose()
        {
        }
    }
}
