// Stand-in of the game's stage data server (http://stage-data.example/stages/): a small HTTP
// server on a loopback port that answers GETs with the file of the folder named by the path's
// last part, or 404. Point the game at it through the proxy setting
// (http_proxy=http://127.0.0.1:PORT); proxied requests carry the whole address, which is served
// by its path the same way.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class StageServer
{
	private readonly string folder;
	private readonly TcpListener listener;

	public int Port { get; private set; }

	/// <param name="port">0 picks a free port; read it back from Port after Start.</param>
	public StageServer(string folder, int port)
	{
		this.folder = folder;
		listener = new TcpListener(IPAddress.Loopback, port);
	}

	public void Start()
	{
		listener.Start();
		Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		Task.Run(AcceptLoop);
	}

	public void Stop()
	{
		listener.Stop();
	}

	private async Task AcceptLoop()
	{
		while (true) {
			TcpClient client;
			try {
				client = await listener.AcceptTcpClientAsync();
			} catch (Exception) {
				return;
			}
			_ = Task.Run(() => Answer(client));
		}
	}

	private void Answer(TcpClient client)
	{
		using (client)
		using (NetworkStream stream = client.GetStream()) {
			StreamReader reader = new StreamReader(stream, Encoding.ASCII);
			string requestLine = reader.ReadLine();
			// The headers are read up to the blank line and not used.
			string header;
			while (!string.IsNullOrEmpty(header = reader.ReadLine())) {
			}

			string[] parts = (requestLine ?? string.Empty).Split(' ');
			if (parts.Length < 2 || parts[0] != "GET") {
				Send(stream, "405 Method Not Allowed", Encoding.ASCII.GetBytes("Method Not Allowed"));
				return;
			}

			string path = parts[1];
			if (Uri.TryCreate(path, UriKind.Absolute, out Uri absolute)) {
				path = absolute.AbsolutePath;
			}
			int query = path.IndexOf('?');
			if (query >= 0) {
				path = path.Substring(0, query);
			}
			string name = Uri.UnescapeDataString(path.Substring(path.LastIndexOf('/') + 1));
			string file = Path.Combine(folder, name);

			if (name.Length == 0 || !File.Exists(file)) {
				Send(stream, "404 Not Found", Encoding.ASCII.GetBytes("Not Found"));
				return;
			}
			Send(stream, "200 OK", File.ReadAllBytes(file));
		}
	}

	private static void Send(NetworkStream stream, string status, byte[] body)
	{
		string head = "HTTP/1.1 " + status + "\r\n"
			+ "Content-Length: " + body.Length + "\r\n"
			+ "Connection: close\r\n\r\n";
		byte[] headBytes = Encoding.ASCII.GetBytes(head);
		stream.Write(headBytes, 0, headBytes.Length);
		stream.Write(body, 0, body.Length);
	}

	/// <summary>
	/// StageServer [port] [folder]: port 8080 and the www folder beside the program by default.
	/// </summary>
	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
		string folder = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "www");
		StageServer server = new StageServer(folder, port);
		server.Start();
		Console.WriteLine("Serving " + folder + " on 127.0.0.1:" + server.Port + " (http_proxy=http://127.0.0.1:" + server.Port + ")");
		Thread.Sleep(Timeout.Infinite);
	}
}
