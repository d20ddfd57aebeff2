// Stand-in for Web API's OWIN host.
namespace Owin
{
	public static class WebApiAppBuilderExtensions
	{
		public static void UseWebApi(this IAppBuilder builder, System.Web.Http.HttpConfiguration configuration)
		{
			builder.Use(new System.Web.Http.HttpServer(configuration));
		}
	}
}
