/*
 * Supplies fixed title, product, version and configuration strings, and registers one shared
 * AppInfo as the IAppInfo service for dependency injection.
 */
using SolriNix.Flowwer.Elementary;
using Microsoft.Extensions.DependencyInjection;

namespace SolriNix.Flowwer;

internal class AppInfo : IAppInfo
{
	public string Title => "FLOWWER";
	public string Product => "FLOWWER";
	public string InformationalVersion => "24.1.57";
	public string FileVersion => "24.1.57";
	public string Configuration => "Release";

	public static void Register(IServiceCollection services)
	{
		services.AddSingleton<IAppInfo, AppInfo>();
	}
}
