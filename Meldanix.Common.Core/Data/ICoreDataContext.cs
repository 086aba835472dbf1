/*
 * Bundles what one context reaches: the current user's data object and the briefcase, document
 * type group, document type, keyset and folio accessors, each as a read-only property.
 */
namespace Meldanix.Common.Core.Data
{
    public interface ICoreDataContext
    {
        Meldanix.Common.Core.Data.IUserDataObject CurrentUserDataObject { get; }
        Meldanix.Common.Core.Data.Briefcase.IBriefcaseProviderDataAccess BriefcaseProviderDataAccess { get; }
        Meldanix.Common.Core.Data.IDocumentTypeGroupProviderDataAccess DocumentTypeGroupProviderDataAccess { get; }
        Meldanix.Common.Core.Data.IDocumentTypeProviderDataAccess DocumentTypeProviderDataAccess { get; }
        Meldanix.Common.Core.Data.IKeysetProviderDataAccess KeysetProviderDataAccess { get; }
        Meldanix.Common.Core.Briefcase.IFolioDataAccess FolioDataAccess { get; }
    }
}
