using System.ServiceModel;

namespace Meldanix.Integrations.Fax.Interfaces
{
    /// <summary>
    /// The callback of a client connected to the fax connector's remote configuration.
    /// </summary>
    public interface IClientCallback
    {
        /// <summary>What the rules engine is doing now.</summary>
        [OperationContract(IsOneWay = true)]
        void SetActivity(string activity);

        /// <summary>A fax reset finished; how many faxes changed (-1 when it failed).</summary>
        [OperationContract(IsOneWay = true)]
        void FaxResetCompleted(int faxesMarked);
    }
}
