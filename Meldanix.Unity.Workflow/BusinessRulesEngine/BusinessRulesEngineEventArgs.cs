using Meldanix.Unity.Workflow.BusinessRulesEngine;

namespace Meldanix.Unity.Workflow.BusinessRulesEngine
{
    /// <summary>
    /// Information related to the event.
    /// </summary>
    public sealed class BusinessRulesEngineEventArgs : DocumentEventArgs
    {
        /// <summary>
        /// <see cref="ExecutionEnv"/>
        /// </summary>
        public ExecutionEnv ExecutionEnv { get; }

        /// <summary>
        /// <see cref="PropertyBag"/>
        /// </summary>
        public PropertyBag PropertyBag { get; }

        /// <summary>
        /// <see cref="PropertyBag"/>
        /// </summary>
        public PropertyBag SessionPropertyBag { get; }

        // Constructor
        internal BusinessRulesEngineEventArgs(Document document, PropertyBag sessionPropertyBag, PropertyBag scopedPropertyBag, ExecutionEnv executionEnv)
            : base(document)
        {
            // The scoped bag is exposed as PropertyBag and the session bag as SessionPropertyBag.
            // Swapping the constructor arguments would swap their meaning.
            this.SessionPropertyBag = sessionPropertyBag;
            this.PropertyBag = scopedPropertyBag;
            this.ExecutionEnv = executionEnv;
        }
    }
}
