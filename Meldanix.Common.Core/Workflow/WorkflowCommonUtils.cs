using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// Reads workflow settings that task configurations hold.
    /// </summary>
    public static class WorkflowCommonUtils
    {
        /// <summary>The name under which a task configuration holds its property bag type.</summary>
        public const string WFPropBagTypeKey = "WFPropBagType";

        /// <summary>The name of the marker a scoped property bag configuration carries.</summary>
        public const string IsPropertyBagScopedKey = "IsPropertyBagScoped";

        /// <summary>
        /// Gets the property bag type the task uses: the stored WFPropBagType, else Scoped when the
        /// scoped marker is set, else the classic session bag.
        /// </summary>
        public static PropertyBagType GetWFPropertyBagType(ITaskConfiguration configuration)
        {
            long value;
            if (configuration.TryGetValue(WFPropBagTypeKey, out value))
            {
                return (PropertyBagType)value;
            }
            bool scoped;
            if (configuration.TryGetValue(IsPropertyBagScopedKey, out scoped) && scoped)
            {
                return PropertyBagType.Scoped;
            }
            return PropertyBagType.Session;
        }
    }
}
