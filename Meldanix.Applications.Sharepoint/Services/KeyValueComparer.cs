/*
 * Tests a keyword's value against the value held by an SpsBlaqRule. KeyValueComparerFactory looks
 * up the data type of the rule's keyword type in the session's data source and picks a comparer
 * for it. That comparer is decimal, date, double, long or string. Each comparer converts the
 * rule's KeywordValue once in its constructor. Each of its six operations then reads the tested
 * keyword as the same type and compares it with that cached value. Create returns null for a data
 * type that its switch does not list.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Core;
using Meldanix.Common.Core.Keywords;

namespace Meldanix.Applications.Sharepoint.Services
{
  public class KeyValueComparerDate : IKeyValueComparer
  {
    private SpsBlaqRule _rule;
    /// <summary>
    /// Converted once at construction, so a KeywordValue that Convert.ToDateTime cannot parse
    /// throws when the comparer is built, before any keyword is tested.
    /// </summary>
    private DateTime _ruleValue;

    public KeyValueComparerDate(SpsBlaqRule rule)
    {
      _rule = rule;
      _ruleValue = Convert.ToDateTime(_rule.KeywordValue);
    }

    public bool EqualTo(Keyword testKeyword)
    {
      // DateTime equality is exact to the tick, so a rule value at midnight does not equal a
      // keyword dated the same day at 09:30.
      if (testKeyword.GetValue<DateTime>() == _ruleValue)
        return true;
      return false;
    }

    public bool GreaterThan(Keyword testKeyword)
    {
      // Greater means later: a keyword dated the day after the rule date returns true.
      if (testKeyword.GetValue<DateTime>() > _ruleValue)
        return true;

      return false;
    }

    public bool LessThan(Keyword testKeyword)
    {
      if (testKeyword.GetValue<DateTime>() < _ruleValue)
        return true;
      return false;
    }

    public bool GreaterThanEqualTo(Keyword testKeyword)
    {
      if (testKeyword.GetValue<DateTime>() >= _ruleValue)
        return true;

      return false;
    }

    public bool LessThanEqaulTo(Keyword testKeyword)
    {
      if (testKeyword.GetValue<DateTime>() <= _ruleValue)
        return true;

      return false;
    }

    public bool NotEqualTo(Keyword testKeyword)
    {
      if (testKeyword.GetValue<DateTime>() != _ruleValue)
        return true;
      return false;
    }
  }

  public class KeyValueComparerDecimal : IKeyValueComparer
  {
    private SpsBlaqRule _rule;
    private decimal _ruleValue;

    public KeyValueComparerDecimal(SpsBlaqRule rule)
    {
      _rule = rule;
      // Decimal keeps the rule's digits exactly, and decimal equality ignores trailing zeros, so a
      // rule of 10.50 is EqualTo a keyword value of 10.5.
      _ruleValue = Convert.ToDecimal(rule.KeywordValue);
    }

    public bool EqualTo(Keyword testKeyword)
    {
      if (testKeyword.GetValue<decimal>() == _ruleValue)
        return true;
      return false;
    }

    public bool GreaterThan(Keyword testKeyword)
    {
      if (testKeyword.GetValue<decimal>() > _ruleValue)
        return true;

      return false;
    }

    public bool LessThan(Keyword testKeyword)
    {
      if (testKeyword.GetValue<decimal>() < _ruleValue)
        return true;
      return false;
    }

    public bool GreaterThanEqualTo(Keyword testKeyword)
    {
      if (testKeyword.GetValue<decimal>() >= _ruleValue)
        return true;

      return false;
    }

    public bool LessThanEqaulTo(Keyword testKeyword)
    {
      if (testKeyword.GetValue<decimal>() <= _ruleValue)
        return true;

      return false;
    }

    public bool NotEqualTo(Keyword testKeyword)
    {
      if (testKeyword.GetValue<decimal>() != _ruleValue)
        return true;
      return false;
    }
  }

  internal class KeyValueComparerDouble : IKeyValueComparer
  {
    private SpsBlaqRule _rule;
    private double _ruleValue;

    public KeyValueComparerDouble(SpsBlaqRule rule)
    {
      _rule = rule;
      // Double comparisons are exact, so 0.1 + 0.2 is not EqualTo a rule of 0.3. If either side is
      // NaN, every operation but NotEqualTo returns false.
      _ruleValue = Convert.ToDouble(rule.KeywordValue);
    }

    public bool EqualTo(Keyword testKeyword)
    {
      if (testKeyword.GetValue<double>() == _ruleValue)
        return true;
      return false;
    }

    public bool GreaterThan(Keyword testKeyword)
    {
      if (testKeyword.GetValue<double>() > _ruleValue)
        return true;

      return false;
    }

    public bool LessThan(Keyword testKeyword)
    {
      if (testKeyword.GetValue<double>() < _ruleValue)
        return true;
      return false;
    }

    public bool GreaterThanEqualTo(Keyword testKeyword)
    {
      if (testKeyword.GetValue<double>() >= _ruleValue)
        return true;

      return false;
    }

    public bool LessThanEqaulTo(Keyword testKeyword)
    {
      if (testKeyword.GetValue<double>() <= _ruleValue)
        return true;

      return false;
    }

    public bool NotEqualTo(Keyword testKeyword)
    {
      if (testKeyword.GetValue<double>() != _ruleValue)
        return true;
      return false;
    }
  }

  public class KeyValueComparerFactory
  {
    /// <summary>
    /// Used only for its DataSourceName, which selects the keyword types that Create searches.
    /// </summary>
    private Meldanix.Core.Session _session;

    public KeyValueComparerFactory(Meldanix.Core.Session session)
    {
      _session = session;
    }

    public IKeyValueComparer Create(SpsBlaqRule rule)
    {
      IKeyValueComparer comparer = null;
      // The comparer is chosen by the keyword type's data type, not by the form of the rule value,
      // so a rule on a Numeric keyword compares as decimal even when its value is "5".
      KeywordDataType ktype = KeywordType.GetKeywordTypes(_session.DataSourceName).Find(rule.KeywordType).DataType;
      switch (ktype)
      {
        // The currency and numeric types all compare as decimal.
        case KeywordDataType.Currency:
        case KeywordDataType.Numeric:
        case KeywordDataType.SpecificCurrency:
          comparer = new KeyValueComparerDecimal(rule);
          break;
        case KeywordDataType.Date:
        case KeywordDataType.DateTime:
          comparer = new KeyValueComparerDate(rule);
          break;
        case KeywordDataType.Double:
          comparer = new KeyValueComparerDouble(rule);
          break;
        case KeywordDataType.Integer:
          comparer = new KeyValueComparerLong(rule);
          break;
        // Time, Object and StringList values are compared as text, so their order is the order
        // String.Compare gives their strings.
        case KeywordDataType.String:
        case KeywordDataType.Object:
        case KeywordDataType.Time:
        case KeywordDataType.StringList:
          comparer = new KeyValueComparerString(rule);
          break;
      }

      // Stays null when ktype matches no case above, and callers get that null.
      return comparer;
    }
  }

  public class KeyValueComparerLong : IKeyValueComparer
  {
    private SpsBlaqRule _rule;
    private long _ruleValue;

    public KeyValueComparerLong(SpsBlaqRule rule)
    {
      _rule = rule;
      // Convert.ToInt64 throws FormatException on a string such as "12.5", so an Integer rule
      // needs a whole-number value.
      _ruleValue = Convert.ToInt64(rule.KeywordValue);
    }

    public bool EqualTo(Keyword testKeyword)
    {
      if (testKeyword.GetValue<long>() == _ruleValue)
        return true;
      return false;
    }

    public bool GreaterThan(Keyword testKeyword)
    {
      if (testKeyword.GetValue<long>() > _ruleValue)
        return true;

      return false;
    }

    public bool LessThan(Keyword testKeyword)
    {
      if (testKeyword.GetValue<long>() < _ruleValue)
        return true;
      return false;
    }

    public bool GreaterThanEqualTo(Keyword testKeyword)
    {
      if (testKeyword.GetValue<long>() >= _ruleValue)
        return true;

      return false;
    }

    public bool LessThanEqaulTo(Keyword testKeyword)
    {
      if (testKeyword.GetValue<long>() <= _ruleValue)
        return true;

      return false;
    }

    public bool NotEqualTo(Keyword testKeyword)
    {
      if (testKeyword.GetValue<long>() != _ruleValue)
        return true;
      return false;
    }
  }

  public class KeyValueComparerString : IKeyValueComparer
  {
    private SpsBlaqRule _rule;
    private string _ruleValue;

    public KeyValueComparerString(SpsBlaqRule rule)
    {
      _rule = rule;
      _ruleValue = _rule.KeywordValue.ToString();
    }

    public bool EqualTo(Keyword testKeyword)
    {
      // EqualTo and NotEqualTo use the == operator, which is ordinal and case-sensitive: "Abc"
      // does not equal "abc".
      if (testKeyword.GetValue<string>() == _ruleValue)
        return true;
      return false;
    }

    public bool GreaterThan(Keyword testKeyword)
    {
      // String.Compare is culture-sensitive, unlike ==, so "apple" sorts before "Banana" even
      // though 'a' comes after 'B' in ordinal order. A null keyword string sorts before any
      // non-null rule value.
      if (String.Compare(testKeyword.GetValue<string>(), _ruleValue) > 0)
        return true;

      return false;
    }

    public bool LessThan(Keyword testKeyword)
    {
      if (String.Compare(testKeyword.GetValue<string>(), _ruleValue) < 0)
        return true;
      return false;
    }

    public bool GreaterThanEqualTo(Keyword testKeyword)
    {
      if (String.Compare(testKeyword.GetValue<string>(), _ruleValue) >= 0)
        return true;

      return false;
    }

    public bool LessThanEqaulTo(Keyword testKeyword)
    {
      if (String.Compare(testKeyword.GetValue<string>(), _ruleValue) <= 0)
        return true;

      return false;
    }

    public bool NotEqualTo(Keyword testKeyword)
    {
      if (testKeyword.GetValue<string>() != _ruleValue)
        return true;
      return false;
    }
  }
}
