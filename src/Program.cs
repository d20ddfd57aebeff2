/*
 * Runs the message bus as a Windows service or, when started interactively, as a console program
 * or an installer. On start it opens a WCF net.tcp endpoint for the bus and then an OWIN
 * diagnostics HTTP server, each on a configured port. On stop it closes them in the same order.
 * Any exception during startup, start or stop is logged and ends the process with exit code 1.
 */
namespace Valbeto.SocketMessageBus.Service
{
	public class Program : System.ServiceProcess.ServiceBase
	{
		private IConfigurationProvider _configurationProvider;
		private System.ServiceModel.ServiceHost _serviceHost;
		private DiagnosticServer _diagnosticServer;
		/// <summary>
		/// 10 × 1024 × 1024 = 10,485,760 bytes, used as both the largest received message and the
		/// buffer size.
		/// </summary>
		private const int MAX_MESSAGE_LENGTH = 1024 * 1024 * 10;
		/// <summary>
		/// The logger uses the MessageBusService category, so these errors appear alongside the
		/// bus's own log entries.
		/// </summary>
		private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(typeof(MessageBusService));

		public Program()
		{
			// The module must be loaded before any Get call, including the diagnostic controller's
			// parameterless constructor.
			ServiceLocator.Services.Load(new SocketMessageBusServiceModule());

			this._configurationProvider = ServiceLocator.Services.Get<IConfigurationProvider>();
			this.ServiceName = this._configurationProvider.ServiceName;
			this.CanShutdown = true;
		}

		private static void Main(string[] args)
		{
			log4net.Config.XmlConfigurator.Configure();

			try
			{
                if (System.Environment.UserInteractive)
                {
					// This separate instance only supplies the name and ports printed on the
					// console.
					var configurationProvider = new ConfigurationProvider();

                    if (args != null && args.Length > 0)
                    {
                        switch (args[0])
                        {
                            case "--install":
                                var installParameters = new System.Collections.Generic.List<string>();
                                // Arguments after the flag go first, then the executable path; for
                                // example, "--install a" yields ["a", path].
                                for (var i = 1; i < args.Length; i++)
                                {
                                    installParameters.Add(args[i]);
                                }

								installParameters.Add(System.Reflection.Assembly.GetExecutingAssembly().Location);
								System.Configuration.Install.ManagedInstallerClass.InstallHelper(installParameters.ToArray());

								System.Console.WriteLine("Press any key to exit...");
								System.Console.ReadKey();

								return;

                            case "--uninstall":
								var uninstallParameters = new System.Collections.Generic.List<string>();
								for (var i = 1; i < args.Length; i++)
								{
									uninstallParameters.Add(args[i]);
								}

								uninstallParameters.Add(System.Reflection.Assembly.GetExecutingAssembly().Location);
								// "/u" tells InstallHelper to uninstall rather than install.
								uninstallParameters.Add("/u");

								System.Configuration.Install.ManagedInstallerClass.InstallHelper(uninstallParameters.ToArray());
								System.Console.WriteLine("Press any key to exit...");
								System.Console.ReadKey();

								return;
                        }
                    }

					// Any other first argument, or none, falls through to console mode.
					var programService = new Program();
                    // Passing null makes OnStart reset the working directory, the same as a
                    // service start with no arguments.
                    programService.OnStart(null);

					System.Console.WriteLine(string.Format("{0} started on port {1}... press any key to exit", configurationProvider.ServiceName, configurationProvider.PortNumber));
					System.Console.WriteLine(string.Format("{0} Diagnostic Server started on port {1}... press any key to exit", configurationProvider.ServiceName, configurationProvider.DiagnosticPortNumber));
					System.Console.ReadKey();

					programService.OnStop();
					return;
                }

				System.ServiceProcess.ServiceBase.Run(new System.ServiceProcess.ServiceBase[] { new Program() });
			}
			catch (System.Exception e)
			{
				Program.LogException(e.ToString());
			}
		}

		protected override void OnStart(string[] args)
		{
			if (args == null || args.Length == 0)
			{
				// Relative paths then resolve against the executable's folder rather than the
				// directory the process was started from.
				System.IO.Directory.SetCurrentDirectory(System.AppDomain.CurrentDomain.BaseDirectory);
			}

			try
			{
				this._serviceHost = new System.ServiceModel.ServiceHost(typeof(MessageBusService));
				this._serviceHost.AddServiceEndpoint(
					typeof(Valbeto.Evolution.CoreServices.Sockets.MessageBusServiceConnector.Contracts.IMessageBus),
					new System.ServiceModel.NetTcpBinding(System.ServiceModel.SecurityMode.None)
					{
						MaxReceivedMessageSize = MAX_MESSAGE_LENGTH,
						MaxBufferSize = MAX_MESSAGE_LENGTH
					},
					string.Format("net.tcp://{0}:{1}/bus", System.Net.Dns.GetHostName(), _configurationProvider.PortNumber)
				);
				this._serviceHost.Open();

				this._diagnosticServer = new DiagnosticServer();
				this._diagnosticServer.Start(string.Format("http://+:{0}/", _configurationProvider.DiagnosticPortNumber));
			}
			catch (System.Exception e)
			{
				Program.LogException(e.ToString());
			}
		}

		protected override void OnStop()
		{
			try
			{
				this._serviceHost.Close();
				this._diagnosticServer.Stop();
			}
			catch (System.Exception e)
			{
				Program.LogException(e.ToString());
			}
		}

		/// <summary>
		/// This method always ends the process, so a failure in OnStart or OnStop stops the whole
		/// service.
		/// </summary>
		protected static void LogException(string message)
		{
			_log.Error(message);

			if (System.Environment.UserInteractive)
			{
				System.Console.WriteLine(message);
				System.Console.WriteLine("The program encountered an error (see above).  Press any key to exit...");
				System.Console.ReadKey();
			}

			System.Environment.Exit(1);
		}
	}
}
