// Stand-in for the launcher's download server and banner host: a small HTTP server on 127.0.0.1
// that serves a folder tree with one top folder per host name (https://HOST/PATH from HOST/PATH).
// A .zip or .dmg with no file of its own is packed from the folder of the same name (the .dmg as
// a tar image for the stand-in hdiutil); email.php keeps each posted message in an outbox folder,
// since no mail can be sent from here.
using System;
using System.Formats.Tar;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace Server
{
    public static class StubServer
    {
        public static void Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: Server PORT DATA_FOLDER OUTBOX_FOLDER");
                Environment.Exit(2);
            }
            Start(int.Parse(args[0]), args[1], args[2]);
            Console.WriteLine($"stand-in server on http://127.0.0.1:{args[0]}/ serving {Path.GetFullPath(args[1])}");
            Task.Delay(-1).Wait();
        }

        public static HttpListener Start(int port, string dataFolder, string outboxFolder)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await listener.GetContextAsync(); }
                    catch (Exception) { return; }
                    _ = Task.Run(() => Serve(context, dataFolder, outboxFolder));
                }
            });
            return listener;
        }

        private static void Serve(HttpListenerContext context, string dataFolder, string outboxFolder)
        {
            var response = context.Response;
            try
            {
                string relative = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
                string path = Path.GetFullPath(Path.Combine(dataFolder, relative));
                string folder = Path.ChangeExtension(path, null);
                byte[] body = null;
                if (context.Request.HttpMethod == "POST" && Path.GetFileName(path) == "email.php") body = Mail(context.Request, outboxFolder);
                else if (File.Exists(path)) body = File.ReadAllBytes(path);
                else if (Directory.Exists(folder) && path.EndsWith(".zip")) body = Pack(folder, zip: true);
                else if (Directory.Exists(folder) && path.EndsWith(".dmg")) body = Pack(folder, zip: false);

                response.StatusCode = body == null ? 404 : 200;
                body ??= "Not found"u8.ToArray();
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                response.StatusCode = 500;
            }
            finally
            {
                response.Close();
            }
        }

        /// <summary>Packs a folder's contents, with their run bits, as a zip or as the stand-in disk image (a tar).</summary>
        private static byte[] Pack(string folder, bool zip)
        {
            using var packed = new MemoryStream();
            if (zip) ZipFile.CreateFromDirectory(folder, packed, CompressionLevel.Fastest, includeBaseDirectory: false);
            else TarFile.CreateFromDirectory(folder, packed, includeBaseDirectory: false);
            return packed.ToArray();
        }

        /// <summary>Stores the posted recipient, subject and body as one file in the outbox; answers with its name.</summary>
        private static byte[] Mail(HttpListenerRequest request, string outboxFolder)
        {
            string form;
            using (var reader = new StreamReader(request.InputStream)) form = reader.ReadToEnd();
            var fields = form.Split('&').Select(f => f.Split('=', 2))
                .ToDictionary(f => Uri.UnescapeDataString(f[0]), f => f.Length > 1 ? Uri.UnescapeDataString(f[1].Replace('+', ' ')) : "");
            fields.TryGetValue("recipient", out string recipient);
            fields.TryGetValue("subject", out string subject);
            fields.TryGetValue("body", out string body);
            Directory.CreateDirectory(outboxFolder);
            string name = $"{DateTime.UtcNow:yyyyMMdd-HHmmss-fffffff}.txt";
            File.WriteAllText(Path.Combine(outboxFolder, name), $"To: {recipient}\nSubject: {subject}\n\n{body}");
            return System.Text.Encoding.UTF8.GetBytes(name);
        }
    }
}
