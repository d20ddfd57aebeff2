// Stand-in for Owin's WebApp: serves Web API over HttpListener.
namespace Microsoft.Owin.Hosting
{
	public class WebApp : global::Owin.IAppBuilder, System.IDisposable
	{
		private System.Net.HttpListener _listener = new System.Net.HttpListener();
		private System.Net.Http.HttpClient _client;

		public static System.IDisposable Start<TStartup>(string url)
		{
			var app = new WebApp();
			typeof(TStartup).GetMethod("Configuration").Invoke(System.Activator.CreateInstance<TStartup>(), new object[] { app });
			app._listener.Prefixes.Add(url);
			app._listener.Start();
			System.Threading.Tasks.Task.Run(app.Serve);
			return app;
		}

		public void Use(System.Net.Http.HttpMessageHandler middleware)
		{
			_client = new System.Net.Http.HttpClient(middleware);
		}

		private void Serve()
		{
			while (_listener.IsListening)
			{
				try
				{
					var context = _listener.GetContext();
					// Forwards only the method, the URL and the Accept header and drops the
					// request body and other headers, unlike the Katana host, which passes on the
					// whole request.
					var request = new System.Net.Http.HttpRequestMessage(new System.Net.Http.HttpMethod(context.Request.HttpMethod), context.Request.Url);
					request.Headers.TryAddWithoutValidation("Accept", context.Request.Headers["Accept"]);
					var response = _client.SendAsync(request).Result;
					var body = response.Content.ReadAsByteArrayAsync().Result;
					context.Response.StatusCode = (int)response.StatusCode;
					context.Response.ContentType = response.Content.Headers.ContentType.ToString();
					context.Response.Close(body, false);
				}
				catch (System.Exception)
				{
				}
			}
		}

		public void Dispose()
		{
			_listener.Close();
		}
	}
}
