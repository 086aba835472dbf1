/*
 * Declares how view data is built, either for a class and a data object with an optional filter,
 * or for the objects related to a given object through an attribute on a screen.
 */
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Providers
{
    /// <summary>
    /// The members of ViewDataProvider that its callers use.
    /// </summary>
    public interface IViewDataProvider
    {
        IViewData CreateViewData(ISession session, IClass @class, GenericDataObject genericDataObject, IFilter filter = null);
        IViewData GetRelatedViewData(ISession session, IScreen screen, long relatedAttributeId, long relatedObjectId);
        IViewData GetEmbeddedFilterRelatedViewData(ISession session, IClass @class, IScreen screen, long relatedAttributeId, long relatedObjectId);
    }
}
