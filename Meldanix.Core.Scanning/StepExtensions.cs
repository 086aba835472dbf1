/*
 * Checks whether an import routing step carries a given import setting and rejects steps with any
 * other action.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Batch.Routing;
using System;

namespace Meldanix.Core.Scanning
{
    internal static class StepExtensions
    {
        public static bool HasImportSetting(this BatchDocumentStep step, ImportSettings setting)
        {
            Guard.VerifyArgumentNotNull(step, nameof(step));

            if (step.Action != BatchDocumentAction.Import)
            {
                throw new ArgumentException("The step is not an import step.");
            }

            // A null Settings or ActionSettings gives false, and the setting is matched by its
            // long value.
            return step.Settings?.ActionSettings?.Contains((long)setting) == true;
        }
    }
}
