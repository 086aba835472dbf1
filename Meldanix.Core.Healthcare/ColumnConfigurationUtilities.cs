/*
 * Declares the sort orders for document lists and the contracts for reading and saving
 * display-column settings per UI context. IColumnConfigurationProvider returns column collections
 * and the default-sort configuration for a data source. IUserColumnProvider stores a session
 * user's columns for a context.
 */
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare.Services;

namespace Meldanix.Core.Healthcare
{
	public enum DocumentListSortType
	{
		DocumentDateDescending = 0,
		ItemNumDescending = 1,
		ItemNumAscending = 2,
		DocumentDateAscending = 3,
		DateAsc = 4,
		DateDesc = 5,
		DocumentDate = 6,
		DocumentDateSpecifiedThenPostDateAscending = 7,
		DocumentDateSpecifiedThenPostDateDescending = 8,
		IDAsc = 9,
		IDDesc = 10,
		ItemCreationDataTime = 11,
		ItemIDNewestFirst = 12,
		ItemIDOldestFirst = 13,
		PostDateAscending = 14,
		PostDateDescending = 15,
	}
	public interface IUserColumnProvider
	{
		/// <summary>
		/// Takes the session so that the columns can be stored for that session's user.
		/// </summary>
		void UpdateUserColumns(Session session, DisplayColumnCollection displayColumns, UIContextType contextType);
	}

	#region Interfaces

	public interface IColumnConfigurationProvider
	{
		DisplayColumnCollection GetDisplayColumns(string dataSourceName, UIContextType contextType);
		DisplayColumnCollection GetDisplayColumnsForCorrectionsDocumentList(string dataSourceName);
		DisplayColumnCollection GetDisplayColumnsForPatientNoticeList(string dataSourceName);
		ColumnConfigurationList GetColumnConfigurationForDefaultSort(string dataSourceName, UIContextType contextType);
	}

	#endregion
}
