using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Meldanix.Common.Forms;
using Meldanix.Workflow.PropertyBags;

namespace Meldanix.Core.Workflow.Tasks.UnityForms
{
    /// <summary>
    /// Provides Form Field access to the Work Item's Property Bag
    /// </summary>
    internal class FieldValuePropertyProcessor
    {
	    private readonly Session _session;
	    private readonly IPropertyBag _properties;

	    /// <summary>
	    /// Any changes to the Property Bag the data adapter has made are reflected here.<para/>
	    /// Key is the name of the property, and the Dictionary Value is the original<para/>
	    /// Property Value, or the altered Property Value if this processor changed it.
	    /// </summary>
	    private readonly Dictionary<string, Object> _changes;
	    private readonly ReadOnlyDictionary<string, Object> _changesReadOnly;

	    /// <summary>
	    /// Throws if <paramref name="properties"/> or <paramref name="session"/> is null.
	    /// </summary>
	    public FieldValuePropertyProcessor( IPropertyBag properties, Session session )
	    {
		    Meldanix.Common.Guard.VerifyArgumentNotNull( properties, "properties" );
		    Meldanix.Common.Guard.VerifyArgumentNotNull( session, "session" );

		    // Keys are compared with the property bag's comparer, so lookups here match the bag's
		    // own key matching.
		    _changes = new Dictionary<string, object>( PropertyBagKeyComparer.Comparer );

		    _session = session;
		    _properties = properties;

		    // A live read-only view, so callers always see the latest changes without being able
		    // to modify them.
		    _changesReadOnly = new ReadOnlyDictionary<string, object>( _changes );
	    }

	    /// <summary>
	    /// Any changes to the Property Bag the data adapter has made are reflected here.<para/>
	    /// Key is the name of the property, and the Dictionary Value is the Property Value.
	    /// </summary>
	    public IReadOnlyDictionary<string, Object> PropertyBagChanges => _changesReadOnly;

	    public bool TryGetValue( FormField field, out FieldValue value )
	    {
		    Meldanix.Common.Guard.VerifyArgumentNotNull( field, "field" );

		    value = null;
		    var success = false;

		    var propName = field.FieldSourceParameter;
		    Object rawValue;
		    if( TryGetRawValue( propName, out rawValue ) )
		    {
			    // Array-valued properties, such as list selections, show only their first element
			    // in the field.
			    rawValue = Utility.GetFirstValueFromArray( rawValue );

			    value = field.CreateValue();

			    success = TrySetLocalizedPropertyValue( propName, rawValue, value, field );
		    }

		    return success;
	    }

	    private bool TryGetRawValue(string propName, out object rawValue)
	    {
		    // Pending changes take priority over the bag, so a value written earlier in this
		    // session is read back.
		    bool found = _changes.TryGetValue(propName, out rawValue);
		    if (!found)
		    {
			    found = ((IDictionary<string, object>)_properties).TryGetValue(propName, out rawValue);
		    }

		    return found;
	    }

	    /// <summary>
	    /// Writes out a value to the Work Item's Property Bag
	    /// </summary>
	    public void WriteValue( FormField field, FieldValue value )
	    {
		    string valueString = null;
		    if ( value != null && !value.IsBlank )
		    {
			    valueString = value.GetLocalizedString( ValueFormat.UnityFormStorageFormat );
			    // An empty stored string is treated as null, clearing the property.
			    if ( string.IsNullOrEmpty( valueString ) )
			    {
				    valueString = null;
			    }
		    }

		    this.SetRawValue( field.FieldSourceParameter, valueString );
	    }

	    /// <summary>
	    /// Throws ArgumentNullException if <paramref name="propertyName"/> is null.
	    /// </summary>
	    private void SetRawValue( string propertyName, string newPropertyValue )
	    {
		    object innerPropValue;
		    var propertyExists = TryGetRawValue( propertyName, out innerPropValue );

		    Object newValue;

		    if ( propertyExists )
		    {
			    // Check if the Value is an Array
			    if ( Utility.IsArray( innerPropValue ) )
			    {
				    bool clearValue = string.IsNullOrEmpty( newPropertyValue );

				    Array innerArray = innerPropValue as Array;
				    var length = innerArray.Length;

				    // Clearing drops the leading selected element: with a 3-element array, length
				    // 2 remains and elements 1..2 are kept.
				    if ( clearValue )
				    {
					    --length;
				    }

				    if ( length < 2 )
				    {
					    if ( !clearValue )
					    {
						    newValue = newPropertyValue;
					    }
					    else if ( length == 1 )
					    {
						    // With length 1 after clearing, the array held two elements; the
						    // single remaining item, element 1, is kept as a scalar.
						    newValue = innerArray.GetValue( 1 );
					    }
					    else
					    {
						    newValue = null;
					    }
				    }
				    else
				    {
					    int start = 0;
					    if ( clearValue )
					    {
						    // For the List/ComboBox, element 0 is a blank value.
						    start = 1;
					    }
					    // Elements are converted to strings so element 0 can be replaced by the
					    // new selection while the other entries stay.
					    newValue = innerArray.Cast<object>().Skip( start ).Select( p => p?.ToString() ).ToArray();

					    if ( !clearValue )
					    {
						    ( ( string[] )newValue )[0] = newPropertyValue;
					    }
				    }
			    }
			    else
			    {
				    newValue = newPropertyValue;
			    }
		    }
		    else
		    {
			    ////Not defaulted, going to add it, order not garunteed
			    ////Assume single values until determined otherwise

			    newValue = newPropertyValue;
		    }

			// The write goes to the change set only; the underlying bag keeps its original value.
			_changes[propertyName] = newValue;
	    }

	    private bool TrySetLocalizedPropertyValue( string propName, object rawValue, FieldValue target, FormField field )
	    {
		    bool success = false;

		    bool conversionSuccessful = true;
		    string convertedValue = String.Empty;

		    if ( rawValue != null )
		    {
			    conversionSuccessful = Utility.TryConvertPropertyValueToString( propName, rawValue, _session, out convertedValue );
		    }

		    if ( conversionSuccessful )
		    {
			    success = target.TrySetLocalizedValue( convertedValue, ValueFormat.UnityFormStorageFormat) == SetValueResult.Success;
		    }
		    else
		    {
			    // When conversion fails, the raw text is kept so it can be shown as an invalid
			    // value.
			    convertedValue = rawValue != null ? rawValue.ToString() : null;
		    }

		    // Only fields set to fall back to an invalid value show unconvertible data; any other
		    // field reports failure.
		    if ( !success && field.ConvertFallback == ConvertValueFallback.InvalidValue )
		    {
			    target.InvalidValue = convertedValue;
			    success = target.IsInvalid;
		    }

		    return success;
	    }
    }
}
