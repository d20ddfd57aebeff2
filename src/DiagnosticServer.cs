namespace Valbeto.SocketMessageBus.Service
{
	public class DiagnosticServer : System.IDisposable
	{
		private System.IDisposable _server;

		/// <summary>Start the diagnostics server</summary>
		/// <param name="url">The URL to bind the server</param>
		public void Start(string url)
		{
			// Starting again first disposes the running host, so the same URL can be bound again.
			if (_server != null)
			{
				Stop();
			}

			_server = Microsoft.Owin.Hosting.WebApp.Start<DiagnosticServerStartup>(url);
		}

		/// <summary>Stop the diagnostics server</summary>
		public void Stop()
		{
			if (_server != null)
			{
				_server.Dispose();
			}
		}

		/// <summary>Dispose of the diagnostics server</summary>
		public void Dispose()
		{
			Stop();
		}
	}
}
