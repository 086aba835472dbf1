using System;

namespace Meldanix.Unity.Workflow.BusinessRulesEngine
{
    /// <summary>
    /// Provides methods to support Business Rule operations.
    /// </summary>
    [Obsolete("Business Rules Engine is retired in 22.1", false)]
    public interface IBusinessRulesEngineScript : IUnityEvent
    {
        /// <summary>
        /// Called to retrieve the value of a variable.
        /// </summary>
        VariableValue OnGetVariableValue(Application app, string name,
                                            BusinessRulesEngineEventArgs args);

        /// <summary>
        /// Called to set the value of a variable.
        /// </summary>
        void OnSetVariableValue(Application app, string name,
                                VariableValue oldValue, VariableValue newValue,
                                BusinessRulesEngineEventArgs args);
    }
}
