/*
 * Defines a WCF service contract with two operations: one takes and returns a string, and a
 * parameterless Ping.
 */
namespace Meldanix.Canvas.Automation
{
    [System.ServiceModel.ServiceContract(Namespace="http://tempuri.org/UnityAutomation")]
    public interface IUnityAutomationService
    {
        [System.ServiceModel.OperationContract]
        string Execute(string strXML);
        
        [System.ServiceModel.OperationContract]
        void Ping();
    }
}
