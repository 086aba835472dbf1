using System;
using System.Data.SqlClient;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.PlatterManagement.DataObjects
{
	/// <summary>
	/// Maps a file on a physical platter, at a given offset, to an alias path.
	/// </summary>
	public  class DgFileNetPathAlias : CoreDataObjectContainerDataSourceBased<dgfnpathalias>, ICloneable
    {
		public DgFileNetPathAlias() 
			: base()
		{}

		#region Accessors

		public Int64 DiskgroupId
		{
			get
			{return dataObject.diskgroupnum;}

			set
			{dataObject.diskgroupnum = value;}
		}

		public Int64 LogicalPlatterId
		{
			get
			{return dataObject.logicalplatternum;}

			set
			{dataObject.logicalplatternum = value;}
		}

		public Int64 PhysicalPlatterId
		{
			get
			{return dataObject.physicalplatternum;}

			set
			{dataObject.physicalplatternum = value;}
		}

		/// <summary>
		/// Together with the platter numbers and FilePath, the offset distinguishes aliases of
		/// parts of one file.
		/// </summary>
		public Int64 Offset
		{
            get
            { return dataObject.offset; }

            set
            { dataObject.offset = value; }
        }

		public string FilePath
		{
			get
			{return dataObject.filepath;}

			set
			{dataObject.filepath = value;}
		}

		public string Alias
		{
			get
			{return dataObject.aliaspath;}

			set
			{dataObject.aliaspath = value;}
		}
		#endregion

        #region ICloneable Members

        /// <summary>
        /// Clone, and create a new underneath dataObject
        /// </summary>
        /// <returns>Object - boxed DataObjectContainer of the same type as the original</returns>
        /// <remarks>The type of the returned object is the same type as the source</remarks>
        public new Object Clone()
        {
            //shallow clone of full object, which includes other cloned items
            DgFileNetPathAlias newObj = (DgFileNetPathAlias)this.MemberwiseClone();
            //deep clone on the data object
            newObj.dataObject = (dgfnpathalias)this.dataObject.Clone();

            //return it
            return newObj;
        }
		#endregion ICloneable Members
	}
}
