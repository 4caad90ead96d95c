/*
 * Runs an HttpServer on a free loopback port over a temporary web root and checks its raw
 * responses for static files, MIME types, error pages, oversized bodies, dynamic callbacks, Basic
 * and Digest authentication, and stopping. Each test gets a fresh server from the constructor,
 * registers its settings and handlers before Start, and the server is disposed afterwards.
 * Requests go over plain TCP so the exact response bytes can be compared.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Lormerio.Net.Http;
using Xunit;
using WebClient = System.Net.Http.HttpClient;

namespace Lormerio.Tests
{
	public class HttpServerTests : IDisposable
	{
		private string m_root = Directory.CreateTempSubdirectory().FullName;
		private int m_port;
		private HttpServer m_server;

		public HttpServerTests()
		{
			// Binding to port 0 lets the system choose a free port, which is read back and
			// released for the server to use.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			m_port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			m_server = new HttpServer(2, m_root, "index.html", 4, m_port, 4, 2000, 4096, 2);
			File.WriteAllText(Path.Combine(m_root, "index.html"), "home");
			File.WriteAllText(Path.Combine(m_root, "a.txt"), "text");
			File.WriteAllText(Path.Combine(m_root, "404.html"), "no such page");
			// This file sits in the parent of the web root, so a request for /../outside.txt must
			// not be able to reach it.
			File.WriteAllText(Path.Combine(Path.GetDirectoryName(m_root), "outside.txt"), "outside");
		}

		public void Dispose()
		{
			m_server.Dispose();
		}

		private string Request(string request)
		{
			using (TcpClient client = new TcpClient("127.0.0.1", m_port)) {
				byte[] bytes = Encoding.ASCII.GetBytes(request);
				client.GetStream().Write(bytes, 0, bytes.Length);
				// Reading to the end depends on the server closing the connection after its
				// response.
				return new StreamReader(client.GetStream()).ReadToEnd();
			}
		}

		private string Get(string path, string headers = "")
		{
			// Extra headers must each end in CRLF; the final CRLF closes the header block.
			return Request("GET " + path + " HTTP/1.1\r\nHost: 127.0.0.1\r\n" + headers + "\r\n");
		}

		[Fact]
		public void FilesAreServedWithTheirMimeType()
		{
			// The type is registered as ".TXT" yet matches "a.txt" and is later removed as "txt",
			// so lookup ignores case and the leading dot.
			Assert.True(m_server.MimeTypeAdd(".TXT", "text/plain"));
			m_server.Start();
			Assert.Equal(HttpServerStatus.Running, m_server.Status);
			Assert.Equal("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: 4\r\n\r\ntext", Get("/a.txt"));
			// index.html answers "/" without a Content-Type because no html type is registered.
			Assert.Equal("HTTP/1.1 200 OK\r\nContent-Length: 4\r\n\r\nhome", Get("/"));
			Assert.StartsWith("HTTP/1.1 404 Not Found\r\n", Get("/missing.txt"));
			Assert.EndsWith("\r\n\r\nNot Found", Get("/../outside.txt"));
			Assert.True(m_server.ErrorPageAdd("404", "/404.html"));
			Assert.EndsWith("\r\n\r\nno such page", Get("/missing.txt"));
			// The declared 5000-byte body is refused with 413 even though no body bytes are sent.
			Assert.StartsWith("HTTP/1.1 413 ", Request("POST /a.txt HTTP/1.1\r\nContent-Length: 5000\r\n\r\n"));
			Assert.True(m_server.MimeTypeRemove("txt"));
			Assert.False(m_server.MimeTypeRemove("txt"));
			Assert.Equal("", m_server.MimeTypeGet("a.txt"));
		}

		[Fact]
		public void DynamicCallbacksReadTheRequestAndAnswer()
		{
			Assert.True(m_server.DynamicCallbackAdd("/app", client => {
				client.DecodeQueryData(Encoding.ASCII.GetString(client.Body));
				client.SetCookie(new HttpCookie { name = "s", value = "2", path = "/" });
				client.WriteDataWithOkHeaderAndContentLength("text/plain", "ok", 2);
				client.WriteData(client.Method + client.RequestUri + client.RemoteAddress + client.RequestPathInfo + client.GetQueryVar("name") + client.GetHeader("x-test")
					+ client.GetCookie("c").value + client.GetQueryVar("form") + client.Version + client.User);
				// A cookie with no fields is refused, so this callback returns true.
				return !client.SetCookie(new HttpCookie());
			}));
			Assert.True(m_server.DynamicCallbackAdd("/", client => false));
			Assert.False(m_server.DynamicCallbackAdd("/more", client => true));
			m_server.Start();
			string answer = Request("POST /app/x/y?name=a%20b HTTP/1.1\r\nX-Test: h\r\nCookie: d=0; c=1\r\nContent-Length: 6\r\n\r\nform=f");
			Assert.Equal("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: 2\r\nSet-Cookie: s=2; Path=/\r\n\r\nokPOST/app/x/y?name=a%20b127.0.0.1/x/ya bh1fHTTP/1.1", answer);
			// The "/" callback returns false, and the test expects the file to be served anyway.
			Assert.EndsWith("\r\n\r\ntext", Get("/a.txt"));
		}

		[Fact]
		public void BasicAndDigestProtectTheirPaths()
		{
			m_server.AuthAccessAdd("/basic", "b", HttpAuthType.Basic);
			m_server.AuthAccessAdd("/digest", "d", HttpAuthType.Digest);
			Assert.True(m_server.AuthAccessUserAdd("/basic", "bob", "pw"));
			Assert.True(m_server.AuthAccessUserAdd("/digest", "ann", "secret"));
			Assert.False(m_server.AuthAccessUserAdd("/open", "bob", "pw"));
			m_server.DynamicCallbackAdd("/", client => {
				client.WriteDataWithOkHeaderAndNoContentLength("text/plain", client.User);
				return true;
			});
			m_server.Start();
			Assert.StartsWith("HTTP/1.1 401 Unauthorized\r\nWWW-Authenticate: Basic realm=\"b\"\r\n", Get("/basic/x"));
			Assert.StartsWith("HTTP/1.1 401", Get("/basic", "Authorization: Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("bob:no")) + "\r\n"));
			Assert.EndsWith("\r\n\r\nbob", Get("/basic", "Authorization: Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("bob:pw")) + "\r\n"));
			// "/basics" only shares a prefix with "/basic", so it is not protected and the body is
			// the empty user name.
			Assert.EndsWith("\r\n\r\n", Get("/basics"));

			Assert.Contains("WWW-Authenticate: Digest realm=\"d\", qop=\"auth\", nonce=", Get("/digest"));
			// HttpClient answers the Digest challenge itself from these credentials.
			using (WebClient wrong = new WebClient(new System.Net.Http.HttpClientHandler { Credentials = new NetworkCredential("ann", "no") }))
				Assert.Equal(HttpStatusCode.Unauthorized, wrong.GetAsync("http://127.0.0.1:" + m_port + "/digest").Result.StatusCode);
			using (WebClient right = new WebClient(new System.Net.Http.HttpClientHandler { Credentials = new NetworkCredential("ann", "secret") }))
				Assert.Equal("ann", right.GetStringAsync("http://127.0.0.1:" + m_port + "/digest/page").Result);
		}

		[Fact]
		public void NothingAnswersAfterStop()
		{
			m_server.Start();
			Assert.StartsWith("HTTP/1.1 200", Get("/"));
			m_server.Stop();
			Assert.Equal(HttpServerStatus.Stopped, m_server.Status);
			// With the listener closed the connection is refused, and TcpClient throws.
			Assert.Throws<SocketException>(() => Get("/"));
		}
	}
}
