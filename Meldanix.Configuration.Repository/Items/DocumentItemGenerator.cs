using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Common.Core.Workflow.Flags;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
	/// <summary>
	/// Provides interactions for adding and modifying document generator items to the repository.
	/// </summary>
	public class DocumentItemGenerator
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DocumentItemGenerator"/> class
		/// </summary>
		/// <param name="itemGenerator">The generator <see cref="RepositoryItem"/> to use</param>
		public DocumentItemGenerator( ItemGenerator itemGenerator )
		{
			_itemGenerator = itemGenerator;
			_itemData = itemGenerator.RepositoryItemData;
			// Only the first stored wfgeneratordoc is used. If the item has none, a blank one is
			// created and attached, so every property and setter below always has a backing object
			// to read or write.
			_wfgeneratordoc = _itemData.GetDataObject<wfgeneratordoc>(); 			//Loads the first instance of itemtypeObject into the data
			if( _wfgeneratordoc == null )
			{
				_wfgeneratordoc = new wfgeneratordoc();
				_itemData.AddDataObject( _wfgeneratordoc );
			}
		}

		/// <summary>
		/// The unique <see cref="ItemID"/> for the <see cref="DocumentType"/> that is being generated
		/// </summary>
		public ItemID DocumentTypeID => new ItemID(RepositoryItemType.DocumentType, _wfgeneratordoc.itemtypenum);

		/// <summary>
		/// The unique <see cref="ItemID"/> for the UnityForm that will be publish if this configuration is used as a UnityForm generator
		/// </summary>
		public ItemID DocumentUnityFormID => new ItemID(RepositoryItemType.UnityForm, _wfgeneratordoc.ufformnum);

		/// <summary>
		/// The stored contents of the Document or template for the item being created
		/// </summary>
		public string DocumentContents => _wfgeneratordoc.itemcontent;

		/// <summary>
		/// Gets a boolean for whether this DocumentItemGenerator is a UnityForm type
		/// </summary>
		public bool DocumentIsUnityForm => _wfgeneratordoc.flags.IsFlagSet( WFGeneratorDocFlags.WFGenDocIsUnityForm );

		/// <summary>
		/// The type of content that this generator item was set to contain
		/// </summary>
		public GeneratorContentType ContentType => _wfgeneratordoc.flags.IsFlagSet( WFGeneratorDocFlags.WFGenDocContentIsDocument ) 
			? GeneratorContentType.Document
			: GeneratorContentType.Template;

		/// <summary>
		/// The handle to an existing Document to be used as the generator item
		/// </summary>
		public long DocumentHandle => _wfgeneratordoc.itemnum;

		/// <summary>
		/// The keyword configuration items
		/// </summary>
		public IEnumerable<KeywordConfiguration> KeywordConfigList
		{
			get
			{
				// This is double-checked locking. The first null test skips the lock once the list
				// is built. The second test, inside the lock, stops two threads that both saw null
				// from building the list twice.
				if( _keywordConfigList == null )
				{
					lock( _lock )
					{
						if( _keywordConfigList == null )
						{
							// The list is built from whatever keyword rows the item data holds
							// now. If there are none, the result is an empty list, never null.
							List<KeywordConfiguration> configList = new List<KeywordConfiguration>();
							foreach( var config in _itemData.GetDataObjects<wfgendocxkeywordconfig>() )
							{
								KeywordConfiguration keywordConfigData = new KeywordConfiguration( config );
								configList.Add( keywordConfigData );
							}
							// The field is assigned only after the list is complete, so no reader
							// outside the lock sees a partly filled list.
							_keywordConfigList = configList;
						}
					}
				}
				return _keywordConfigList;
			}
		}

		/// <summary>
		/// The field configuration items
		/// </summary>
		public IEnumerable<FieldConfiguration> FieldConfigList
		{
			get
			{
				// This uses the same double-checked pattern as KeywordConfigList, guarded by the
				// same shared lock object.
				if( _fieldConfigList == null )
				{
					lock( _lock )
					{
						if( _fieldConfigList == null )
						{
							List<FieldConfiguration> configList = new List<FieldConfiguration>();
							foreach( var config in _itemData.GetDataObjects<wfgendocxfieldconfig>() )
							{
								FieldConfiguration fieldConfigData = new FieldConfiguration( config );
								configList.Add( fieldConfigData );
							}
							// The field is assigned only after all rows are wrapped, so readers
							// never see a partial list.
							_fieldConfigList = configList;
						}
					}
				}
				return _fieldConfigList;
			}
		}

		/// <summary>
		/// Sets the keyword configuration data for the generator item.
		/// </summary>
		public Task SetKeywordConfigListAsync( IEnumerable<KeywordConfiguration> keywordConfigList, CancellationToken cancellation )
		{
			// Every existing keyword row is removed before the new ones are added. Reversing the
			// order would delete the rows just added. An empty input leaves the item with no
			// keyword configuration.
			_itemData.RemoveDataObjectsOfType<wfgendocxkeywordconfig>();
			_itemData.AddDataObjects( keywordConfigList.Select( o => o.DataObject ).ToList() );
			// Clearing the cache makes the next read of KeywordConfigList rebuild its wrappers
			// from the rows just stored.
			_keywordConfigList = null; // force NURL with first access call
			// The change is reported through the owning generator with ChangeType.Unknown, tagged
			// with docGenString.
			return OnModifyAsync( cancellation );
		}

		/// <summary>
		/// Sets the field configuration data for the generator item.
		/// </summary>
		public Task SetFieldConfigListAsync( List<FieldConfiguration> fieldConfigList, CancellationToken cancellation )
		{
			// As with keywords, removal must come before the add. An empty list leaves no field
			// rows.
			_itemData.RemoveDataObjectsOfType<wfgendocxfieldconfig>();
			_itemData.AddDataObjects( fieldConfigList.Select( o => o.DataObject ).ToList() );
			// Clearing the cache makes the next read of FieldConfigList reflect the new rows.
			_fieldConfigList = null; // force NURL with first access call
			return OnModifyAsync( cancellation );
		}

		/// <summary>
		/// Sets the document data for the generator item.
		/// </summary>
		public Task SetDocumentDataAsync( ItemID documentTypeID, GeneratorContentType contentType, string documentContents, long documentHandle, CancellationToken cancellation )
		{
			_wfgeneratordoc.itemtypenum = documentTypeID.DatabaseID;

			// At most one content flag ends up set. Document sets only the document flag, Template
			// sets only the template flag, and any other value clears both.
			bool contentIsDocument = contentType == GeneratorContentType.Document;
			bool contentIsTemplate = contentType == GeneratorContentType.Template;
			// The UnityForm flag is not touched here, so an item set up earlier by
			// SetUnityDataAsync keeps that flag.
			_wfgeneratordoc.flags = _wfgeneratordoc.flags 
				.SetFlag( WFGeneratorDocFlags.WFGenDocContentIsDocument, contentIsDocument )
				.SetFlag( WFGeneratorDocFlags.WFGenDocContentIsTemplate, contentIsTemplate );
			_wfgeneratordoc.itemcontent = documentContents;
			_wfgeneratordoc.itemnum = documentHandle;

			return OnModifyAsync( cancellation );
		}

		/// <summary>
		/// Sets the document data for the generator item to use a UnityForm.
		/// </summary>
		public Task SetUnityDataAsync( ItemID documentTypeID, ItemID unityFormID, CancellationToken cancellation )
		{
			_wfgeneratordoc.itemtypenum = documentTypeID.DatabaseID;
			_wfgeneratordoc.ufformnum = unityFormID.DatabaseID;
			// Only the UnityForm flag is set here. The content flags, itemcontent and itemnum keep
			// their earlier values.
			_wfgeneratordoc.flags = _wfgeneratordoc.flags
				.SetFlag( WFGeneratorDocFlags.WFGenDocIsUnityForm, true );

			return OnModifyAsync( cancellation );
		}

		private Task OnModifyAsync( CancellationToken cancellation )
		{
			// Every setter funnels through this call, so each one reports a modification.
			return _itemGenerator.OnModifiedAsync( RepositoryItem.ChangeType.Unknown, docGenString, cancellation );
		}

		/// <summary>
		/// Keyword Configuration values for the generator item
		/// </summary>
		public class KeywordConfiguration
		{
			private wfgendocxkeywordconfig _dbObject;

			/// <summary>
			/// Constructor for new KeywordConfiguration object
			/// </summary>
			public KeywordConfiguration()
			{
				_dbObject = new wfgendocxkeywordconfig();
			}

			/// <summary>
			/// Constructor for existing KeywordConfiguration in the database
			/// </summary>
			public KeywordConfiguration( wfgendocxkeywordconfig dbObject )
			{
				// The wrapper holds the row itself, not a copy, so the setters below change the
				// stored object directly.
				_dbObject = dbObject;

				// Fix-up for MSSQL where the value will be truncated if it is at the column's data width
				if( dbObject.genkeyprefixlen > dbObject.genkeyprefix.Length )
				{
					// The prefix is padded back to its recorded length. For example, a prefix
					// stored as "AB " with length 3 that reads back as "AB" becomes "AB " again.
					dbObject.genkeyprefix = dbObject.genkeyprefix.PadRight( (int)dbObject.genkeyprefixlen );
				}
			}

			/// <summary>
			/// The keyword type for this configuration
			/// </summary>
			public ItemID TypeID
			{
				get => new ItemID( RepositoryItemType.KeywordType, _dbObject.keytypenum );
				set => _dbObject.keytypenum = value.DatabaseID;
			}

			/// <summary>
			/// The keyword constant for this configuration
			/// </summary>
			public string Constant
			{
				get => _dbObject.genkeyconstant;
				set => _dbObject.genkeyconstant = value;
			}

			/// <summary>
			/// The Currency Format (number) for this configuration
			/// </summary>
			public long CurrencyFormatID
			{
				get => _dbObject.currencyformatnum;
				set => _dbObject.currencyformatnum = value;
			}

			/// <summary>
			/// The keyword's numeric start range for this configuration
			/// </summary>
			public long RangeStart
			{
				get => _dbObject.genkeystartrange;
				set => _dbObject.genkeystartrange = value;
			}

			/// <summary>
			/// The keyword's numeric end range for this configuration
			/// </summary>
			public long RangeEnd
			{
				get => _dbObject.genkeyendrange;
				set => _dbObject.genkeyendrange = value;
			}

			/// <summary>
			/// The keyword's date start range for this configuration
			/// </summary>
			public DateTime DateRangeStart
			{
				get => _dbObject.genkeystartdaterange;
				set => _dbObject.genkeystartdaterange = value;
			}

			/// <summary>
			/// The keyword's end start range for this configuration
			/// </summary>
			public DateTime DateRangeEnd
			{
				get => _dbObject.genkeyenddaterange;
				set => _dbObject.genkeyenddaterange = value;
			}

			/// <summary>
			/// The formatting prefix for this configuration
			/// </summary>
			public string Prefix
			{
				get => _dbObject.genkeyprefix;
				set
				{
					_dbObject.genkeyprefix = value;
					// The length is recorded so the padding in the constructor can restore
					// trailing spaces. "ID-" records 3, while null, empty or whitespace-only
					// values such as "  " record 0.
					_dbObject.genkeyprefixlen = string.IsNullOrWhiteSpace( value ) ? 0L : value.Length;
				}
			}

			/// <summary>
			/// The generation type used for this configuration
			/// </summary>
			public GeneratorValueTypes ValueType
			{
				get
				{
					// The flags are tested in a fixed order, so if more than one is set, the
					// earlier one wins. If none of these flags is set, the result is Currency.
					if( _dbObject.flags.IsFlagSet( WFGenDocXKeywordConfigFlags.WFGenDocXKWConfigUseStringConstant ) ) return GeneratorValueTypes.Static;
					if( _dbObject.flags.IsFlagSet( WFGenDocXKeywordConfigFlags.WFGenDocXKWConfigUseSequenceNumber ) ) return GeneratorValueTypes.Sequence;
					if( _dbObject.flags.IsFlagSet( WFGenDocXKeywordConfigFlags.WFGenDocXKWConfigUseRangeNumber ) ) return GeneratorValueTypes.NumericRange;
					if( _dbObject.flags.IsFlagSet( WFGenDocXKeywordConfigFlags.WFGenDocXKWConfigUseRangeDate ) ) return GeneratorValueTypes.DateRange;
					if( _dbObject.flags.IsFlagSet( WFGenDocXKeywordConfigFlags.WFGenDocXKWConfigUseCurrentValue ) ) return GeneratorValueTypes.Reference;
					return GeneratorValueTypes.Currency;
				}
				set
				{
					// A value with no case below leaves the flags unchanged.
					switch( value ) {
						case GeneratorValueTypes.Static:
							_dbObject.flags = SetKeywordFlag( _dbObject.flags, WFGenDocXKeywordConfigFlags.WFGenDocXKWConfigUseStringConstant );
							break;
						case GeneratorValueTypes.Sequence:
							_dbObject.flags = SetKeywordFlag( _dbObject.flags, WFGenDocXKeywordConfigFlags.WFGenDocXKWConfigUseSequenceNumber );
							break;
						case GeneratorValueTypes.NumericRange:
							_dbObject.flags = SetKeywordFlag( _dbObject.flags, WFGenDocXKeywordConfigFlags.WFGenDocXKWConfigUseRangeNumber );
							break;
						case GeneratorValueTypes.DateRange:
							_dbObject.flags = SetKeywordFlag( _dbObject.flags, WFGenDocXKeywordConfigFlags.WFGenDocXKWConfigUseRangeDate );
							break;
						case GeneratorValueTypes.Currency:
							_dbObject.flags = SetKeywordFlag( _dbObject.flags, WFGenDocXKeywordConfigFlags.WFGenDocXKWConfigUseCurrency );
							break;
						case GeneratorValueTypes.Reference:
							_dbObject.flags = SetKeywordFlag( _dbObject.flags, WFGenDocXKeywordConfigFlags.WFGenDocXKWConfigUseCurrentValue );
							break;
					}
				}
			}

			/// <summary>
			/// Gets a boolean for whether the prefix is being used for this configuration
			/// </summary>
			public bool IsPrefixSet
			{
				get => _dbObject.flags.IsFlagSet( WFGenDocXKeywordConfigFlags.WFGenDocXKWConfigUsePrefix );
				set => _dbObject.flags = _dbObject.flags.SetFlag( WFGenDocXKeywordConfigFlags.WFGenDocXKWConfigUsePrefix, value );
			}

			/// <summary>
			/// Gets a boolean for whether time should be used for date range for this configuration
			/// </summary>
			public bool UseTime
			{
				get => _dbObject.flags.IsFlagSet( WFGenDocXKeywordConfigFlags.WFGenDocXKWConfigFlagsUseTime );
				set => _dbObject.flags = _dbObject.flags.SetFlag( WFGenDocXKeywordConfigFlags.WFGenDocXKWConfigFlagsUseTime, value );
			}

			/// <summary>
			/// This exposes the underlying row so SetKeywordConfigListAsync can store it.
			/// </summary>
			internal wfgendocxkeywordconfig DataObject => _dbObject;

			private long SetKeywordFlag( long flags, WFGenDocXKeywordConfigFlags flag )
			{
				// The mode flags listed here are cleared before the requested flag is set. The
				// prefix and time flags are kept as they were.
				flags = flags.SetFlag( WFGenDocXKeywordConfigFlags.WFGenDocXKWConfigUseStringConstant, false )
							 .SetFlag( WFGenDocXKeywordConfigFlags.WFGenDocXKWConfigUseSequenceNumber, false )
							 .SetFlag( WFGenDocXKeywordConfigFlags.WFGenDocXKWConfigUseRangeNumber, false )
							 .SetFlag( WFGenDocXKeywordConfigFlags.WFGenDocXKWConfigUseRangeDate, false )
							 .SetFlag( WFGenDocXKeywordConfigFlags.WFGenDocXKWConfigUseCurrentValue, false )
							 .SetFlag( flag, true );
				return flags;
			}
		}

		/// <summary>
		/// Field Configuration values for the generator item
		/// </summary>
		public class FieldConfiguration
		{
			private wfgendocxfieldconfig _dbObject;

			/// <summary>
			/// Constructor for new FieldConfiguration object
			/// </summary>
			public FieldConfiguration()
			{
				_dbObject = new wfgendocxfieldconfig();
			}

			/// <summary>
			/// Constructor for existing FieldConfiguration in the database
			/// </summary>
			public FieldConfiguration( wfgendocxfieldconfig dbObject )
			{
				_dbObject = dbObject;

				// Fix-up for MSSQL where the value will be truncated if it is at the column's data width
				if( dbObject.genkeyprefixlen > dbObject.genkeyprefix.Length )
				{
					// This does the same restoration as the keyword configuration. For example, "X
					// " with length 3 read back as "X" is padded to "X  ".
					dbObject.genkeyprefix = dbObject.genkeyprefix.PadRight( (int)dbObject.genkeyprefixlen );
				}
			}

			/// <summary>
			/// The field name for this configuration
			/// </summary>
			public string Name
			{
				get => _dbObject.wffieldname;
				set => _dbObject.wffieldname = value;
			}

			/// <summary>
			/// The generator constant for this configuration
			/// </summary>
			public string Constant
			{
				get => _dbObject.genkeyconstant;
				set => _dbObject.genkeyconstant = value;
			}

			/// <summary>
			/// The keyword's numeric start range for this configuration
			/// </summary>
			public long RangeStart
			{
				get => _dbObject.genkeystartrange;
				set => _dbObject.genkeystartrange = value;
			}

			/// <summary>
			/// The keyword's numeric end range for this configuration
			/// </summary>
			public long RangeEnd
			{
				get => _dbObject.genkeyendrange;
				set => _dbObject.genkeyendrange = value;
			}

			/// <summary>
			/// The keyword's date start range for this configuration
			/// </summary>
			public DateTime DateRangeStart
			{
				get => _dbObject.genkeystartdaterange;
				set => _dbObject.genkeystartdaterange = value;
			}

			/// <summary>
			/// The keyword's end start range for this configuration
			/// </summary>
			public DateTime DateRangeEnd
			{
				get => _dbObject.genkeyenddaterange;
				set => _dbObject.genkeyenddaterange = value;
			}

			/// <summary>
			/// The formatting prefix for this configuration
			/// </summary>
			public string Prefix
			{
				get => _dbObject.genkeyprefix; 
				set
				{ 
					_dbObject.genkeyprefix = value;
					// Whitespace-only or null prefixes record length 0, and any other value
					// records its character count.
					_dbObject.genkeyprefixlen = string.IsNullOrWhiteSpace( value ) ? 0L : value.Length;
				}
			}

			/// <summary>
			/// The generation type used for this configuration
			/// </summary>
			public GeneratorValueTypes ValueType
			{
				get
				{
					// The flags are checked in priority order. If none of the four is set, the
					// result is Reference.
					if( _dbObject.flags.IsFlagSet( WFGenDocXFieldConfigFlags.WFGenDocXFieldConfigFlagsUseStringConstant ) ) return GeneratorValueTypes.Static;
					if( _dbObject.flags.IsFlagSet( WFGenDocXFieldConfigFlags.WFGenDocXFieldConfigFlagsUseSequenceNumber ) ) return GeneratorValueTypes.Sequence;
					if( _dbObject.flags.IsFlagSet( WFGenDocXFieldConfigFlags.WFGenDocXFieldConfigFlagsUseRangeNumber ) ) return GeneratorValueTypes.NumericRange;
					if( _dbObject.flags.IsFlagSet( WFGenDocXFieldConfigFlags.WFGenDocXFieldConfigFlagsUseRangeDate ) ) return GeneratorValueTypes.DateRange;
					return GeneratorValueTypes.Reference;
				}
				set
				{
					// Currency has no case here, so setting it leaves the flags unchanged.
					switch( value ) {
						case GeneratorValueTypes.Static:
							_dbObject.flags = SetFieldFlag( _dbObject.flags, WFGenDocXFieldConfigFlags.WFGenDocXFieldConfigFlagsUseStringConstant );
							break;
						case GeneratorValueTypes.Sequence:
							_dbObject.flags = SetFieldFlag( _dbObject.flags, WFGenDocXFieldConfigFlags.WFGenDocXFieldConfigFlagsUseSequenceNumber );
							break;
						case GeneratorValueTypes.NumericRange:
							_dbObject.flags = SetFieldFlag( _dbObject.flags, WFGenDocXFieldConfigFlags.WFGenDocXFieldConfigFlagsUseRangeNumber );
							break;
						case GeneratorValueTypes.DateRange:
							_dbObject.flags = SetFieldFlag( _dbObject.flags, WFGenDocXFieldConfigFlags.WFGenDocXFieldConfigFlagsUseRangeDate );
							break;
						case GeneratorValueTypes.Reference:
							_dbObject.flags = SetFieldFlag( _dbObject.flags, WFGenDocXFieldConfigFlags.WFGenDocXFieldConfigCurrentValue );
							break;
					}
				}
			}

			/// <summary>
			/// Gets a boolean for whether the prefix is being used for this configuration
			/// </summary>
			public bool IsPrefixSet
			{
				get => _dbObject.flags.IsFlagSet( WFGenDocXFieldConfigFlags.WFGenDocXFieldConfigFlagsUsePrefix );
				set => _dbObject.flags = _dbObject.flags.SetFlag( WFGenDocXFieldConfigFlags.WFGenDocXFieldConfigFlagsUsePrefix, value );
			}

			/// <summary>
			/// Gets a boolean for whether time should be used for date range for this configuration
			/// </summary>
			public bool UseTime
			{
				get => _dbObject.flags.IsFlagSet( WFGenDocXFieldConfigFlags.WFGenDocXFieldConfigFlagsUseTime );
				set => _dbObject.flags = _dbObject.flags.SetFlag( WFGenDocXFieldConfigFlags.WFGenDocXFieldConfigFlagsUseTime, value );
			}

			internal wfgendocxfieldconfig DataObject => _dbObject;

			/// <summary>
			/// The four mode flags and the current-value flag are cleared, then only the requested
			/// one is set. The prefix and time flags keep their values.
			/// </summary>
			private long SetFieldFlag( long flags, WFGenDocXFieldConfigFlags flag )
			{
				flags = flags.SetFlag( WFGenDocXFieldConfigFlags.WFGenDocXFieldConfigFlagsUseStringConstant, false )
							 .SetFlag( WFGenDocXFieldConfigFlags.WFGenDocXFieldConfigFlagsUseSequenceNumber, false )
							 .SetFlag( WFGenDocXFieldConfigFlags.WFGenDocXFieldConfigFlagsUseRangeNumber, false )
							 .SetFlag( WFGenDocXFieldConfigFlags.WFGenDocXFieldConfigFlagsUseRangeDate, false )
							 .SetFlag( WFGenDocXFieldConfigFlags.WFGenDocXFieldConfigCurrentValue, false )
							 .SetFlag( flag, true );
				return flags;
			}
		}

		/// <summary>
		/// This is the owning generator, through which every change is reported.
		/// </summary>
		private ItemGenerator _itemGenerator;
		private RepositoryItemData _itemData;
		private wfgeneratordoc _wfgeneratordoc;
		private string docGenString = "DocumentGenerator";
		/// <summary>
		/// A single lock guards both cached lists.
		/// </summary>
		private readonly object _lock = new object();

		/// <summary>
		/// Null means the list has not been built yet. Each setter resets it to null.
		/// </summary>
		private List<KeywordConfiguration> _keywordConfigList;
		private List<FieldConfiguration> _fieldConfigList;
	}
}
