// Stand-in for the connector library's callback contract.
namespace Valbeto.Evolution.CoreServices.Sockets.MessageBusServiceConnector.Contracts
{
	public interface IMessageBusCallback
	{
		[System.ServiceModel.OperationContract(IsOneWay = true)]
		void Receive(string messageName, string data);
	}
}
