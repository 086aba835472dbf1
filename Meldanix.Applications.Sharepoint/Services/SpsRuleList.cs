using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Applications.Sharepoint.Services
{
  /// <summary>
  /// This bidirectional list converts an incoming/outgoing List of SpsRules to/from a flat Element list.
  /// </summary>
  public class SpsRuleList : DataObjectList<SpsRule>
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public SpsRuleList()
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="SpsRuleList"/> class.
    /// </summary>
    public SpsRuleList(ElementList ruleList)
    {
      // A null list leaves this one empty. SpsConfigID is left at its default for every rule read
      // here.
      if (ruleList != null)
      {
        int count = ruleList.Count;

        for (int i = 0; i < count; i++)
        {
          Element element = (Element)ruleList[i];
          SpsRule rule = new SpsRule();
          // A missing or non-string property becomes null.
          rule.SpsFieldID = element.Properties[SpsRule.SPSFIELDID] as string;
          rule.FieldValue = element.Properties[SpsRule.VALUE] as string;
          Add(rule);
        }
      }
    }

    /// <summary>
    /// Gets the Element list.
    /// </summary>
    /// <returns></returns>
    public ElementList GetElementList()
    {
      // Each rule becomes one element with only its field ID and value. The configuration ID is
      // not written.
      ElementList elementList = new ElementList(SpsRule.ELEMENTRULE);
      foreach (SpsRule item in this)
      {
        PropertyBag props = new PropertyBag();
        props[SpsRule.SPSFIELDID] = item.SpsFieldID;
        props[SpsRule.VALUE] = item.FieldValue;
        Element element = new Element(SpsRule.ELEMENTRULE);
        element.Properties = props;

        elementList.Add(element);
      }

      return elementList;
    }
  }
}
