/*
 * Describes one condition of a filter: an attribute address, an operator, a connector and
 * grouping, and a value held in a nullable field chosen by the attribute's type. The attribute is
 * resolved lazily from NumericDottedAddress or DottedAddress by walking related classes, starting
 * from the class of the constraint's filter. Setting Value parses the input into the typed field,
 * except that strings containing ?, *, % or ~ are kept as text for every type but Relation and
 * Document. The typed getters throw unless the attribute has that exact type and the field was
 * set. The address must be set before Value, because setting Value reads Attribute.
 */
using System;

namespace Meldanix.Unity.WorkView;

/// <summary>
/// A component of a filter definition.
/// </summary>
public sealed class FilterConstraint : UnityObject
{
    #region Internal Properties

    /// <summary>
    /// One backing field per value type. SetValue fills only the field matching
    /// Attribute.AttributeType, or InternalStringValue for a wildcard string; every field stays
    /// null until set.
    /// </summary>
    internal decimal? InternalCurrencyValue { get; private set; }
    internal DateTime? InternalDateTimeValue { get; private set; }
    internal DateTime? InternalDateValue { get; private set; }
    internal decimal? InternalDecimalValue { get; private set; }
    internal double? InternalFloatValue { get; private set; }
    internal long? InternalLargeIntValue { get; private set; }
    /// <summary>
    /// Shared by the Alphanumeric, EncryptedAlphanumeric, FormattedText and Text properties. It
    /// also holds wildcard or macro strings for non-text types, so setting any of these overwrites
    /// the others.
    /// </summary>
    internal string? InternalStringValue { get; private set; }
    internal bool? InternalBooleanValue { get; private set; }
    internal long? InternalRelationshipValue { get; private set; }
    internal long? InternalDocumentValue { get; private set; }

    /// <summary>
    /// Cache for Attribute, filled on first successful read and kept even if DottedAddress or
    /// NumericDottedAddress change later, unless the Attribute setter replaces it.
    /// </summary>
    private AttributeBase? _lastAttribute;

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the alphanumeric value for the filter constraint.
    /// Throws an exception if the value type is not alphanumeric.
    /// </summary>
    public string AlphanumericValue
    {
        get
        {
            // The type check comes first, so reading this on a non-Alphanumeric attribute throws
            // even when InternalStringValue holds a string set through another text property.
            if (Attribute.AttributeType != AttributeType.Alphanumeric)
            {
                throw new InvalidOperationException( "The type of the value is incompatible with the desired value type." );
            }

            // A wildcard string stored for a non-text attribute is not reachable here; only Value
            // returns it.
            if (InternalStringValue == null)
            {
                throw new InvalidOperationException( "Alphanumeric Value was not set." );
            }

            return InternalStringValue;
        }

        // The setter writes the field directly and skips SetValue's type check and parsing.
        internal set => InternalStringValue = value;
    }

    /// <summary>
    /// Gets the boolean value for the filter constraint.
    /// Throws an exception if the value type is not boolean.
    /// </summary>
    public bool BooleanValue
    {
        get
        {
            if (Attribute.AttributeType != AttributeType.Boolean)
            {
                throw new InvalidOperationException( "The type of the value is incompatible with the desired value type." );
            }

            if (InternalBooleanValue == null)
            {
                throw new InvalidOperationException( "Boolean value was not set." );
            }

            return InternalBooleanValue.Value;
        }

        internal set => InternalBooleanValue = value;
    }

    /// <summary>
    /// Gets the connector for the filter constraint.
    /// </summary>
    public Connector Connector { get; internal set; }

    /// <summary>
    /// Gets the constraint type for the filter constraint.
    /// </summary>
    public AttributeType ConstraintType
    {
        // The first read may walk the whole dotted address; see Attribute.
        get => Attribute.AttributeType;
    }

