/*
 * Defines the schema used when a new database is created: the keyword tables, the default table
 * rows and the steps run after creation. The constructor registers one dynamic keyword, ISBatchID,
 * plus a procparsefields row that points at that keyword's key type number. GetKeyWordTables and
 * GetTableData later emit these. The testsystem and transferdb options flip two flags that
 * suppress both methods' output and the post-creation work, so the flags only matter if they are
 * set before those methods are called. OnPostCreation records an Initialized EULA event and
 * adjusts flags3 in systemtableex for Unicode and for 32-bit integers.
 */
using Meldanix.ADCU;
using Meldanix.ADCU.Migration;
using Meldanix.ADCU.Comparison;
using Meldanix.Data;
using FenteLor.Common;
using FenteLor.DynamicDataObjectsBuilders;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenteLor.DatabaseUpgrade;
using FenteLor.DatabaseReUpgrade;
using Meldanix.ADCU.ReUpgrade;
using Meldanix.ADCU.Common;
using Meldanix.Data.DatabaseTableFactory;
using Meldanix.Data.StaticQuery;

namespace FenteLor.DatabaseCreation
{
	/// <summary>
	/// Defines the OnBase database schema during database creation
	/// </summary>
	public sealed class FenteLor : FenteLorBase
	{
		/// <summary>
		/// Filled in the constructor; each keyword's data objects become tables in
		/// GetKeyWordTables, and its keytypetable row is written in GetTableData.
		/// </summary>
		private List<DynamicKeyword> _dynamicKeyWords;
		/// <summary>
		/// Extra row sets that GetTableData adds after the keytypetable rows.
		/// </summary>
		private List<TableDataCollection> _defaultData;

		/// <summary>
		/// Set to true only by the testsystem and transferdb options; when true, GetKeyWordTables
		/// returns an empty list, so neither system nor dynamic keyword tables are created.
		/// </summary>
		internal bool DoNotCreateDynamicTables { get; private set; }
		/// <summary>
		/// When true, GetTableData writes no rows and OnPostCreation skips the EULA event and both
		/// flags3 updates.
		/// </summary>
		internal bool DoNotInsertDefaultData { get; private set; }

		/// <summary>
		/// Instantiates a new instance of the <see cref="FenteLor"/>.
		/// </summary>
		public FenteLor()
		{
			this._dynamicKeyWords = new List<DynamicKeyword>();
			this._defaultData = new List<TableDataCollection>();
			// Must run after both lists exist, because it adds to each of them.
			this.populateISBatchNumData();
		}

		private void populateISBatchNumData()
		{
			var keyType = DynamicKeyTypeTableData.ISBatchID;
			// The keyword is built first because the procparsefields row below needs its
			// keytypenum.
			var keyWord = DynamicKeyword.Create(keyType, MaxNumKeysData.Instance, this.KeyWordBuilder);
			this._dynamicKeyWords.Add(keyWord);

			// Global setting for ISKEY, used by CASECARE for generating keys, when the batch doesn't have it's own.
			const int GlobalISBatchIndexingFieldNumber = 102;

			var data = new TableDataCollection<procparsefields>();
			data.SetData( new procparsefields
			{
				parsingmethod = 0,
				fieldnum = GlobalISBatchIndexingFieldNumber,
				keytypenum = keyWord.KeytypeTable.keytypenum,
				flags = 0
			} );
			// The row is only queued here; it is written by GetTableData.
			this._defaultData.Add( data );


			var requiredSetToSingleSpaceColumns = new List<DataObject>() { keyType };
			OnBaseDataBuilder.SetCharColumnsToSingleSpace( requiredSetToSingleSpaceColumns );
		}

		/// <summary>
		/// Gets the key-word tables for the schema.
		/// </summary>
		/// <returns>
		/// The key-word tables for the schema.
		/// </returns>
		internal override IEnumerable<DataObject> GetKeyWordTables()
		{
			List<DataObject> data = new List<DataObject>();

			if (!this.DoNotCreateDynamicTables)
			{
				// System keyword tables come first, followed by each dynamic keyword's tables.
				data.AddRange(this.GetDefaultSystemKeywordTables());
				data.AddRange(this._dynamicKeyWords.SelectMany(s => s.DataObjects));
			}

			return data;
		}

