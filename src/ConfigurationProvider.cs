namespace Valbeto.SocketMessageBus.Service
{
	public class ConfigurationProvider : IConfigurationProvider
	{
		private System.Collections.Specialized.NameValueCollection _settings = System.Configuration.ConfigurationManager.AppSettings;

		public string ServiceName { get { return _settings["ServiceName"]; } }

		public int PortNumber { get { return int.Parse(_settings["PortNumber"]); } }

		public int DiagnosticPortNumber { get { return int.Parse(_settings["DiagnosticPortNumber"]); } }
	}
}
