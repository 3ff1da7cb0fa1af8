// Stand-in for the Serilog sink package of Sentry, which is not served here: it hands each log
// event on to the Sentry SDK (the real package).
using System;
using Sentry;
using Sentry.Serilog;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

/// <summary>
/// Declared in the global namespace so that <c>WriteTo.Sentry</c> is found without a using.
/// </summary>
public static class SentrySinkExtensions
{
    /// <summary>
    /// Initialises the Sentry SDK with the configured options and adds a sink that writes to it;
    /// the SDK is disposed, and so flushed, when Serilog closes the logger.
    /// </summary>
    public static LoggerConfiguration Sentry(
        this LoggerSinkConfiguration loggerConfiguration,
        Action<SentrySerilogOptions> configure)
    {
        var options = new SentrySerilogOptions();
        configure(options);
        return loggerConfiguration.Sink(new SentrySink(options, SentrySdk.Init(options)));
    }
}

namespace Sentry.Serilog
{
    public class SentrySerilogOptions : SentryOptions
    {
        public LogEventLevel MinimumBreadcrumbLevel { get; set; }

        public LogEventLevel MinimumEventLevel { get; set; }
    }

    /// <summary>
    /// Sends events at or above MinimumEventLevel to Sentry and keeps those at or above
    /// MinimumBreadcrumbLevel below it as breadcrumbs.
    /// </summary>
    internal sealed class SentrySink : ILogEventSink, IDisposable
    {
        // Indexed by LogEventLevel: Verbose, Debug, Information, Warning, Error, Fatal.
        private static readonly SentryLevel[] EventLevels =
        {
            SentryLevel.Debug, SentryLevel.Debug, SentryLevel.Info,
            SentryLevel.Warning, SentryLevel.Error, SentryLevel.Fatal,
        };

        private static readonly BreadcrumbLevel[] BreadcrumbLevels =
        {
            BreadcrumbLevel.Debug, BreadcrumbLevel.Debug, BreadcrumbLevel.Info,
            BreadcrumbLevel.Warning, BreadcrumbLevel.Error, BreadcrumbLevel.Fatal,
        };

        private readonly SentrySerilogOptions options;
        private readonly IDisposable sdk;

        public SentrySink(SentrySerilogOptions options, IDisposable sdk)
        {
            this.options = options;
            this.sdk = sdk;
        }

        public void Emit(LogEvent logEvent)
        {
            var message = logEvent.RenderMessage();
            if (logEvent.Level >= this.options.MinimumEventLevel)
            {
                SentrySdk.CaptureEvent(new SentryEvent(logEvent.Exception)
                {
                    Message = message,
                    Level = EventLevels[(int)logEvent.Level],
                });
            }
            else if (logEvent.Level >= this.options.MinimumBreadcrumbLevel)
            {
                SentrySdk.AddBreadcrumb(message, level: BreadcrumbLevels[(int)logEvent.Level]);
            }
        }

        public void Dispose()
        {
            this.sdk.Dispose();
        }
    }
}
