/*
 * Groups the document composition service accessors behind one object and creates the batch,
 * config and runtime accessors when first requested. Each accessor is stored in its field after
 * the first get and returned on later gets. All three receive this object's Application and
 * ServiceClient, so they send their requests through the same client.
 */
using Meldanix.Unity.Services.MeldanixServices;

namespace Meldanix.Unity.DocumentComposition.Services.MeldanixServices
{
    internal class DocumentCompositionServiceAccess : ServiceAccessBase, Services.IDocumentCompositionServiceAccess
    {
        #region Constructors

        internal DocumentCompositionServiceAccess(Application application, UnityServiceClient serviceClient)
            : base(application, serviceClient)
        {
        }

        #endregion

        #region Properties

        private IBatchServiceAccess _batchServiceAccess;
        IBatchServiceAccess Services.IDocumentCompositionServiceAccess.BatchServiceAccess
        {
            get
            {
                // A null field means the accessor is not yet created. Nothing here clears it
                // again, so one instance serves every later read.
                if (_batchServiceAccess == null)
                {
                    _batchServiceAccess = new BatchServiceAccess(Application, ServiceClient);
                }
                return _batchServiceAccess;
            }
        }

        private Services.IConfigServiceAccess _configServiceAccess;
        Services.IConfigServiceAccess Services.IDocumentCompositionServiceAccess.ConfigServiceAccess
        {
            get
            {
                // Created once on first read, like the batch accessor.
                if (_configServiceAccess == null)
                {
                    _configServiceAccess = new ConfigServiceAccess(Application, ServiceClient);
                }
                return _configServiceAccess;
            }
        }

        private Services.IRuntimeServicesServiceAccess _runtimeServicesServiceAccess;
        Services.IRuntimeServicesServiceAccess Services.IDocumentCompositionServiceAccess.RuntimeServicesServiceAccess
        {
            get
            {
                // Created once on first read, like the batch accessor.
                if (_runtimeServicesServiceAccess == null)
                {
                    _runtimeServicesServiceAccess = new RuntimeServicesServiceAccess(Application, ServiceClient);
                }
                return _runtimeServicesServiceAccess;
            }
        }
        #endregion
    }
}
