/*
 * A process-wide Ninject kernel reached through Services, with shorthand Load and Get wrappers.
 */
namespace Valbeto.SocketMessageBus.Service
{
	public class ServiceLocator : Ninject.StandardKernel
	{
		public static readonly ServiceLocator Services = new ServiceLocator();

		public void Load(Ninject.Modules.INinjectModule module)
		{
			Load(new[] { module });
		}

		public T Get<T>()
		{
			return Ninject.ResolutionExtensions.Get<T>(this);
		}
	}
}
