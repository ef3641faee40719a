/*
 * Read-only contract exposing application title, product, version and build configuration strings.
 */
namespace SolriNix.Flowwer.Elementary;
public interface IAppInfo
{
    string Title { get; }
    string Product { get; }
    string InformationalVersion { get; }
    string FileVersion { get; }
    string Configuration { get; }
}
