using System;
using System.Web;
using FenteLor;
using Meldanix.Integrations.EISWorkflowMessaging;
using Meldanix.Integrations.Server;

namespace HisOnRamp
{
    /// <summary>
    /// Does the HTTP channel's part for a generic HIS on-ramp: the request it is given (verb,
    /// address and "Name: value" headers) goes into the on-ramp's HTTP properties, and the
    /// message item properties that GenericHISOnRamp records for it are printed.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.Error.WriteLine("usage: HisOnRamp <on-ramp id> <on-ramp name> <verb> <url> [\"Name: value\" ...]");
                return 2;
            }

            var url = new Uri(args[3]);
            var properties = new HttpOnRampProperties { HttpVerb = args[2], OnRampName = args[1] };
            properties.QueryParameters.Add(HttpUtility.ParseQueryString(url.Query));
            for (int i = 4; i < args.Length; i++)
            {
                int colon = args[i].IndexOf(':');
                properties.Headers.Add(args[i].Substring(0, colon).Trim(), args[i].Substring(colon + 1).Trim());
            }
            var options = new EISGatewayOnRampOptions(new eisgwonrampoptions { eisonrampoptnsnum = long.Parse(args[0]), onrampname = args[1] });

            foreach (EisMessageItemProperty property in new GenericHISOnRamp(options, properties).GenerateMessageItemProperties())
            {
                Console.WriteLine(property.PropertyType + " " + property.PropertyName + " = " + property.PropertyValue);
            }
            return 0;
        }
    }
}
