/*
 * Stores the keyword assignments that the create-e-form action applies. CreateFormKeywordInfo
 * holds one assignment (keyword type, value, and whether the value is a constant or a property
 * name) as named properties. CreateFormWithKeywordCollection keeps a list of these in the task
 * configuration: a count under "AddKeywordCount" plus per-entry keys named "{property}${index}".
 * The collection also keeps the older single-keyword keys "KeywordTypeID" and "KeywordValue" in
 * step. loadValues folds them into the list, AddImpl migrates them and mirrors constant entries
 * into them, and ClearImpl removes them. Write and CopyToITaskConfiguration copy the same key set
 * to a writer or to another configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Configuration.Repository;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EForms.Actions.CreateEForm
{
    public class CreateFormKeywordInfo : MultiValueType
    {
        internal const string PROP_DOC_ADDKEYWORDTYPEID = "AddKeywordTypeID";
        internal const string PROP_DOC_ADDKEYWORDVALUE = "AddKeywordValue";
        internal const string PROP_DOC_KEYWORDVALUESOURCE = "KeywordValueSource";

        public ItemID KeywordTypeID
        {
            get { return ( ItemID )this[PROP_DOC_ADDKEYWORDTYPEID]; }
            set 
            { 
                this[PROP_DOC_ADDKEYWORDTYPEID] = value; 
                this.OnPropertyChanged( "KeywordTypeID" );
            }
        }

		public KeywordValueSource ValueSource
		{
			get
			{
				// Entries saved without a source key read back as Constant.
				var sourceId = this[PROP_DOC_KEYWORDVALUESOURCE];
				if( sourceId == null )
				{
					return KeywordValueSource.Constant;
				}

				// The value is unboxed as long first, because the setter stores a long; unboxing
				// straight to the enum type would need the boxed value to be of that exact type.
				return ( KeywordValueSource )( long )sourceId;
			}
			set
			{
				this[PROP_DOC_KEYWORDVALUESOURCE] = ( long )value;
				this.OnPropertyChanged( "ValueSource" );
				// ValueSourceAsString is derived from ValueSource, so bound displays are told to
				// refresh it too.
				this.OnPropertyChanged( "ValueSourceAsString" );
			}
		}

		public string KeywordValue
        {
            get { return ( string )this[PROP_DOC_ADDKEYWORDVALUE]; }
            set 
            { 
                this[PROP_DOC_ADDKEYWORDVALUE] = value; 
                this.OnPropertyChanged( "KeywordValue" );
            }
        }

		// for bound list display
		public string ValueSourceAsString
		{
			get
			{
				if( this.ValueSource == KeywordValueSource.Property )
				{
					return Strings.GetString( "STR_RC_PROPERTY" );
				}

				return Strings.GetString( "STR_OS_CONSTANT" );
			}
		}

		public override string ToString()
		{
			return string.Format( "{0} => {1} ({2})", this.KeywordTypeID, this.KeywordValue, this.ValueSource );
		}

        /// <summary>
        /// All three fields must match. loadValues relies on this to avoid adding the legacy
        /// keyword a second time when an indexed entry with the same type, value and Constant
        /// source already exists.
        /// </summary>
        public override bool Equals( MultiValueType obj )
        {
            CreateFormKeywordInfo compare = obj as CreateFormKeywordInfo;
            if( compare != null )
            {
                return compare.KeywordTypeID == this.KeywordTypeID &&
                        compare.KeywordValue == this.KeywordValue &&
						compare.ValueSource == this.ValueSource;
            }
            else
            {
                return base.Equals( obj );
            }
        }

        /// <summary>
        /// These names form the per-entry keys. Write and CopyToITaskConfiguration rebuild them
        /// with a "$index" suffix, for example "AddKeywordValue$1" for the second entry.
        /// </summary>
        protected internal override string[] propertyNames()
        {
            return new string[]
            { 
                PROP_DOC_ADDKEYWORDTYPEID,
                PROP_DOC_ADDKEYWORDVALUE,
				PROP_DOC_KEYWORDVALUESOURCE
            };
        }
    }

    public class CreateFormWithKeywordCollection : MultiValueCollection<CreateFormKeywordInfo>
	{
		public const string PROP_DOC_ADDKEYWORDCOUNT = "AddKeywordCount";
		private const string PROP_LEGACY_KEYWORDTYPEID = "KeywordTypeID";
		private const string PROP_LEGACY_KEYWORDVALUE = "KeywordValue";

		public CreateFormWithKeywordCollection( ITaskConfiguration configuration )
			: base( configuration, PROP_DOC_ADDKEYWORDCOUNT )
		{
		}

		/// <summary>
		/// Returns false without adding anything when there is no backing configuration.
		/// </summary>
		protected override bool AddImpl( CreateFormKeywordInfo item )
		{
			// special case: legacy support
			// if we are upgrading from a previous version, we need
			// to preserve the existing keyword
			if( configuration == null )
			{
				return false;
			}

			// A missing count means no indexed entries have been stored yet.
			if( !configuration.TryGetValue( this.PropertyKey, out long itemCount ) )
			{
				itemCount = 0;
			}

			// Example: a legacy configuration holds KeywordTypeID X and no count. loadValues then
			// yields [X], so Count is 1 and itemCount is 0. X is persisted as an indexed entry
			// before the new item, so it is not lost.
			if( this.Count == 1 && itemCount == 0 && configuration.ContainsKey( PROP_LEGACY_KEYWORDTYPEID ) )
			{
				base.AddImpl( this.valuesCache[0] );
			}

			// super legacy: keep the single-keyword properties for older consumers
			if( item.ValueSource == KeywordValueSource.Constant )
			{
				configuration[PROP_LEGACY_KEYWORDTYPEID] = item.KeywordTypeID;
				configuration[PROP_LEGACY_KEYWORDVALUE] = item.KeywordValue;
			}

			return base.AddImpl( item );
		}

		protected override bool ClearImpl()
		{
			// special case: legacy support
			if( configuration != null )
			{
				// Removing the legacy keys stops loadValues from bringing the old keyword back
				// after a clear.
				configuration.Remove( PROP_LEGACY_KEYWORDTYPEID );
				configuration.Remove( PROP_LEGACY_KEYWORDVALUE );
			}

			return base.ClearImpl();
		}

		protected override List<CreateFormKeywordInfo> loadValues()
		{
			List<CreateFormKeywordInfo> result = base.loadValues();

			// special case: legacy support
			// if we are upgrading from a previous version, we need
			// to preserve the existing keyword
			if( configuration.ContainsKey( PROP_LEGACY_KEYWORDTYPEID ) )
			{
				CreateFormKeywordInfo legacyInfo = new CreateFormKeywordInfo();
				legacyInfo.KeywordTypeID = ( ItemID )configuration[PROP_LEGACY_KEYWORDTYPEID];
				legacyInfo.KeywordValue = ( string )configuration[PROP_LEGACY_KEYWORDVALUE];
				legacyInfo.ValueSource = KeywordValueSource.Constant;

				// The legacy keyword is skipped when its type is ItemID.None, which is what
				// SetDefaultConfiguration stores. It is also skipped when an equal entry is
				// already in the list.
				if( legacyInfo.KeywordTypeID != ItemID.None &&
					!result.Any( o => o.Equals( legacyInfo ) ) )
				{
					result.Add( legacyInfo );
				}
			}

			return result;
		}

		// special case: some config pages should write some of these properties rather
		// than add/delete
		public void Write( ITaskTypeConfigurationWriter writer )
		{
			// legacy support
			if( configuration.TryGetValue( PROP_LEGACY_KEYWORDTYPEID, out IItemID itemID ) )
			{
				writer.Set( PROP_LEGACY_KEYWORDTYPEID, itemID );
			}

			if( configuration.TryGetValue( PROP_LEGACY_KEYWORDVALUE, out string keywordValue ) )
			{
				writer.Set( PROP_LEGACY_KEYWORDVALUE, keywordValue );
			}

			// add-keywords specific
			if( configuration.TryGetValue( PROP_DOC_ADDKEYWORDCOUNT, out long count ) )
			{
				writer.Set( PROP_DOC_ADDKEYWORDCOUNT, count );

				for( int i = 0; i < count; i++ )
				{
					var key = string.Format( "{0}${1}", CreateFormKeywordInfo.PROP_DOC_ADDKEYWORDTYPEID, i );
					if( configuration.TryGetValue( key, out IItemID typeID ) )
					{
						writer.Set( key, typeID );
					}

					key = string.Format( "{0}${1}", CreateFormKeywordInfo.PROP_DOC_KEYWORDVALUESOURCE, i );
					if( configuration.TryGetValue( key, out long source ) )
					{
						writer.Set( key, source );
					}

					key = string.Format( "{0}${1}", CreateFormKeywordInfo.PROP_DOC_ADDKEYWORDVALUE, i );
					if( configuration.TryGetValue( key, out string keywordValue2 ) )
					{
						writer.Set( key, keywordValue2 );
					}
				}
			}
		}

		// special case: some config pages should write some of these properties rather
		// than add/delete
		public void CopyToITaskConfiguration( ITaskConfiguration config )
		{
			// legacy support
			if( configuration.TryGetValue( PROP_LEGACY_KEYWORDTYPEID, out IItemID itemID ) )
			{
				config.Set( PROP_LEGACY_KEYWORDTYPEID, itemID );
			}

			if( configuration.TryGetValue( PROP_LEGACY_KEYWORDVALUE, out string keywordValue ) )
			{
				config.Set( PROP_LEGACY_KEYWORDVALUE, keywordValue );
			}

			// add-keywords specific
			if( configuration.TryGetValue( PROP_DOC_ADDKEYWORDCOUNT, out long count ) )
			{
				config.Set( PROP_DOC_ADDKEYWORDCOUNT, count );

				for( int i = 0; i < count; i++ )
				{
					var key = string.Format( "{0}${1}", CreateFormKeywordInfo.PROP_DOC_ADDKEYWORDTYPEID, i );
					if( configuration.TryGetValue( key, out IItemID typeID ) )
					{
						config.Set( key, typeID );
					}

					key = string.Format( "{0}${1}", CreateFormKeywordInfo.PROP_DOC_KEYWORDVALUESOURCE, i );
					if( configuration.TryGetValue( key, out long source ) )
					{
						config.Set( key, source );
					}

					key = string.Format( "{0}${1}", CreateFormKeywordInfo.PROP_DOC_ADDKEYWORDVALUE, i );
					if( configuration.TryGetValue( key, out string keywordValue2 ) )
					{
						config.Set( key, keywordValue2 );
					}
				}
			}
		}
	}
}
