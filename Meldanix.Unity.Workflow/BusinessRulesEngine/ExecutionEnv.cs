using System;
using Meldanix.Unity;

namespace Meldanix.Unity.Workflow.BusinessRulesEngine 
{
    /// <summary>
    /// Kept so that existing rules engine handlers still compile. Both variable accessors always
    /// throw NotSupportedException.
    /// </summary>
    public sealed class ExecutionEnv : UnityObject
    {
        private string ExecutionEnvID { get; }

        /// <remarks>Caller must check permissions prior to calling this method.</remarks>
        internal ExecutionEnv(Application app, string executionEnvID)
            : base(app)
        {
            // The ID is stored but never read by any member here.
            this.ExecutionEnvID = executionEnvID;
        }
        
        /// <param name="name">The name of the variable</param>
        public ReadOnlyPropertyBag GetVariableProperties(string name)
        {
            throw new NotSupportedException("Business Rules Engine is no longer supported");
        }
        
        /// <param name="name">The name of the variable</param>
        public VariableValue GetVariableValue(string name)
        {
            throw new NotSupportedException("Business Rules Engine is no longer supported");
        }
    }
}
