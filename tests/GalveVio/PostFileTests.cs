/*
 * Posts a temporary file holding "hello" with HttpWebRequestUtils.PostFile to an HttpListener on a
 * loopback port, and checks that the received multipart body ends with the file's bytes followed
 * by the closing boundary line.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using GalveVio;
using Xunit;

namespace Tests.GalveVio
{
    /// <summary>
    /// HttpWebRequestUtils.PostFile's multipart body, against a listener on 127.0.0.1.
    /// </summary>
    public class PostFileTests
    {
        [Fact]
        public void EndsTheBodyWithTheClosingBoundary()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "hello");
            // Binding port 0 lets the system pick a free port, which is released at once so
            // HttpListener can take it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                listener.Start();
                Task<string> body = Task.Run(() =>
                {
                    HttpListenerContext context = listener.GetContext();
                    string text = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    // The boundary is taken from the part of the Content-Type header after its
                    // first '='.
                    string boundary = context.Request.ContentType.Split('=')[1];
                    context.Response.Close(Encoding.UTF8.GetBytes("ok"), false);
                    // On a mismatch the whole body is returned, so the failing assertion shows
                    // what arrived.
                    return text.EndsWith("hello\r\n--" + boundary + "--\r\n") ? "closed" : text;
                });
                Assert.Equal("ok", HttpWebRequestUtils.PostFile("http://127.0.0.1:" + port + "/", file, "a.txt"));
                Assert.Equal("closed", body.Result);
            }
            File.Delete(file);
        }
    }
}