    /// <summary>
    /// Gets the currency value for the filter constraint.
    /// Throws an exception if the value type is not currency.
    /// </summary>
    public decimal CurrencyValue
    {
        get
        {
            if (Attribute.AttributeType != AttributeType.Currency)
            {
                throw new InvalidOperationException( "The type of the value is incompatible with the desired value type." );
            }

            if (InternalCurrencyValue == null)
            {
                throw new InvalidOperationException( "Currency value was not set." );
            }

            return InternalCurrencyValue.Value;
        }

        internal set => InternalCurrencyValue = value;
    }

    /// <summary>
    /// Gets the datetime value for the filter constraint.
    /// Throws an exception if the value type is not datetime.
    /// </summary>
    public DateTime DateTimeValue
    {
        get
        {
            if (Attribute.AttributeType != AttributeType.DateTime)
            {
                throw new InvalidOperationException( "The type of the value is incompatible with the desired value type." );
            }

            if (InternalDateTimeValue == null)
            {
                throw new InvalidOperationException( "DateTime value was not set." );
            }

            return InternalDateTimeValue.Value;
        }

        internal set => InternalDateTimeValue = value;
    }

    /// <summary>
    /// Gets the date value for the filter constraint.
    /// Throws an exception if the value type is not date.
    /// </summary>
    public DateTime DateValue
    {
        get
        {
            if (Attribute.AttributeType != AttributeType.Date)
            {
                throw new InvalidOperationException( "The type of the value is incompatible with the desired value type." );
            }

            if (InternalDateValue == null)
            {
                throw new InvalidOperationException( "Date value was not set." );
            }

            // Only the date part is returned, so a stored value with a time of day comes back at
            // midnight of the same day; Value returns the stored value unchanged.
            return InternalDateValue.Value.Date;
        }

        internal set => InternalDateValue = value;
    }

    /// <summary>
    /// Gets the decimal value for the filter constraint.
    /// Throws an exception if the value type is not decimal.
    /// </summary>
    public decimal DecimalValue
    {
        get
        {
            if (Attribute.AttributeType != AttributeType.Decimal)
            {
                throw new InvalidOperationException( "The type of the value is incompatible with the desired value type." );
            }

            if (InternalDecimalValue == null)
            {
                throw new InvalidOperationException( "Decimal value was not set." );
            }

            return InternalDecimalValue.Value;
        }

        internal set => InternalDecimalValue = value;
    }

    /// <summary>
    /// Gets the document value for the filter constraint.
    /// Throws an exception if the value type is not document.
    /// </summary>
    public long DocumentValue
    {
        get
        {
            if (Attribute.AttributeType != AttributeType.Document)
            {
                throw new InvalidOperationException( "The type of the value is incompatible with the desired value type." );
            }
            if (InternalDocumentValue == null)
            {
                throw new InvalidOperationException( "Document value was not set." );
            }

            return InternalDocumentValue.Value;
        }
        internal set => InternalDocumentValue = value;
    }
    /// <summary>
    /// Gets the dotted address for the filter constraint.
    /// </summary>
    public string? DottedAddress { get; internal set; }

    /// <summary>
    /// Gets the encrypted alphanumeric value for the filter constraint.
    /// Throws an exception if the value type is not encrypted alphanumeric.
    /// </summary>
    public string EncryptedAlphanumericValue
    {
        get
        {
            if (Attribute.AttributeType != AttributeType.EncryptedAlphanumeric)
            {
                throw new InvalidOperationException( "The type of the value is incompatible with the desired value type." );
            }

            if (InternalStringValue == null)
            {
                throw new InvalidOperationException( "EncryptedAlphanumeric value was not set." );
            }

            return InternalStringValue;
        }

        internal set => InternalStringValue = value;
    }

