/*
 * Holds the connected clients returned for a client listing.
 */
namespace Valbeto.SocketMessageBus.Service
{
	public class ClientListSummary
	{
		public System.Collections.Generic.ICollection<ConnectedClient> Clients { get; set; }
	}
}
