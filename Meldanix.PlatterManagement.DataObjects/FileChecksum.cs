using System;
using System.Data.SqlClient;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.PlatterManagement.DataObjects
{
	/// <summary>
	/// Checksum stored for a file, keyed by disk group, logical platter and path.
	/// </summary>
	public class FileChecksum : DataObjectContainer<filechecksum>, ICloneable
    {
		#region Accessors

		public Int64 DiskgroupNum
		{
			get
			{return dataObject.diskgroupnum;}

			set
			{dataObject.diskgroupnum = value;}
		}

		public Int64 LogicalPlatterNum
		{
			get
			{return dataObject.logicalplatternum;}

			set
			{dataObject.logicalplatternum = value;}
		}

		public string FilePath
		{
			get
			{return dataObject.filepath;}

			set
			{dataObject.filepath = value;}
		}

		public string Checksum
		{
			get
			{return dataObject.checksumdata;}

			set
			{dataObject.checksumdata = value;}
		}

		/// <summary>
		/// Written through an int cast, so values must fit in 32 bits.
		/// </summary>
		public FileChecksumType ChecksumType
		{
			get
			{return (FileChecksumType)dataObject.checksumtype;}

			set
			{dataObject.checksumtype = (int)value;}
		}

		/// <summary>
		/// Raw bitmask with no enum meaning applied here.
		/// </summary>
		public Int64 Flags
		{
			get
			{return dataObject.flags;}

			set
			{dataObject.flags = value;}
		}
		#endregion Accessors

        #region ICloneable Members

        /// <summary>
        /// Clone, and create a new underneath dataObject
        /// </summary>
        /// <returns>Object - boxed DataObjectContainer of the same type as the original</returns>
        /// <remarks>The type of the returned object is the same type as the source</remarks>
        public new Object Clone()
        {
            //shallow clone of full object, which includes other cloned items
            FileChecksum newObj = (FileChecksum)this.MemberwiseClone();
            //deep clone on the data object
            newObj.dataObject = (filechecksum)this.dataObject.Clone();

            //return it
            return newObj;
        }
        #endregion ICloneable Members

        /// <summary>
        /// Relies on the base constructor to create the filechecksum row.
        /// </summary>
        public FileChecksum()
        {
        }
    }
}