    /// <summary>
    /// Gets the floating point value for the filter constraint.
    /// Throws an exception if the value type is not floating point.
    /// </summary>
    public double FloatingPointValue
    {
        get
        {
            if (Attribute.AttributeType != AttributeType.Float)
            {
                throw new InvalidOperationException( "The type of the value is incompatible with the desired value type." );
            }

            if (InternalFloatValue == null)
            {
                throw new InvalidOperationException( "FloatingPoint value was not set." );
            }

            return InternalFloatValue.Value;
        }

        internal set => InternalFloatValue = value;
    }

    /// <summary>
    /// Gets the formatted text value for the filter constraint.
    /// Throws an exception if the value type is not formatted text.
    /// </summary>
    public string FormattedTextValue
    {
        get
        {
            if (Attribute.AttributeType != AttributeType.FormattedText)
            {
                throw new InvalidOperationException( "The type of the value is incompatible with the desired value type." );
            }

            if (InternalStringValue == null)
            {
                throw new InvalidOperationException( "FormattedText value was not set." );
            }

            return InternalStringValue;
        }

        internal set => InternalStringValue = value;
    }

    /// <summary>
    /// Gets the grouping for the filter constraint.
    /// </summary>
    public Grouping Grouping { get; internal set; }

    /// <summary>
    /// Gets a value indicating whether the value on the filter constraint has been set.
    /// </summary>
    public bool HasValue
    {
        // This checks the field for the attribute's own type, or a wildcard or macro string, which
        // the Value getter returns for any type. Other values in a different field are not counted.
        get
        {
            if (InternalStringValue != null && valueContainsMacroOrWildcardCharacters( InternalStringValue ))
            {
                return true;
            }

            // Each type checks only its own field, and an empty string still counts as set for the
            // text types; an attribute type not listed here throws rather than returning false.
            switch (Attribute.AttributeType)
            {
                case AttributeType.Alphanumeric:
                case AttributeType.EncryptedAlphanumeric:
                case AttributeType.FormattedText:
                case AttributeType.Text:
                    return InternalStringValue != null;
                case AttributeType.Integer:
                    return InternalLargeIntValue != null;
                case AttributeType.DateTime:
                    return InternalDateTimeValue != null;
                case AttributeType.Date:
                    return InternalDateValue != null;
                case AttributeType.Currency:
                    return InternalCurrencyValue != null;
                case AttributeType.Boolean:
                    return InternalBooleanValue != null;
                case AttributeType.Float:
                    return InternalFloatValue != null;
                case AttributeType.Decimal:
                    return InternalDecimalValue != null;
                case AttributeType.Relation:
                    return InternalRelationshipValue != null;
                case AttributeType.Document:
                    return InternalDocumentValue != null;
                default:
                    throw new InvalidOperationException( "Unknown attribute type detected." );
            }
        }
    }

    /// <summary>
    /// Gets the integer value for the filter constraint.
    /// Throws an exception is the value type is not integer.
    /// </summary>
    public long IntegerValue
    {
        get
        {
            if (Attribute.AttributeType != AttributeType.Integer)
            {
                throw new InvalidOperationException( "The type of the value is incompatible with the desired value type." );
            }

            if (InternalLargeIntValue == null)
            {
                throw new InvalidOperationException( "Integer value was not set." );
            }

            return InternalLargeIntValue.Value;
        }

        internal set => InternalLargeIntValue = value;
    }

    /// <summary>
    /// Gets the operator for this filter constraint.
    /// </summary>
    public Operator Operator { get; internal set; }

    /// <summary>
    /// Gets the relationship value for this filter constraint.
    /// Throws an exception is the value type is not relationship.
    /// </summary>
    public long RelationshipValue
    {
        get
        {
            if (Attribute.AttributeType != AttributeType.Relation)
            {
                throw new InvalidOperationException( "The type of the value is incompatible with the desired value type." );
            }

            if (InternalRelationshipValue == null)
            {
                throw new InvalidOperationException( "Relationship value was not set." );
            }

            return InternalRelationshipValue.Value;
        }

        internal set => InternalRelationshipValue = value;
    }

