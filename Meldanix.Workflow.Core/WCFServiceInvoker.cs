using Meldanix.Workflow.Internal.CallWCFService;
using Meldanix.Workflow.Shared;
using System.Reflection;
using System.ServiceModel.Description;
using System.Xml;
using H = Meldanix.Server.Workflow.CallWCFServiceHelpers.WCFServiceInvokeHelper;
using I = Meldanix.Workflow.Internal.CallWCFService;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// Invokes WCF Services.
    /// </summary>
    internal class WCFServiceInvoker : IWCFServiceInvoker
    {
        private H _serviceInvokeHelper = null;

        /// <summary>
        /// General constructor
        /// </summary>
        /// <param name="session">The session this invoker will be used within.</param>
        /// <param name="assembly">The assembly containing the WCF service client class</param>
        /// <param name="serviceClientTypeName">Service client class name in the passed in assembly the invoker shoudl be created for</param>
        /// <param name="endPoint">Service end point the invoker is created for</param>
        public WCFServiceInvoker(ISession session, Assembly assembly, string serviceClientTypeName, ServiceEndpoint endPoint)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(assembly);
            Guard.DoNotVerify(serviceClientTypeName);
            Guard.DoNotVerify(endPoint);

            // Every invoker traces to the session it was created with; the cast requires a
            // concrete Session.
            Meldanix.Workflow.Core.Trace.WorkflowTraceByRef trace = new Trace.WorkflowTraceByRef((Meldanix.Core.Session)session);

            _serviceInvokeHelper = new H(trace, assembly, serviceClientTypeName, endPoint);
        } // End constructor

        /// <summary>
        /// These properties pass straight through to the helper, so settings apply to each Invoke
        /// made afterwards.
        /// </summary>
        long? IWCFServiceInvoker.RequestTimeOut { get { return _serviceInvokeHelper.RequestTimeout; } set { _serviceInvokeHelper.RequestTimeout = value; } }
        System.Net.NetworkCredential IWCFServiceInvoker.AuthenticationCredentials { get { return _serviceInvokeHelper.AuthCredentials; } set { _serviceInvokeHelper.AuthCredentials = value; } }
        bool IWCFServiceInvoker.UseCustomEndPointAdress { get { return _serviceInvokeHelper.UseCustomEndPointAdress; } set { _serviceInvokeHelper.UseCustomEndPointAdress = value; } }
        string IWCFServiceInvoker.CustomEndPointAddress { get { return _serviceInvokeHelper.CustomEndPointAddress; } set { _serviceInvokeHelper.CustomEndPointAddress = value; } }

        /// <summary>
        /// Invokes the given method.
        /// </summary>
        /// <param name="methodConfiguration">Method to invoke</param>
        I.InvokeResult IWCFServiceInvoker.Invoke(XmlDocument methodConfiguration)
        {
            Guard.DoNotVerify(methodConfiguration);

            // The result is copied field by field into the workflow's own result type.
            H.InvokeResult nativeResult = this._serviceInvokeHelper.Invoke(methodConfiguration, true, null);
            return ConvertInvokeResultFrom(nativeResult);
        } // End:Invoke

        /// <summary>
        /// Converts a native wcf invoke helper <see cref="H.InvokeResult"/> to and CLI wcf invoke result <see cref="I.InvokeResult"/>.
        /// </summary>
        /// <param name="nativeResult">Native invoke result.</param>
        private I.InvokeResult ConvertInvokeResultFrom(H.InvokeResult nativeResult)
        {
            Guard.DoNotVerify(nativeResult);

            // Only these four fields are carried across; anything else on the native result is
            // dropped.
            I.InvokeResult result =
                new I.InvokeResult
                {
                    Success = nativeResult.Success,
                    XmlMethod = nativeResult.XmlMethod,
                    FaultException = nativeResult.FaultException,
                    FaultExceptionDetailTypeName = nativeResult.FaultExceptionDetailTypeName
                };

            return result;
        } // End:ConvertInvokeResultFrom
    } // End:WCFServiceInvoker
} // End namespace: Meldanix.Workflow.Core
