/*
 * Lets callers obtain hint-classifier database access and record per-document-type hint counts for
 * a phrase. The registry is a lazily built singleton that holds an optional factory and hands it
 * out through GetService, falling back to a default factory. That factory builds
 * HintClassifierOnBaseAccess from either a data source name or a session. The access class keeps
 * its queries in static fields shared by all instances. UpdatePhraseInformation resolves GUIDs to
 * document types, ensures a keyword row exists for the tool and phrase, then inserts or overwrites
 * one count row per resolved document type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Meldanix.Common.DataCapture.Classification;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// Encapsulates the access creation for the hint-based classifier
	/// </summary>
	public class HintClassifierOnBaseAccessRegistry
	{
		/// <summary>
		/// Lazy runs the private constructor once, on the first read of Instance, with thread-safe
		/// initialization by default.
		/// </summary>
		private static Lazy<HintClassifierOnBaseAccessRegistry> _instance = new Lazy<HintClassifierOnBaseAccessRegistry>(() => new HintClassifierOnBaseAccessRegistry());

		/// <summary>
		/// A singleton object
		/// </summary>
		public static HintClassifierOnBaseAccessRegistry Instance { get { return _instance.Value; } }

		private HintClassifierOnBaseAccessRegistry()
		{
		}

		/// <summary>
		/// Initializes the factory value. This can only be called once per running instance
		/// </summary>
		/// <param name="factory">the factory to use for access creation</param>
		public void InitializeFactory(IHintClassifierOnBaseAccessFactory factory)
		{
			// A later call replaces the factory stored by an earlier one.
			_factory = factory;
		}

		internal IHintClassifierOnBaseAccessFactory GetService()
		{
			// With no factory set, a new default factory is built on every call rather than
			// cached.
			return _factory ?? new HintClassifierOnBaseAccessFactory();
		}

		private IHintClassifierOnBaseAccessFactory _factory;
	}

	internal class HintClassifierOnBaseAccessFactory : IHintClassifierOnBaseAccessFactory
	{
		public IHintClassifierOnBaseAccess Create(string dataSource)
		{
			return new HintClassifierOnBaseAccess(dataSource);
		}

		public IHintClassifierOnBaseAccess Create(Session session)
		{
			return new HintClassifierOnBaseAccess(session);
		}
	}

	/// <summary>
	/// Contains access for the hint-based classifier
	/// </summary>
	public class HintClassifierOnBaseAccess : DataAccessBase, IHintClassifierOnBaseAccess
	{
		private Session _session;
		private string _dataSourceName = String.Empty;

		public HintClassifierOnBaseAccess(string datasourceName) : base(datasourceName)
		{
			_dataSourceName = datasourceName;
		}

		/// <summary>
		/// Chains to the string constructor so the base and _dataSourceName are set before the
		/// session is stored; the string-only path leaves _session null.
		/// </summary>
		public HintClassifierOnBaseAccess(Session session) : this(session.DataSourceName)
		{
			_session = session;
		}

		/// <summary>
		/// For an instance built from a data source name alone, this assigns null.
		/// </summary>
		protected internal override void OnSessionAttach(ISessionState obj)
		{
			obj.SessionObject = _session;
		}

		protected static IQuery _getDocTypeByName = Meldanix.Data.StaticQuery.Select.From<FenteLor.classifydoctypes>(null)
			.Where.Column(FenteLor.classifydoctypes.Columns.CLSDOCTYPENAME).Equals.Value.EndQuery;

		protected static IQuery _getDocTypeByGUID = Meldanix.Data.StaticQuery.Select.From<FenteLor.classifydoctypes>(null)
			.Where.Column(FenteLor.classifydoctypes.Columns.CLSDOCTYPEGUID).Equals.Value.EndQuery;

		/// <summary>
		/// Joins keyword rows to their NB doc type rows and on to the document types, filtered by a
		/// single tool number, returning every column of all three tables.
		/// </summary>
		protected static readonly IQuery _getCountsForPhraseByDocType =
			Select.Columns(
					FenteLor.classifydoctypes.Columns.All,
					FenteLor.classifynbdoctypes.Columns.All,
					FenteLor.classifynbkeywords.Columns.All
				)
				.From<FenteLor.classifynbkeywords>(null)
				.InnerJoin<FenteLor.classifynbdoctypes>(null)
				.On.Column(FenteLor.classifynbkeywords.Columns.NBKEYWORDNUM)
				.Equals.Column(FenteLor.classifynbdoctypes.Columns.NBKEYWORDNUM)
				.InnerJoin<FenteLor.classifydoctypes>(null)
				.On.Column(FenteLor.classifynbdoctypes.Columns.CLSDOCTYPENUM)
				.Equals.Column(FenteLor.classifydoctypes.Columns.CLSDOCTYPENUM)
				.Where.Column(FenteLor.classifynbkeywords.Columns.CLTOOLNUM)
				.Equals.Value
				.EndQuery;

		/// <summary>
		/// Takes two values in order: the new NBNBRDOCS count, then the CLNBDOCTYPENUM of the row
		/// to change, matching the call in UpdatePhraseInformation.
		/// </summary>
		protected static Meldanix.Data.IModifierQuery<FenteLor.classifynbdoctypes> _updateNBDocCountByID =
			Meldanix.Data.Update<FenteLor.classifynbdoctypes>.Set
			.Column(FenteLor.classifynbdoctypes.Columns.NBNBRDOCS)
			.Equals.Value
			.Where
			.Column(FenteLor.classifynbdoctypes.Columns.CLNBDOCTYPENUM)
			.Equals.Value
			.EndQuery;

		/// <summary>
		/// Takes the tool number first, then the phrase text.
		/// </summary>
		protected static Meldanix.Data.StaticQuery.IQuery _getPhraseByTool =
			Meldanix.Data.StaticQuery.Select.From<FenteLor.classifynbkeywords>(null)
				.Where.Column(FenteLor.classifynbkeywords.Columns.CLTOOLNUM)
				.Equals.Value
				.And.Column(FenteLor.classifynbkeywords.Columns.NBKEYWORDNAME)
				.Equals.Value
				.EndQuery;

		/// <summary>
		/// Takes the document type id first, then the keyword id.
		/// </summary>
		protected static Meldanix.Data.StaticQuery.IQuery _getNBCountByDocTypeAndPhrase =
			Meldanix.Data.StaticQuery.Select.From<FenteLor.classifynbdoctypes>(null)
				.Where.Column(FenteLor.classifynbdoctypes.Columns.CLSDOCTYPENUM)
				.Equals.Value
				.And.Column(FenteLor.classifynbdoctypes.Columns.NBKEYWORDNUM)
				.Equals.Value
				.EndQuery;

		/// <summary>
		/// Function to update the phrase information for a dictionary of doctypes with a tool
		/// </summary>
		/// <param name="toolID">the tool number</param>
		/// <param name="keyphrase">the key phrase</param>
		/// <param name="documentTypeInformation">dictionary with doctype's GUID and hint value.</param>
		public void UpdatePhraseInformation(long toolID, string keyphrase, IDictionary<string, long> documentTypeInformation)
		{
			// Each GUID is looked up with its own data operation, and GUIDs with no matching
			// document type are dropped; for example {A:3, B:5} with B unknown yields
			// {docTypeA:3}.
			var docTypes = documentTypeInformation
				.Select(docType => new KeyValuePair<ClassifyDocType, long>(_getDocTypeByGUID.ExecuteAs<ClassifyDocType>(NewDataOperation(), docType.Key), docType.Value))
				.Where(p => p.Key != null)
				.ToDictionary(p => p.Key, p => p.Value);

			// If no GUID resolved, nothing is written, not even the keyword row.
			if (docTypes.Any())
			{
				var keyword = _getPhraseByTool.ExecuteAs<ClassifyNBKeyword>(NewDataOperation(), toolID, keyphrase);

				if (keyword == null)
				{
					// The insert must succeed before the loop, since each count row below is keyed
					// by keyword.ID; a false return throws.
					keyword = new ClassifyNBKeyword(toolID, keyphrase);
					if (!NewDataOperation().Insert(keyword))
						throw new InvalidOperationException(string.Format("Insert ({0},{1}) into {2} failed!", toolID.ToString(CultureInfo.InvariantCulture), keyphrase, FenteLor.classifynbkeywords.TableName));
				}

				foreach (var docType in docTypes)
				{
					// Finds the existing count row for this document type and keyword, if any.
					ClassifyNBDocType doctype =
						_getNBCountByDocTypeAndPhrase.ExecuteAs<ClassifyNBDocType>(
							NewDataOperation(), docType.Key.ID, keyword.ID);
					if (doctype == null)
					{
						// A new row stores the hint value as its count.
						doctype = new ClassifyNBDocType(docType.Key.ID, keyword.ID, docType.Value);
						if (!NewDataOperation().Insert(doctype))
							throw new InvalidOperationException(string.Format("Insert ({0},{1},{2}) into {3} failed!", docType.Key.ID.ToString(CultureInfo.InvariantCulture), keyword.ID.ToString(CultureInfo.InvariantCulture), docType.Value.ToString(CultureInfo.InvariantCulture), FenteLor.classifynbdoctypes.TableName));
					}
					else
					{
						// The stored count is replaced, not added to: an existing count of 3 with
						// hint 5 becomes 5. Any affected-row total other than exactly one throws.
						if (_updateNBDocCountByID.Execute(NewDataOperation(), docType.Value, doctype.ID) != 1)
							throw new InvalidOperationException(string.Format("Update ({0},{1},{2}) into {3} failed!", docType.Key.ID.ToString(CultureInfo.InvariantCulture), keyword.ID.ToString(CultureInfo.InvariantCulture), docType.Value.ToString(CultureInfo.InvariantCulture), FenteLor.classifynbdoctypes.TableName));
					}
				}
			}
		}
	}
}
