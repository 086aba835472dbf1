using System;
using System.Data.SqlClient;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.PlatterManagement.DataObjects
{
	/// <summary>
	/// Record of a file removed from a physical platter.
	/// </summary>
	public class DeletedFile : DataObjectContainer<deletedfile>, ICloneable
    {
		/// <summary>
		/// The platter must not be null; its three numbers locate the file, and dataSourceTime
		/// rather than the local clock becomes the deletion date.
		/// </summary>
		public DeletedFile(string fullFilePath, PhysicalPlatter platter, long userID, DateTime dataSourceTime)
            : base()
        {
            this.dataObject.diskgroupnum = platter.DiskgroupId;
            this.dataObject.logicalplatternum = platter.LogicalPlatterId;
            this.dataObject.physicalplatternum = platter.ID;
            this.dataObject.usernum = userID;
            this.dataObject.datedeleted = dataSourceTime;
            this.dataObject.fullfilepath = fullFilePath;
        }

        /// <summary>
		/// Clone, and create a new underneath dataObject
		/// </summary>
		/// <returns>Object - boxed DataObjectContainer of the same type as the original</returns>
		/// <remarks>The type of the returned object is the same type as the source</remarks>
		public new Object Clone()
		{
			//shallow clone of full object, which includes other cloned items
			DeletedFile newObj = (DeletedFile)this.MemberwiseClone();
			//deep clone on the data object
			newObj.dataObject = (deletedfile)this.dataObject.Clone();

			//return it
			return newObj;
		}
    }
}
