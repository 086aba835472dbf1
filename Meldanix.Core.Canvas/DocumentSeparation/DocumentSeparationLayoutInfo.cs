using System.Linq;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Canvas.DocumentSeparation
{
	/// <summary>
	/// Reads and writes one window size row per workstation and user, keyed by a fixed screen name.
	/// </summary>
	internal sealed class DocumentSeparationLayoutDataAccess : DataAccessBase
	{
		internal DocumentSeparationLayoutDataAccess(string datasourceName) :
			base(datasourceName)
		{
		}

		internal DocumentSeparationLayoutInfo GetDocumentSeparationWindowSize(Core.Session session)
		{
			// The three parameters bind in the order the query's where clause lists them: screen
			// name, workstation, user.
			var sql = _getScreenInfoQuery.ExecuteAs<DocumentSeparationLayoutInfo>(NewDataOperation(), "DocSepWindowSizeUnity", session.WorkstationID.ToString(), session.User.ID.ToString());

			return sql;
		}

		internal void SetDocumentSeparationWindowSize(Core.Session session, long width, long height)
		{
			// The old row is deleted before inserting so the key keeps at most one row; with no
			// prior row the delete removes nothing.
			var whereClause = new WhereClause();
			whereClause.Add(userenvscreen.Columns.ENVSCRNAME, "DocSepWindowSizeUnity");
			whereClause.Add(userenvscreen.Columns.ITEMNUM, session.WorkstationID);
			whereClause.Add(userenvscreen.Columns.USERNUM, session.User.ID);

			var dataOp = NewDataOperation();
			dataOp.Delete<userenvscreen>(whereClause);

			var docSepHeight = new userenvscreen();
			docSepHeight.envscrname = "DocSepWindowSizeUnity";
			docSepHeight.itemnum = session.WorkstationID;
			docSepHeight.usernum = session.User.ID;
			docSepHeight.xlen = width;
			docSepHeight.ylen = height;

			dataOp.Insert<userenvscreen>(docSepHeight);
		}

		/// <summary>
		/// Built once and shared; values are supplied at execution time.
		/// </summary>
		static readonly IQuery _getScreenInfoQuery = Select.From<userenvscreen>(null)
			.Where.Column(userenvscreen.Columns.ENVSCRNAME).Equals.Value
			.And.Column(userenvscreen.Columns.ITEMNUM).Equals.Value
			.And.Column(userenvscreen.Columns.USERNUM).Equals.Value
			.EndQuery;
	}

	/// <summary>
	/// Represents the saved window size for the document separation wizard for a particular user
	/// </summary>
	public class DocumentSeparationLayoutInfo : CoreDataObjectContainerDataSourceBased<userenvscreen>
	{
		/// <summary>
		/// Creates the container
		/// </summary>
		public DocumentSeparationLayoutInfo() : base()
		{
		}

		/// <summary>
		/// The window width
		/// </summary>
		public long Width
		{
			// Width is the stored xlen value; Height reads ylen.
			get
			{
				return dataObject.xlen;
			}
		}

		/// <summary>
		/// The window height
		/// </summary>
		public long Height
		{
			get
			{
				return dataObject.ylen;
			}
		}


		/// <summary>
		/// Gets the window size for the currently logged in user from the database
		/// </summary>
		/// <returns></returns>
		public static DocumentSeparationLayoutInfo GetDocumentSeparationWindowSize(Core.Session session)
		{
			var docSepLayoutDataAccess = new DocumentSeparationLayoutDataAccess(session.DataSourceName);

			return docSepLayoutDataAccess.GetDocumentSeparationWindowSize(session);
		}

		/// <summary>
		/// Sets the window size for the currently logged in user to the database
		/// </summary>
		/// <returns></returns>
		public static void SetDocumentSeparationWindowSize(Core.Session session, long width, long height)
		{
			var docSepLayoutDataAccess = new DocumentSeparationLayoutDataAccess(session.DataSourceName);

			docSepLayoutDataAccess.SetDocumentSeparationWindowSize(session, width, height);
		}


	}
}
