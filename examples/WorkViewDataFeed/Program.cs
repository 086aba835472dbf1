/*
 * Registers the services in a container and connects a session. It then sets the thread's
 * principal from the session ID, data source and user ID before opening the async scope that
 * services are resolved in. Inside the scope it prints a heartbeat, then serializes one object
 * fetch and one filter run to indented JSON through Print. Print turns a failed task into a
 * printed error line, so the filter still runs after a failed fetch. Other exceptions end Main
 * with exit code 1.
 */
using System;
using System.Configuration;
using System.Threading;
using Meldanix.Authentication;
using Meldanix.Core;
using Meldanix.Data.Database;
using Meldanix.WorkView.Services.Core;
using Meldanix.WorkView.Services.DataFeedServices;
using Newtonsoft.Json;
using SimpleInjector;
using SimpleInjector.Lifestyles;

namespace WorkViewDataFeed
{
    /// <summary>
    /// Does the data-feed host's part: registers the WorkView data-feed services with
    /// AddWorkViewCore, connects a session for the user (the host's sign-in) and sets the
    /// principal the services read it from, then reads one WorkView object and runs one filter.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 6)
            {
                Console.Error.WriteLine("usage: WorkViewDataFeed \"connection string\" <user> <password> <class id> <object id> <filter id>");
                return 2;
            }
            const string dataSource = "OnBase";
            Meldanix.Core.Root.CoreCompositionRoot.Initialize();
            DatabasePropertiesCache.AddConnectionString(new ConnectionStringSettings(dataSource, args[0], "Oracle.ManagedDataAccess.Client"));

            var container = new Container();
            container.AddWorkViewCore();
            try
            {
                using (Session session = Session.Connect(dataSource, args[1], args[2], true))
                {
                    Console.WriteLine("Session " + session.ID + " for user " + session.User.Name);
                    // The principal is set before any service is resolved in the scope below.
                    Thread.CurrentPrincipal = new SessionClaimsPrincipal(session.ID, dataSource, session.User.ID);
                    // Scoped registrations under AsyncScopedLifestyle can only be resolved inside
                    // an active scope, and this scope closes before the session is disposed.
                    using (AsyncScopedLifestyle.BeginScope(container))
                    {
                        Console.WriteLine("Heartbeat: " + container.GetInstance<IHeartbeatService>().Heartbeat().Result);
                        // FetchById receives the object ID first and the class ID second, the
                        // reverse of their order on the command line.
                        Print("Object", () => container.GetInstance<IObjectService>().FetchById(args[4], args[3]).Result);
                        Print("Filter", () => container.GetInstance<IFilterService>().ExecuteFilterById(args[5]).Result);
                    }
                }
                return 0;
            }
            catch (Exception exception)
            {
                Exception inner = exception.GetBaseException();
                Console.Error.WriteLine(inner.GetType().FullName + ": " + inner.Message + " (at " + inner.TargetSite?.DeclaringType?.Name + "." + inner.TargetSite?.Name + ")");
                return 1;
            }
        }

        /// <summary>
        /// The job runs inside the try, so an AggregateException from a task's Result is caught
        /// here; any other exception type passes up to the catch in Main.
        /// </summary>
        private static void Print(string job, Func<object> run)
        {
            try
            {
                // The result is serialized as a whole with indentation, whatever its runtime type.
                Console.WriteLine(job + ": " + JsonConvert.SerializeObject(run(), Formatting.Indented));
            }
            catch (AggregateException exception)
            {
                // GetBaseException unwraps the task's AggregateException to the exception the
                // service itself threw.
                Exception inner = exception.GetBaseException();
                Console.WriteLine(job + ": " + inner.GetType().FullName + ": " + inner.Message);
            }
        }
    }
}
