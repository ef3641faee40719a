/*
 * Pings the Seq host first, builds a generic host whose configuration depends on that result, then
 * resolves the Worker and returns its exit code. Configuration adds environment variables with the
 * FLOWWER_ prefix and an optional per-machine JSON file. When the ping fails, the Seq sink entry
 * is replaced. Any exception from startup or the worker becomes ExitCodeExceptionMain, and the
 * static Serilog logger is flushed on every path.
 */
using SolriNix.FrameworkExtensions;
using SolriNix.Flowwer.Basic.RestAPI;
using SolriNix.Flowwer.ConsoleApp.Services;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using Worker = SolriNix.Flowwer.ConsoleApp.Worker;

namespace SolriNix.Flowwer;

public class Program
{
	public const int ExitCodeExceptionMain = -255;
	public const int ExitCodeException = -250;
	public const int ExitCodeExceptionFlurlHttp = -222;
	public const int ExitCodeParserError = -210;
	public const int ExitCodeError = -1;
	public const int ExitCodeSuccess = 0;

	internal static Guid InstanceId = Guid.NewGuid();

	public static async Task<int> Main(string[] args)
	{
		// Serilog SelfLog suche Unterdrücken
		Serilog.Debugging.SelfLog.Enable(msg => { });

		try
		{
			// Any status other than Success leaves the Seq sink replaced, including Unknown from a
			// ping that threw.
			var status = await TrySeqPingAsync("seq.example");
			var seqPingedSuccessfully = status == IPStatus.Success;

			var host = CreateHostBuilder(seqPingedSuccessfully, args).Build();
			try
			{
				var worker = host.Services.GetRequiredService<Worker>();

				return await worker.ExecuteAsync(CancellationToken.None);
			}
			finally
			{
				// Async disposal is preferred when the host offers it, and it finishes before the
				// outer finally flushes the logger.
				if (host is IAsyncDisposable asyncDisposable)
				{
					await asyncDisposable.DisposeAsync();
				}
				else
				{
					host.Dispose();
				}
			}
		}
		catch (Exception exc)
		{
			// Until UseSerilog has set the static logger, Serilog's default logger accepts no
			// events, so the error goes to standard error instead.
			if (Log.IsEnabled(LogEventLevel.Fatal))
			{
				Log.Fatal(exc, "Host terminated unexpectedly");
			}
			else
			{
				await Console.Error.WriteLineAsync("Host terminated unexpectedly: " + exc);
			}
			return ExitCodeExceptionMain;
		}
		finally
		{
			Log.CloseAndFlush();
		}
	}

	private static async Task<IPStatus> TrySeqPingAsync(string host)
	{
		try
		{
			using Ping ping = new();
			// Waits at most 5000 ms for a reply.
			var reply = await ping.SendPingAsync(host, 5000).ConfigureAwait(false);

			return reply.Status;
		}
		catch
		{
			// Lookup or socket failures count as Unknown instead of aborting startup.
			return IPStatus.Unknown;
		}
	}

    private static IHostBuilder CreateHostBuilder(bool seqPingedSuccessfully, string[] args) =>
		Host.CreateDefaultBuilder(args)
		.UseConsoleLifetime()
		.UseSerilog((hostingContext, loggerConfiguration) =>
		{

			loggerConfiguration
				.ReadFrom.Configuration(hostingContext.Configuration)
				.Destructure.With<RemoveCredentialsPolicy>()
				.Enrich.WithProperty("EnvironmentName", hostingContext.HostingEnvironment.EnvironmentName, false);
		}, writeToProviders: false, preserveStaticLogger: false)
		.ConfigureAppConfiguration((hostContext, config) =>
		{
			// Lets the JSON files added below resolve against the application directory instead of
			// the working directory.
			config.Properties["FileProvider"] = new PhysicalFileProvider(AppContext.BaseDirectory);

			config
			.AddEnvironmentVariables(prefix: "FLOWWER_")
			.AddJsonFile($"appsettings.{Environment.GetEnvironmentVariable("APPSETTINGS_MACHINENAME_OVERRIDE").NullIfEmpty(false) ?? Environment.MachineName}.json", optional: true);

			if (!seqPingedSuccessfully)
			{
				// Because it is added last, this entry overrides the Seq sink from every earlier
				// source with the NullNienteNothing sink method.
				Dictionary<string, string?> testSettings = new() { { "Serilog:WriteTo:SEQ", "NullNienteNothing" } };
				config.AddInMemoryCollection(testSettings);
			}
		})
		.ConfigureServices((hostContext, services) =>
		{
			// F2 API
			services.AddF2APIServices(options => { options.RetryCount = 3; });

			// AppInfo
			AppInfo.Register(services);

			// ServicesCLI
			services.AddSingleton(provider => new CommandLineParserService(args, provider.GetRequiredService<ILogger<CommandLineParserService>>()));

			services.AddSingleton<DownloadDocumentsManager>();
			services.AddSingleton<TenantStatusService>();
			services.AddSingleton<UploadDocumentsService>();
			services.AddSingleton<UsersService>();

			services.AddSingleton<Worker>();
		});
}
