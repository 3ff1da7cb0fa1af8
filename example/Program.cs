// The host's part and no more: it sets up the plug-in context, checks the plug-in's licence and,
// where one is granted, creates the plug-in and unloads it.
// Usage: dotnet run --project example -- "<terminal name>" "<restaurant name>" "<department code>"
using System;
using System.Reflection;
using Plugin;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Stubs;

PluginContext.Log = new HostLog(Console.Out);
PluginContext.Operations = new HostOperations(
    new Terminal { Id = Guid.NewGuid(), Name = args[0] },
    new Restaurant { Name = args[1], DepartmentCode = args[2] });

var moduleId = typeof(EntryPoint).GetCustomAttribute<PluginLicenseModuleIdAttribute>().ModuleId;
if (!LicenseServer.Grants(moduleId))
{
    PluginContext.Log.Error($"{typeof(EntryPoint).FullName} has no licence for module {moduleId} and is not started");
    return 0;
}

new EntryPoint().Dispose();
return 0;
