/*
 * An internal wrapper over a bad-file record, with each property reading or writing the wrapped
 * DataObject directly. JobNum maps to the s3dgajobnum column, the same column S3AnalysisJob uses
 * for its JobNum. ErrorType stores the S3BadFileType enum as a long.
 */
using Meldanix.Common.Core.Model.PlatterManagement;
using FenteLor;
using System;

namespace Meldanix.PlatterManagement.DataObjects
{
    internal class S3AnalysisBadFile: DataObjectWrapper<s3dgabadfile>
    {
        /// <summary>
        /// The parameterless constructor creates a new s3dgabadfile, so setters have a record to
        /// write to without one being loaded.
        /// </summary>
        public S3AnalysisBadFile() : this(new s3dgabadfile()) { }

        public S3AnalysisBadFile(s3dgabadfile dataObject) : base(dataObject) { }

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
        public string LastError
        {
            get { return DataObject.lasterror; }
            set { DataObject.lasterror = value; }
        }


    }
}
