/*
 * Wraps rmmobilefab rows and their rmmobilefabprop rows from the FenteLor schema as WorkView
 * objects. Each property reads and writes the matching column on the wrapped DataObject directly,
 * with no validation or caching, so every change shows on that object at once. MobileFabProp
 * points to its rmmobilefab row through MobileFabId.
 */
using Schema = FenteLor;
using System;
using Meldanix.Types;
using Meldanix.WorkView.Core.Guards;
using Meldanix.Logging;

namespace Meldanix.WorkView.Core.Mobile
{
    public class MobileFab : BasicDataObjectContainer<Schema.rmmobilefab>, IMobileFab, ICoreObjectIndexedById
    {
        public MobileFab(string dataSourceName, Schema.rmmobilefab fab) : base(fab) { }

        #region IMobileFab Members

        public long ID
        {
            get { return DataObject.mobilefabid; }
            set { DataObject.mobilefabid = value; }
        }

        public long MobileComponentId
        {
            get { return DataObject.mobilecomponentid; }
            set { DataObject.mobilecomponentid = value; }
        }

        public long RmOperationId
        {
            get { return DataObject.rmoperationid; }
            set { DataObject.rmoperationid = value; }
        }

        public long Flags
        {
            get { return DataObject.flags; }
            set { DataObject.flags = value; }
        }

        public string FabTitle
        {
            get { return DataObject.fabtitle; }
            set { DataObject.fabtitle = value; }
        }

        public long SeqNum
        {
            get { return DataObject.seqnum; }
            set { DataObject.seqnum = value; }
        }

        #endregion IMobileFab Members
    }

    public class MobileFabProp : BasicDataObjectContainer<Schema.rmmobilefabprop>, IMobileFabProp, ICoreObjectIndexedById
    {
        public MobileFabProp(string dataSourceName, Schema.rmmobilefabprop prop) : base(prop) { }

        #region IMobileFabProp Members

        public long ID
        {
            get { return DataObject.mobilefabpropid; }
            set { DataObject.mobilefabpropid = value; }
        }

        public MobileFABProperty MobileFabProperty
        {
            // The stored long is cast to MobileFABProperty with no range check, so an unknown
            // number comes back as an unnamed enum value.
            get { return (MobileFABProperty)DataObject.mobilefabproperty; }
            set { DataObject.mobilefabproperty = (long)value; }
        }

        public string Value
        {
            get { return DataObject.value; }
            set { DataObject.value = value; }
        }

        public long Flags
        {
            get { return DataObject.flags; }
            set { DataObject.flags = value; }
        }

        /// <summary>
        /// Stored in this row's mobilefabid column, the same column that MobileFab.ID reads on its
        /// own row.
        /// </summary>
        public long MobileFabId
        {
            get { return DataObject.mobilefabid; }
            set { DataObject.mobilefabid = value; }
        }
        #endregion
    }
}
