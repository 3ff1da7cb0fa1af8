using System;
using Serilog.Core;
using Serilog.Events;
using PluginContext = Resto.Front.Api.PluginContext;

namespace Plugin.LogEventSinks
{
    /// <summary>
    /// A custom sink for writing to iiko plugin
    /// </summary>
    public class IikoSink : ILogEventSink
    {
        private readonly IFormatProvider _formatProvider;

        public IikoSink(IFormatProvider formatProvider)
        {
            this._formatProvider = formatProvider;
        }

        public void Emit(LogEvent logEvent)
        {
            // A null format provider means the current culture is used for rendering.
            var logText = logEvent.RenderMessage(this._formatProvider);

            switch (logEvent.Level)
            {
                // An Error or Fatal with an exception passes the exception to the host log; one
                // without it logs the text alone.
                case LogEventLevel.Error when logEvent.Exception != null:
                case LogEventLevel.Fatal when logEvent.Exception != null:
                    PluginContext.Log.Error(logText, logEvent.Exception);
                    break;
                case LogEventLevel.Error:
                case LogEventLevel.Fatal:
                    PluginContext.Log.Error(logText);
                    break;
                case LogEventLevel.Information:
                    PluginContext.Log.Info(logText);
                    break;
                // Every level not matched above, including Debug and Verbose, is written as a
                // warning.
                default:
                    PluginContext.Log.Warn(logText);
                    break;
            }
        }
    }
}
