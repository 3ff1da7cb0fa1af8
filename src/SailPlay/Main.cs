using System;
using System.Collections.Generic;
using Serilog;

namespace Plugin.SailPlay
{
    public static class Main
    {
        /// <summary>
        /// Starts the integration; subscriptions pushed on the stack are disposed by the host's unload.
        /// </summary>
        public static void Run(
            Stack<IDisposable> subscriptions,
            string projectName,
            string releaseType,
            string releaseVersion)
        {
            Log.Information(
                "Integration started: project {ProjectName}, version {ReleaseVersion}, env {ReleaseType}",
                projectName,
                releaseVersion,
                releaseType);
        }

        public static void Stop()
        {
            Log.Information("Integration stopped");
        }
    }
}
