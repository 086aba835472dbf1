using Meldanix.Controls.Web.UniversalListControl.Columns;

namespace Meldanix.Controls.Web.UniversalListControl.Columns
{
    /// <summary>
    /// Type of column to create.
    /// </summary>
    /// <example>
    /// This sample shows how to assign a CheckBox ColumnType to a <see cref="ColumnBuilder"/> instance.
    /// <code lang="C#">
    /// UniversalListControlBuilder list = new UniversalListControlBuilder();
    /// ColumnCollectionBuilder columnCollection = list.AddColumns();
    /// 
    /// ColumnBuilder rating =
    ///     columnCollection.AddColumn(rating_Click, "Rating", 50, ColumnType.CheckBox, null);
    /// rating.SetColumnKeyAndSortableSearchColumn("Rating", "attr_1451");
    /// </code>
    /// </example>
    public enum ColumnType
    {
        /// <summary>
        /// A default column built from <see cref="StringColumn"/>.
        /// </summary>
        Default,

        /// <summary>
        /// A CheckBox column built from <see cref="CheckBoxOnEvent"/>.
        /// </summary>
        CheckBox,
        Keyword,
    }
}
