// Stand-in for the Unity engine's UnityEngine.Networking: real HTTP through HttpClient. With the
// setting STUB_SERVER_URL, a request for https://HOST/PATH goes to STUB_SERVER_URL/HOST/PATH.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using StbImageSharp;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly List<string> fields = new List<string>();

        public void AddField(string fieldName, string value) =>
            fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? ""));

        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields));
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        private static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        private readonly string method;
        private byte[] body;
        private long received, expected = -1;
        private volatile bool done;
        private volatile Result outcome;

        public string url { get; }
        public int timeout;
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri) =>
            new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };

        public static UnityWebRequest Post(string uri, WWWForm formData) =>
            new UnityWebRequest(uri, "POST") { downloadHandler = new DownloadHandlerBuffer(), body = formData.data };

        public bool isDone => done;
        public Result result => outcome;
        public float downloadProgress => done ? 1f : expected > 0 ? (float)Interlocked.Read(ref received) / expected : 0f;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            Task.Run(Send);
            return new UnityWebRequestAsyncOperation(this);
        }

        private async Task Send()
        {
            using var cancel = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            try
            {
                string stub = Environment.GetEnvironmentVariable("STUB_SERVER_URL");
                string target = !string.IsNullOrEmpty(stub) && url.StartsWith("https://")
                    ? stub.TrimEnd('/') + "/" + url.Substring("https://".Length) : url;
                using var request = new HttpRequestMessage(new HttpMethod(method), target);
                if (body != null)
                {
                    request.Content = new ByteArrayContent(body);
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                }
                using var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancel.Token);
                responseCode = (long)response.StatusCode;
                expected = response.Content.Headers.ContentLength ?? -1;
                using var stream = await response.Content.ReadAsStreamAsync(cancel.Token);
                var buffer = new byte[81920];
                int n;
                while ((n = await stream.ReadAsync(buffer, cancel.Token)) > 0)
                {
                    downloadHandler?.ReceiveData(buffer, n);
                    Interlocked.Add(ref received, n);
                }
                downloadHandler?.Complete();
                outcome = responseCode >= 400 ? Result.ProtocolError : Result.Success;
            }
            catch (Exception)
            {
                downloadHandler?.Complete();
                outcome = Result.ConnectionError;
            }
            finally
            {
                done = true;
            }
        }

        public void Dispose() => downloadHandler?.Dispose();
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; }
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
        public override bool isDone => webRequest.isDone;
    }

    public abstract class DownloadHandler : IDisposable
    {
        protected readonly MemoryStream buffer = new MemoryStream();

        public byte[] data => buffer.ToArray();
        public string text => Encoding.UTF8.GetString(data);

        internal virtual void ReceiveData(byte[] bytes, int length) => buffer.Write(bytes, 0, length);
        internal virtual void Complete() { }
        public virtual void Dispose() { }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    /// <summary>Writes the body to a file, complete and closed when the request is done.</summary>
    public class DownloadHandlerFile : DownloadHandler
    {
        private readonly string path;
        private FileStream file;

        public DownloadHandlerFile(string path) { this.path = path; }

        private FileStream Open()
        {
            if (file == null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                file = File.Create(path);
            }
            return file;
        }

        internal override void ReceiveData(byte[] bytes, int length) => Open().Write(bytes, 0, length);
        internal override void Complete() => Open().Dispose();
        public override void Dispose() => file?.Dispose();
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        /// <summary>The downloaded image as a texture, or null when the bytes are no image.</summary>
        public static Texture2D GetContent(UnityWebRequest www)
        {
            try
            {
                var image = ImageResult.FromMemory(www.downloadHandler.data, ColorComponents.RedGreenBlueAlpha);
                // The image is decoded only to read its size. The texture holds its width, its
                // height and a name taken from the URL's last segment, but no pixels, unlike
                // Unity's texture, which carries the image's pixel data.
                return new Texture2D(image.Width, image.Height) { name = www.url.Split('/').Last() };
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) =>
            new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerTexture() };
    }
}
