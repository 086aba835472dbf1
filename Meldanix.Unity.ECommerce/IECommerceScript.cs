using Meldanix.Unity.Workflow;

namespace Meldanix.Unity.ECommerce
{
    //*** BEGIN GENERATED CODE - INTERFACES ***

    /// <summary>
    /// This interface contains the methods to handle the __ECommerceCalculateHandlingChargesEvent.
    /// </summary>
    /// <remarks>
    /// <para>This event is triggered after the Electronic Commerce Service has received a shipping method for an EStore order but does not yet have enough data to calculate shipping charges.</para>
    /// <para>This event resides in the Common Namespace Assembly and can be called by OnBase client and server modules.</para>
    /// </remarks>

    public interface IECommerceScript : IUnityEvent
    {
        /// <summary>
        /// This method is called when __ECommerceCalculateHandlingChargesEvent occurs.
        /// </summary>
        void OnCalculateHandlingCharges(Application app, ECommerceCalculateHandlingChargesEventArgs args);

        /// <summary>
        /// This method is called when __ECommerceGenerateCustomDataElementEvent occurs.
        /// </summary>
        void OnGenerateCustomDataElement(Application app, ECommerceGenerateCustomDataElementEventArgs args);
    }
    //*** END GENERATED CODE - INTERFACES ***
}
