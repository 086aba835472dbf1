/*
 * Reports the property the delete-note action reads, so that dependency tracking learns the
 * configured note property name.
 */
using System;
using System.Collections.Generic;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DeleteNote
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module) :
            base(module)
        {
        }

        /// <summary>
        /// Runs lazily as an iterator and yields at most one name. A missing, empty or whitespace
        /// NotePropertyName yields nothing. IsNoteFromProp is not checked, so a stored name is
        /// reported even when a fixed note type is selected.
        /// </summary>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            string valueString;

            if (configuration.TryGetValue("NotePropertyName", out valueString))
            {
                if (!String.IsNullOrWhiteSpace(valueString))
                    yield return valueString;
            }
        }
    }
}