		/// <summary>
		/// Gets the table data for the database schema
		/// </summary>
		/// <param name="dataBuilder">TableDataBuilder for populating table data</param>
		protected internal override void GetTableData(DataBuilder dataBuilder)
		{
			if (!this.DoNotInsertDefaultData)
			{
				OnBaseDataBuilder builder = new OnBaseDataBuilder(dataBuilder);

				var systemDataBuilder = new SystemData();
				systemDataBuilder.GetTableData(builder);

				var classificationData = new ClassificationData();
				classificationData.GetTableData( builder );

				var easData = new EDIData();
				easData.GetTableData( builder );

				var fhirData = new FHIRData();
				fhirData.GetTableData( builder );

				var hl7Data = new HL7Data();
				hl7Data.GetTableData( builder );

				var iheData = new IHEData();
				iheData.GetTableData( builder );


				// Writes one keytypetable row per dynamic keyword; with only ISBatchID registered,
				// this is a single row.
				dataBuilder.Table<keytypetable>().SetData(this._dynamicKeyWords.Select(s => s.KeytypeTable).ToArray());

				foreach (var data in this._defaultData)
				{
					dataBuilder.AddData(data);
				}
			}
		}

		/// <summary>
		/// This method is called after all migrations are run.
		/// </summary>
		/// <param name="context">Context containing information about the migration.</param>
		protected internal override void OnPostCreation(PostCreationContext context)
		{
			if (!this.DoNotInsertDefaultData)
			{
				// The EULA event is stamped with the version of the assembly that holds
				// eulaevents.
				Assembly assembly = Assembly.GetAssembly(typeof(eulaevents));
				var assemblyName = assembly.GetName();
				var eulaEvent = new EULAEvent(context.DatabaseContext, assemblyName.Version);
				// Inserts an action 2 (Initialized) row for that version with an empty username.
				eulaEvent.InsertEulaEvent();

				if (context.Unicode)
				{
					// A Unicode database without the flags3 bit is treated as invalid, so creation
					// fails here instead of leaving it unmarked.
					if (!UpdateUnicodeFlag(context.DatabaseContext))
					{
						throw new InvalidOperationException($"Table '{systemtableex.TableName}' was not successfully updated to indicate Unicode support. Unicode databases are invalid without this update.");
					}
				}

				// Only 32-bit databases change here; 64-bit databases keep whatever bit 512
				// already holds.
				if (!context.Use64BitIntegers)
				{
					if (!Clear64BitFlag(context.DatabaseContext))
					{
						throw new InvalidOperationException($"Table '{systemtableex.TableName}' was not successfully updated to indicate 32 Bit Integer support. 32 Bit Integer databases are invalid without this update.");
					}
				}
			}
		}

		/// <summary>
		/// Sets the unicode flag in the systemtableex on success
		/// </summary>
		/// <param name="databaseContext">Current DatabaseContext to execute within</param>
		/// <returns> Binary value for success or fail</returns>
		internal bool UpdateUnicodeFlag(DatabaseContext databaseContext)
		{
			// 8192 is 0x2000. The update has no Where clause, so it sets this bit in flags3 on
			// every row. The method reports success only if exactly one row changed, so an empty
			// table or two or more rows both return false.
			int unicodeFlag = 8192;

			IModifierQuery updateQuery =
				Update<systemtableex>
					.Set.Column(systemtableex.Columns.FLAGS3).SetFlag.ConstantValue(unicodeFlag)
					.EndQuery;

			long affected = databaseContext.Execute(updateQuery);

			return affected == 1;
		}

