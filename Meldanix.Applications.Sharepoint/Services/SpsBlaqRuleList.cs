/*
 * Holds the rules of one action and converts them to and from an ElementList in which both the
 * list and each item are named Rule. Each item carries ActionID, Flags, ID, KeywordType and
 * KeywordValue, and the rule's operator travels inside Flags.
 */
using System;
using Meldanix.Data.Legacy;
using Meldanix.Types;

namespace Meldanix.Applications.Sharepoint.Services
{
  public class SpsBlaqRuleList : DataObjectList<SpsBlaqRule>
  {
    #region Constants

    internal const String ELEMENTRULE = "Rule";
    internal const String ELEMENTACTIONID = "ActionID";
    internal const String ELEMENTFLAGS = "Flags";
    internal const String ELEMENTID = "ID";
    internal const String ELEMENTKEYTYPE= "KeywordType";
    internal const String ELEMENTKEYVALUE = "KeywordValue";

    #endregion

    #region Constructors

    public SpsBlaqRuleList()
      : base()
    {
    }

    public SpsBlaqRuleList(ElementList ruleList)
    {
      // A null list yields an empty collection; each item must be an Element or the cast throws,
      // and a null numeric value converts to 0.
      if (ruleList != null)
      {
        for (int i = 0, count = ruleList.Count; i < count; i++)
        {
          Element ruleEl = (Element)ruleList[i];
          SpsBlaqRule rule = new SpsBlaqRule();
          rule.ActionID = Convert.ToInt64(ruleEl.Properties[ELEMENTACTIONID]);
          rule.Flags = Convert.ToInt64(ruleEl.Properties[ELEMENTFLAGS]);
          rule.ID = Convert.ToInt64(ruleEl.Properties[ELEMENTID]);
          rule.KeywordType = Convert.ToInt64(ruleEl.Properties[ELEMENTKEYTYPE]);
          rule.KeywordValue = ruleEl.Properties[ELEMENTKEYVALUE] as String;
          this.Add(rule);
        }
      }
    }

    #endregion

    /// <summary>
    /// Writes the same five keys the constructor reads, so a rule list survives a round trip
    /// unchanged; an empty collection gives an empty Rule element list.
    /// </summary>
    public ElementList GetElementList()
    {
      ElementList list = new ElementList(ELEMENTRULE);

      foreach (SpsBlaqRule rule in this)
      {
        PropertyBag properties = new PropertyBag();
        properties[ELEMENTACTIONID] = rule.ActionID;
        properties[ELEMENTFLAGS] = rule.Flags;
        properties[ELEMENTID] = rule.ID;
        properties[ELEMENTKEYTYPE] = rule.KeywordType;
        properties[ELEMENTKEYVALUE] = rule.KeywordValue;
        Element el = new Element(ELEMENTRULE);
        el.Properties = properties;
        list.Add(el);
      }
      return list;
    }
  }
}
