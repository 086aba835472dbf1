using Meldanix.WorkView.Core;
using Meldanix.WorkView.Attributes;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Represents a value in a <see cref="T:Meldanix.WorkView.Core.DataSet" />.
    /// </summary>
    public class DataSetValue : BasicDataObjectContainer<FenteLor.rmdatasetvalue>, IDataSetValue
    {
        /// <summary>
        /// Only a wrapper. Every property reads straight from the row object, so values reflect
        /// that object as it is at the time of the read.
        /// </summary>
        internal DataSetValue(FenteLor.rmdatasetvalue dataObject) : base(dataObject)
        {
        }

        /// <summary>
        /// The dataset value ID
        /// </summary>
        [DatabaseColumn("dsvalueid")]
        public long ID
        {
            get { return DataObject.dsvalueid; }
        }

        /// <summary>
        /// The pick list option label string value
        /// </summary>
        [DatabaseColumn("datavalue")]
        public string DataValue
        {
            get { return DataObject.datavalue; }
        }

        /// <summary>
        /// The ID of the parent value of this option.
        /// </summary>
        [DatabaseColumn("parentdsvalueid")]
        public long ParentDataID
        {
            // 0 marks a value with no parent. The filtered lookups in DataSet depend on this when
            // no parent value is found.
            get { return DataObject.parentdsvalueid; }
        }

        /// <summary>
        /// The ID of the dataset that contains this value.
        /// </summary>
        [DatabaseColumn("datasetid")]
        public long DataSetID
        {
            get { return DataObject.datasetid; }
        }

        /// <summary>
        /// A fixed ordering for the values; used to order pick list options so they are
        /// displayed in a specific manner.
        /// </summary>
        [DatabaseColumn("sequenceid")]
        public long SequenceID
        {
            // For filter-built values this counts from 0 in result order.
            get { return DataObject.sequenceid; }
        }
    }
}
