/*
 * Reports which workflow property names an upload task's configuration refers to. GetPropertyNames
 * checks three fixed configuration keys and yields each value that is present and not blank.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocuSign.Actions.UploadToDocuSign
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module)
            : base(module)
        { }

        /// <summary>
        /// Inspect and return a enumerable collection of property names
        /// </summary>
        /// <param name="configuration">The configuration containing the property names</param>
        /// <returns>Enumerable collection of property names</returns>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            // One out variable serves all three lookups; each TryGetValue call overwrites it, so
            // no value carries over from one check to the next.
            string propName;
            // Because this is an iterator, nothing is read until the sequence is enumerated. Names
            // come out in subject, body, redirect order; for example, if only BodyPropertyName is
            // set, to "Memo", the result is just "Memo".
            if (configuration.TryGetValue("SubjectPropertyName", out propName)
                && !string.IsNullOrWhiteSpace(propName))
            {
                yield return propName;
            }

            if (configuration.TryGetValue("BodyPropertyName", out propName)
                && !string.IsNullOrWhiteSpace(propName))
            {
                yield return propName;
            }

            if (configuration.TryGetValue("RedirectUrlPropertyName", out propName)
                && !string.IsNullOrWhiteSpace(propName))
            {
                yield return propName;
            }
        }
    }
}
