using System;
using System.Data.SqlClient;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.PlatterManagement.DataObjects
{
	/// <summary>
	/// Names a stored file by disk group, logical platter and path for migration.
	/// </summary>
	public class MigrateNewDocumentFiles : DataObjectContainer<newdocumentfiles>, ICloneable
	{
		public long DiskgroupId
		{
			get { return dataObject.diskgroupnum; }
			set { dataObject.diskgroupnum = value; }
		}

		public long LogicalPlatterId
		{
			get { return dataObject.logicalplatternum; }
			set { dataObject.logicalplatternum = value; }
		}

		public string FilePath
		{
			get { return dataObject.filepath; }
			set { dataObject.filepath = value; }
		}

        #region ICloneable Members

        /// <summary>
        /// Clone, and create a new underneath dataObject
        /// </summary>
        /// <returns>Object - boxed DataObjectContainer of the same type as the original</returns>
        /// <remarks>The type of the returned object is the same type as the source</remarks>
        public new Object Clone()
        {
            //shallow clone of full object, which includes other cloned items
            MigrateNewDocumentFiles newObj = (MigrateNewDocumentFiles)this.MemberwiseClone();
            //deep clone on the data object
            newObj.dataObject = (newdocumentfiles)this.dataObject.Clone();

            //return it
            return newObj;
        }
        #endregion ICloneable Members

        /// <summary>
        /// Relies on the base constructor to create the newdocumentfiles row.
        /// </summary>
        public MigrateNewDocumentFiles()
        {
        }
	}
}
