/*
 * Wraps a tpcfdocerrors row that holds, per item, an error count plus the date, message, class and
 * code of the latest error. Each property reads or writes the row directly.
 */
using System;

using FenteLor;
using Meldanix.Common.Core.Model.PlatterManagement;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class DocErrorsRecord
    {
        internal tpcfdocerrors DataObject { get; set; }

        internal DocErrorsRecord(tpcfdocerrors dataObject)
        {
            DataObject = dataObject;
        }

        /// <summary>
        /// The parameterless constructor starts from a new, empty tpcfdocerrors row.
        /// </summary>
        internal DocErrorsRecord()
            : this(new tpcfdocerrors())
        {
        }

        internal long ItemNum
        {
            get { return DataObject.itemnum; }
            set { DataObject.itemnum = value; }
        }

        internal long ErrorCount
        {
            get { return DataObject.errorcount; }
            set { DataObject.errorcount = value; }
        }

        internal DateTime LastErrorDate
        {
            get { return DataObject.lasterrordate; }
            set { DataObject.lasterrordate = value; }
        }

        internal String LastErrorMessage
        {
            get { return DataObject.lasterrormessage; }
            set { DataObject.lasterrormessage = value; }
        }

        internal ErrorClass LastErrorClass
        {
            // LastErrorClass is stored as the integer value of ErrorClass. The cast back does not
            // check that the value is a defined member.
            get { return (ErrorClass) DataObject.lasterrorclass; }
            set { DataObject.lasterrorclass = (int) value; }
        }

        internal long LastErrorCode
        {
            get { return DataObject.lasterrorcode; }
            set { DataObject.lasterrorcode = value; }
        }

    }
}
