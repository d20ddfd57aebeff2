/*
 * Implements the bus contract as a single WCF instance that serves calls concurrently, with all
 * state kept in the shared MessageBusState. Subscribe stores the caller's callback channel under
 * its session id, and Publish fans each message out to every other subscriber.
 */
namespace Valbeto.SocketMessageBus.Service
{
	[System.ServiceModel.ServiceBehavior(InstanceContextMode = System.ServiceModel.InstanceContextMode.Single, ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple)]
	public class MessageBusService : Valbeto.Evolution.CoreServices.Sockets.MessageBusServiceConnector.Contracts.IMessageBus
	{
		/// <summary>
		/// Resolved when the instance is built, so the Ninject module must already be loaded for
		/// this to be the shared singleton rather than a new self-bound instance.
		/// </summary>
		private MessageBusState _state = ServiceLocator.Services.Get<MessageBusState>();

		public void Subscribe()
		{
			var context = System.ServiceModel.OperationContext.Current;
			var client = new ConnectedClient { Id = context.SessionId, ConnectedAt = System.DateTime.Now, Callback = context.GetCallbackChannel<Valbeto.Evolution.CoreServices.Sockets.MessageBusServiceConnector.Contracts.IMessageBusCallback>() };

			// Assigning through the indexer replaces an entry with the same session id instead of
			// throwing.
			_state.Clients[client.Id] = client;
			context.Channel.Faulted += (sender, e) => _state.Clients.TryRemove(client.Id, out _);
		}

		public void Publish(string messageName, string data)
		{
			// Interlocked, because concurrent mode lets many Publish calls run at once.
			System.Threading.Interlocked.Increment(ref _state.MessagesReceived);
			foreach (var client in _state.Clients.Values)
			{
				try
				{
					if (client.Id != System.ServiceModel.OperationContext.Current.SessionId)
					{
						client.Callback.Receive(messageName, data);
						System.Threading.Interlocked.Increment(ref _state.MessagesDelivered);
					}
				}
				catch (System.Exception)
				{
					// A client whose callback throws is dropped and is not counted as delivered.
					_state.Clients.TryRemove(client.Id, out _);
				}
			}
		}
	}
}
