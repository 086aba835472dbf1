/*
 * An internal wrapper over a repair history record. It shares the file, job, date-found and
 * error-type fields of S3AnalysisBadFile, and adds the repair date and a user number. Each
 * property reads or writes the wrapped DataObject, and ErrorType is cast between S3BadFileType and
 * long.
 */
using Meldanix.Common.Core.Model.PlatterManagement;
using FenteLor;
using System;

namespace Meldanix.PlatterManagement.DataObjects
{
    internal class S3RepairHistory : DataObjectWrapper<s3dgarepairhist>
    {

        /// <summary>
        /// The default constructor wraps a new empty s3dgarepairhist, so setters work at once.
        /// </summary>
        public S3RepairHistory() : this(new s3dgarepairhist()) { }

        public S3RepairHistory(s3dgarepairhist dataObject) : base(dataObject) { }

        public long FileNum
        {
            get { return DataObject.filenum; }
            set { DataObject.filenum = value; }
        }

        public long JobNum
        {
            get { return DataObject.s3dgajobnum; }
            set { DataObject.s3dgajobnum = value; }
        }

        public DateTime DateFound
        {
            get { return DataObject.datefound; }
            set { DataObject.datefound = value; }
        }
        public S3BadFileType ErrorType
        {
            get { return (S3BadFileType)DataObject.errortype; }
            set { DataObject.errortype = (long)value; }
        }
        public DateTime DateRepaired
        {
            get { return DataObject.daterepaired; }
            set { DataObject.daterepaired = value; }
        }
        public long UserNum
        {
            get { return DataObject.usernum; }
            set { DataObject.usernum = value; }
        }


    }
}
