/*
 * Contract for reading bus statistics and the client list, implemented by MessageBusState.
 */
namespace Valbeto.SocketMessageBus.Service
{
	public interface IDiagnosticService
	{
		DiagnosticSummary SummarizeStatistics();
		ClientListSummary SummarizeClients();
	}
}
