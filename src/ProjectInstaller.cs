/*
 * Registers the executable as an automatically started Windows service that runs as LocalSystem,
 * named by the ServiceName setting.
 */
namespace Valbeto.SocketMessageBus.Service
{
	[System.ComponentModel.RunInstaller(true)]
	public class ProjectInstaller : System.Configuration.Install.Installer
	{
		public ProjectInstaller()
		{
			Installers.Add(new System.ServiceProcess.ServiceProcessInstaller { Account = System.ServiceProcess.ServiceAccount.LocalSystem });
			// Builds ConfigurationProvider directly instead of resolving it.
			Installers.Add(new System.ServiceProcess.ServiceInstaller { ServiceName = new ConfigurationProvider().ServiceName, StartType = System.ServiceProcess.ServiceStartMode.Automatic });
		}
	}
}
