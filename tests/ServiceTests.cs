/*
 * End-to-end test that starts the service under mono-service, talks to the bus over net.tcp on
 * port 8090 and polls the diagnostic HTTP endpoint on port 8091. The test class is itself the
 * callback, so every message pushed to any of its subscriptions lands in one blocking queue.
 * Clients subscribe one at a time, each confirmed through the status endpoint, and one is aborted
 * to check that it gets dropped.
 */
namespace Valbeto.SocketMessageBus.Service.Tests
{
	public class ServiceTests : Valbeto.Evolution.CoreServices.Sockets.MessageBusServiceConnector.Contracts.IMessageBusCallback
	{
		private System.Collections.Concurrent.BlockingCollection<string> _messages = new System.Collections.Concurrent.BlockingCollection<string>();

		[Xunit.Fact]
		public void ServiceRelaysMessagesDropsAbortedClientsShowsDiagnosticsAndStops()
		{
			// -l: names mono-service's lock file, and a random name per run keeps runs from
			// sharing one.
			var service = System.Diagnostics.Process.Start("mono-service", "--no-daemon -l:" + System.IO.Path.GetRandomFileName() + " Valbeto.SocketMessageBus.Service.exe");
			// Returns once the status endpoint answers, meaning the service is up.
			WaitForStatus("ClientCount");
			var sender = Subscribe(1);
			Subscribe(2);
			((System.ServiceModel.ICommunicationObject)Subscribe(3)).Abort();

			// Client 1 is the sender and is skipped, and client 3 is aborted, so only client 2
			// should get exactly one message.
			sender.Publish("news", "hello");

			Xunit.Assert.True(_messages.TryTake(out var message, 10000));
			Xunit.Assert.Equal("news:hello", message);
			Xunit.Assert.False(_messages.TryTake(out message, 1000));
			// The aborted client is gone, whether removed by the fault handler or by the failed
			// delivery.
			WaitForStatus("\"ClientCount\": 2");
			// Asking for XML shows the counter; the failed delivery to client 3 was not counted.
			Xunit.Assert.Contains("<MessagesDelivered>1</MessagesDelivered>", Get("status", "application/xml"));
			// Counts "Id" keys in the JSON client list to check that there are two entries.
			Xunit.Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(Get("clients"), "\"Id\"").Count);

			// kill sends SIGTERM so mono-service can stop the service, and the test waits up to 30
			// s for it to exit.
			System.Diagnostics.Process.Start("kill", service.Id.ToString());
			Xunit.Assert.True(service.WaitForExit(30000));
		}

		public void Receive(string messageName, string data)
		{
			// Every subscription shares this queue, so the checks rely on counts, not on which
			// client received.
			_messages.Add(messageName + ":" + data);
		}

		// One at a time: Mono can lose concurrent first subscriptions
		private Valbeto.Evolution.CoreServices.Sockets.MessageBusServiceConnector.Contracts.IMessageBus Subscribe(int clientCount)
		{
			var bus = new System.ServiceModel.DuplexChannelFactory<Valbeto.Evolution.CoreServices.Sockets.MessageBusServiceConnector.Contracts.IMessageBus>(this, new System.ServiceModel.NetTcpBinding(System.ServiceModel.SecurityMode.None), "net.tcp://localhost:8090/bus").CreateChannel();
			bus.Subscribe();
			// Waiting until the count reaches clientCount confirms this subscription before the
			// next one starts.
			WaitForStatus("\"ClientCount\": " + clientCount);
			return bus;
		}

		/// <summary>
		/// Any WebException, such as a refused connection during startup, becomes an empty string
		/// so that polling continues.
		/// </summary>
		private static string Get(string route, string accept = "")
		{
			try
			{
				return new System.Net.WebClient { Headers = { ["Accept"] = accept } }.DownloadString("http://localhost:8091/" + route);
			}
			catch (System.Net.WebException)
			{
				return "";
			}
		}

		private static void WaitForStatus(string text)
		{
			// Up to 100 polls 200 ms apart, about 20 seconds, before the final assert fails with
			// the last body.
			for (var i = 0; i < 100 && !Get("status").Contains(text); i++)
			{
				System.Threading.Thread.Sleep(200);
			}

			Xunit.Assert.Contains(text, Get("status"));
		}
	}
}
