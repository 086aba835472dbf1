/*
 * Supplies the strategies shared by most viewer types. The base constructor has already created
 * the empty list, this constructor appends four common strategies, and derived constructors then
 * append their own after them.
 */
namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers;

using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies;
using Meldanix.Common.Core.Model.Document;
using System.Linq;

/// <summary>
/// A document viewer initializer that has the default strategies for any <see cref="Document"/> type.
/// </summary>
public abstract class DefaultInitializerBase : InitializerBase
{
    /// <summary>
    /// Constructor taking a provider and context
    /// </summary>
    protected DefaultInitializerBase(InitializationStrategyDataProvider dataProvider, DocumentViewerProviderContext context)
        : base(dataProvider, context)
    {
        // List order is run order in Initialize, so these common entries execute before any
        // type-specific strategy that a derived constructor adds.
        Strategies.Add(new DocumentPropsStrategy(context.LicenseProvider, context.PermissionProvider, context.LockProvider));
        Strategies.Add(new RevisionInfoStrategy(context.PermissionProvider));
        Strategies.Add(new DiscussionInfoStrategy(context.CollaborationProvider, context.LicenseProvider));
        Strategies.Add(new NotesInfoStrategy(context.UserProvider, context.NoteProvider));

        // This is decided once, at construction. The keywords strategy is added only when the
        // document has at least one auto-display keyword.
        var autoDisplayKeywords = dataProvider.Rendition.Document.AutoDisplayKeywords;
        if (autoDisplayKeywords.Any())
        {
            Strategies.Add(new AutoDisplayKeywordsStrategy());
        }
    }
}
