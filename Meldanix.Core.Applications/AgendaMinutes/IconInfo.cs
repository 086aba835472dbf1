/*
 * Wraps one itemdata row as an icon record, exposing its itemnum as ID and its itemname as Name.
 * It also offers two static lookups that open a DataAccess on the named data source and return its
 * small or large icons.
 */
using Schema = FenteLor;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Data.Legacy;
using System.Collections.Generic;

namespace Meldanix.Core.Applications.AgendaMinutes
{
    class IconInfo : CoreDataObjectContainerDataSourceBased<Schema.itemdata>, IDataIndexedById, IDataIndexedByName
    {
        /// <summary>
        /// The true argument to Obsolete turns any direct call from code into a compile error.
        /// </summary>
        [System.Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public IconInfo() { }

        /// <summary>
        /// Binds an existing row and the data source it came from.
        /// </summary>
        internal IconInfo(string dsn, Schema.itemdata dataObject)
        {
            this.DataSourceName = dsn;
            this.dataObject = dataObject;
        }

        public static IEnumerable<IconInfo> GetSmallImages(string dataSourceName)
        {
            DataAccess dataAccess = new DataAccess(dataSourceName);
            return dataAccess.GetSmallIcons();
        }

        public static IEnumerable<IconInfo> GetLargeImages(string dataSourceName)
        {
            DataAccess dataAccess = new DataAccess(dataSourceName);
            return dataAccess.GetLargeIcons();
        }

        public long ID { get { return this.dataObject.itemnum; } }
        public string Name { get { return this.dataObject.itemname; } }
    }
}
