using Meldanix.Canvas.Automation;
using Meldanix.Localization;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// This abstract class serves as a context for producing Canvas-formatted, workview-context URIs which
    /// can open workview items (e.g. folders, objects) in Canvas.
    /// </summary>
    public abstract class WorkviewUPOPTokenFormatterContext : UPOPTokenFormatterContext
    {
        /// <summary>
        /// Holds no data; it is the type the formatter asks for on workview tokens, letting any
        /// concrete workview context answer.
        /// </summary>
        protected WorkviewUPOPTokenFormatterContext()
        {

        }
    }
}