    /// <summary>
    /// Gets the text value for the filter constraint.
    /// Throws an exception if the value type is not text.
    /// </summary>
    public string TextValue
    {
        get
        {
            if (Attribute.AttributeType != AttributeType.Text)
            {
                throw new InvalidOperationException( "The type of the value is incompatible with the desired value type." );
            }

            if (InternalStringValue == null)
            {
                throw new InvalidOperationException( "Text value was not set." );
            }

            return InternalStringValue;
        }

        internal set => InternalStringValue = value;
    }

    /// <summary>
    /// Gets the value for this filter constraint.
    /// </summary>
    public object? Value
    {
        get
        {
            // Starts from the attribute's type but switches to the string field when a non-text
            // attribute holds a wildcard or macro string. For example, an Integer attribute whose
            // InternalStringValue is 12* returns the string 12* rather than InternalLargeIntValue.
            var attributeType = Attribute.AttributeType;

            if (attributeType != AttributeType.Text &&
                attributeType != AttributeType.Alphanumeric &&
                attributeType != AttributeType.FormattedText &&
                attributeType != AttributeType.EncryptedAlphanumeric &&
                InternalStringValue != null &&
                valueContainsMacroOrWildcardCharacters( InternalStringValue ))
            {
                attributeType = AttributeType.Alphanumeric;
            }

            switch (attributeType)
            {
                case AttributeType.Alphanumeric:
                case AttributeType.EncryptedAlphanumeric:
                case AttributeType.FormattedText:
                case AttributeType.Text:
                    return InternalStringValue;
                case AttributeType.Boolean:
                    return InternalBooleanValue;
                case AttributeType.Date:
                case AttributeType.DateTime:
                    // Date and DateTime share a case and choose the field by the attribute's real
                    // type; a Date value is returned with any time part intact.
                    return Attribute.AttributeType == AttributeType.Date
                               ? InternalDateValue
                               : InternalDateTimeValue;
                case AttributeType.Relation:
                    return InternalRelationshipValue;
                case AttributeType.Integer:
                    return InternalLargeIntValue;
                case AttributeType.Currency:
                    return InternalCurrencyValue;
                case AttributeType.Document:
                    return InternalDocumentValue;
                case AttributeType.Float:
                    return InternalFloatValue;
                case AttributeType.Decimal:
                    return InternalDecimalValue;
            }

            // Attribute types outside the switch return null instead of throwing, unlike HasValue.
            return null;
        }
        // Goes through SetValue, so assigning null is ignored and the previous value stays.
        internal set => SetValue( value );
    }

    #endregion

    #region Vars

    private Class? _class;
    private Filter? _filter;

    #endregion

    #region Internal Properties

    /// <summary>
    /// Resolves the attribute named by the address. The last segment gives the result; earlier
    /// segments only choose the class searched for the next one.
    /// </summary>
    internal AttributeBase Attribute
    {
        get
        {
            if (_lastAttribute == null)
            {
                AttributeBase? tempAttribute = null;
                var workingClass = Class;

                // NumericDottedAddress takes precedence whenever it is not empty.
                var dottedAddress = String.IsNullOrEmpty( NumericDottedAddress ) ? DottedAddress : NumericDottedAddress;
                var dottedAddressArray = dottedAddress.Split( '.' );
                // A numeric segment is looked up by id in the working class, or across WorkView
                // when there is no class, with a stock attribute as fallback. A name segment is
                // searched only in the working class.
                foreach (var attrIdOrName in dottedAddressArray)
                {
                    var id = 0L;

                    // The bookmark semantics is to return the stock attributes with the ids.
                    if (Int64.TryParse( attrIdOrName, out id ))
                    {
                        if (workingClass != null)
                        {
                            tempAttribute = (AttributeBase)workingClass.Attributes.Find( id ) ?? StockAttribute.FromID( id );
                        }
                        else
                        {
                            tempAttribute = (AttributeBase)Application.WorkView.GetAttributeByID( id ) ?? StockAttribute.FromID( id );
                        }
                    }
                    else
                    {
                        if (workingClass != null)
                        {
                            tempAttribute = (AttributeBase)workingClass.Attributes.Find( attrIdOrName ) ??
                                            StockAttribute.FromName( attrIdOrName );
                        }
                        else
                        {
                            // A name segment with no class to search in cannot be resolved and
                            // throws; numeric ids can still be found application-wide.
                            throw new InvalidOperationException( "Invalid configuration for filter constraint." );
                        }
                    }

                    // When a segment resolves to an attribute with a related class, the next
                    // segment is looked up in that class. For example, 12.34 finds 12 in the
                    // filter's class; if 12 relates to another class, 34 is found there and
                    // becomes the result.
                    if (tempAttribute is Attribute attr && attr.RelatedClass != null)
                    {
                        workingClass = attr.RelatedClass;
                    }
                }

                // A null result is not cached, so an unresolved address is walked again on every
                // read.
                _lastAttribute = tempAttribute;
            }
            return _lastAttribute;
        }

        set => _lastAttribute = value;
    }

