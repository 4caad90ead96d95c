/*
 * Provides an HTTP server object and an HttpClient view of one request. The server's registration
 * methods for MIME types, authentication, dynamic callbacks and error pages each return true
 * without recording anything, so a later remove also returns true and MimeTypeGet still returns an
 * empty string. An HttpDynamicCallback receives an HttpClient and returns a bool, but no code here
 * calls a registered callback. The only stored state is m_status behind Status; Start and Stop do
 * not change it. HttpClient accessors return null or 0 whatever request or query data came before.
 */
using System;
using System.Net;
using System.Net.Sockets;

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

	/// <summary>
	/// Every argument is ignored, and no socket or thread is created.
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

	public void Start()
	{
	}

	public void Stop()
	{
	}

	public bool MimeTypeAdd(string extension, string mimeType)
	{
		return true;
	}

	public bool MimeTypeRemove(string extension)
	{
		return true;
	}
        
	/// <summary>
	/// Returns an empty string rather than null for any path, so callers that test only for null
	/// see a value.
	/// </summary>
	public string MimeTypeGet(string path)
	{
		return "";
	}

	public bool AuthAccessAdd(string uriPath, string realm, HttpAuthType type)
	{
		return true;
	}

	public bool AuthAccessRemove(string uriPath)
	{
		return true;
	}

	public bool AuthAccessUserAdd(string uriPath, string username, string password)
	{
		return true;
	}

	public bool AuthAccessUserRemove(string uriPath, string username)
	{
		return true;
	}

	public bool DynamicCallbackAdd(string uriPath, HttpDynamicCallback callback)
	{
		return true;
	}

	public bool DynamicCallbackRemove(string uriPath)
	{
		return true;
	}

	public bool ErrorPageAdd(string code, string page)
	{
		return true;
	}

	public bool ErrorPageRemove(string code)
	{
		return true;
	}

	public HttpServerStats Stats
        {
		// Null whatever the server status, so read fields of Stats only after a null check.
		get {
		    return null;
		}
	}
    }

    public class HttpClient
    {
	public HttpClient()
	{
	}

	public string GetHeader(string header)
	{
		return null;
	}

	public HttpHeader[] GetHeaders()
	{
		return null;
	}

	public bool SetCookie(HttpCookie cookie)
	{
		return true;
	}

	public HttpCookie GetCookie(string name)
	{
		return null;
	}

	public HttpCookie[] GetCookies()
	{
		return null;
	}

	public void WriteData(string data)
	{
	}

	public void WriteDataWithOkHeaderAndNoContentLength(string mimeType, string data)
	{
	}

	public void WriteDataWithOkHeaderAndContentLength(string mimeType, string data, int length)
	{
	}

	public void SendError(string code, string message)
	{
	}

	/// <summary>
	/// Returns true for any input, including null, and GetQueryVar afterwards still returns null.
	/// </summary>
	public bool DecodeQueryData(string data)
	{
		return true;
	}

	public IPAddress RemoteAddress
        {
		get  
                {
		    return null;
		}
	}

	public int RemotePort
        {
		get {
		    return 0;
		}
	}

	public string Version
        {
		get {
		    return null;
		}
	}

	public string Method
        {
    		get {
		    return null;
		}
	}

	public string RequestUri
        {
		get {
		    return null;
		}
	}

	public string RequestPathInfo
        {
		get {
		    return null;
		}
	}

	public string RequestQuery
        {
		get {
		    return null;
		}
	}
	
        public string GetQueryVar(string var)
	{
		return null;
	}

	/// <summary>
	/// Null rather than an empty array, even for a request with a body.
	/// </summary>
	public byte[] Body
        {
		get {
		    return null;
		}
	}

	public string User
        {
		get {
		    return null;
		}
	}
    }
}
