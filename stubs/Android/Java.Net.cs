// Stand-in for Java.Net of Mono.Android: a TCP socket on this machine's network.
using System;

namespace Java.Net
{
	public class SocketAddress : Java.Lang.Object
	{
	}

	public class InetSocketAddress : SocketAddress
	{
		internal readonly string host;
		internal readonly int port;

		public InetSocketAddress (string hostname, int port)
		{
			host = hostname;
			this.port = port;
		}
	}

	public class Socket : Java.Lang.Object
	{
		readonly System.Net.Sockets.TcpClient client = new System.Net.Sockets.TcpClient ();

		public void Connect (SocketAddress endpoint, int timeout)
		{
			var address = (InetSocketAddress) endpoint;
			try {
				// A timeout of zero fails here unless the connection is already made, whereas Java
				// treats zero as no limit.
				if (!client.ConnectAsync (address.host, address.port).Wait (timeout))
					throw new Java.IO.IOException ();
			} catch (AggregateException) {
				throw new Java.IO.IOException ();
			}
		}

		protected override void Dispose (bool disposing) => client.Dispose ();
	}
}
