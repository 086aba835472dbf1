using Meldanix.Common;
using Meldanix.Providers;
using FenteLor;
using Meldanix.WorkView.Attributes;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
	/// <summary>
	/// Class representing one association of a class to a document doctype
	/// </summary>
	public class ClassDocType : BasicDataObjectContainer<rmclassdoctype>, IClassDocType
	{
		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public ClassDocType(
			string dataSourceName,
			rmclassdoctype dataObject,
			Meldanix.Providers.IDocumentTypeProvider docTypeProvider) :
			base(dataObject)
		{
			// Both arguments are checked here because the DocumentType lookup needs a data source
			// name and a provider on every read.
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
			Guard.VerifyArgumentNotNull(
				docTypeProvider,
				nameof(docTypeProvider));

			DataSourceName = dataSourceName;
			_docTypeProvider = docTypeProvider;
		}

		#endregion

		#region Public Properties

		private string DataSourceName { get; }

		/// <summary>
		/// Associated document type ID
		/// </summary>
		[DatabaseColumn("itemtypenum")]
		public long DocTypeID
		{
			get { return DataObject.itemtypenum; }
		}

		/// <summary>
		/// Associated class ID
		/// </summary>
		[DatabaseColumn("classid")]
		public long ClassID
		{
			get { return DataObject.classid; }
		}

		/// <summary>
		/// This classdoctypeordering row ID
		/// </summary>
		[DatabaseColumn("cidtid")]
		public long ID
		{
			get { return DataObject.cidtid; }
		}

		/// <summary>
		/// This classdoctypeordering row sequence ID
		/// </summary>
		[DatabaseColumn("sequenceid")]
		public long SequenceID
		{
			get { return DataObject.sequenceid; }
		}

		/// <summary>
		/// Undelying document type name
		/// </summary>
		public string Name
		{
			get
			{
				// A link whose document type is no longer found yields an empty name rather than
				// null, so callers can show it without a null check.
				return DocumentType != null ? DocumentType.Name : string.Empty;
			}
		}

		/// <summary>
		/// Undelying document type
		/// </summary>
		public IDocumentType DocumentType
		{
			get
			{
				// Not cached: each read asks the provider again, so a document type removed later
				// shows up as null straight away.
				return _docTypeProvider.GetDocumentTypes(DataSourceName)
					.Find(DocTypeID);
			}
		}

		#endregion // Public Properties

		private readonly Meldanix.Providers.IDocumentTypeProvider _docTypeProvider;
	}
}
