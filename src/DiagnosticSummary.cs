/*
 * A snapshot of the client count and the two message counters.
 */
namespace Valbeto.SocketMessageBus.Service
{
	public class DiagnosticSummary
	{
		public int ClientCount { get; set; }
		public long MessagesReceived { get; set; }
		public long MessagesDelivered { get; set; }
	}
}
