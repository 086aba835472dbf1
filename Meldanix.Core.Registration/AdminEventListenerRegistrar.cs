/*
 * Maps product types to the assembly-qualified type name of an admin listener class, written as
 * TypeName, AssemblyName, so the base registrar can refer to each listener by name. Every product
 * type except the knowledge transfer one points at the same MedicalRecords listener class.
 * RegisterEventListener is the hook that hands a listener's admin event handler to EventManager
 * for one data source.
 */
using Meldanix.Common;

namespace Meldanix.Core.Registration
{
    internal class AdminEventListenerRegistrar : EventListenerRegistrar<IAdminListener>
    {
        public AdminEventListenerRegistrar(){

            // Each call pairs one product type with one listener type string. The second argument
            // is false for every entry here, and the text after the comma names the assembly that
            // holds the listener.
            AddListener(ProductType.KnowledgeTransferBase, false, "Meldanix.Core.Collaboration.KnowledgeTransfer.AdminListener, Meldanix.Core");
            AddListener(ProductType.MedicalRecords, false, "Meldanix.Core.MedicalRecords.AdminListener, Meldanix.Core.MedicalRecords");
            AddListener(ProductType.MedicalRecordsReports, false, "Meldanix.Core.MedicalRecords.AdminListener, Meldanix.Core.MedicalRecords");
            AddListener(ProductType.MedicalRecordsService, false, "Meldanix.Core.MedicalRecords.AdminListener, Meldanix.Core.MedicalRecords");
            AddListener(ProductType.OnBaseMobileReviewBase, false, "Meldanix.Core.MedicalRecords.AdminListener, Meldanix.Core.MedicalRecords");
            AddListener(ProductType.MedicalRecordsNotesStorageBase, false, "Meldanix.Core.MedicalRecords.AdminListener, Meldanix.Core.MedicalRecords");
            AddListener(ProductType.DocuSignBase, false, "Meldanix.Core.MedicalRecords.AdminListener, Meldanix.Core.MedicalRecords");
            AddListener(ProductType.CoordinatedCareBase, false, "Meldanix.Core.MedicalRecords.AdminListener, Meldanix.Core.MedicalRecords");
            AddListener(ProductType.DocuSignServiceBase, false, "Meldanix.Core.MedicalRecords.AdminListener, Meldanix.Core.MedicalRecords");
            AddListener(ProductType.DocuSignWorkflowBase, false, "Meldanix.Core.MedicalRecords.AdminListener, Meldanix.Core.MedicalRecords");
            AddListener(ProductType.DocuSignAdHocBase, false, "Meldanix.Core.MedicalRecords.AdminListener, Meldanix.Core.MedicalRecords");
            AddListener(ProductType.PlatformRuntimeServicesBase, false, "Meldanix.Core.MedicalRecords.AdminListener, Meldanix.Core.MedicalRecords");
        }

        internal override string Name
        {
            get
            {
                return "Admin Listeners";
            }
        }

        /// <summary>
        /// The handler comes from the listener's own GetAdminEventHandler, and EventManager
        /// receives it together with the data source name.
        /// </summary>
        protected override void RegisterEventListener(string dataSource, IAdminListener listener)
        {
            EventManager.AddEventHandler(dataSource, listener.GetAdminEventHandler());
        }
    }
}
