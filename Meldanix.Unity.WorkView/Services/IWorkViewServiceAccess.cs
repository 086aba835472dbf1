/*
 * Declares the WorkView-wide lookups. Most kinds of item have a parameterless getter for the whole
 * list plus a ByIdsOrNames variant taking a collection of long identifiers and a collection of
 * names. GetObject here needs only an object identifier, while the class-level GetObject also
 * needs the class identifier.
 */
using System.Collections.Generic;

namespace Meldanix.Unity.WorkView.Services
{
    internal interface IWorkViewServiceAccess
    {
        Meldanix.Unity.WorkView.ApplicationList GetApplications();

        /// <summary>
        /// The names collection defaults to null here and in the filter and class variants, so
        /// these accept identifiers alone. The key type map, notification, data set, application
        /// and catalog variants need both arguments.
        /// </summary>
        Meldanix.Unity.WorkView.AttributeList GetAttributesByIDsOrNames(ICollection<long> ids, ICollection<string> names = null);

        Meldanix.Unity.WorkView.FullTextCatalogList GetCatalogs();

        Meldanix.Unity.WorkView.ClassList GetClasses();

        Meldanix.Unity.WorkView.DatasetList GetDataSets();

        Meldanix.Unity.WorkView.FilterList GetFilters();

        Meldanix.Unity.WorkView.ClassList GetGlobalClasses();

        Meldanix.Unity.WorkView.KeytypeMapList GetKeytypeMaps();

        Meldanix.Unity.WorkView.NotificationList GetNotifications();

        Meldanix.Unity.WorkView.Object GetObject(long objectID);

        Meldanix.Unity.WorkView.FilterList GetUserDefinedFilters();

        Meldanix.Unity.WorkView.KeytypeMapList GetKeytypeMapsByIdsOrNames(ICollection<long> ids, ICollection<string> names);

        Meldanix.Unity.WorkView.NotificationList GetNotificationsByIdsOrNames(ICollection<long> ids, ICollection<string> names);

        Meldanix.Unity.WorkView.DatasetList GetDataSetsByIdsOrNames(ICollection<long> ids, ICollection<string> names);

        Meldanix.Unity.WorkView.FilterList GetUserDefinedFiltersByIdsOrNames(ICollection<long> ids, ICollection<string> names = null);

        Meldanix.Unity.WorkView.FilterList GetFiltersByIdsOrNames(ICollection<long> ids, ICollection<string> names = null);

        /// <summary>
        /// The parameters are named id and name in the singular, but they are collections like the
        /// others.
        /// </summary>
        Meldanix.Unity.WorkView.ApplicationList GetApplicationsByIdsOrNames(ICollection<long> id, ICollection<string> name);

        Meldanix.Unity.WorkView.FullTextCatalogList GetFullTextCatalogsByIdsOrNames(ICollection<long> ids, ICollection<string> names);

        Meldanix.Unity.WorkView.ClassList GetClassesByIDsorNames(ICollection<long> ids, ICollection<string> names = null);
    }
}
