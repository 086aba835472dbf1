/*
 * Holds named string settings for one external system type and turns them into typed values.
 * GetSettingFromKey looks up the raw text and hands it to GetSettingFromValue, which chooses a
 * parser from the target type code and falls back to the caller's default when the key is missing,
 * the text is blank or parsing fails.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Core
{
  /// <summary>
  /// Base class for external system setting instances.
  /// </summary>
  public class ExternalSystemSettingsBase
  {
    #region Member variables
    protected Meldanix.Core.ExternalSystemType _type;
    /// <summary>
    /// Starts empty, and nothing in this class adds entries, so lookups return defaults until a
    /// subclass fills it.
    /// </summary>
    protected Dictionary<string, string> _settings = new Dictionary<string, string>();
    #endregion

    /// <summary>
    /// Create an ExternalSystemSettings instance of the provided type.
    /// </summary>
    public ExternalSystemSettingsBase(Meldanix.Core.ExternalSystemType type)
    {
      _type = type;
    }

    /// <summary>
    /// A null or absent key returns defaultValue without parsing; a found value gets the same
    /// conversion as GetSettingFromValue.
    /// </summary>
    public T GetSettingFromKey<T>(string key, T defaultValue)
    {
      string value;
      if (_settings != null && key != null && _settings.TryGetValue(key, out value))
      {
        return GetSettingFromValue<T>(value, defaultValue);
      }
      return defaultValue;
    }

    public static T GetSettingFromValue<T>(string value, T defaultValue)
    {
      // Null, empty or whitespace-only text returns defaultValue for every T, strings included, so
      // "  " never becomes a string setting.
      if (string.IsNullOrWhiteSpace(value))
      {
        return defaultValue;
      }
      // For a nullable T such as int?, the switch uses the underlying type, so "5" becomes 5,
      // which unboxes into int?.
      Type t = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
      if (t != null)
      {
        switch (Type.GetTypeCode(t))
        {
          case TypeCode.Boolean:
            // bool.TryParse forms are tried first, then the extra words; a null result breaks out
            // to defaultValue.
            bool? v = TryConvertingStringToBool(value);
            if (v.HasValue)
            {
              return (T)Convert.ChangeType(v, t);
            }
            break;
          // Int16 parses as int, so a value such as 40000 passes TryParse and is then range
          // checked, falling back to defaultValue.
          case TypeCode.Int16:
          case TypeCode.Int32:
            int i;
            if (int.TryParse(value, out i)
              && (t != typeof(short) || (i >= short.MinValue && i <= short.MaxValue)))
            {
              return (T)Convert.ChangeType(i, t);
            }
            break;
          case TypeCode.Int64:
            long l;
            if (long.TryParse(value, out l))
            {
              return (T)Convert.ChangeType(l, t);
            }
            break;
          case TypeCode.Double:
            double d;
            if (double.TryParse(value, out d))
            {
              return (T)Convert.ChangeType(d, t);
            }
            break;
          case TypeCode.Decimal:
            decimal dM;
            if (decimal.TryParse(value, out dM))
            {
              return (T)Convert.ChangeType(dM, t);
            }
            break;
          case TypeCode.Char:
            char c;
            if (char.TryParse(value, out c))
            {
              return (T)Convert.ChangeType(c, t);
            }
            break;
          // Type codes with no case here, such as DateTime, fall through to defaultValue.
          case TypeCode.String:
            return (T)Convert.ChangeType(value, t);
        }
      }
      return defaultValue;

    }

    /// <summary>
    /// Returns null rather than false for unknown text, so the caller can tell "no" from "not a
    /// boolean": "Yes" gives true, "off" false, "maybe" null.
    /// </summary>
    private static Nullable<bool> TryConvertingStringToBool(string value)
    {
      bool b;
      if (bool.TryParse(value, out b))
      {
        return b;
      }

      StringComparer comparer = StringComparer.OrdinalIgnoreCase;
      if (comparer.Equals("Y", value) || comparer.Equals("TRUE", value)
        || comparer.Equals("ON", value) || comparer.Equals("YES", value)
        || comparer.Equals("1", value))
      {
          return true;
      }
      else if (comparer.Equals("N", value) || comparer.Equals("FALSE", value)
        || comparer.Equals("OFF", value) || comparer.Equals("NO", value)
        || comparer.Equals("0", value))
      {
          return false;
      }
      return null;
    }
  }
}
