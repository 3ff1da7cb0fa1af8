/*
 * Holds compile-time settings that the entry point reads for its license attribute, the Serilog
 * and Sentry setup, and the start-up log message.
 */
namespace Plugin
{
    public static class Consts
    {
        public const int PluginLicenseModuleId = 21_01_63_18;
        public const string SentryDsn = "https://YOUR_SENTRY_KEY@sentry.example/15";
        public const string ElkUrl = "https://logs.example";
        public const string ReleaseVersion = "10.9.19";
        public const string ReleaseType = "dev";
        public const string ProjectName = "iiko-sailplay";
        public const string SourceName = "plugin";
        public const string PluginName = @"Plugin.SailPlayPlugin";
    }
}
