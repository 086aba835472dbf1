/*
 * Declares lookups of one resource by ID or by resource file name, and of the resources under a
 * parent given by its object type and ID. The last lookup returns an IReadOnlyList rather than an
 * ICoreObjectList.
 */
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Solutions;
using System.Collections.Generic;

namespace Meldanix.WorkView.Providers
{
    /// <summary>
    /// The members of ResourceProvider that its callers use.
    /// </summary>
    public interface IResourceProvider : IProviderBase
    {
        IResource FromIDNonCache(string dataSourceName, long id);
        IResource GetFromResourceFileNameNonCache(string dataSourceName, string resourceFileName);
        IReadOnlyList<IResource> GetResourcesForParentResource(string dataSourceName, ObjectType parentObjectType, long parentId);
    }
}
