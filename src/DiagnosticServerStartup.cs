/*
 * Sets up the OWIN-hosted Web API used by the diagnostics server, with indented JSON and XML
 * output and routes taken only from Route attributes.
 */
namespace Valbeto.SocketMessageBus.Service
{
	public class DiagnosticServerStartup
	{
		/// <summary>Configure the OWIN pipeline</summary>
		/// <param name="appBuilder">The app builder</param>
		public void Configuration(Owin.IAppBuilder appBuilder)
		{
			var httpConfiguration = new System.Web.Http.HttpConfiguration();

			httpConfiguration.Formatters.JsonFormatter.SerializerSettings.Formatting = Newtonsoft.Json.Formatting.Indented;
			httpConfiguration.Formatters.XmlFormatter.Indent = true;

			// With no convention routes registered, controllers are reachable solely through their
			// Route attributes.
			System.Web.Http.HttpConfigurationExtensions.MapHttpAttributeRoutes(httpConfiguration);

			Owin.WebApiAppBuilderExtensions.UseWebApi(appBuilder, httpConfiguration);
		}
	}
}
