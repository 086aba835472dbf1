/*
 * Describes one grid column: its header, key, width, CSS classes, template, grouping and hidden
 * state, plus a data type name and display format. The SetDataType overloads map DataType or
 * KeywordDataType values to type names and set date formats from the current culture, passed
 * through StringUtils.Reverse for right-to-left locales. Setting any data type other than string
 * turns encoding off.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Web;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Keywords;
namespace Meldanix.Applications.Web.Controls.DataGrid
{
  public class Column
  {
    /// <summary>
    /// Starts true; the dataType setter turns it off for non-string types and never turns it back
    /// on, even if string is set again.
    /// </summary>
    public bool encode { get; set; } = true;
    public string columnCssClass { get; set; }
    private string _dataType = "string";
    public string dataType
    {
      get
      {
        return _dataType;
      }
      set
      {
        if (value != "string")
        {
          this.encode = false;
        }
        _dataType = value;
      }
    }
    public string format { get; set; }
    public string formatter { get; set; }
    public string headerCssClass { get; set; }
    public string headerText { get; set; }
	public string oHeaderText { get; set; }
    public bool hidden { get; set; }
    public string key { get; set; }
    public long groupIndex { get; set; }
    public string template { get; set; }
    public string width { get; set; }
    public bool useLongDateFormat { get; set; }

    public void SetDataType(DataType datatype)
    {
      string format = string.Empty;

      switch (datatype)
      {
        case DataType.Bool:
          this.dataType = "bool";
          break;
        case DataType.Date:
          this.dataType = "date";
          format = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
          if (Utilities.Locale.IsRTL)
          {
            format = StringUtils.Reverse(format);
          }
          break;
        case DataType.Number:
          this.dataType = "number";
          break;
        case DataType.Object:
          this.dataType = "object";
          break;
        default:
          this.dataType = "string";
          break;
      }
      // Types other than Date leave the format empty.
      this.format = format;
    }

    /// <summary>
    /// Only the keyword overload sets this; until then GetDateType returns Number.
    /// </summary>
    KeywordDataType _kwType = KeywordDataType.Number;
    
    public KeywordDataType GetDateType()
    {
      return _kwType;
    }

    public void SetDataType(KeywordDataType keywordDataType, bool useLongDateFormat, bool isMasked = false)
    {
      SetDataType(keywordDataType, null, useLongDateFormat, isMasked);
    }

    public void SetDataType(KeywordDataType keywordDataType, string currencyFormatIDStr = null, bool useLongDateFormat = false, bool isMasked = false)
    {
      // Keyword types not listed below keep string and an empty format.
      string dataType = "string";
      string format = string.Empty;
      _kwType = keywordDataType;

      switch (keywordDataType)
      {
        case KeywordDataType.AlphaNumeric:
        case KeywordDataType.FloatingPoint:
          dataType = "string";
          break;
        case KeywordDataType.Currency:
        case KeywordDataType.SpecificCurrency:
          // A masked currency is typed string rather than number.
          if (isMasked)
          {
            dataType = "string";
          }
          else
          {
            dataType = "number";
          }
          break;
        case KeywordDataType.Date:
          dataType = "date";
          format = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
          if (Utilities.Locale.IsRTL)
          {
            format = StringUtils.Reverse(format);
          }
          break;
        case KeywordDataType.Numeric:
        case KeywordDataType.SerialNumber:
          dataType = "number";
          break;
        case KeywordDataType.Numeric20:
          dataType = "number";
          break;
        case KeywordDataType.DateTime:
          dataType = "date";
          // Without right-to-left this is short date then long time, such as M/d/yyyy h:mm:ss tt
          // in en-US; right-to-left puts the long time first and the reversed short date after.
          format = Utilities.Locale.IsRTL ? CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern + " " + StringUtils.Reverse(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern) : CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
          // Only the DateTime case assigns useLongDateFormat; other types leave its earlier value.
          this.useLongDateFormat = useLongDateFormat;
          break;
      }
      // Goes through the setter, so a number or date type also sets encode to false.
      this.dataType = dataType;
      this.format = format;
    }
  }
}
