using System.Collections.Generic;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// The print format data access layer.
	/// </summary>
	public class PrintFormatDataAccess : DataAccessBase, IPrintFormatDataAccess
	{
		#region Fields

		private string _datasourceName = string.Empty;

		/// <summary>
		/// Joins format rights to the user's group memberships. A user in several groups that share
		/// a format gets one row per group, because no DISTINCT is applied.
		/// </summary>
		private static IQuery _getPrintFormatAccessForUserQuery =
			Select.
			From<usergrxprtformat>().
			InnerJoin<userxusergroup>().
			On.Column(userxusergroup.Columns.USERGROUPNUM).
			Equals.Column(usergrxprtformat.Columns.USERGROUPNUM).
			Where.Column(userxusergroup.Columns.USERNUM).Equals.Value.
			EndQuery;

		#endregion
		
		#region Constructors

		/// <summary>
        /// Initializes a new instance of the PrintFormatDataAccess class.
        /// </summary>
        public PrintFormatDataAccess(string datasourceName) 
			: base(datasourceName)
		{
			_datasourceName = datasourceName;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns a list of all print formats.
		/// </summary>
		/// <returns>The list of print formats.</returns>
		public PrintFormatList GetPrintFormats()
		{
			return NewDataOperation().SelectList<PrintFormatList>();
		}

		/// <summary>
        /// Gets the print format access entries for the specified user based on group rights.
        /// </summary>
        /// <param name="userID">
        /// The user ID.
        /// </param>
        /// <returns>
        /// A Collection of print format access entries.
        /// </returns>
        public IEnumerable<AggregateDataObject> GetPrintFormatAccessForUser(
			long userID)
        {
			// Results are aggregate rows, not typed print formats, and the single parameter is the
			// user number.
			return StaticQueryExt.ExecuteList(
			   _getPrintFormatAccessForUserQuery,
				NewDataOperation(),
				userID);
        }

		#endregion
	}
}
