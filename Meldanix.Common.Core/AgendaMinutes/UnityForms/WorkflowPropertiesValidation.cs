/*
 * Declares one static method, ValidateWorkflowPropertyNames, taking a value and a delegate.
 */
using System;

namespace Meldanix.Common.Core.AgendaMinutes.UnityForms {
    public class WorkflowPropertiesValidation {
        public static object ValidateWorkflowPropertyNames(object arg1, Delegate arg2) { throw new NotImplementedException(); }
    }
}
