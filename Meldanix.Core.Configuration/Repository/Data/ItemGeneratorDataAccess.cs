/*
 * Reads and writes item generator configuration rows. These cover the base generator table,
 * generator sets and their membership links, document and workview generator subtypes with their
 * keyword, field and attribute config rows, and generator batches. Each query is built once as a
 * static field whose Value placeholders are filled in order from the arguments passed to Execute.
 * Every step asks NewDataOperation for a data operation, and the constructor used decides whether
 * the base class works from a data source name or from a TransactionScope. Subtype and config rows
 * share the base generator's number, so the add, update and delete paths fan out from one id to
 * several tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Data
{
	/// <summary>
	/// Data access to item generators
	/// </summary>
	internal class ItemGeneratorDataAccess : DataAccessBase
	{
		#region Constructors
		/// <summary>
		/// Hands the base class the data source name taken from repositoryDataAccess; the other
		/// constructor passes the transaction scope instead, and neither stores
		/// repositoryDataAccess.
		/// </summary>
		public ItemGeneratorDataAccess(RepositoryDataAccess repositoryDataAccess)
			: base(repositoryDataAccess.DataSourceName)
		{ }

		public ItemGeneratorDataAccess(RepositoryDataAccess repositoryDataAccess, TransactionScope transactionScope)
			: base(transactionScope)
		{ }
		#endregion

		#region Static Queries
		/// <summary>
		/// All instances share these query objects; each Value is a positional parameter supplied
		/// at Execute time.
		/// </summary>
		private static IQuery _getItemGeneratorFromIDQuery = Select.From<wfgenerator>()
			.Where.Column(wfgenerator.Columns.WFGENERATORNUM).Equals.Value
			.EndQuery;

		private static IQuery _getItemGeneratorSetFromIDQuery = Select.From<wfgeneratorset>()
			.Where.Column(wfgeneratorset.Columns.WFGENERATORSETNUM).Equals.Value
			.EndQuery;

		private static IQuery _getDocumentGeneratorFromIDQuery = Select.From<wfgeneratordoc>()
			.Where.Column(wfgeneratordoc.Columns.WFGENERATORNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Each delete query removes every row whose key column equals the single id given. They
		/// run as separate calls, so removing a set, a generator or a subtype clears each dependent
		/// table in its own step.
		/// </summary>
		private static IModifierQuery<wfgeneratorset> _deleteItemGeneratorSet = Meldanix.Data.Delete<wfgeneratorset>.Where
			.Column(wfgeneratorset.Columns.WFGENERATORSETNUM).Equals.Value.EndQuery;

		private static IModifierQuery<wfgensetxgen> _deleteItemGeneratorSetGeneratorAssociations = Meldanix.Data.Delete<wfgensetxgen>.Where
			.Column(wfgensetxgen.Columns.WFGENERATORSETNUM).Equals.Value.EndQuery;

		private static IModifierQuery<wfgenerator> _deleteItemGenerators = Meldanix.Data.Delete<wfgenerator>.Where
			.Column(wfgenerator.Columns.WFGENERATORNUM).Equals.Value.EndQuery;

		private static IModifierQuery<wfgeneratordoc> _deleteDocumentItemGenerators = Meldanix.Data.Delete<wfgeneratordoc>.Where
			.Column(wfgeneratordoc.Columns.WFGENERATORNUM).Equals.Value.EndQuery;

		private static IModifierQuery<wfgeneratorwvobj> _deleteWorkviewItemGenerators = Meldanix.Data.Delete<wfgeneratorwvobj>.Where
			.Column(wfgeneratorwvobj.Columns.WFGENERATORNUM).Equals.Value.EndQuery;

		private static IModifierQuery<wfgendocxkeywordconfig> _deleteGeneratorsKeywordConfig = Meldanix.Data.Delete<wfgendocxkeywordconfig>.Where
			.Column(wfgendocxkeywordconfig.Columns.WFGENERATORNUM).Equals.Value.EndQuery;

		private static IModifierQuery<wfgendocxfieldconfig> _deleteGeneratorsFieldConfig = Meldanix.Data.Delete<wfgendocxfieldconfig>.Where
			.Column(wfgendocxfieldconfig.Columns.WFGENERATORNUM).Equals.Value.EndQuery;

		private static IModifierQuery<wfgenxwvobjattribconfig> _deleteGeneratorsAttributeConfig = Meldanix.Data.Delete<wfgenxwvobjattribconfig>.Where
			.Column(wfgenxwvobjattribconfig.Columns.WFGENERATORNUM).Equals.Value.EndQuery;

		private static IQuery _getWorkviewGeneratorFromIDQuery = Select.From<wfgeneratorwvobj>()
			.Where.Column(wfgeneratorwvobj.Columns.WFGENERATORNUM).Equals.Value
			.EndQuery;

		private static IQuery _getDocGenKeywordConfigFromIDQuery = Select.From<wfgendocxkeywordconfig>()
			.Where.Column(wfgendocxkeywordconfig.Columns.WFGENERATORNUM).Equals.Value
			.EndQuery;

		private static IQuery _getDocGenFieldConfigFromIDQuery = Select.From<wfgendocxfieldconfig>()
			.Where.Column(wfgendocxfieldconfig.Columns.WFGENERATORNUM).Equals.Value
			.EndQuery;

		private static IQuery _isGeneratorSetNameInUse = Select.From<wfgeneratorset>()
			.Where.Column(wfgeneratorset.Columns.GENERATORSETNAME).Equals.Value
			.EndQuery;

		/// <summary>
		/// Matches the name on any generator other than the excluded one. If generator 7 is saved
		/// under the name it already has, no row matches and the check returns false; if generator
		/// 9 holds that name, it returns true.
		/// </summary>
		private static IQuery _isGeneratorNameInUse = Select.From<wfgenerator>()
			.Where.Column(wfgenerator.Columns.GENERATORNAME).Equals.Value
			.And.Column(wfgenerator.Columns.WFGENERATORNUM).NotEquals.Value
			.EndQuery;

		/// <summary>
		/// Selects only the generator number column from the membership rows of one set.
		/// </summary>
		private static IQuery _getItemGenSetFromIDQuery = Select
			.Columns(wfgensetxgen.Columns.WFGENERATORNUM)
			.From<wfgensetxgen>()
			.Where.Column(wfgensetxgen.Columns.WFGENERATORSETNUM).Equals.Value
			.EndQuery;

		private static IQuery _getWVGenAttributeConfigFromIDQuery = Select.From<wfgenxwvobjattribconfig>()
			.Where.Column(wfgenxwvobjattribconfig.Columns.WFGENERATORNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Has no filter, so it selects every batch row.
		/// </summary>
		private static IQuery _getItemGeneratorBatchList = Select.From<wfitemgenbatch>()
			.EndQuery;

		/// <summary>
		/// Removes one membership link; the first placeholder takes the set number and the second
		/// the generator number.
		/// </summary>
		private static IModifierQuery<wfgensetxgen> _deleteItemGeneratorFromGeneratorSet = Meldanix.Data.Delete<wfgensetxgen>.Where
			.Column(wfgensetxgen.Columns.WFGENERATORSETNUM).Equals.Value
			.And.Column(wfgensetxgen.Columns.WFGENERATORNUM).Equals.Value
			.EndQuery;

		private static IModifierQuery<wfitemgenbatch> _deleteItemGeneratorBatch = Meldanix.Data.Delete<wfitemgenbatch>.Where
			.Column(wfitemgenbatch.Columns.WFGENBATCHNUM).Equals.Value
			.EndQuery;

		private static IQuery _getBatchIDsForGenerator = Select
			.Columns(wfitemgenbatch.Columns.WFGENBATCHNUM)
			.From<wfitemgenbatch>()
			.Where.Column(wfitemgenbatch.Columns.WFGENERATORNUM).Equals.Value
			.EndQuery;

		private static IQuery _getGeneratorTypeFromID = Select
			.Columns(wfgenerator.Columns.GENERATORTYPE)
			.From<wfgenerator>()
			.Where.Column(wfgenerator.Columns.WFGENERATORNUM).Equals.Value
			.EndQuery;

		private static IQuery _getBatchIDsForGeneratorSet = Select
			.Columns(wfitemgenbatch.Columns.WFGENBATCHNUM)
			.From<wfitemgenbatch>()
			.Where.Column(wfitemgenbatch.Columns.WFGENERATORSETNUM).Equals.Value
			.EndQuery;

		#region Indentity Generator Id
		/// <summary>
		/// Selects rows whose number is greater than the value given.
		/// </summary>
		private static IQuery _generateIDForGeneratorSet = Select.From<wfgeneratorset>()
			.Where.Column(wfgeneratorset.Columns.WFGENERATORSETNUM).GreaterThan.Value
			.EndQuery;

		private static IQuery _generateIDForGenerators = Select.From<wfgenerator>()
			.Where.Column(wfgenerator.Columns.WFGENERATORNUM).GreaterThan.Value
			.EndQuery;
		#endregion
		#endregion

		#region Internal Methods

		#region Basic Methods

		#region Add
		internal void AddItemGenerator(wfgenerator dbObject)
		{
			NewDataOperation().Insert(dbObject);
		}

		/// <summary>
		/// Replaces a document generator's keyword config: the rows for id are deleted first, then
		/// each entry is written as a new row stamped with id. A null or empty list leaves the
		/// generator with no keyword rows.
		/// </summary>
		internal void AddOrUpdateKeywordConfigList(IEnumerable<wfgendocxkeywordconfig> keywordConfig, long id)
		{
			DataOperation dataOperation = NewDataOperation();
			// The delete runs on its own data operation, not on the one the inserts below use.
			_deleteGeneratorsKeywordConfig.Execute(NewDataOperation(), id);
			if (keywordConfig != null)
			{
				foreach (wfgendocxkeywordconfig config in keywordConfig)
				{
					// Copies field by field instead of inserting config itself, so the row is
					// owned by id whatever wfgeneratornum the caller's object holds.
					wfgendocxkeywordconfig dbObjectKeyword = new wfgendocxkeywordconfig()
					{
						wfgeneratornum = id,
						keytypenum = config.keytypenum,
						genkeyconstant = config.genkeyconstant,
						genkeystartrange = config.genkeystartrange,
						genkeyendrange = config.genkeyendrange,
						genkeyprefix = config.genkeyprefix,
						genkeyprefixlen = config.genkeyprefixlen,
						flags = config.flags,
						genkeystartdaterange = config.genkeystartdaterange,
						genkeyenddaterange = config.genkeyenddaterange,
						currencyformatnum = config.currencyformatnum
					};
					dataOperation.Insert(dbObjectKeyword);
				}
			}
		}

		/// <summary>
		/// Uses the same delete-then-insert pattern as the keyword list, keyed by field name
		/// instead of keyword type, and copies no currency format.
		/// </summary>
		internal void AddOrUpdateFieldConfigList(IEnumerable<wfgendocxfieldconfig> fieldConfig, long id)
		{
			DataOperation dataOperation = NewDataOperation();
			_deleteGeneratorsFieldConfig.Execute(NewDataOperation(), id);
			if (fieldConfig != null)
			{
				foreach (wfgendocxfieldconfig config in fieldConfig)
				{
					wfgendocxfieldconfig dbObjectField = new wfgendocxfieldconfig()
					{
						wfgeneratornum = id,
						wffieldname = config.wffieldname,
						genkeyconstant = config.genkeyconstant,
						genkeystartrange = config.genkeystartrange,
						genkeyendrange = config.genkeyendrange,
						genkeyprefix = config.genkeyprefix,
						genkeyprefixlen = config.genkeyprefixlen,
						flags = config.flags,
						genkeystartdaterange = config.genkeystartdaterange,
						genkeyenddaterange = config.genkeyenddaterange
					};
					dataOperation.Insert(dbObjectField);
				}
			}
		}

		internal void AddOrUpdateAttributeConfigList(IEnumerable<wfgenxwvobjattribconfig> attributeConfig, long id)
		{
			DataOperation dataOperation = NewDataOperation();
			// Existing attribute rows are removed before the new list is written, so the call
			// replaces the whole set. A null list leaves the generator with no attribute rows.
			_deleteGeneratorsAttributeConfig.Execute(NewDataOperation(), id);
			foreach(wfgenxwvobjattribconfig config in attributeConfig ?? Enumerable.Empty<wfgenxwvobjattribconfig>())
			{
				// The new row takes id, never config.wfgeneratornum.
				wfgenxwvobjattribconfig dbObjectAttribute = new wfgenxwvobjattribconfig()
				{
					wfgeneratornum = id,
					attributeid = config.attributeid,
					genkeyconstant = config.genkeyconstant,
					genkeystartrange = config.genkeystartrange,
					genkeyendrange = config.genkeyendrange,
					genkeyprefix = config.genkeyprefix,
					genkeyprefixlen = config.genkeyprefixlen,
					flags = config.flags,
					genkeystartdaterange = config.genkeystartdaterange,
					genkeyenddaterange = config.genkeyenddaterange
				};
				dataOperation.Insert(dbObjectAttribute);
			}
		}

		internal void AddGenerator(wfgenerator dbObject)
		{
			NewDataOperation().Insert(dbObject);
		}

		/// <summary>
		/// Inserts the document subtype row before its config lists, all keyed by
		/// dbObjectDoc.wfgeneratornum, so the caller must set that number first. The base
		/// wfgenerator row is written separately by AddGenerator or AddItemGenerator.
		/// </summary>
		internal void AddDocumentGenerator(wfgeneratordoc dbObjectDoc, IEnumerable<wfgendocxkeywordconfig> keywordConfig, IEnumerable<wfgendocxfieldconfig> fieldConfig)
		{
			NewDataOperation().Insert(dbObjectDoc);
			AddOrUpdateKeywordConfigList(keywordConfig, dbObjectDoc.wfgeneratornum);
			AddOrUpdateFieldConfigList(fieldConfig, dbObjectDoc.wfgeneratornum);
		}

		/// <summary>
		/// Inserts the workview subtype row, then replaces its attribute config under the same
		/// generator number.
		/// </summary>
		internal void AddWorkviewGenerator(wfgeneratorwvobj dbObjectWV, IEnumerable<wfgenxwvobjattribconfig> attributeConfig)
		{
			NewDataOperation().Insert(dbObjectWV);
			AddOrUpdateAttributeConfigList(attributeConfig, dbObjectWV.wfgeneratornum);
		}
		#endregion Add

		#region Get
		/// <summary>
		/// Returns what the query yields for that number; GetGeneratorTypeFromID further down
		/// treats a null result as no row.
		/// </summary>
		internal wfgenerator GetItemGeneratorByID(long id)
		{
			return _getItemGeneratorFromIDQuery.Execute<wfgenerator>(NewDataOperation(), id);
		}
		#endregion Get

		#region Set
		internal void AddItemGeneratorSet(wfgeneratorset dbObject)
		{
			NewDataOperation().Insert(dbObject);
		}
		#endregion Set

		#region IsNameInUse
		internal bool IsItemGeneratorSetNameInUse(string setName)
		{
			// True when any set already carries setName. No id is excluded, so saving a set under
			// its own current name counts as in use.
			return _isGeneratorSetNameInUse.Execute<wfgeneratorset>(NewDataOperation(), setName) != null;
		}

		internal bool IsItemGeneratorNameInUse(string generatorName, long excludeID)
		{
			return _isGeneratorNameInUse.Execute<wfgenerator>(NewDataOperation(), generatorName, excludeID) != null;
		}
		#endregion IsNameInUse

		#region Delete
		/// <summary>
		/// Deletes the set row, then all of its membership links. The member generators and any
		/// batches that name the set stay.
		/// </summary>
		internal void DeleteItemGeneratorSet(long id)
		{
			_deleteItemGeneratorSet.Execute(NewDataOperation(), id);
			_deleteItemGeneratorSetGeneratorAssociations.Execute(NewDataOperation(), id);
		}

		/// <summary>
		/// Deletes the base row, then both subtype tables, so the caller need not know which
		/// subtype the id belongs to. A subtype delete with no matching row removes nothing.
		/// </summary>
		internal void DeleteItemGenerator(long id)
		{
			_deleteItemGenerators.Execute(NewDataOperation(), id);
			DeleteSpecificGenerators(id);
		}

		internal void DeleteSpecificGenerators(long id)
		{
			DeleteDocumentGenerator(id);
			DeleteWorkviewGenerator(id);
		}

		/// <summary>
		/// Removes the document subtype row together with its keyword and field config rows.
		/// </summary>
		internal void DeleteDocumentGenerator(long id)
		{
			_deleteDocumentItemGenerators.Execute(NewDataOperation(), id);
			_deleteGeneratorsKeywordConfig.Execute(NewDataOperation(), id);
			_deleteGeneratorsFieldConfig.Execute(NewDataOperation(), id);
		}

		internal void DeleteWorkviewGenerator(long id)
		{
			_deleteWorkviewItemGenerators.Execute(NewDataOperation(), id);
			_deleteGeneratorsAttributeConfig.Execute(NewDataOperation(), id);
		}
		#endregion Delete

		#region Update
		internal void UpdateItemGeneratorSet(wfgeneratorset generatorsetitem)
		{
			// A null set is ignored rather than failing. UpdateGenerator and the subtype updates
			// have no such check and read from their argument directly.
			if (generatorsetitem == null)
			{
				return;
			}

			// Targets the one row whose set number matches the object's own number.
			WhereClause where = new WhereClause();
			where.Add(wfgeneratorset.Columns.WFGENERATORSETNUM, generatorsetitem.wfgeneratorsetnum);

			NewDataOperation().Update(generatorsetitem, where);
		}

		internal void UpdateGenerator(wfgenerator generator)
		{
			WhereClause where = new WhereClause();
			where.Add(wfgenerator.Columns.WFGENERATORNUM, generator.wfgeneratornum);

			NewDataOperation().Update(generator, where);
		}

		/// <summary>
		/// Updates the subtype row in place, then replaces its keyword and field config through the
		/// delete-then-insert helpers, so passing null lists clears the existing config.
		/// </summary>
		internal void UpdateDocumentGenerator(wfgeneratordoc documentGenerator, 
			IEnumerable<wfgendocxkeywordconfig> keywordConfigList, 
			IEnumerable<wfgendocxfieldconfig> fieldConfigList)
		{
			WhereClause where = new WhereClause();
			where.Add(wfgeneratordoc.Columns.WFGENERATORNUM, documentGenerator.wfgeneratornum);

			NewDataOperation().Update(documentGenerator, where);
			AddOrUpdateKeywordConfigList(keywordConfigList, documentGenerator.wfgeneratornum);
			AddOrUpdateFieldConfigList(fieldConfigList, documentGenerator.wfgeneratornum);
		}

		/// <summary>
		/// Updates the workview row in place, then replaces its attribute config; a null list
		/// clears it.
		/// </summary>
		internal void UpdateWorkViewGenerator(wfgeneratorwvobj workviewGenerator,
			IEnumerable<wfgenxwvobjattribconfig> attributeConfigList)
		{
			WhereClause where = new WhereClause();
			where.Add(wfgeneratorwvobj.Columns.WFGENERATORNUM, workviewGenerator.wfgeneratornum);

			NewDataOperation().Update(workviewGenerator, where);
			AddOrUpdateAttributeConfigList(attributeConfigList, workviewGenerator.wfgeneratornum);
		}
		#endregion Update
		#endregion Basic Methods

		#region Relational Methods

		internal wfgeneratorset GetItemGeneratorSetTableByID(long id)
		{
			return _getItemGeneratorSetFromIDQuery.Execute<wfgeneratorset>(NewDataOperation(), id);
		}

		internal wfgeneratordoc GetDocGeneratorByID(long id)
		{
			return _getDocumentGeneratorFromIDQuery.Execute<wfgeneratordoc>(NewDataOperation(), id);
		}

		internal wfgeneratorwvobj GetWorkviewGeneratorByID(long id)
		{
			return _getWorkviewGeneratorFromIDQuery.Execute<wfgeneratorwvobj>(NewDataOperation(), id);
		}

		/// <summary>
		/// Reads only the type column. A generator that does not exist gives null rather than
		/// throwing, so callers can tell a missing generator from any real type.
		/// </summary>
		internal long? GetGeneratorTypeFromID(long id)
		{
			var generatorType = _getGeneratorTypeFromID.Execute<wfgenerator>(NewDataOperation(), id);

			return generatorType == null ? null : (long?)generatorType.generatortype;
		}

		/// <summary>
		/// Records one batch. The caller supplies batchID, and flags always start at 0.
		/// </summary>
		internal void AddItemGeneratorBatch(long batchID, long generatorSetID, long generatorID, DateTime timeCreated, long userID)
		{
			wfitemgenbatch dbObject = new wfitemgenbatch
			{
				wfgenbatchnum = batchID,
				wfgeneratorsetnum = generatorSetID,
				wfgeneratornum = generatorID,
				batchdate = timeCreated,
				createdbyuser = userID,
				flags = 0L
			};
			NewDataOperation().Insert(dbObject);
		}

		/// <summary>
		/// Projects the membership rows of one set down to their generator numbers.
		/// </summary>
		internal IEnumerable<long> GetItemGeneratorListBySetID(long id)
		{
			return _getItemGenSetFromIDQuery.ExecuteList<wfgensetxgen>(NewDataOperation(), id).Select(o => o.wfgeneratornum);
		}

		/// <summary>
		/// Removes only the link between the set and the generator; both rows stay in their own
		/// tables.
		/// </summary>
		internal void DeleteItemGeneratorFromItemGeneratorSet(long setID, long generatorID)
		{
			_deleteItemGeneratorFromGeneratorSet.Execute(NewDataOperation(), setID, generatorID);
		}

		/// <summary>
		/// Inserts a membership link without checking whether the same pair is already linked.
		/// </summary>
		internal void AddItemGeneratorToItemGeneratorSet(long setID, long generatorID)
		{
			wfgensetxgen dbObject = new wfgensetxgen
			{
				wfgeneratorsetnum = setID,
				wfgeneratornum = generatorID
			};
			NewDataOperation().Insert(dbObject);
		}

		/// <summary>
		/// Deletes the batch row by its batch number only; items that carry that batch number keep
		/// it.
		/// </summary>
		internal void DeleteItemGeneratorBatch(long id)
		{
			_deleteItemGeneratorBatch.Execute(NewDataOperation(), id);
		}

		/// <summary>
		/// Writes batchNum onto the item row whose number is docID. Only BATCHNUM is named as the
		/// column to set, so the otherwise empty itemdata object supplies just that value.
		/// </summary>
		internal void UpdateBatchNumberForDocs(long docID, long batchNum)
		{
			itemdata itemData;
			WhereClause where = new WhereClause();
			where.Add(itemdata.Columns.ITEMNUM, docID);

			NewDataOperation().Update(itemData = new itemdata { batchnum = batchNum }, where, itemdata.Columns.BATCHNUM);
		}

		/// <summary>
		/// True when the query returns anything for the generator; it selects batch numbers only,
		/// so callers can test for batches without loading them.
		/// </summary>
		internal bool BatchExistsForGenerator(long id)
		{
			return _getBatchIDsForGenerator.Execute(NewDataOperation(), id) != null;
		}

		/// <summary>
		/// Does the same existence test as the generator check, keyed by the set number on the
		/// batch row.
		/// </summary>
		internal bool BatchExistsForGeneratorSet(long id)
		{
			return _getBatchIDsForGeneratorSet.Execute(NewDataOperation(), id) != null;
		}
		#endregion Relational Methods
		#endregion Internal Methods
	}
}
