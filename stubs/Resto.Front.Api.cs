// Stand-in for the host's plug-in API, with only the members that the plug-in calls. The host
// sets PluginContext.Log and PluginContext.Operations before it creates a plug-in.
using System;
using System.IO;

namespace Resto.Front.Api
{
    public interface IFrontPlugin : IDisposable
    {
    }

    public static class PluginContext
    {
        public static HostLog Log { get; set; }

        public static HostOperations Operations { get; set; }
    }

    /// <summary>
    /// The host's log: each call is one line, <c>LEVEL message</c>, on the writer the host hands it.
    /// </summary>
    public sealed class HostLog
    {
        private readonly TextWriter writer;

        public HostLog(TextWriter writer)
        {
            this.writer = writer;
        }

        public void Info(string message) => this.Write("INFO", message, null);

        public void Warn(string message) => this.Write("WARN", message, null);

        public void Error(string message) => this.Write("ERROR", message, null);

        public void Error(string message, Exception exception) => this.Write("ERROR", message, exception);

        private void Write(string level, string message, Exception exception)
        {
            var line = $"{level} {message}";
            if (exception != null)
            {
                line += $" {exception.GetType().FullName}: {exception.Message}";
            }

            this.writer.WriteLine(line);
        }
    }

    /// <summary>
    /// The host's operations, answering with the terminal and restaurant the host hands it.
    /// </summary>
    public sealed class HostOperations
    {
        private readonly Terminal terminal;
        private readonly Restaurant restaurant;

        public HostOperations(Terminal terminal, Restaurant restaurant)
        {
            this.terminal = terminal;
            this.restaurant = restaurant;
        }

        public Terminal GetHostTerminal() => this.terminal;

        public Restaurant GetHostRestaurant() => this.restaurant;
    }

    public sealed class Terminal
    {
        public Guid Id { get; set; }

        public string Name { get; set; }
    }

    public sealed class Restaurant
    {
        public string Name { get; set; }

        public string DepartmentCode { get; set; }
    }
}

namespace Resto.Front.Api.Attributes
{
    /// <summary>
    /// The licence module of a plug-in, read by the host before it creates the plug-in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
            this.ModuleId = moduleId;
        }

        public int ModuleId { get; }
    }
}
