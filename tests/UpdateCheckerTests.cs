/*
 * Runs UpdateChecker.CheckForUpdate against a loopback HttpListener that answers every request
 * with one fixed status and body. Each test starts a server through Serve, builds the URL with
 * Url, and asserts the boolean: true when the served Program_Version differs from the given one,
 * false when it matches, when no version is served, or when nothing listens. Disposing the
 * listener ends its serving thread.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NorneLin;
using Xunit;

namespace Yatzay.Tests
{
    public class UpdateCheckerTests
    {
        /// <summary>
        /// Minimal PAD document whose Program_Version, 1.2.0, is compared against the version
        /// passed to each check.
        /// </summary>
        private const string Pad = "<XML_DIZ_INFO><Program_Info><Program_Name>Yatzay</Program_Name>"
            + "<Program_Version>1.2.0</Program_Version></Program_Info></XML_DIZ_INFO>";

        #region "Update checks"
        [Fact]
        public void AnswersWhetherTheListedVersionDiffers()
        {
            using (HttpListener server = Serve(200, Pad))
            {
                Assert.True(new UpdateChecker().CheckForUpdate(Url(server), "1.0"));
                // A version string equal to the listed 1.2.0 counts as no update.
                Assert.False(new UpdateChecker().CheckForUpdate(Url(server), "1.2.0"));
            }
        }

        [Fact]
        public void AnswersEveryCallInARowToOneServer()
        {
            using (HttpListener server = Serve(200, Pad))
            {
                UpdateChecker checker = new UpdateChecker();
                // One checker makes three requests in a row to the same HTTP/1.0 server, and each
                // must still see the listed version.
                for (int i = 0; i < 3; i++)
                {
                    Assert.True(checker.CheckForUpdate(Url(server), "1.0"));
                }
            }
        }
        #endregion

        #region "Error paths"
        /// <summary>
        /// Covers a Program_Info without Program_Version, a document without Program_Info, and a
        /// 404 with an empty body.
        /// </summary>
        [Theory]
        [InlineData(200, "<XML_DIZ_INFO><Program_Info><Program_Name>Yatzay</Program_Name></Program_Info></XML_DIZ_INFO>")]
        [InlineData(200, "<XML_DIZ_INFO><Other/></XML_DIZ_INFO>")]
        [InlineData(404, "")]
        public void AnswersFalseWhenNoVersionIsServed(int status, string body)
        {
            using (HttpListener server = Serve(status, body))
            {
                Assert.False(new UpdateChecker().CheckForUpdate(Url(server), "1.0"));
            }
        }

        [Fact]
        public void AnswersFalseWhenNothingListens()
        {
            // FreePort releases its port before returning, so nothing accepts this connection.
            Assert.False(new UpdateChecker().CheckForUpdate("http://127.0.0.1:" + FreePort() + "/pad.xml", "1.0"));
        }
        #endregion

        #region "Server"
        private static int FreePort()
        {
            // Port 0 makes the operating system assign a free loopback port, which is read back
            // before the probe stops.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static string Url(HttpListener server)
        {
            return server.Prefixes.Single() + "pad.xml";
        }

        // Answers every request with the same status and body until the listener is closed, in
        // HTTP/1.0 as Python's web server does: a response left open then holds its connection.
        private static HttpListener Serve(int status, string body)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + FreePort() + "/");
            listener.Start();
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        // GetContext blocks until a request arrives and throws once the listener
                        // is disposed, ending the loop.
                        HttpListenerResponse response = listener.GetContext().Response;
                        response.StatusCode = status;
                        response.ProtocolVersion = HttpVersion.Version10;
                        response.ContentLength64 = bytes.Length;
                        response.OutputStream.Write(bytes, 0, bytes.Length);
                        response.Close();
                    }
                }
                catch (System.Exception)
                {
                    // The listener was closed.
                }
            }) { IsBackground = true }.Start();
            return listener;
        }
        #endregion
    }
}
