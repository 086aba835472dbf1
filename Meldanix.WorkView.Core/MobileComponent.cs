using Schema = FenteLor;
using System;
using Meldanix.Common;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
    internal class MobileComponent :
        BasicDataObjectContainer<Schema.rmmobilecomponent>,
        IMobileComponent,
        ICoreObjectIndexedById
    {
        /// <summary>
        /// Construction rejects a null, empty or whitespace data source name, so DataSourceName is
        /// always a non-blank value for any built instance.
        /// </summary>
        public MobileComponent( string dataSourceName, Schema.rmmobilecomponent dataObject )
            :
            base( dataObject )
        {
            Guard.StringIsNotNullOrWhitespace( dataSourceName, "dataSourceName" );
            DataSourceName = dataSourceName;
        }

        public string DataSourceName
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the ID
        /// </summary>
        public Int64 ID
        {
            // Setting ID overwrites the row key directly; Initialize also writes this same column,
            // so the later write wins.
            get { return DataObject.mobilecomponentid; }
            set { DataObject.mobilecomponentid = value; }
        }

        /// <summary>
        /// Gets or sets the ComponentType
        /// </summary>
        public Int64 ComponentType
        {
            get { return DataObject.componenttype; }
            set { DataObject.componenttype = value; }
        }

        /// <summary>
        /// Gets or sets the ParentId
        /// </summary>
        public Int64 ParentId
        {
            get { return DataObject.parentid; }
            set { DataObject.parentid = value; }
        }

        /// <summary>
        /// Gets or sets the Flags
        /// </summary>
        public Int64 Flags
        {
            get { return DataObject.flags; }
            set { DataObject.flags = value; }
        }

        /// <summary>
        /// Gets or sets the MobileCompTitle
        /// </summary>
        public string MobileCompTitle
        {
            get { return DataObject.mobilecomptitle; }
            set { DataObject.mobilecomptitle = value; }
        }

        /// <summary>
        /// Gets or sets the RmDescriptionId
        /// </summary>
        public Int64 RmDescriptionId
        {
            get { return DataObject.rmdescriptionid; }
            set { DataObject.rmdescriptionid = value; }
        }

        /// <summary>
        /// Gets or sets the SeqNum
        /// </summary>
        public Int64 SeqNum
        {
            get { return DataObject.seqnum; }
            set { DataObject.seqnum = value; }
        }

        /// <summary>
        /// Gets or sets the MobileAppPageId
        /// </summary>
        public Int64 MobileAppPageId
        {
            // This property name differs from its column: it maps to primarycomponentid, so
            // queries and schema changes must use that column name.
            get { return DataObject.primarycomponentid; }
            set { DataObject.primarycomponentid = value; }
        }

        /// <summary>
        /// Replaces any existing ID with a newly generated key. The generator uses the
        /// DataSourceName given to the constructor, and the table name comes from the
        /// rmmobilecomponent schema definition.
        /// </summary>
        public void Initialize( string dataSourceName )
        {
            DataObject.mobilecomponentid = KeyGenerator.GenerateKey<rmkey>( DataSourceName, Meldanix.Data.TableDefinitionManager.GetTableDefinition<Schema.rmmobilecomponent>( false ).TableName );
        }
    }
}
