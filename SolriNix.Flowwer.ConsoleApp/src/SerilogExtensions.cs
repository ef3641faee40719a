/*
 * A sink method callable from configuration that adds no sink and returns null.
 */
namespace SolriNix.Flowwer;

public static class SerilogExtensions
{
    public static Serilog.LoggerConfiguration NullNienteNothing(this Serilog.Configuration.LoggerSinkConfiguration loggerSinkConfiguration)
    { return null; }
}
