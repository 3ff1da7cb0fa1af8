/*
 * Runs the plugin's life cycle inside the iiko Front host. The constructor builds the Serilog
 * logger with Sentry and host-log sinks, initializes the SailPlay context and the view session,
 * then starts Main with a shared stack of disposables. Dispose reverses this: it stops Main, pops
 * and disposes each stacked subscription, shuts the view session down and flushes the logger.
 * Start-up errors are caught and written to the host log, so the constructor does not throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Awesome.Iiko.ViewSession;
using Plugin.LogEventSinks;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Plugin.Extensions;
using Plugin.SailPlay;
using ILogger = Serilog.ILogger;
using Log = Serilog.Log;
using PluginContext = Resto.Front.Api.PluginContext;


namespace Plugin
{
    [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
    public sealed class EntryPoint : IFrontPlugin
    {
        #region Constructor and instance/subscriptions

        /// <summary>
        /// Created before the try, so Dispose can drain it even when start-up failed; popping
        /// releases entries in the reverse of the order they were pushed.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        public EntryPoint()
        {
            this.subscriptions = new Stack<IDisposable>();

            try
            {
                // The logger is configured first because the Log.Warning call below writes through
                // Serilog.
                this.InitializeComponents();

                ViewSession.Initialize();
                Main.Run(this.subscriptions,
                    Consts.ProjectName,
                    Consts.ReleaseType,
                    Consts.ReleaseVersion);

                // Written at Warning because the Sentry sink's minimum event level is Warning; at
                // Information it would only become a breadcrumb.
                Log.Warning(
                    "Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
                    Consts.ProjectName,
                    Consts.ReleaseVersion,
                    Consts.ReleaseType);
            }
            catch (Exception ex)
            {
                // Uses the host log directly because the failure may have come from the Serilog
                // setup itself.
                PluginContext.Log.Error(ex.Message, ex);
            }
        }

        #endregion Constructor and instance/subscriptions

        #region Initialize

        private void InitializeComponents()
        {
            InitializeLogger();
            SailPlay.PluginContext.Initialize();
        }

        private static void InitializeLogger()
        {
            Log.Logger = new Serilog.LoggerConfiguration()
                .Enrich.WithProperty("ProjectName", Consts.ProjectName)
                .Enrich.WithProperty("SourceName", Consts.SourceName)
                .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
                .Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
                .WriteTo.Sentry(item =>
                {
                    item.Dsn = Consts.SentryDsn;
                    item.SendDefaultPii = true;
                    item.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                    item.MaxBreadcrumbs = 100;
                    item.Environment = Consts.ReleaseType;
                    item.Release = Consts.ReleaseVersion;
                    // Information and above are kept as breadcrumbs and attached to the next
                    // event; only Warning and above are sent as Sentry events.
                    item.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
                    item.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;
                    item.DefaultTags.Add("ProjectName", Consts.ProjectName);
                    item.DefaultTags.Add("SourceName", Consts.SourceName);
                    item.DefaultTags.Add("ReleaseVersion", Consts.ReleaseVersion);
                    item.DefaultTags.Add("ReleaseType", Consts.ReleaseType);
                    AddIikoTags(item);
                })
                .WriteTo.IikoSink()
                .CreateLogger();
        }

        /// <summary>
        /// Adds the host terminal and restaurant to the Sentry default tags, so events from
        /// different terminals can be told apart; a failing host query here propagates to the
        /// constructor's catch.
        /// </summary>
        private static void AddIikoTags(Sentry.Serilog.SentrySerilogOptions item)
        {
            var terminal = PluginContext.Operations.GetHostTerminal();
            item.DefaultTags.Add("TerminalId", terminal.Id.ToString());
            item.DefaultTags.Add("TerminalName", terminal.Name);
            var restaurant = PluginContext.Operations.GetHostRestaurant();
            item.DefaultTags.Add("RestaurantName", restaurant.Name);
            item.DefaultTags.Add("DepartmentCode", restaurant.DepartmentCode);
        }

        #endregion Initialize

        #region Dispose

        public void Dispose()
        {
            try
            {
                // Each shutdown step has its own try, so a failure in one still lets the later
                // steps run.
                Main.Stop();
            }
            catch (System.Runtime.InteropServices.InvalidComObjectException)
            {
                // в это исключение мы проваливаемся при закрытии операционного дня на сервере
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.Message, ex);
            }

            while (this.subscriptions.Any())
            {
                try
                {
                    // Pop runs before Dispose, so a throwing subscription is already off the stack
                    // and the loop still ends.
                    this.subscriptions.Pop().Dispose();
                }
                catch (System.Runtime.InteropServices.InvalidComObjectException)
                {
                    // в это исключение мы проваливаемся при закрытии операционного дня на сервере
                }
                catch (Exception ex)
                {
                    PluginContext.Log.Error(ex.Message, ex);
                }
            }

            try
            {
                ViewSession.Shutdown();
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.Message, ex);
            }

            // Flushes pending Serilog events, Sentry's included, and resets the static logger; the
            // final message therefore goes straight to the host log.
            Log.CloseAndFlush();
            PluginContext.Log.Info("Plugin stopped.");
        }
        #endregion Dispose
    }
}
