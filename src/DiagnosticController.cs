/*
 * Serves two Web API read endpoints, "status" and "clients", each returning a summary computed by
 * the injected diagnostic service.
 */
namespace Valbeto.SocketMessageBus.Service
{
	public class DiagnosticController : System.Web.Http.ApiController
	{
		private IDiagnosticService _diagnosticService;

		public DiagnosticController(IDiagnosticService diagnosticService)
		{
			_diagnosticService = diagnosticService;
		}

		/// <summary>
		/// Web API's default activator uses this constructor, taking the service from the shared
		/// ServiceLocator.
		/// </summary>
		public DiagnosticController()
			: this(ServiceLocator.Services.Get<IDiagnosticService>())
		{
		}

		[System.Web.Http.Route("status")]
		public DiagnosticSummary GetSummary()
		{
			return _diagnosticService.SummarizeStatistics();
		}

		[System.Web.Http.Route("clients")]
		public ClientListSummary GetClients()
		{
			return _diagnosticService.SummarizeClients();
		}
	}
}
