/*
 * Reads the service name and both port numbers from the appSettings of the executable's own
 * configuration file, which is opened once when the provider is built.
 */
namespace Valbeto.SocketMessageBus.Service
{
	public class ConfigurationProvider : IConfigurationProvider
	{
		private System.Configuration.KeyValueConfigurationCollection _settings = System.Configuration.ConfigurationManager.OpenExeConfiguration(typeof(ConfigurationProvider).Assembly.Location).AppSettings.Settings;

		public string ServiceName { get { return _settings["ServiceName"].Value; } }

		/// <summary>
		/// Parses on every read, so a missing key or a non-numeric value throws instead of falling
		/// back to a default.
		/// </summary>
		public int PortNumber { get { return int.Parse(_settings["PortNumber"].Value); } }

		public int DiagnosticPortNumber { get { return int.Parse(_settings["DiagnosticPortNumber"].Value); } }
	}
}
