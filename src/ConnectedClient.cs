/*
 * One subscribed session: its WCF session id, when it subscribed, and the callback channel that
 * messages are pushed through.
 */
namespace Valbeto.SocketMessageBus.Service
{
	public class ConnectedClient
	{
		public string Id { get; set; }
		public System.DateTime ConnectedAt { get; set; }
		internal Valbeto.Evolution.CoreServices.Sockets.MessageBusServiceConnector.Contracts.IMessageBusCallback Callback { get; set; }
	}
}
