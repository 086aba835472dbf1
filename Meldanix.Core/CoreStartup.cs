/*
 * An IServiceCollection extension that registers the core provider and service implementations,
 * each as a singleton. TryAddSingleton skips any interface that already has a registration, so a
 * replacement registered before this call wins over the default here. Calling it twice adds
 * nothing new. It returns the same collection so calls can be chained.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;


namespace Meldanix.Core
{
    // Inside the namespace, so that these interfaces win over the same names in namespace Meldanix.
    using Meldanix.Core.Providers;
    using Meldanix.Core.Services;
    using Meldanix.Providers;
    using Meldanix.Services;

    /// <summary>
    /// Provides startup service registration methods. 
    /// </summary>
    public static class CoreStartup
    {
        public static IServiceCollection AddCoreServices(this IServiceCollection coll)
        {
            // Checked before any registration, so a null collection fails with nothing added.
            Meldanix.Common.Guard.VerifyArgumentNotNull(coll, "coll");

            // The container builds each implementation once, on first resolve, and shares it from
            // then on.
            coll.TryAddSingleton<IRoleProvider, RoleProvider>();
            coll.TryAddSingleton<IDocumentProvider, DocumentProvider2>();
            coll.TryAddSingleton<IDocumentTypeProvider, DocumentTypeProvider>();
            coll.TryAddSingleton<IFolderTypeProvider, FolderTypeProvider>();
            coll.TryAddSingleton<IKeywordTypeProvider, KeywordTypeProvider>();
            // The Providers. prefix resolves through the enclosing Meldanix.Core namespace to
            // Meldanix.Core.Providers, which fixes the implementation to that namespace.
            coll.TryAddSingleton<ICachedUserGroupInfoProvider, Providers.CachedUserGroupInfoProvider>();
            coll.TryAddSingleton<ICachedUserInfoProvider, Providers.CachedUserInfoProvider>();
            coll.TryAddSingleton<ICustomQueryProvider, CustomQueryProvider>();
            coll.TryAddSingleton<IDiskgroupProvider, DiskgroupProvider>();
            coll.TryAddSingleton<IFileTypeProvider, FileTypeProvider>();
            coll.TryAddSingleton<INoteTypeProvider, NoteTypeProvider>();
            coll.TryAddSingleton<INoteProvider, NoteProvider>();
            coll.TryAddSingleton<ISystemPropertiesProvider, SystemPropertiesProvider>();
            coll.TryAddSingleton<IUserGroupProvider, UserGroupProvider>();
            coll.TryAddSingleton<IUserInfoProvider, UserInfoProvider>();
            coll.TryAddSingleton<IUserProvider, UserProvider>();
            coll.TryAddSingleton<IBusinessCalendarProvider, BusinessCalendarProvider>();
            coll.TryAddSingleton<IBatchProcessProvider, BatchProcessProvider>();
            // Fully qualified because two IKeywordRecordTypeProvider and KeywordRecordTypeProvider
            // types are in scope; this binds the Meldanix.Providers interface, not the one
            // CoreDataSource exposes.
            coll.TryAddSingleton<Meldanix.Providers.IKeywordRecordTypeProvider, Meldanix.Core.Providers.KeywordRecordTypeProvider>();
            coll.TryAddSingleton<IVBScriptProvider, VBScriptProvider>();
            coll.TryAddSingleton<IDataSourceProvider, DataSourceProvider>();
            coll.TryAddSingleton<IDocumentQueryProvider, DocumentQueryProvider>();
            coll.TryAddSingleton<IDocumentTypeGroupProvider, DocumentTypeGroupProvider>();
            coll.TryAddSingleton<IKeysetProvider, KeysetProvider>();
            coll.TryAddSingleton<ILocalizedConfigItemProvider, LocalizedConfigItemProvider>();
            coll.TryAddSingleton<IPageDataProvider, PageDataProvider>();
            coll.TryAddSingleton<IPageRangeSetProvider, PageRangeSetProvider>();

            // The services are registered the same way as the providers. Resolution is lazy, so
            // their place after the providers does not affect what they receive.
            coll.TryAddSingleton<IDocumentService, DocumentService>();
            coll.TryAddSingleton<ICheckOutItemPersistentService, CheckOutItemPersistentService>();
            coll.TryAddSingleton<ICheckOutItemStandardService, CheckOutItemStandardService>();

            // The same instance that was passed in, so further Add calls can be chained.
            return coll;
        }
    }
}
