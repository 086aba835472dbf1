namespace Meldanix.Controls.Web.UniversalListControl
{
    #region Imports

    using Meldanix.Controls.Web.DataSources;

    #endregion

    /// <summary>
    /// This is the data source view for the NoteList ultrascreen control.
    /// </summary>
    public class NoteListDataSourceView : XmlOBDataSourceView
	{

		/// <summary>
		/// Internal so that only NoteListDataSource creates the view.
		/// </summary>
		internal NoteListDataSourceView(XmlOBDataSource owner, string name) : base(owner, name) { }

		/// <summary>
		/// Determines whether the view supports sorting.
		/// </summary>
		public override bool CanSort
		{
			get
			{
				// Always sortable, which the CreatedDate default sort in NoteList needs.
				return true;
			}
		}
	}
}
