/*
 * Sets up the UnityForm viewer by keeping whatever the DefaultInitializerBase constructor provides
 * and appending one LockStrategy built from the lock, user and permission providers.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Canvas;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers
{
    public class UnityFormInitializer : DefaultInitializerBase
    {
        public override UnityViewerType UnityViewerType => UnityViewerType.UnityForm;

        public UnityFormInitializer(InitializationStrategyDataProvider dataProvider, DocumentViewerProviderContext providerContext)
            : base(dataProvider, providerContext)
        {
            // The check runs only after the base constructor has used the same argument.
            Guard.VerifyArgumentNotNull(dataProvider, nameof(dataProvider));

            Strategies.Add(new LockStrategy(providerContext.LockProvider, providerContext.UserProvider, providerContext.PermissionProvider));
        }
    }
}
