/*
 * Holds the client table and message counters shared by the bus and the diagnostics, and turns
 * them into snapshots.
 */
namespace Valbeto.SocketMessageBus.Service
{
	public class MessageBusState : IDiagnosticService
	{
		public System.Collections.Concurrent.ConcurrentDictionary<string, ConnectedClient> Clients = new System.Collections.Concurrent.ConcurrentDictionary<string, ConnectedClient>();
		/// <summary>
		/// These are fields, not properties, so the service can pass them by ref to
		/// Interlocked.Increment.
		/// </summary>
		public long MessagesReceived;
		public long MessagesDelivered;

		public DiagnosticSummary SummarizeStatistics()
		{
			return new DiagnosticSummary { ClientCount = Clients.Count, MessagesReceived = MessagesReceived, MessagesDelivered = MessagesDelivered };
		}

		public ClientListSummary SummarizeClients()
		{
			return new ClientListSummary { Clients = Clients.Values };
		}
	}
}
