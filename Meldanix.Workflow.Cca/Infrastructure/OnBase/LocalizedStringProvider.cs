/*
 * Forwards a localization constant and its format arguments to the shared Strings lookup and
 * returns that text.
 */
using Meldanix.Workflow.Cca.ExternalDependencies;
using Meldanix.Localization;

namespace Meldanix.Workflow.Cca.Infrastructure.OnBase
{
    internal class LocalizedStringProvider : ILocalizedStringProvider
    {
        public string GetString(string lrmConstant, params object[] args) =>
            Strings.GetString(lrmConstant, args);
    }
}