    /// <summary>
    /// Gets or sets the Filter.
    /// </summary>
    internal Filter? Filter
    {
        get
        {
            // Loaded by FilterID on first use, trying regular filters before user-defined ones; a
            // failed lookup stays null and is retried on the next read.
            if (_filter == null)
            {
                // There is no way to determine the type of the filter inherently.
                _filter = Application.WorkView.GetFilterByID( FilterID ) ??
                          Application.WorkView.GetUserDefinedFilterByID( FilterID );
            }

            return _filter;
        }

        set
        {
            _filter = value;
            // Assigning null clears the cached filter but keeps FilterID, so the next read looks
            // the filter up again by that id.
            if (value != null)
            {
                FilterID = value.ID;
            }
        }
    }

    internal long FilterID { get; set; }

    /// <summary>
    /// When not empty, Attribute uses this instead of DottedAddress.
    /// </summary>
    internal string? NumericDottedAddress { get; set; }

    #endregion

    #region Private Properties

    /// <summary>
    /// Gets the Class.
    /// </summary>
    private Class? Class
    {
        get
        {
            // Taken from the filter once and cached. It stays null while no filter is found, and
            // name segments in the address then cannot be resolved.
            if (_class == null && Filter != null)
            {
                _class = Filter.Class;
            }

            return _class;
        }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Starts with no filter or class; both are then found later through FilterID.
    /// </summary>
    internal FilterConstraint(Meldanix.Unity.Application app)
        : this( app, null, null )
    {
    }

    internal FilterConstraint(Meldanix.Unity.Application app, Filter? filter, Class? wvClass)
        : base( app )
    {
        // Either argument may be null; the Class and Filter properties fill them lazily.
        _class = wvClass;
        _filter = filter;
    }

    #endregion

    #region Private Methods

    private void SetValue(object? value)
    {
        // A null value is ignored, so it never clears a value already stored.
        if (value == null)
        {
            return;
        }

        // Reading Attribute here requires the address to be set already; in an object initializer,
        // DottedAddress must come before Value.
        var attributeType = Attribute.AttributeType;

        // Wildcard strings are stored as text for every type except Relation and Document. Those
        // types still parse the string as a number and so reject it: 12* on an Integer attribute
        // is kept as text, but on a Relation attribute it fails to parse and throws.
        if (Attribute.AttributeType is not AttributeType.Relation and not AttributeType.Document &&
            value is string stringValue &&
            valueContainsMacroOrWildcardCharacters( stringValue ))
        {
            attributeType = AttributeType.Alphanumeric;
        }

        // Attribute types not listed in this switch store nothing and raise no error.
        switch (attributeType)
        {
            case AttributeType.Integer:
                var error = false;

                // Only a boxed long or int is accepted; other numeric types such as short or
                // decimal throw.
                if (value is long or int)
                {
                    InternalLargeIntValue = Convert.ToInt64( value );
                }
                else if (value is string str)
                {
                    // An empty string is not an error but sets nothing, so the field stays unset
                    // and HasValue stays false; any other text that does not parse throws.
                    if (Int64.TryParse( str, out var longValue ))
                    {
                        InternalLargeIntValue = longValue;
                    }
                    else if (!String.IsNullOrEmpty( str ))
                    {
                        error = true;
                    }
                }
                else
                {
                    error = true;
                }

                if (error)
                {
                    throw new InvalidOperationException(
                        $"Unable to set the filter constraint value ({value}) for type {Attribute.AttributeType:G}" );
                }

                break;

            case AttributeType.Currency:
                error = false;

                // Only a boxed decimal is taken directly; a double or long must arrive as a
                // string.
                if (value is decimal)
                {
                    InternalCurrencyValue = (decimal) value;
                }
                else if (value is string str)
                {
                    // Parses with the current culture, as does Convert.ToString in the query's
                    // AddConstraint overloads, so a value written and read under the same culture
                    // round-trips.
                    if (Decimal.TryParse( str, out var decimalValue ))
                    {
                        InternalCurrencyValue = decimalValue;
                    }
                    else if (!String.IsNullOrEmpty( str ))
                    {
                        error = true;
                    }
                }
                else
                {
                    error = true;
                }

                if (error)
                {
                    throw new InvalidOperationException(
                        $"Unable to set the filter constraint value ({value}) for type {Attribute.AttributeType:G}" );
                }

                break;

            case AttributeType.Float:
                error = false;

                // Only a boxed double is taken directly; a float or decimal throws.
                if (value is double d)
                {
                    InternalFloatValue = d;
                }
                else if (value is string str)
                {
                    if (Double.TryParse( str, out var doubleValue ))
                    {
                        InternalFloatValue = doubleValue;
                    }
                    else if (!String.IsNullOrEmpty( str ))
                    {
                        error = true;
                    }
                }
                else
                {
                    error = true;
                }

                if (error)
                {
                    throw new InvalidOperationException(
                        $"Unable to set the filter constraint value ({value}) for type {Attribute.AttributeType:G}" );
                }

                break;

            case AttributeType.Decimal:
                error = false;

                if (value is decimal)
                {
                    InternalDecimalValue = (decimal) value;
                }
                else if (value is string str)
                {
                    if (Decimal.TryParse( str, out var decimalValue ))
                    {
                        InternalDecimalValue = decimalValue;
                    }
                    else if (!String.IsNullOrEmpty( str ))
                    {
                        error = true;
                    }
                }
                else
                {
                    error = true;
                }

                if (error)
                {
                    throw new InvalidOperationException(
                        $"Unable to set the filter constraint value ({value}) for type {Attribute.AttributeType:G}" );
                }

                break;

            case AttributeType.Date:
                error = false;

                // The full DateTime is stored, time included; the DateValue getter trims it on
                // read.
                if (value is DateTime time)
                {
                    InternalDateValue = time;
                }
                else if (value is string str)
                {
                    // An unparseable non-empty string throws; an empty one leaves the date unset.
                    if (DateTime.TryParse( str, out var dt ))
                    {
                        InternalDateValue = dt;
                    }
                    else if (!String.IsNullOrEmpty( str ))
                    {
                        error = true;
                    }
                }
                else
                {
                    error = true;
                }

                if (error)
                {
                    throw new InvalidOperationException(
                        $"Unable to set the filter constraint value ({value}) for type {Attribute.AttributeType:G}" );
                }

                break;

            case AttributeType.DateTime:
                error = false;

                if (value is DateTime dateTime)
                {
                    InternalDateTimeValue = dateTime;
                }
                else if (value is string str)
                {
                    if (DateTime.TryParse( str, out var dt ))
                    {
                        InternalDateTimeValue = dt;
                    }
                    else if (!String.IsNullOrEmpty( str ))
                    {
                        error = true;
                    }
                }
                else
                {
                    error = true;
                }

                if (error)
                {
                    throw new InvalidOperationException(
                        $"Unable to set the filter constraint value ({value}) for type {Attribute.AttributeType:G}" );
                }

                break;

            case AttributeType.Relation:
                error = false;

                // Same rules as Integer: long or int, or a string holding a whole number.
                if (value is long or int)
                {
                    InternalRelationshipValue = Convert.ToInt64( value );
                }
                else if (value is string str)
                {
                    if (Int64.TryParse( str, out var longValue ))
                    {
                        InternalRelationshipValue = longValue;
                    }
                    else if (!String.IsNullOrEmpty( str ))
                    {
                        error = true;
                    }
                }
                else
                {
                    error = true;
                }

                if (error)
                {
                    throw new InvalidOperationException(
                        $"Unable to set the filter constraint value ({value}) for type {Attribute.AttributeType:G}" );
                }

                break;

            case AttributeType.Boolean:
                error = false;

                // Accepts a bool, an int or long where any nonzero number is true, or a string.
                if (value is bool flag)
                {
                    InternalBooleanValue = flag;
                }
                else if (value is int or long)
                {
                    InternalBooleanValue = Convert.ToBoolean( value );
                }
                else if (value is string str)
                {
                    // Boolean.TryParse accepts true or false in any letter case; failing that, an
                    // integer string counts as true when nonzero. For example, 1 and -5 give true,
                    // 0 gives false, and yes throws.
                    if (Boolean.TryParse( str, out var boolean ))
                    {
                        InternalBooleanValue = boolean;
                    }
                    else if (Int64.TryParse( str, out var intValue ))
                    {
                        InternalBooleanValue = Convert.ToBoolean( intValue );
                    }
                    else if (!String.IsNullOrEmpty( str ))
                    {
                        error = true;
                    }
                }
                else
                {
                    error = true;
                }

                if (error)
                {
                    throw new InvalidOperationException(
                        $"Unable to set the filter constraint value ({value}) for type {Attribute.AttributeType:G}" );
                }

                break;

            case AttributeType.Document:
                error = false;

                // Same rules as Integer and Relation.
                if (value is long or int)
                {
                    InternalDocumentValue = Convert.ToInt64( value );
                }
                else if (value is string str)
                {
                    if (Int64.TryParse( str, out var longValue ))
                    {
                        InternalDocumentValue = longValue;
                    }
                    else if (!String.IsNullOrEmpty( str ))
                    {
                        error = true;
                    }
                }
                else
                {
                    error = true;
                }

                if (error)
                {
                    throw new InvalidOperationException(
                        $"Unable to set the filter constraint value ({value}) for type {Attribute.AttributeType:G}" );
                }

                break;

            case AttributeType.Text:
            case AttributeType.Alphanumeric:
            case AttributeType.EncryptedAlphanumeric:
            case AttributeType.FormattedText:
                // The text types accept only strings, so a number or date given for a text
                // attribute throws.
                if (value is string s)
                {
                    InternalStringValue = s;
                }
                else
                {
                    throw new InvalidOperationException(
                        $"Unable to set the filter constraint value ({value}) for type {Attribute.AttributeType:G}" );
                }

                break;
        }
    }

    /// <summary>
    /// Returns true when the string contains any of ?, *, % or ~ anywhere. For example, Sm*th gives
    /// true and Smith gives false.
    /// </summary>
    private bool valueContainsMacroOrWildcardCharacters(string valueString)
    {
        if (valueString.Contains( "?" ) || valueString.Contains( "*" ) || valueString.Contains( "%" ) ||
            valueString.Contains( "~" ))
        {
            return true;
        }

        return false;
    }

    #endregion
}
