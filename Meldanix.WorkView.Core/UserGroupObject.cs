/*
 * Wraps one rmusergobject row as an entry that gives a user group rights to an object key of a
 * given object type, and it assigns the row a generated ID when it has none.
 */
using Meldanix.Common;
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.Internal;
using Guard = Meldanix.Common.Guard;
using Schema = FenteLor;

namespace Meldanix.WorkView.Core
{
    class UserGroupObject : BasicDataObjectContainer<rmusergobject>, IUserGroupObject
    {
        /// <summary>
        /// Rejects a null or whitespace data source name, which GenerateIdIfRequired later passes
        /// to the key generator.
        /// </summary>
        public UserGroupObject(string dataSourceName, rmusergobject dataObject)
            : base(dataObject)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            DataSourceName = dataSourceName;
        }

        public string DataSourceName { get; private set; }

        #region IUserGroupObject members

        public long ID
        {
            get
            {
                return DataObject.usergobjectid;
            }
            set
            {
                DataObject.usergobjectid = value;
            }
        }

        public long UserGroupNum
        {
            get
            {
                return DataObject.usergroupnum;
            }
        }

        public ObjectType ObjectType
        {
            get
            {
                // The stored value is narrowed to int before becoming the enum and is widened back
                // to long on set.
                return (ObjectType)(int)DataObject.rmobjecttype;
            }
            set
            {
                DataObject.rmobjecttype = (long)(int)value;
            }
        }

        public AccessRight Rights
        {
            get 
            { 
                return (AccessRight)DataObject.rights;
            }
        }

        public long ObjectKey
        {
            get
            {
                return DataObject.rmobjectkey;
            }
            set
            {
                DataObject.rmobjectkey = value;
            }
        }
        #endregion

        /// <summary>
        /// An ID of 0 or below counts as unassigned and gets a key from the rmkey generator for
        /// this data source and the rmusergobject table, and a positive ID is left unchanged on
        /// repeat calls.
        /// </summary>
        public void GenerateIdIfRequired()
        {
            if (ID <= 0)
            {
                ID = Schema.KeyGenerator.GenerateKey<rmkey>(DataSourceName, TableDefinitionManager.GetTableDefinition<rmusergobject>(false).TableName);
            }
        }
    }
}
