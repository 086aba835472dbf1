/*
 * Runs one of two medical host tasks, chosen by the first argument together with the argument
 * count. The smart task builds a SMART on FHIR service with an identity provider client and an
 * HTTP EHR authorization client, launches it for the issuer and launch id, and prints the access
 * token and launch context or the error. The deficiencies task connects a session under the fixed
 * data source name and lists the EHR deficiency adapters created for that session and launch id.
 * Any other form prints both usage lines and returns 2.
 */
using System;
using System.Configuration;
using Meldanix.Core;
using Meldanix.Core.MedicalRecords.DeficiencyAdapter;
using Meldanix.Data.Database;
using Meldanix.Fhir.SmartOnFhir;

namespace MedicalServices
{
    /// <summary>
    /// Does the part of the medical applications' hosts:
    /// smart: builds the SMART on FHIR launch service as its web host does and launches with the
    /// EHR issuer and launch id given, printing the Meldanix access token or the error;
    /// deficiencies: connects a session as the DeficiencyPop application does and lists the EHR
    /// deficiency adapters for a SMART launch of that session.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // The mode and the count must both match: smart takes exactly four arguments and
            // deficiencies exactly five. For example, smart with only three values falls through
            // to the usage lines.
            if (args.Length == 4 && args[0] == "smart")
            {
                return Launch(args[1], args[2], args[3]);
            }
            if (args.Length == 5 && args[0] == "deficiencies")
            {
                return ListDeficiencyAdapters(args[1], args[2], args[3], args[4]);
            }
            Console.Error.WriteLine("usage: MedicalServices smart <identity provider url> <EHR issuer url> <launch id>");
            Console.Error.WriteLine("       MedicalServices deficiencies \"connection string\" <user> <password> <launch id>");
            return 2;
        }

        private static int Launch(string authority, string issuer, string launch)
        {
            // The issuer from the command line is the only entry of both issuer lists. The
            // redirect is the authority with all trailing slashes removed plus /smart/redirect, so
            // an authority ending in / gets no doubled slash.
            ISmartOnFhirService service = new SmartOnFhirServiceBuilder()
                .WithMeldanixIdpClient(authority, "smartonfhir", null, "openid profile", "ehr_username")
                .WithHttpEhrAuthorizationClient("smartonfhir", null, "launch openid fhirUser", authority.TrimEnd('/') + "/smart/redirect",
                    new[] { issuer }, new[] { issuer })
                .Build();
            ISmartOnFhirResponse response = service.Launch(issuer, launch);
            if (response.IsError)
            {
                // Only the first line of the error details is printed; when the details have no
                // newline, Split returns the whole text.
                Console.WriteLine("Launch failed: " + response.ErrorType + ": " + response.ErrorDetails.Split('\n')[0]);
                return 1;
            }
            Console.WriteLine("Meldanix access token: " + response.MeldanixAccessToken);
            Console.WriteLine("Launch context: " + response.ContextInfo);
            return 0;
        }

        private static int ListDeficiencyAdapters(string connectionString, string user, string password, string launch)
        {
            const string dataSource = "OnBase";
            Meldanix.Core.Root.CoreCompositionRoot.Initialize();
            DatabasePropertiesCache.AddConnectionString(new ConnectionStringSettings(dataSource, connectionString, "Oracle.ManagedDataAccess.Client"));
            try
            {
                using (Session session = Session.Connect(dataSource, user, password, true))
                {
                    // Adapters are only enumerated, so they are counted by hand, and zero adapters
                    // still print a line reporting 0.
                    int count = 0;
                    foreach (var adapter in DeficiencyAdapters.CreateEhrDeficiencyAdapters(session, launch))
                    {
                        // The concrete type name shows which adapter implementation the session
                        // and launch produced.
                        Console.WriteLine("Deficiency adapter: " + adapter.GetType().FullName);
                        count++;
                    }
                    Console.WriteLine(count + " deficiency adapter(s) for launch " + launch);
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
    }
}
