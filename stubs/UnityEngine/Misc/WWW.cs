// Stand-in for Unity's UnityEngine.WWW and WWWForm: a real HTTP GET (or POST with a form) through
// System.Net.Http, or a local file read for file:// addresses, run in the background; isDone turns true
// when it has finished, so a coroutine's "yield return www" waits for it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        private static readonly HttpClient client = new HttpClient();

        private readonly string url;
        private byte[] received = new byte[0];
        private string failure;
        private volatile bool done;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            Task.Run(() => Fetch(form));
        }

        public bool isDone { get { return done; } }

        /* null when the request succeeded, else the reason. */
        public string error { get { return done ? failure : null; } }
        public byte[] bytes { get { return done ? received : new byte[0]; } }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); }
        }

        private async Task Fetch(WWWForm form)
        {
            try
            {
                if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                {
                    received = await File.ReadAllBytesAsync(LocalPath(url));
                    return;
                }
                using (HttpResponseMessage response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, form.ToContent()))
                {
                    received = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                failure = e.GetBaseException().Message;
            }
            finally
            {
                done = true;
            }
        }

        /* "file:///C:/x" is C:/x; "file:///tmp/x" and "file:////tmp/x" are /tmp/x. */
        private static string LocalPath(string fileUrl)
        {
            string path = fileUrl.Substring("file:".Length).TrimStart('/');
            bool hasDrive = path.Length >= 2 && path[1] == ':';
            return hasDrive ? path : "/" + path;
        }
    }

    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        private readonly List<Tuple<string, byte[], string, string>> files = new List<Tuple<string, byte[], string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            files.Add(Tuple.Create(fieldName, contents, fileName, mimeType));
        }

        /* URL-encoded fields, or multipart form data once the form holds a file. */
        internal HttpContent ToContent()
        {
            if (files.Count == 0)
            {
                return new FormUrlEncodedContent(fields);
            }
            MultipartFormDataContent content = new MultipartFormDataContent();
            foreach (KeyValuePair<string, string> field in fields)
            {
                content.Add(new StringContent(field.Value ?? string.Empty), field.Key);
            }
            foreach (Tuple<string, byte[], string, string> file in files)
            {
                ByteArrayContent part = new ByteArrayContent(file.Item2 ?? new byte[0]);
                part.Headers.ContentType = MediaTypeHeaderValue.Parse(file.Item4 ?? "application/octet-stream");
                content.Add(part, file.Item1, Path.GetFileName(file.Item3 ?? "file.dat"));
            }
            return content;
        }
    }
}
