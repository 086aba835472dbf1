/*
 * Exposes one rmusersecurityattribute row read-only through typed properties, with DatabaseColumn
 * attributes naming the column behind most of them, and it derives whether the row is an exclusion
 * from its rights bits.
 */
using Meldanix.Common;
using FenteLor;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.Internal;
using System;

namespace Meldanix.WorkView.Core
{
    public class UserSecurityAttribute : BasicDataObjectContainer<rmusersecurityattribute>, IUserSecurityAttribute
    {
        public UserSecurityAttribute(rmusersecurityattribute dataObject)
            : base(dataObject)
        {
        }

        public Int64 ID
        {
            get { return this.DataObject.usersecurityattributeid; }
        }
     
        [DatabaseColumn("usergroupnum")]
        public Int64 UserGroupNum
	    {
		    get { return this.DataObject.usergroupnum; }
	    }

        [DatabaseColumn("sequenceid")]
        public Int64 SequenceID
	    {
		    get { return this.DataObject.sequenceid; }
	    }

        [DatabaseColumn("tokenname")]
        public String TokenName
	    {
            get { return this.DataObject.tokenname; }
	    }

        [DatabaseColumn("datavalue")]
        public string DataValue
        {
            get { return this.DataObject.datavalue; }
        }

        [DatabaseColumn("rights")]
        public AccessRight Rights
        {
            // The raw column value is cast to AccessRight with no range check, so unknown bits
            // pass through into Rights.
            get { return (AccessRight)this.DataObject.rights; }
        }

        [DatabaseColumn("rmoperator")]
        public Int64 Op
        {
            get { return this.DataObject.rmoperator; }
        }

        [DatabaseColumn("flags")]
        public Int64 Flags
        {
            get { return this.DataObject.flags; }
        }

        /// <summary>
        /// True only when every bit of ExcludeSecurityAttribute is set in Rights, and other rights
        /// bits do not change the result.
        /// </summary>
        public bool IsExclusion
        {
            get { return (this.Rights & AccessRight.ExcludeSecurityAttribute) == AccessRight.ExcludeSecurityAttribute; }
        }
    }
}
