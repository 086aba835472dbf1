/*
 * Exposes one stored operation record under the data source it came from: the ID reads and writes
 * through to the record, the other fields are read-only, and the operation type, property and test
 * operator are cast from the record's numbers to their enums.
 */
using System;
using FenteLor;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Core.Operation
    /// </summary>
    public class Operation : BasicDataObjectContainer<rmoperation>, IOperation
    {
        /// <summary>
        /// The data source name is stored as given, with no check for null or blank.
        /// </summary>
        public Operation(string dataSourceName, rmoperation dObj)
            : base(dObj)
        {
            DataSourceName = dataSourceName;
        }

        /// <inheritdoc />
        public string DataSourceName { get; private set; }

        /// <inheritdoc />
        public long ID
        {
            get { return DataObject.rmoperationid; }
            set { DataObject.rmoperationid = value; }
        }

        /// <inheritdoc />
        public OperationType OperationType
        {
            // The cast does no validation: a number with no matching member gives an undefined
            // enum value rather than an exception, and the same holds for Property and
            // TestOperator.
            get { return (OperationType)DataObject.operationtype; }
        }

        /// <inheritdoc />
        public OperationProperty Property
        {
            get { return (OperationProperty)DataObject.operationproperty; }
        }

        /// <inheritdoc />
        public String Value
        {
            get { return DataObject.value; }
        }

        /// <inheritdoc />
        public Int64 Flags
        {
            get { return DataObject.flags; }
        }

        /// <inheritdoc />
        public Int64 Sequence
        {
            get { return DataObject.seqnum; }
        }

        /// <inheritdoc />
        public Int64 ParentId
        {
            get { return DataObject.parentid; }
        }

        /// <inheritdoc />
        public Int64 RmDescriptionId
        {
            get { return DataObject.rmdescriptionid; }
        }

        /// <inheritdoc />
        public wvOperator TestOperator
        {
            get { return (wvOperator)DataObject.testoperator; }
        }

        /// <inheritdoc />
        public string TestDataAddress
        {
            get { return DataObject.testdataaddress; }
        }
    }
}
