/*
 * The README's example: saves a host name through Stack, then serves, on the port given as its
 * argument, a page at /status with the saved host name and the request's name query variable,
 * until the process is ended.
 */
using System;
using System.Threading;
using Lormerio.Net;
using Lormerio.Net.Http;

namespace Lormerio.Example
{
	public class Program
	{
		public static void Main(string[] args)
		{
			Stack.SetHostName("example-device", true);
			Stack.SaveNetConfiguration();

			HttpServer server = new HttpServer(2, "www", "index.html", 16, int.Parse(args[0]), 16, 5000, 65536, 8);
			server.DynamicCallbackAdd("/status", client => {
				client.WriteDataWithOkHeaderAndNoContentLength("text/plain", "host " + Stack.GetHostName(false) + ", name " + client.GetQueryVar("name") + "\n");
				return true;
			});
			server.Start();
			Console.WriteLine("Serving http://127.0.0.1:" + args[0] + "/status?name=x until the process is ended.");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
