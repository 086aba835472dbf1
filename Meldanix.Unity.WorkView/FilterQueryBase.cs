using System;

namespace Meldanix.Unity.WorkView;

/// <summary>
/// A base class for a query over a filter.
/// This class allows for inspecting the filter upon which this query is based.
/// </summary>
public class FilterQueryBase : UnityObject, IIndexed, IIndexedByID, IIndexedByName
{
    #region Private Vars
    private FilterViewAttributeList? _viewAttributes;
    #endregion

    #region Internal Properties
    /// <summary>
    /// This starts empty. Constraints loads the filter's constraints from the server on first read.
    /// </summary>
    internal FilterConstraintList ConstraintList { get; set; } = new();

    internal FilterSortList SortList { get; set; } = new();
    #endregion

    #region Constructors
    /// <summary>
    /// Creates a Query&lt;ExecutableFilterQuery&gt; instance that queries on the given Application.
    /// </summary>
    protected FilterQueryBase(Meldanix.Unity.Application app)
        : base( app )
    {
    }

    /// <summary>
    /// Creates a Query&lt;ExecutableFilterQuery&gt; instance that queries on the given Filter on the given Application.
    /// </summary>
    protected FilterQueryBase(Meldanix.Unity.Application app, Filter filter)
        : this( app )
    {
        // This sets only the filter. The view attributes, constraints and sorts still load lazily.
        Filter = filter;
    }
    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the filter on which this query is based.
    /// </summary>
    protected Filter? Filter { get; set; }

    /// <summary>
    /// Gets the ID of the filter on which this query is based.
    /// </summary>
    public long ID => Filter?.ID ?? 0;

    /// <summary>
    /// Gets the name of the filter on which this query is based.
    /// </summary>
    public string? Name => Filter == null ? String.Empty : Filter.Name;

    /// <summary>
    /// Gets the class on which this query is based.
    /// </summary>
    public virtual Class? Class => Filter?.Class;

    /// <summary>
    /// Gets the view attributes for this query.
    /// </summary>
    public FilterViewAttributeList ViewAttributes
    {
        get
        {
            // This is cached after the first read. Without a filter, an empty list is cached and
            // never reloaded.
            return _viewAttributes ??= Filter == null
                                           ? new FilterViewAttributeList()
                                           : Application.CoreContext.FilterQueryServiceAccess.GetViewAttributesForFilter(
                                               Filter );
        }

        internal set => _viewAttributes = value;
    }

    /// <summary>
    /// Gets the filter constraints of this query.
    /// </summary>
    public FilterConstraintList Constraints
    {
        get
        {
            // The list is reloaded whenever it is empty. A filter with no constraints is therefore
            // fetched again on every read.
            if (ConstraintList.Count == 0 && Filter != null)
            {
                // The fetched list replaces the current one. Only an empty list is ever replaced,
                // so nothing that was added is lost.
                ConstraintList = Application.CoreContext.FilterQueryServiceAccess.GetConstraintsForFilter( Filter );
            }

            return ConstraintList;
        }

        internal set => ConstraintList = value;
    }

    /// <summary>
    /// Gets the filter sorts of this query.
    /// </summary>
    public FilterSortList Sorts
    {
       get
        {
            // Like Constraints, this reloads from the server while the list is empty.
            if (SortList.Count == 0 && Filter != null)
            {
                SortList = Application.CoreContext.FilterQueryServiceAccess.GetSortsForFilter( Filter );
            }

            return SortList;
        }

        internal set => SortList = value;
    }

    #endregion
}
