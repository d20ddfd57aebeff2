// Stand-in for the connector library's bus contract.
namespace Valbeto.Evolution.CoreServices.Sockets.MessageBusServiceConnector.Contracts
{
	[System.ServiceModel.ServiceContract(CallbackContract = typeof(IMessageBusCallback))]
	public interface IMessageBus
	{
		[System.ServiceModel.OperationContract(IsOneWay = true)]
		void Subscribe();

		[System.ServiceModel.OperationContract(IsOneWay = true)]
		void Publish(string messageName, string data);
	}
}
