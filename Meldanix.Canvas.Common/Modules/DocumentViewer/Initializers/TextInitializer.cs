/*
 * Builds the text viewer's initialization strategies. The constructor hands its inputs to
 * InitializerBase and then appends seven strategies, each built from the providers it needs on the
 * context. AutoDisplayKeywordsStrategy is added last, and only when the rendition's document has
 * at least one auto-display keyword.
 */
using System.Linq;

using Meldanix.Common;
using Meldanix.Common.Core.Canvas;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers
{
    public class TextInitializer: InitializerBase
    {
        public override UnityViewerType UnityViewerType => UnityViewerType.Text;

        public TextInitializer(InitializationStrategyDataProvider dataProvider, DocumentViewerProviderContext context)
            : base(dataProvider, context)
        {
            // This check runs after the base constructor has already received dataProvider. The
            // context parameter is not checked here and is read on every following line.
            Guard.VerifyArgumentNotNull(dataProvider, nameof(dataProvider));

            Strategies.Add(new DocumentPropsStrategy(context.LicenseProvider, context.PermissionProvider, context.LockProvider));
            Strategies.Add(new RevisionInfoStrategy(context.PermissionProvider));
            Strategies.Add(new DiscussionInfoStrategy(context.CollaborationProvider, context.LicenseProvider));
            Strategies.Add(new NotesInfoStrategy(context.UserProvider, context.NoteProvider));
            // Receives this class's UnityViewerType, which is Text.
            Strategies.Add(new PagesMetaDataStrategy(context.PagesMetaDataProvider, context.RecordsManagementProvider, context.DocumentRetentionProvider, UnityViewerType));
            Strategies.Add(new LockStrategy(context.LockProvider, context.UserProvider, context.PermissionProvider));
            Strategies.Add(new OverlayInfoStrategy(context.OverlayProvider));

            if (dataProvider.Rendition.Document.AutoDisplayKeywords.Any())
            {
                Strategies.Add(new AutoDisplayKeywordsStrategy());
            }
        }
    }
}
