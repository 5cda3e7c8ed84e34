// The content-server stand-in for one test: a copy of stubs/server served by python3 on a free
// local port, with CONTENT_SERVER set while it runs. Write/Delete change the copy's files.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;

namespace Tests
{
	public class ContentServer : IDisposable
	{
		/// <summary>
		/// A new GUID in the folder name gives each instance its own copy, so one test's Write or
		/// Delete calls cannot change another test's files.
		/// </summary>
		readonly string root = Path.Combine(Path.GetTempPath(), "game-server-" + Guid.NewGuid().ToString("N"));
		readonly Process process;

		public ContentServer()
		{
			var repo = new DirectoryInfo(AppContext.BaseDirectory);
			while (!Directory.Exists(Path.Combine(repo.FullName, "stubs", "server"))) repo = repo.Parent;
			Copy(Path.Combine(repo.FullName, "stubs", "server"), root);

			// Port 0 lets the system pick a free port. The listener is stopped at once so python3
			// can bind that port.
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();

			process = Process.Start(new ProcessStartInfo("python3", $"-m http.server {port} --bind 127.0.0.1 --directory {root}")
				{ RedirectStandardOutput = true, RedirectStandardError = true });
			// Reading both redirected streams in the background keeps the server from stalling on
			// a full output pipe.
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();
			var url = "http://127.0.0.1:" + port;
			using (var client = new HttpClient())
				for (int i = 0; ; i++)
				{
					// Retries every 100 ms until the server answers. The 101st failure, after
					// about 10 seconds, is no longer caught and ends the constructor with the
					// exception.
					try { client.GetAsync(url + "/").GetAwaiter().GetResult(); break; }
					catch (HttpRequestException) when (i < 100) { Thread.Sleep(100); }
				}
			Environment.SetEnvironmentVariable("CONTENT_SERVER", url);
		}

		/// Replaces a served file (path as in the URL, e.g. "ojipockle/Ad/Android").
		public void Write(string path, string text) { File.WriteAllText(Path.Combine(root, path), text); }
		public void Delete(string path) { File.Delete(Path.Combine(root, path)); }

		static void Copy(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (var f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
			foreach (var d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
		}

		public void Dispose()
		{
			// Clearing CONTENT_SERVER first makes later WWW requests fail to resolve instead of
			// reaching a killed server. A copy that cannot be deleted is left in place.
			Environment.SetEnvironmentVariable("CONTENT_SERVER", null);
			process.Kill();
			process.WaitForExit();
			try { Directory.Delete(root, true); } catch (IOException) { }
		}
	}
}
