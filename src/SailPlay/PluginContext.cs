using Serilog;

namespace Plugin.SailPlay
{
    /// <summary>
    /// The integration's context on the host, set up right after the logger is made.
    /// </summary>
    public static class PluginContext
    {
        public static void Initialize()
        {
            var terminal = Resto.Front.Api.PluginContext.Operations.GetHostTerminal();
            Log.Information(
                "{PluginName} initialized on terminal {TerminalName}",
                Consts.PluginName,
                terminal.Name);
        }
    }
}
