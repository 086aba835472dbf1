/*
 * Wraps an rmdescription data object as an IDescription, exposing its ID, description kind and
 * long text, and records the name of the data source it came from.
 */
using System;

using Meldanix.Common;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
    internal class Description : BasicDataObjectContainer<rmdescription>, IDescription
    {
        internal Description(string dataSourceName, rmdescription dataObject,
            IDataObjectHelper dataObjectHelper) : base(dataObject)
        {
            // Rejects a null, empty or whitespace data source name before it is stored.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

            DataSourceName = dataSourceName;
        }

        public string DataSourceName { get; private set; }

        #region IDescription Members

        public Int64 ID
        {
            get { return DataObject.rmdescriptionid; }
            set { DataObject.rmdescriptionid = value; }
        }

        public DescriptionType DescriptionType
        {
            // The stored descriptiontype is cast to int and then to DescriptionType. Its numeric
            // value must match a member of that enum to give a named result.
            get { return (DescriptionType)((int)DataObject.descriptiontype); }
        }

        public string RmDescription
        {
            get { return DataObject.rmlongdescription; }
        }

        #endregion
    }
}
