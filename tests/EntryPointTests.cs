/*
 * Runs the plug-in's entry point through start, a start without host operations, and unload, and
 * checks the lines each run writes to the host log. Before each test, the constructor points the
 * host context at a StringWriter and at a fixed terminal and restaurant, so Lines reads back only
 * what that test wrote. The theory builds its own Serilog logger on IikoSink with a German
 * culture, which is where the decimal comma in its expected lines comes from.
 */
using System;
using System.Globalization;
using System.IO;
using Plugin;
using Plugin.Extensions;
using Resto.Front.Api;
using Sentry;
using Serilog;
using Serilog.Events;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Serilog's logger and the host's context are process-wide: xunit runs one class's tests in turn.
    /// </summary>
    public sealed class EntryPointTests
    {
        /// <summary>
        /// xunit creates a new class instance for each test, so every test starts with an empty
        /// writer.
        /// </summary>
        private readonly StringWriter hostLog = new StringWriter();

        public EntryPointTests()
        {
            PluginContext.Log = new HostLog(this.hostLog);
            PluginContext.Operations = new HostOperations(
                new Terminal { Id = Guid.NewGuid(), Name = "Bar 2" },
                new Restaurant { Name = "Harbour", DepartmentCode = "D7" });
        }

        /// <summary>
        /// Splitting drops empty entries, so the newline after the last WriteLine adds no empty
        /// element.
        /// </summary>
        private string[] Lines => this.hostLog.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);

        [Fact]
        public void StartLogsTheIntegrationAndSendsTheStartLineToSentry()
        {
            using (new EntryPoint())
            {
                Assert.Equal(
                    new[]
                    {
                        "INFO \"Plugin.SailPlayPlugin\" initialized on terminal \"Bar 2\"",
                        "INFO Integration started: project \"iiko-sailplay\", version \"10.9.19\", env \"dev\"",
                        "WARN Start project:\"iiko-sailplay\", version:\"10.9.19\", env:\"dev\"",
                    },
                    this.Lines);
                Assert.True(SentrySdk.IsEnabled);
                // A non-empty last event id shows that at least one event reached Sentry during
                // start.
                Assert.NotEqual(SentryId.Empty, SentrySdk.LastEventId);
            }
        }

        [Fact]
        public void StartWithoutHostOperationsLogsTheErrorInsteadOfThrowing()
        {
            // The test expects the failed terminal lookup to come out as a single ERROR line
            // rather than an exception from the constructor.
            PluginContext.Operations = null;

            var plugin = new EntryPoint();

            // Building the expected text from a fresh exception's message keeps the check
            // independent of the runtime's wording.
            Assert.StartsWith("ERROR " + new NullReferenceException().Message, Assert.Single(this.Lines));
            plugin.Dispose();
        }

        [Fact]
        public void UnloadStopsTheIntegrationAndThenTheLogger()
        {
            new EntryPoint().Dispose();
            Log.Information("after unload");

            // The [^2..] range takes the last two lines, so the line logged after unload must not
            // reach the host log.
            Assert.Equal(new[] { "INFO Integration stopped", "INFO Plugin stopped." }, this.Lines[^2..]);
        }

        /// <summary>
        /// In the expected lines Debug is written as WARN and Fatal as ERROR, and an exception is
        /// appended as its type's full name and message.
        /// </summary>
        [Theory]
        [InlineData(LogEventLevel.Information, false, "INFO 1,5 kg")]
        [InlineData(LogEventLevel.Warning, false, "WARN 1,5 kg")]
        [InlineData(LogEventLevel.Debug, false, "WARN 1,5 kg")]
        [InlineData(LogEventLevel.Error, false, "ERROR 1,5 kg")]
        [InlineData(LogEventLevel.Error, true, "ERROR 1,5 kg System.TimeoutException: no answer")]
        [InlineData(LogEventLevel.Fatal, true, "ERROR 1,5 kg System.TimeoutException: no answer")]
        public void HostLogSinkWritesEachLevelWithTheFormatProvider(LogEventLevel level, bool withException, string line)
        {
            var logger = new LoggerConfiguration()
                .MinimumLevel.Verbose()
                .WriteTo.IikoSink(new CultureInfo("de-DE"))
                .CreateLogger();

            logger.Write(level, withException ? new TimeoutException("no answer") : null, "{Weight} kg", 1.5);

            Assert.Equal(new[] { line }, this.Lines);
        }
    }
}
