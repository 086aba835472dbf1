using System;
using System.Data.SqlClient;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.PlatterManagement.DataObjects
{
	/// <summary>
	/// Identifies a document revision and its modification time for migration.
	/// </summary>
	public class MigrateNewDocuments : DataObjectContainer<newdocuments>, ICloneable
    {
		public long DocumentID
		{
            get { return dataObject.itemnum; }
			set { dataObject.itemnum = value; }
		}

		public long RevisionID
		{
            get { return dataObject.docrevnum; }
			set { dataObject.docrevnum = value; }
		}

		public DateTime DateModified
		{
            get { return dataObject.datemodified; }
			set { dataObject.datemodified = value; }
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
            MigrateNewDocuments newObj = (MigrateNewDocuments)this.MemberwiseClone();
            //deep clone on the data object
            newObj.dataObject = (newdocuments)this.dataObject.Clone();

            //return it
            return newObj;
        }
        #endregion ICloneable Members

        /// <summary>
        /// Relies on the base constructor to create the newdocuments row.
        /// </summary>
        public MigrateNewDocuments()
        {
        }
    }
}
