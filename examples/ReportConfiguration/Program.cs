/*
 * Builds one command element from the command type and the name=value arguments and wraps it in a
 * command package. Inside a connected session it prints the handler's currency formats and then
 * the properties of the package's serialized result. Container setup and connection string
 * registration happen first, ahead of the service lookup and the session connect. Any exception in
 * the try block is unwrapped to its base exception and printed with the method that threw it,
 * giving exit code 1.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Core.ReportServices.Configuration;
using Meldanix.Data.Database;
using Meldanix.ReportingDashboards;
using Meldanix.Types;

namespace ReportConfiguration
{
    /// <summary>
    /// Does the reporting dashboards host's part: connects a session for the user, takes the
    /// service method handler from the program's container and lists the currency formats, then
    /// runs one configuration command through a command package:
    /// ReportConfiguration "connection string" &lt;user&gt; &lt;password&gt; &lt;command type&gt; [name=value...].
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.Error.WriteLine("usage: ReportConfiguration \"connection string\" <user> <password> <command type> [name=value...]");
                return 2;
            }
            const string dataSource = "OnBase";
            Meldanix.Core.Root.CoreCompositionRoot.Initialize();
            DatabasePropertiesCache.AddConnectionString(new ConnectionStringSettings(dataSource, args[0], "Oracle.ManagedDataAccess.Client"));
            // The element carries the command type under __Type__ and a tag of "1"; the remaining
            // arguments add properties to it.
            var command = new Element("e", "__Type__", args[3], "__Tag__", "1");
            for (int i = 4; i < args.Length; i++)
            {
                // Splitting into at most two parts keeps later equals signs in the value, so
                // "note=a=b" sets note to "a=b". An argument without any equals sign yields one
                // part, and pair[1] then throws before the try block is reached.
                string[] pair = args[i].Split(new[] { '=' }, 2);
                // A value that parses as a long is stored boxed as a long, and any other value as
                // the raw string: "count=12" stores 12, while "count=12x" stores "12x".
                command.SetProperty(pair[0], long.TryParse(pair[1], out long number) ? (object)number : pair[1]);
            }
            var package = new CommandHandlerPackage(new Element("e", "Commands", new ElementList { command }));
            try
            {
                IServiceMethodHandler handler = ServiceProvider.GetRequiredService<IServiceMethodHandler>();
                // Prints the handler's concrete type name and the type name of each command the
                // package holds.
                Console.WriteLine("Handler " + handler.GetType().Name + "; commands: " + string.Join(", ", package.Commands.Select(c => c.GetType().Name)));
                using (Session session = Session.Connect(dataSource, args[1], args[2], true))
                {
                    Console.WriteLine("Session " + session.ID + " for user " + session.User.Name);
                    foreach (var format in handler.GetCurrencyFormats(session))
                    {
                        Console.WriteLine("Currency format " + format.CurrencyName + " " + format.CurrencySymbol);
                    }
                    // Process runs the package's commands with this session, and each property of
                    // the serialized result is printed as key: value.
                    foreach (DictionaryEntry property in package.Process(session).Serialize().Properties)
                    {
                        Console.WriteLine(property.Key + ": " + property.Value);
                    }
                }
                return 0;
            }
            catch (Exception exception)
            {
                // GetBaseException follows the inner exceptions down to the root cause, so wrapped
                // errors report the exception that started them.
                Exception inner = exception.GetBaseException();
                // TargetSite can be null, for example for an exception that was never thrown,
                // hence the null-conditional reads.
                Console.Error.WriteLine(inner.GetType().FullName + ": " + inner.Message + " (at " + inner.TargetSite?.DeclaringType?.Name + "." + inner.TargetSite?.Name + ")");
                return 1;
            }
        }
    }
}
