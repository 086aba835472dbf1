/*
 * Holds one workflow event property as a name, a string value, a numeric type and a flags word;
 * only the value and the flags can change after construction. The Required, ReadOnly and Hidden
 * booleans each read and write one bit of the flags word through the IsFlagSet and SetFlag
 * helpers. The copy constructor produces a separate instance with the same four fields.
 */
using Meldanix.Common;

using Meldanix.Configuration.Repository.Items.Helpers;

namespace Meldanix.Configuration.Repository.Items.Workflow
{
  public class WFEventProperty
  {
    #region Fields
    private readonly string _propertyName;
    private string _propertyValue;
    private readonly long _propertyType;
    private long _flags;
    #endregion
    #region Constructors

    public WFEventProperty(string propName, string propValue, long propType, long flags)
    {
      _propertyName = propName;
      _propertyValue = propValue;
      _propertyType = propType;
      _flags = flags;
    }

    /// <summary>
    /// Copies the four fields of eventProp one by one, so a null eventProp throws
    /// NullReferenceException. Later value or flag changes on either instance do not reach the
    /// other.
    /// </summary>
    public WFEventProperty(WFEventProperty eventProp)
    {
      _propertyName = eventProp._propertyName;
      _propertyValue = eventProp._propertyValue;
      _propertyType = eventProp._propertyType;
      _flags = eventProp._flags;
    }

    #endregion

    #region Public Properties
    public string PropertyName { get { return _propertyName; } }

    public string PropertyValue { 
      get{ return _propertyValue; }
      set{ _propertyValue = value; }
    }

    public long PropertyType { 
      get{ return _propertyType; } 
    }

    public bool Required
    {
      get { return _flags.IsFlagSet((long)EWFEventPropertyFlags.Required); }
      set
      {
        // SetFlag is called only when the requested state differs from the current bit, so setting
        // an unchanged value leaves _flags untouched.
        if (value != Required)
          _flags = _flags.SetFlag((long)EWFEventPropertyFlags.Required, value);
      }
    }
    public bool ReadOnly
    {
      get { return _flags.IsFlagSet((long)EWFEventPropertyFlags.ReadOnly); }
      set
      {
        if (value != ReadOnly)
          _flags = _flags.SetFlag((long)EWFEventPropertyFlags.ReadOnly, value);
      }
    }
    public bool Hidden
    {
      get { return _flags.IsFlagSet((long)EWFEventPropertyFlags.Hidden); }
      set
      {
        if (value != Hidden)
          _flags = _flags.SetFlag((long)EWFEventPropertyFlags.Hidden, value);
      }
    }
    #endregion
  }
}
