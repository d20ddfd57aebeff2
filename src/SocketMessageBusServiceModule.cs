/*
 * Registers the singletons that the service resolves.
 */
namespace Valbeto.SocketMessageBus.Service
{
	public class SocketMessageBusServiceModule : Ninject.Modules.NinjectModule
	{
		public override void Load()
		{
			Bind<IConfigurationProvider>().To<ConfigurationProvider>().InSingletonScope();
			// One binding serves both types, so the diagnostics and the bus share one
			// MessageBusState.
			Bind<IDiagnosticService, MessageBusState>().To<MessageBusState>().InSingletonScope();
		}
	}
}
