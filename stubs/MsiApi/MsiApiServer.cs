// Stand-in for the MSI API (API Gateway in front of S3 and the MSI Lambda functions), which can't be reached here.
// PUT {prefix}s3/{resource}/{fileName} stores the body in memory as the object "{resource}/{fileName}";
// POST {prefix}{resource} runs that resource's Lambda: it answers the object stored as "{resource}/{ClientId}"
// of the message in the body, or "{}". It does not check the x-api-key or Authorization values.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace MsiApi
{
    public static class MsiApiServer
    {
        private static readonly Dictionary<string, string> _objects = new Dictionary<string, string>();

        public static void Main(string[] args)
        {
            string prefix = $"http://127.0.0.1:{args[0]}/msi/";
            Start(prefix);
            Console.WriteLine($"MSI API stand-in listening on {prefix}");
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(string prefix)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            string basePath = new Uri(prefix).AbsolutePath;

            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    Handle(listener.GetContext(), basePath);
                }
            });

            return listener;
        }

        private static void Handle(HttpListenerContext context, string basePath)
        {
            var stream = new MemoryStream();
            context.Request.InputStream.CopyTo(stream);
            byte[] body = stream.ToArray();
            string[] parts = context.Request.Url.AbsolutePath.Substring(basePath.Length).Split('/');
            string method = context.Request.HttpMethod;
            string answer = null;

            if (method == "PUT" && parts.Length == 3 && parts[0] == "s3" && parts[1] != "" && parts[2] != "")
            {
                _objects[$"{parts[1]}/{parts[2]}"] = Encoding.UTF8.GetString(body);
                answer = JsonSerializer.Serialize(new { ETag = Convert.ToHexString(MD5.HashData(body)).ToLowerInvariant() });
            }
            else if (method == "POST" && parts.Length == 1 && parts[0] != "")
            {
                try
                {
                    string clientId = JsonDocument.Parse(body).RootElement.GetProperty("ClientId").ToString();
                    answer = JsonSerializer.Serialize(_objects.TryGetValue($"{parts[0]}/{clientId}", out string stored) ? stored : "{}");
                }
                catch (Exception e)
                {
                    answer = JsonSerializer.Serialize(new { errorType = e.GetType().Name, errorMessage = e.Message });
                }
            }

            context.Response.StatusCode = answer == null ? 404 : 200;
            byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "");
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
