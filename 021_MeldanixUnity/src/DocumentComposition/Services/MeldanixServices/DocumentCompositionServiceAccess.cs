using Meldanix.Unity.Services.MeldanixServices;

namespace Meldanix.Unity.DocumentComposition.Services.MeldanixServices
{
    /// <summary>
    /// Creates each service accessor on first use and then reuses it. All of them share this
    /// object's Application and ServiceClient.
    /// </summary>
    internal class DocumentCompositionServiceAccess : ServiceAccessBase, IDocumentCompositionServiceAccess
    {
        #region Constructors

        internal DocumentCompositionServiceAccess(Application application, UnityServiceClient serviceClient)
            : base(application, serviceClient)
        {
        }

        #endregion

        #region Properties

        private IBatchServiceAccess _batchServiceAccess;
        IBatchServiceAccess IDocumentCompositionServiceAccess.BatchServiceAccess
        {
            get
            {
                // Lazy creation with no locking. Two threads that arrive together can each build
                // an instance, and the last one written wins.
                if (_batchServiceAccess == null)
                {
                    _batchServiceAccess = new BatchServiceAccess(Application, ServiceClient);
                }
                return _batchServiceAccess;
            }
        }

        private IConfigServiceAccess _configServiceAccess;
        IConfigServiceAccess IDocumentCompositionServiceAccess.ConfigServiceAccess
        {
            get
            {
                // Same lazy pattern: one ConfigServiceAccess is kept for the lifetime of this
                // object.
                if (_configServiceAccess == null)
                {
                    _configServiceAccess = new ConfigServiceAccess(Application, ServiceClient);
                }
                return _configServiceAccess;
            }
        }

        private IRuntimeServicesServiceAccess _runtimeServicesServiceAccess;
        IRuntimeServicesServiceAccess IDocumentCompositionServiceAccess.RuntimeServicesServiceAccess
        {
            get
            {
                // Same lazy pattern for the runtime services accessor.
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