		/// <summary>
		/// Clears the 64Bit flag in the systemtableex on success
		/// </summary>
		/// <param name="databaseContext">Current DatabaseContext to execute within</param>
		/// <returns> Binary value for success or fail</returns>
		internal bool Clear64BitFlag(DatabaseContext databaseContext)
		{
			// 512 is 0x200, cleared from flags3 on every row. As with the Unicode flag, success
			// means exactly one row was affected.
			int purge64BitFlag = 512;

			IModifierQuery purgeQuery =
				Update<systemtableex>
					.Set.Column(systemtableex.Columns.FLAGS3).ClearFlag.ConstantValue(purge64BitFlag)
					.EndQuery;

			long affected = databaseContext.Execute(purgeQuery);

			return affected == 1;
		}

		/// <summary>
		/// Configures this schemas creation options
		/// </summary>
		/// <param name="builder">MigrationEventBuilder options builder.</param>
		public override void ConfigureCreationOptions(MigrationEventBuilder builder)
		{
			builder.AddOptionalEvent( "check", "Create Check Document Types" )
				.RegisterOnPostMigrationEvent( (context) =>
					   {
						   // The check option returns true after queuing CHECKDataMigration as an
						   // extra migration.
						   context.AddDatabaseMigration( new CHECKDataMigration( context.Logger ) );
						   return true;
					   } );

			// The testsystem and transferdb options set the same two flags; only transferdb also
			// runs a post-migration step.
			builder.AddOptionalEvent( "testsystem", "This option will only execute the portions of the creation process needed for Test System Creation." )
				.RegisterOnPreMigrationEvent( ( context ) =>
					   {
						   return this.SetTestSystemCreationOptions( context.Logger );
					   } );

			builder.AddOptionalEvent( "transferdb", "This option will only execute the portions of the creation process needed for a Transfer Database." )
				.RegisterOnPreMigrationEvent( ( context ) =>
				{
					return this.SetTransferDBCreationOptions( context.Logger );
				})
				.RegisterOnPostMigrationEvent( ( context ) =>
					   {
						   return InitializeTransferDatabase( context.DatabaseContext, context.Logger );
					   } );
		}

		internal bool SetTestSystemCreationOptions(LoggingAdapter logger)
		{
			logger.LogInformation(LoggingEvents.Creation, "Test System Creation Option Selected.");
			logger.LogTrace(LoggingEvents.Creation, "Setting 'Do Not Create Dynamic Tables Option'");
			this.DoNotCreateDynamicTables = true;

			logger.LogTrace(LoggingEvents.Creation, "Setting 'Do Not Insert Default Data Option'");
			this.DoNotInsertDefaultData = true;

			return true;
		}

		internal bool SetTransferDBCreationOptions(LoggingAdapter logger)
		{
			logger.LogInformation(LoggingEvents.Creation, "Setting Options for Initializing an Export Transfer Database");

			logger.LogTrace(LoggingEvents.Creation, "Setting 'Do Not Create Dynamic Tables Option'");
			this.DoNotCreateDynamicTables = true;

			logger.LogTrace(LoggingEvents.Creation, "Setting 'Do Not Insert Default Data Option'");
			this.DoNotInsertDefaultData = true;

			return true;
		}

		internal bool InitializeTransferDatabase(DatabaseContext context, LoggingAdapter logger)
		{
			// Stays false when licensetable already has rows or when the insert fails.
			bool success = false;

			IQuery tableExistsQuery = Select.From<licensetable>().EndQuery;

			var result = context.ExecuteCount(tableExistsQuery);

			// The row is inserted only when licensetable is empty; a count of 1 or more logs an
			// error and returns false.
			if (result == 0)
			{
				// The transfer database is marked by installid TRANSFERDB and the current main
				// schema version.
				var newLicense = new licensetable
				{
					dbversion = DatabaseSchema.MainVersion,
					installid = "TRANSFERDB"
				};

				success = context.Insert(newLicense);
			}
			else
			{
				logger.LogError(LoggingEvents.Creation, "The licensetable cannot contain more than one row.");
			}

			return success;
		}
	}
}
