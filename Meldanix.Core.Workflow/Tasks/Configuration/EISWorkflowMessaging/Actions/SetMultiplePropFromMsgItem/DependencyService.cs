/*
 * Lists the property names that the set-multiple-properties action configures by parsing the same
 * property-list XML that the report service reads. GetPropertyNames yields each entry's
 * PropertyName in stored order. The method is an iterator, so the null guard also runs only when
 * enumeration starts, not when the method is called.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetMultiplePropFromMsgItem
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module)
            : base(module)
        { }

        /// <summary>
        /// Reports every configured property name, duplicates included, so dependent properties can
        /// be tracked. Deserialization runs lazily on first enumeration.
        /// </summary>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            if (configuration.TryGetValue(Configuration.PropertyList, out string hdrCollection))
            {
                if (!string.IsNullOrEmpty(hdrCollection))
                {
                    var hdrCollectionObj = XmlSerializerUtility.Deserialize<PropertyInfoCollection>(hdrCollection);
                    // A missing key, an empty string, a null result or an empty list each end the
                    // sequence without yielding any names.
                    if (hdrCollectionObj != null && hdrCollectionObj.Properties.Count > 0)
                    {
                        foreach(var p in hdrCollectionObj.Properties)
                        {
                            yield return p.PropertyName;
                        }
                    }
                }
            }
        }
    }
}
