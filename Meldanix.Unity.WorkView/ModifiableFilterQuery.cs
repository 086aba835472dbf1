using System;

namespace Meldanix.Unity.WorkView;

/// <summary>
/// This class provides the ability to modify a view's construct, constraints, and sorts 
/// when the query is only constructed in memory.
/// </summary>
public class ModifiableFilterQuery : FilterQueryBase
{
    #region Inner vars

    /// <summary>
    /// Trucates long text fields.
    /// </summary>
    protected bool _truncateTextFields = true;

    /// <summary>
    /// These record only the items added in memory. They are kept apart from the full lists that
    /// also hold the filter's saved items.
    /// </summary>
    private readonly FilterConstraintList _addConstraints = new();
    private readonly FilterSortList _addSorts = new();

    #endregion

    #region Constructors

    /// <summary>
    /// Creates a ModifiableFilterQuery instance that executes the specified Filter on the given Application.
    /// </summary>
    protected ModifiableFilterQuery(Meldanix.Unity.Application app)
        : base( app )
    {
    }

    /// <summary>
    /// Creates a ModifiableFilterQuery instance that executes the specified Filter on the given Application.
    /// </summary>
    protected ModifiableFilterQuery(Meldanix.Unity.Application app, Filter filter)
        : base( app, filter )
    {
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets a value indicating whether the query truncates long text fields.
    /// </summary>
    public bool TruncateTextFields
    {
        get => _truncateTextFields;
        set => _truncateTextFields = value;
    }

    #endregion

    #region Internal Properties

    internal FilterConstraintList AddedConstraints
    {
        get => _addConstraints;
    }

    internal FilterSortList AddedSorts
    {
        get => _addSorts;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Adds a filter constraint object with a value of string.
    /// </summary>
    public void AddConstraint(string dottedAddress, Operator op, string value)
    {
        if (dottedAddress == null)
        {
            throw ArgumentExceptions.ObjectNull( "dottedAddress" );
        }

        // The class passed here is the query's class, so the constraint resolves its address
        // without loading the filter.
        var constraint = new FilterConstraint( Application, Filter, Class )
        {
            DottedAddress = dottedAddress,
            Operator = op,
            Value = value,
            Grouping = Grouping.NoParenthesis
        };

        // Reading Constraints first loads the saved constraints. The new constraint is then
        // appended after them rather than becoming the only one.
        Constraints.Add( constraint );
        _addConstraints.Add( constraint );
    }

    /// <summary>
    /// Adds a filter constraint object with a value of long.
    /// </summary>
    public void AddConstraint(string dottedAddress, Operator op, long value)
    {
        // This formats with the current culture. SetValue parses with that same culture.
        AddConstraint( dottedAddress, op, Convert.ToString( value ) );
    }

    /// <summary>
    /// Adds a filter constraint object with a value of decimal.
    /// </summary>
    public void AddConstraint(string dottedAddress, Operator op, decimal value)
    {
        AddConstraint( dottedAddress, op, Convert.ToString( value ) );
    }

    /// <summary>
    /// Adds a filter constraint object with a value of datetime.
    /// </summary>
    public void AddConstraint(string dottedAddress, Operator op, DateTime value)
    {
        // Convert.ToString keeps only the current culture's general date format, so any fraction
        // of a second is lost.
        AddConstraint( dottedAddress, op, Convert.ToString( value ) );
    }

    /// <summary>
    /// Adds a filter constraint object with a value of double.
    /// </summary>
    public void AddConstraint(string dottedAddress, Operator op, double value)
    {
        // On .NET Framework, the default format can round a double to about 15 significant digits.
        AddConstraint( dottedAddress, op, Convert.ToString( value ) );
    }

    /// <summary>
    /// Adds a filter constraint object with a value of boolean.
    /// </summary>
    public void AddConstraint(string dottedAddress, Operator op, bool value)
    {
        // This produces "True" or "False", which the Boolean branch parses with Boolean.TryParse.
        AddConstraint( dottedAddress, op, Convert.ToString( value ) );
    }


    #region fancy overloads to affect parentheses & connectors

    /// <summary>
    /// Adds a filter constraint object with a value of string.
    /// </summary>
    public void AddConstraint(string dottedAddress,
                              Operator wvOperator,
                              string value,
                              Connector connector,
                              Grouping grouping)
    {
        if (dottedAddress == null)
        {
            throw ArgumentExceptions.ObjectNull( "dottedAddress" );
        }

        var constraint = new FilterConstraint( Application, Filter, Class )
        {
            DottedAddress = dottedAddress,
            Operator = wvOperator,
            Value = value,
            Grouping = grouping,
            Connector = connector
        };

        Constraints.Add( constraint );
        _addConstraints.Add( constraint );
    }

    /// <summary>
    /// Adds a filter constraint object with a value of long.
    /// </summary>
    public void AddConstraint(string dottedAddress,
                              Operator wvOperator,
                              long value,
                              Connector connector,
                              Grouping grouping)
    {
        AddConstraint( dottedAddress, wvOperator, Convert.ToString( value ), connector, grouping );
    }

    /// <summary>
    /// Adds a filter constraint object with a value of datetime.
    /// </summary>
    public void AddConstraint(string dottedAddress,
                              Operator wvOperator,
                              DateTime value,
                              Connector connector,
                              Grouping grouping)
    {
        AddConstraint( dottedAddress, wvOperator, Convert.ToString( value ), connector, grouping );
    }

    /// <summary>
    /// Adds a filter constraint object with a value of double.
    /// </summary>
    public void AddConstraint(string dottedAddress,
                              Operator wvOperator,
                              double value,
                              Connector connector,
                              Grouping grouping)
    {
        AddConstraint( dottedAddress, wvOperator, Convert.ToString( value ), connector, grouping );
    }

    /// <summary>
    /// Adds a filter constraint object with a value of decimal.
    /// </summary>
    public void AddConstraint(string dottedAddress,
                              Operator wvOperator,
                              decimal value,
                              Connector connector,
                              Grouping grouping)
    {
        AddConstraint( dottedAddress, wvOperator, Convert.ToString( value ), connector, grouping );
    }

    /// <summary>
    /// Adds a filter constraint object with a value of boolean.
    /// </summary>
    public void AddConstraint(string dottedAddress,
                              Operator wvOperator,
                              bool value,
                              Connector connector,
                              Grouping grouping)
    {
        AddConstraint( dottedAddress, wvOperator, Convert.ToString( value ), connector, grouping );
    }

    #endregion

    /// <summary>
    /// Adds the specified FilterSort to the list of sorts
    /// </summary>
    public void AddSort(string dottedAddress, SortType sortType)
    {
        if (dottedAddress == null)
        {
            throw ArgumentExceptions.ObjectNull( "dottedAddress" );
        }

        var newSort = new FilterSort( Application )
        {
            DottedAddress = dottedAddress,
            SortType = sortType
        };

        // Reading Sorts first loads the saved sorts, so the new sort comes after them.
        Sorts.Add( newSort );
        _addSorts.Add( newSort );
    }

    #endregion
}
