// Stand-in for Owin's IAppBuilder.
namespace Owin
{
	public interface IAppBuilder
	{
		void Use(System.Net.Http.HttpMessageHandler middleware);
	}
}
