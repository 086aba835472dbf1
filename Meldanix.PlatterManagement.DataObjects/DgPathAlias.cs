using System;
using System.Data.SqlClient;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.PlatterManagement;

namespace Meldanix.PlatterManagement.DataObjects
{
    /// <summary>
    /// dgpathalias data object
    /// </summary>    
    public class DgPathAlias : CoreDataObjectContainerDataSourceBased<dgpathalias>, ICloneable
    {
        #region Constructor

        public DgPathAlias()
            : base()
        { }

        /// <summary>
        /// Either argument may be null; a null platter leaves the three platter numbers at their
        /// defaults, and a null path leaves filepath unset.
        /// </summary>
        public DgPathAlias(PhysicalPlatter platter, string filePath)
            : base()
        {
            if (platter != null)
            {
                this.dataObject.diskgroupnum = platter.DiskgroupId;
                this.dataObject.logicalplatternum = platter.LogicalPlatterId;
                this.dataObject.physicalplatternum = platter.ID;
            }
            if (filePath != null)
            {
                this.dataObject.filepath = filePath;
            }
        }
        #endregion Constructor

        #region Accessors

        /// <summary>
        /// Together with the logical and physical platter numbers and FilePath, this locates the
        /// stored file the alias points at.
        /// </summary>
        public Int64 DiskgroupId
        {
            get
            {return dataObject.diskgroupnum;}

            set
            { dataObject.diskgroupnum = value; }
        }

        public Int64 LogicalPlatterId
        {
            get
            {return dataObject.logicalplatternum;}

            set
            {dataObject.logicalplatternum = value; }
        }

        public Int64 PhysicalPlatterId
        {
            get
            { return dataObject.physicalplatternum; }

            set
            { dataObject.physicalplatternum = value; }
        }

        public string FilePath
        {
            get
            { return dataObject.filepath; }

            set
            { dataObject.filepath = value; }
        }

        /// <summary>
        /// The alternative path stored for the file named by FilePath.
        /// </summary>
        public string Alias
        {
            get
            { return dataObject.aliaspath; }

            set
            { dataObject.aliaspath = value; }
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
            DgPathAlias newObj = (DgPathAlias)this.MemberwiseClone();
            //deep clone on the data object
            newObj.dataObject = (dgpathalias)this.dataObject.Clone();

            //return it
            return newObj;
        }

        #endregion ICloneable Members
    }
}
