/*
 * Returns the EIS serialization rules for a non-empty data source name, each wrapped in
 * CoreAbsEISSerializationRule.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;

namespace Meldanix.ContentComposer.Core.Providers{
    public class CoreAbsEISSerializationRuleProvider : ICoreAbsEISSerializationRuleProvider{
        public IEnumerable<ICoreAbsEISSerializationRule> GetEISSerializationRules(string dataSourceName) {
            Guard.StringIsNotNullOrEmpty(dataSourceName, nameof(dataSourceName));
            // Select is deferred, so wrappers are built only as the result is enumerated, and each
            // new enumeration builds new wrapper objects.
            return Meldanix.Integrations.EISWorkflowMessaging.EISSerializationRule.GetEISSerializationRules(dataSourceName)
                .Select(e => new Meldanix.ContentComposer.Core.Wrappers.CoreAbsEISSerializationRule(e));
        }
    }
}
