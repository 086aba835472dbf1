using System;
using System.Data.SqlClient;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.PlatterManagement.DataObjects
{
    /// <summary>
    /// dgtpecmpathalias data object
    /// </summary>   
    public class DgThirdPartyECMPathAlias : CoreDataObjectContainerDataSourceBased<dgtpecmpathalias>, ICloneable
    {
        /// <summary>
        /// Alias for a file held in a third party ECM store.
        /// </summary>
        public DgThirdPartyECMPathAlias()
            : base()
        { }

        #region Accessors

        public Int64 DiskgroupId
        {
            get
            { return dataObject.diskgroupnum; }

            set
            { dataObject.diskgroupnum = value; }
        }

        public Int64 LogicalPlatterId
        {
            get
            { return dataObject.logicalplatternum; }

            set
            { dataObject.logicalplatternum = value; }
        }

        public Int64 PhysicalPlatterId
        {
            get
            { return dataObject.physicalplatternum; }

            set
            { dataObject.physicalplatternum = value; }
        }

        /// <summary>
        /// Offset, ItemPageNum and ExtraInfo1 are copied as given; this class gives them no meaning
        /// beyond storing them.
        /// </summary>
        public Int64 Offset
        {
			get
			{return dataObject.offset;	}

            set
            { dataObject.offset = value; }
        }

        /// <summary>
        /// Page number within the item, kept alongside the offset.
        /// </summary>
        public Int64 ItemPageNum
        {
            get
            { return dataObject.itempagenum; }

            set
            { dataObject.itempagenum = value; }
        }

        public Int64 ExtraInfo1
        {
            get
            { return dataObject.extrainfo1; }

            set
            { dataObject.extrainfo1 = value; }
        }

        public string FilePath
        {
            get
            { return dataObject.filepath; }

            set
            { dataObject.filepath = value; }
        }

        /// <summary>
        /// The path the file is reached by in place of FilePath.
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
            DgThirdPartyECMPathAlias newObj = (DgThirdPartyECMPathAlias)this.MemberwiseClone();
            //deep clone on the data object
            newObj.dataObject = (dgtpecmpathalias)this.dataObject.Clone();

            //return it
            return newObj;
        }

        #endregion ICloneable Members
    }
}
