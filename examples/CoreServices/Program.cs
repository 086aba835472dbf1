/*
 * Starts the core services the way an outside host does and then uses them through dependency
 * injection. Main registers the services and a scoped IPrincipal, builds the provider, initializes
 * the Oracle database provider factory and starts the services with the single connection string.
 * After a session connects, Thread.CurrentPrincipal is set to a principal for that session before
 * anything is resolved from the scope. An IPrincipal resolved there afterwards is therefore that
 * session's principal. A wrong argument count returns 2, and any exception inside the try returns
 * 1.
 */
using System;
using System.Configuration;
using System.Security.Principal;
using System.Threading;
using Meldanix;
using Meldanix.Authentication;
using Meldanix.Core;
using Meldanix.Core.Root;
using Microsoft.Extensions.DependencyInjection;

namespace CoreServices
{
    /// <summary>
    /// Does an outside host's part: adds the core services to its service collection
    /// (AddOnBaseCoreServices), registers the request's principal, starts them with the data
    /// source's connection string (UseOnBaseCoreServices), connects a session for the user and,
    /// in a scope of that principal, lists the document types and reads one document.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 4)
            {
                Console.Error.WriteLine("usage: CoreServices \"connection string\" <user> <password> <document id>");
                return 2;
            }
            const string dataSource = "OnBase";
            var collection = new ServiceCollection();
            collection.AddOnBaseCoreServices();
            collection.AddScoped<IPrincipal>(_ => Thread.CurrentPrincipal);
            ServiceProvider provider = collection.BuildServiceProvider();
            Meldanix.Data.Oracle.OracleDatabaseProviderFactory.Initialize();
            provider.UseOnBaseCoreServices(new ConnectionStringSettingsCollection { new ConnectionStringSettings(dataSource, args[0], "Oracle.ManagedDataAccess.Client") });
            Console.WriteLine("Core services started for data source " + dataSource);
            try
            {
                using (Session session = Session.Connect(dataSource, args[1], args[2], true))
                using (IServiceScope scope = provider.CreateScope())
                {
                    Thread.CurrentPrincipal = new SessionClaimsPrincipal(session.ID, dataSource, session.User.ID);
                    foreach (IDocumentType documentType in scope.ServiceProvider.GetRequiredService<IDocumentTypeProvider>().GetAllDocumentTypes())
                    {
                        Console.WriteLine("Document type " + documentType.ID + ": " + documentType.Name);
                    }
                    IDocument document = scope.ServiceProvider.GetRequiredService<IDocumentService>().GetDocument(long.Parse(args[3]));
                    Console.WriteLine(document == null ? "No document " + args[3] : "Document " + document.ID + ": " + document.Name);
                }
                return 0;
            }
            catch (Exception exception)
            {
                Exception inner = exception.GetBaseException();
                // GetBaseException follows InnerException to the deepest one, so a wrapped failure
                // reports its root cause and the method that threw it.
                Console.Error.WriteLine(inner.GetType().FullName + ": " + inner.Message + " (at " + inner.TargetSite?.DeclaringType?.Name + "." + inner.TargetSite?.Name + ")");
                return 1;
            }
        }
    }
}
