/*
 * Provides an HTTP server object and an HttpClient view of one request. The server accepts
 * connections on one thread and serves them, one request each, on its worker threads. A request
 * passes the access check of the longest protected path above it, then goes to the callback of
 * the longest dynamic path above it, and, when that callback does not handle it, to the file it
 * names under the root directory. Errors send the page registered for their code, else the
 * message. The registrations are meant to be made before Start; nothing locks them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Lormerio.Net.Http
{
    public delegate bool HttpDynamicCallback(HttpClient client);

    public enum HttpAuthType
    {
	Basic = 1,
	Digest = 2
    }

    internal class HttpDynamicCallbackInfo
    {
	public HttpDynamicCallback callback;
    }

    internal class HttpAuthAccessInfo
    {
	public string realm;
	public HttpAuthType type;
	/// <summary>
	/// Each user's password.
	/// </summary>
	public Dictionary<string, string> users = new Dictionary<string, string>();
    }

    public class HttpHeader
    {
	public string header;
	public string value;
    }

    public class HttpCookie
    {
	public string name;
	public string value;
	public string domain;
	public string expires;
	public string path;
	public bool secure;
    }

    public enum HttpServerStatus
    {
	Stopped = 1,
	Running = 2
    }

    public class HttpServerStats
    {
        public uint	foobar;
    }

    public class HttpServer : IDisposable
    {
	/// <summary>
	/// Starts at 0, which is neither Stopped nor Running, until Status is set.
	/// </summary>
	private HttpServerStatus m_status;

	private uint m_numThreads;
	private string m_rootDirectory;
	private string m_defaultFileName;
	private int m_maxQueueLength;
	private int m_serverPort;
	private int m_serverBacklog;
	private uint m_requestWaitTimeout;
	private uint m_requestMaxBytes;
	private uint m_maxDynamicCallbacks;
	private TcpListener m_listener;
	private Dictionary<string, string> m_mimeTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
	private Dictionary<string, HttpAuthAccessInfo> m_authAccess = new Dictionary<string, HttpAuthAccessInfo>();
	private Dictionary<string, HttpDynamicCallbackInfo> m_dynamicCallbacks = new Dictionary<string, HttpDynamicCallbackInfo>();
	private Dictionary<string, string> m_errorPages = new Dictionary<string, string>();
	/// <summary>
	/// The Digest nonces that the server issued.
	/// </summary>
	private ConcurrentDictionary<string, bool> m_nonces = new ConcurrentDictionary<string, bool>();

	/// <summary>
	/// Keeps the arguments; Start creates the socket and the threads.
	/// </summary>
	public HttpServer(uint numThreads, 
			string rootDirectory, 
			string defaultFileName,
			int maxQueueLength, 
			int serverPort, 
			int serverBacklog, 
			uint requestWaitTimeout, 
			uint requestMaxBytes, 
			uint maxDynamicCallbacks)
	{
		m_numThreads = numThreads;
		m_rootDirectory = Path.TrimEndingDirectorySeparator(Path.GetFullPath(rootDirectory));
		m_defaultFileName = defaultFileName;
		m_maxQueueLength = maxQueueLength;
		m_serverPort = serverPort;
		m_serverBacklog = serverBacklog;
		m_requestWaitTimeout = requestWaitTimeout;
		m_requestMaxBytes = requestMaxBytes;
		m_maxDynamicCallbacks = maxDynamicCallbacks;
	}

	/// <summary>
	/// Dispose does not call GC.SuppressFinalize, so this still runs after an explicit Dispose.
	/// </summary>
	~HttpServer()
	{
		Dispose();
	}

	public void Dispose() 
	{
		if (m_status == HttpServerStatus.Running)
			Stop();
	}

	public HttpServerStatus Status 
        {
		set {
                    m_status = value;
		}

		get {
		    return m_status;
		}
	}

	/// <summary>
	/// Listens on serverPort on every local address. Accepted connections wait for a worker in a
	/// queue of at most maxQueueLength, and one past that is closed.
	/// </summary>
	public void Start()
	{
		TcpListener listener = m_listener = new TcpListener(IPAddress.Any, m_serverPort);
		BlockingCollection<TcpClient> queue = new BlockingCollection<TcpClient>(m_maxQueueLength);
		listener.Start(m_serverBacklog);
		new Thread(() => {
			try {
				while (true) {
					TcpClient connection = listener.AcceptTcpClient();
					if (!queue.TryAdd(connection))
						connection.Close();
				}
			} catch (Exception) {
				// Stop closed the listener: the workers end once the queue is empty.
				queue.CompleteAdding();
			}
		}) { IsBackground = true }.Start();
		for (uint i = 0; i < m_numThreads; i++)
			new Thread(() => {
				foreach (TcpClient connection in queue.GetConsumingEnumerable())
					using (connection)
						try {
							Serve(connection);
						} catch (Exception) {
							// A request that fails ends only its own connection.
						}
			}) { IsBackground = true }.Start();
		m_status = HttpServerStatus.Running;
	}

	public void Stop()
	{
		m_listener.Stop();
		m_status = HttpServerStatus.Stopped;
	}

	/// <summary>
	/// The extension may come with or without its dot, in any case.
	/// </summary>
	public bool MimeTypeAdd(string extension, string mimeType)
	{
		m_mimeTypes[extension.TrimStart('.')] = mimeType;
		return true;
	}

	public bool MimeTypeRemove(string extension)
	{
		return m_mimeTypes.Remove(extension.TrimStart('.'));
	}
        
	/// <summary>
	/// The type added for the path's extension, or an empty string rather than null for one not
	/// added.
	/// </summary>
	public string MimeTypeGet(string path)
	{
		return m_mimeTypes.GetValueOrDefault(Path.GetExtension(path).TrimStart('.'), "");
	}

	/// <summary>
	/// Protects uriPath and all below it with the users that AuthAccessUserAdd adds.
	/// </summary>
	public bool AuthAccessAdd(string uriPath, string realm, HttpAuthType type)
	{
		m_authAccess[uriPath] = new HttpAuthAccessInfo { realm = realm, type = type };
		return true;
	}

	public bool AuthAccessRemove(string uriPath)
	{
		return m_authAccess.Remove(uriPath);
	}

	public bool AuthAccessUserAdd(string uriPath, string username, string password)
	{
		HttpAuthAccessInfo access;
		if (!m_authAccess.TryGetValue(uriPath, out access))
			return false;
		access.users[username] = password;
		return true;
	}

	public bool AuthAccessUserRemove(string uriPath, string username)
	{
		HttpAuthAccessInfo access;
		return m_authAccess.TryGetValue(uriPath, out access) && access.users.Remove(username);
	}

	/// <summary>
	/// The callback serves uriPath and all below it; false once maxDynamicCallbacks are registered.
	/// </summary>
	public bool DynamicCallbackAdd(string uriPath, HttpDynamicCallback callback)
	{
		if (m_dynamicCallbacks.Count >= m_maxDynamicCallbacks)
			return false;
		m_dynamicCallbacks[uriPath] = new HttpDynamicCallbackInfo { callback = callback };
		return true;
	}

	public bool DynamicCallbackRemove(string uriPath)
	{
		return m_dynamicCallbacks.Remove(uriPath);
	}

	/// <summary>
	/// page is a file path under the root directory.
	/// </summary>
	public bool ErrorPageAdd(string code, string page)
	{
		m_errorPages[code] = page;
		return true;
	}

	public bool ErrorPageRemove(string code)
	{
		return m_errorPages.Remove(code);
	}

	public HttpServerStats Stats
        {
		// Null whatever the server status, so read fields of Stats only after a null check.
		get {
		    return null;
		}
	}

	/// <summary>
	/// Reads one request from the connection and answers it.
	/// </summary>
	private void Serve(TcpClient connection)
	{
		connection.ReceiveTimeout = (int)m_requestWaitTimeout;
		HttpClient client = new HttpClient(this, connection);
		if (!client.ReadRequest(m_requestMaxBytes)) {
			client.SendError("413", "Request Entity Too Large");
			return;
		}
		string path = client.RequestPath;

		string protectedPath = Longest(m_authAccess.Keys, path);
		if (protectedPath != null && !Authorized(client, m_authAccess[protectedPath])) {
			HttpAuthAccessInfo access = m_authAccess[protectedPath];
			string challenge = access.type == HttpAuthType.Basic ? "Basic realm=\"" + access.realm + "\""
				: "Digest realm=\"" + access.realm + "\", qop=\"auth\", nonce=\"" + NewNonce() + "\"";
			client.Send("401 Unauthorized", "WWW-Authenticate: " + challenge + "\r\n", ErrorBody("401", "Unauthorized"));
			return;
		}

		string dynamicPath = Longest(m_dynamicCallbacks.Keys, path);
		if (dynamicPath != null) {
			client.RequestPathInfo = path.Substring(dynamicPath.Length);
			if (m_dynamicCallbacks[dynamicPath].callback(client))
				return;
		}

		string file = Path.GetFullPath(Path.Combine(m_rootDirectory, path.TrimStart('/')));
		if (Directory.Exists(file))
			file = Path.Combine(file, m_defaultFileName);
		if (!file.StartsWith(m_rootDirectory + Path.DirectorySeparatorChar) || !File.Exists(file)) {
			client.SendError("404", "Not Found");
			return;
		}
		string mimeType = MimeTypeGet(file);
		client.Send("200 OK", mimeType == "" ? "" : "Content-Type: " + mimeType + "\r\n", File.ReadAllBytes(file));
	}

	/// <summary>
	/// The page registered for code, else the message.
	/// </summary>
	internal byte[] ErrorBody(string code, string message)
	{
		string page;
		return m_errorPages.TryGetValue(code, out page) ? File.ReadAllBytes(Path.Combine(m_rootDirectory, page.TrimStart('/'))) : Encoding.UTF8.GetBytes(message);
	}

	/// <summary>
	/// The longest of paths that is path or lies above it; null when there is none.
	/// </summary>
	private static string Longest(IEnumerable<string> paths, string path)
	{
		string longest = null;
		foreach (string registered in paths)
			if ((path == registered || path.StartsWith(registered.TrimEnd('/') + "/")) && (longest == null || registered.Length > longest.Length))
				longest = registered;
		return longest;
	}

	/// <summary>
	/// Checks the request's Authorization header against the users of access, and makes the user
	/// who passed HttpClient.User. Digest is RFC 2617's MD5, with qop auth or none.
	/// </summary>
	private bool Authorized(HttpClient client, HttpAuthAccessInfo access)
	{
		string authorization = client.GetHeader("Authorization") ?? "";
		string user, password;
		bool passed;
		if (access.type == HttpAuthType.Basic) {
			if (!authorization.StartsWith("Basic "))
				return false;
			string[] credentials = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6))).Split(':', 2);
			user = credentials[0];
			passed = access.users.TryGetValue(user, out password) && credentials.Length == 2 && password == credentials[1];
		} else {
			if (!authorization.StartsWith("Digest "))
				return false;
			Dictionary<string, string> fields = new Dictionary<string, string>();
			foreach (Match field in Regex.Matches(authorization.Substring(7), "(\\w+)=(?:\"([^\"]*)\"|([^,\\s]*))"))
				fields[field.Groups[1].Value] = field.Groups[2].Value + field.Groups[3].Value;
			user = fields.GetValueOrDefault("username", "");
			string nonce = fields.GetValueOrDefault("nonce", "");
			string qop = fields.GetValueOrDefault("qop");
			string ha1 = Md5(user + ":" + access.realm + ":" + access.users.GetValueOrDefault(user));
			string ha2 = Md5(client.Method + ":" + fields.GetValueOrDefault("uri"));
			string response = Md5(ha1 + ":" + nonce + ":" + (qop == null ? "" : fields.GetValueOrDefault("nc") + ":" + fields.GetValueOrDefault("cnonce") + ":" + qop + ":") + ha2);
			passed = m_nonces.ContainsKey(nonce) && access.users.ContainsKey(user) && response == fields.GetValueOrDefault("response");
		}
		if (passed)
			client.User = user;
		return passed;
	}

	private string NewNonce()
	{
		string nonce = Guid.NewGuid().ToString("N");
		m_nonces[nonce] = true;
		return nonce;
	}

	private static string Md5(string text)
	{
		return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
	}
    }

    /// <summary>
    /// One request, which the server reads and hands to a dynamic callback, and its answer.
    /// </summary>
    public class HttpClient
    {
	private HttpServer m_server;
	private NetworkStream m_stream;
	private IPEndPoint m_remote;
	private string m_method;
	private string m_requestUri;
	private string m_version;
	private string m_requestPathInfo;
	private string m_user;
	private byte[] m_body;
	private List<HttpHeader> m_headers = new List<HttpHeader>();
	private List<HttpCookie> m_cookies = new List<HttpCookie>();
	private List<HttpCookie> m_setCookies = new List<HttpCookie>();
	private Dictionary<string, string> m_queryVars = new Dictionary<string, string>();
	private bool m_headerSent;

	public HttpClient()
	{
	}

	internal HttpClient(HttpServer server, TcpClient connection)
	{
		m_server = server;
		m_stream = connection.GetStream();
		m_remote = (IPEndPoint)connection.Client.RemoteEndPoint;
	}

	/// <summary>
	/// Reads the request line, the headers and a body of Content-Length bytes; false when the
	/// request is larger than maxBytes.
	/// </summary>
	internal bool ReadRequest(uint maxBytes)
	{
		MemoryStream request = new MemoryStream();
		byte[] buffer = new byte[4096];
		int end;
		while ((end = Encoding.Latin1.GetString(request.GetBuffer(), 0, (int)request.Length).IndexOf("\r\n\r\n")) < 0) {
			if (request.Length > maxBytes)
				return false;
			int read = m_stream.Read(buffer, 0, buffer.Length);
			if (read == 0)
				throw new IOException("The connection closed before the request ended.");
			request.Write(buffer, 0, read);
		}
		string[] lines = Encoding.Latin1.GetString(request.GetBuffer(), 0, end).Split("\r\n");
		string[] requestLine = lines[0].Split(' ');
		m_method = requestLine[0];
		m_requestUri = requestLine[1];
		m_version = requestLine[2];
		for (int i = 1; i < lines.Length; i++) {
			string[] header = lines[i].Split(':', 2);
			m_headers.Add(new HttpHeader { header = header[0].Trim(), value = header[1].Trim() });
		}
		foreach (string cookie in (GetHeader("Cookie") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries)) {
			string[] pair = cookie.Split('=', 2);
			m_cookies.Add(new HttpCookie { name = pair[0].Trim(), value = pair.Length > 1 ? pair[1].Trim() : "" });
		}
		if (RequestQuery != null)
			DecodeQueryData(RequestQuery);

		int length = int.Parse(GetHeader("Content-Length") ?? "0");
		if (end + 4 + length > maxBytes)
			return false;
		if (length > 0) {
			m_body = new byte[length];
			int have = Math.Min((int)request.Length - end - 4, length);
			Array.Copy(request.GetBuffer(), end + 4, m_body, 0, have);
			m_stream.ReadExactly(m_body, have, length - have);
		}
		return true;
	}

	/// <summary>
	/// The decoded path of RequestUri, without its query.
	/// </summary>
	internal string RequestPath
	{
		get {
		    return Uri.UnescapeDataString(m_requestUri.Split('?')[0]);
		}
	}

	/// <summary>
	/// Sends a whole answer: status line, headers (each ending in CRLF), Content-Length and body.
	/// </summary>
	internal void Send(string status, string headers, byte[] body)
	{
		WriteData("HTTP/1.1 " + status + "\r\n" + headers + "Content-Length: " + body.Length + "\r\n\r\n");
		m_stream.Write(body, 0, body.Length);
	}

	private void WriteOkHeader(string mimeType, string headers)
	{
		StringBuilder header = new StringBuilder("HTTP/1.1 200 OK\r\nContent-Type: " + mimeType + "\r\n" + headers);
		foreach (HttpCookie cookie in m_setCookies)
			header.Append("Set-Cookie: " + cookie.name + "=" + cookie.value + (cookie.domain == null ? "" : "; Domain=" + cookie.domain)
				+ (cookie.expires == null ? "" : "; Expires=" + cookie.expires) + (cookie.path == null ? "" : "; Path=" + cookie.path)
				+ (cookie.secure ? "; Secure" : "") + "\r\n");
		WriteData(header.Append("\r\n").ToString());
	}

	/// <summary>
	/// Any case; null when absent.
	/// </summary>
	public string GetHeader(string header)
	{
		HttpHeader found = m_headers.Find(h => string.Equals(h.header, header, StringComparison.OrdinalIgnoreCase));
		return found == null ? null : found.value;
	}

	public HttpHeader[] GetHeaders()
	{
		return m_headers.ToArray();
	}

	/// <summary>
	/// Sends the cookie with the OK header; false once the header has gone.
	/// </summary>
	public bool SetCookie(HttpCookie cookie)
	{
		if (m_headerSent)
			return false;
		m_setCookies.Add(cookie);
		return true;
	}

	public HttpCookie GetCookie(string name)
	{
		return m_cookies.Find(c => c.name == name);
	}

	public HttpCookie[] GetCookies()
	{
		return m_cookies.ToArray();
	}

	/// <summary>
	/// Writes data as it is: more of a body, or a whole answer.
	/// </summary>
	public void WriteData(string data)
	{
		m_headerSent = true;
		byte[] bytes = Encoding.UTF8.GetBytes(data);
		m_stream.Write(bytes, 0, bytes.Length);
	}

	public void WriteDataWithOkHeaderAndNoContentLength(string mimeType, string data)
	{
		WriteOkHeader(mimeType, "");
		WriteData(data);
	}

	public void WriteDataWithOkHeaderAndContentLength(string mimeType, string data, int length)
	{
		WriteOkHeader(mimeType, "Content-Length: " + length + "\r\n");
		WriteData(data);
	}

	/// <summary>
	/// Sends the status code with the page that the server registered for it, else the message.
	/// </summary>
	public void SendError(string code, string message)
	{
		Send(code + " " + message, "", m_server.ErrorBody(code, message));
	}

	/// <summary>
	/// Decodes name=value&amp;... text, such as a form's body, into the variables that GetQueryVar
	/// gives.
	/// </summary>
	public bool DecodeQueryData(string data)
	{
		foreach (string variable in data.Split('&', StringSplitOptions.RemoveEmptyEntries)) {
			string[] pair = variable.Split('=', 2);
			m_queryVars[WebUtility.UrlDecode(pair[0])] = pair.Length > 1 ? WebUtility.UrlDecode(pair[1]) : "";
		}
		return true;
	}

	public IPAddress RemoteAddress
        {
		get  
                {
		    return m_remote.Address;
		}
	}

	public int RemotePort
        {
		get {
		    return m_remote.Port;
		}
	}

	public string Version
        {
		get {
		    return m_version;
		}
	}

	public string Method
        {
    		get {
		    return m_method;
		}
	}

	public string RequestUri
        {
		get {
		    return m_requestUri;
		}
	}

	/// <summary>
	/// The part of the path after the dynamic callback's path.
	/// </summary>
	public string RequestPathInfo
        {
		get {
		    return m_requestPathInfo;
		}

		internal set {
		    m_requestPathInfo = value;
		}
	}

	/// <summary>
	/// The part of RequestUri after '?'; null when there is none.
	/// </summary>
	public string RequestQuery
        {
		get {
		    int query = m_requestUri.IndexOf('?');
		    return query < 0 ? null : m_requestUri.Substring(query + 1);
		}
	}
	
        public string GetQueryVar(string var)
	{
		return m_queryVars.GetValueOrDefault(var);
	}

	/// <summary>
	/// The body's bytes; null when there is none.
	/// </summary>
	public byte[] Body
        {
		get {
		    return m_body;
		}
	}

	/// <summary>
	/// The user who passed the access check.
	/// </summary>
	public string User
        {
		get {
		    return m_user;
		}

		internal set {
		    m_user = value;
		}
	}
    }
}
