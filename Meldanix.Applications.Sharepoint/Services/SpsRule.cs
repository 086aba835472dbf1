using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Applications.Sharepoint.Services
{
  /// <summary>
  /// This class acts as a rule for sharepoint attachment processing rules (<c>SPSRULES</c>)
  /// </summary>
  public class SpsRule : DataObjectContainer<spsrules>
  {
    /// <summary>
    /// Property names that SpsRuleList uses to convert rules to and from elements.
    /// </summary>
    internal static readonly string SPSFIELDID = "SpsFieldID";
    internal static readonly string VALUE = "Value";

    /// <summary>
    /// Name of each rule element and of the list that holds them.
    /// </summary>
    internal static readonly string ELEMENTRULE = "Rule";

    /// <summary>
    /// The configuration ID is not carried in elements; only the field ID and value are.
    /// </summary>
    public long SpsConfigID
    {
      get { return dataObject.spsconfignum; }
      set { dataObject.spsconfignum = value; }
    }

    /// <summary>
    /// Gets or sets the sps field ID.
    /// </summary>
    /// <value>The sps field ID.</value>
    public string SpsFieldID
    {
      get { return dataObject.spsfieldid; }
      set { dataObject.spsfieldid = value; }
    }

    /// <summary>
    /// Gets or sets the field value.
    /// </summary>
    /// <value>The field value.</value>
    public string FieldValue
    {
      get { return dataObject.fieldvalue; }
      set { dataObject.fieldvalue = value; }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SpsRule"/> class.
    /// </summary>
    public SpsRule()
    {}
  }
}
