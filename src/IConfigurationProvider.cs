/*
 * Settings contract, bound to ConfigurationProvider as a singleton by the module.
 */
namespace Valbeto.SocketMessageBus.Service
{
	public interface IConfigurationProvider
	{
		string ServiceName { get; }
		int PortNumber { get; }
		int DiagnosticPortNumber { get; }
	}
}
