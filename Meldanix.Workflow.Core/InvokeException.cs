using System;
using Meldanix.Server.Workflow.CallWebServiceHelpers;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// A web service call of the workflow failed; WebServiceInvoker wraps the helper's exception
    /// in it, so the task only catches this one.
    /// </summary>
    public class InvokeException : ApplicationException
    {
        public InvokeException(CallWebServiceInvokeHelper.InvokeException innerException)
            : base(innerException.Message, innerException)
        {
        }
    }
}
