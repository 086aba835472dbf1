/*
 * Wraps one spsblaqrule row, which holds a keyword type and value, the action it belongs to and a
 * Flags field. The comparison operator has no column of its own: the Oper property encodes it into
 * three bits of Flags and decodes it back, so Oper survives any path that copies Flags.
 */
using System;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Applications.Sharepoint.Services
{
  public class SpsBlaqRule : DataObjectContainer<spsblaqrule>
  {
    #region Properties

    // spsblaqrulenum
    public Int64 ID
    {
      get { return this.dataObject.spsblaqrulenum; }
      set { this.dataObject.spsblaqrulenum = value; }
    }

    // spsblaqactionnum
    public Int64 ActionID
    {
      get { return this.dataObject.spsblaqactionnum; }
      set { this.dataObject.spsblaqactionnum = value; }
    }

    // keyid
    public Int64 KeywordType
    {
      get { return this.dataObject.keyid; }
      set { this.dataObject.keyid = value; }
    }

    // keywordvalue
    public String KeywordValue
    {
      get { return this.dataObject.keywordvalue; }
      set { this.dataObject.keywordvalue = value; }
    }

    // flags
    public Int64 Flags
    {
      get { return this.dataObject.flags; }
      set { this.dataObject.flags = value; }
    }

    // op
    public BlaqRuleOper Oper
    {
      get { return this.getOper(); }
      set { this.setOperFlags(value); }
    }

    #endregion

    #region Methods

    private BlaqRuleOper getOper()
    {
      Boolean notEqual = this.getFlag(BlaqRuleOptions.OperNotEqual);
      Boolean greaterThan = this.getFlag(BlaqRuleOptions.OperGreaterThan);
      Boolean lessThan = this.getFlag(BlaqRuleOptions.OperLessThan);
      //If the notequal, greaterthan and lessthan flags are all not set, Oper = equals.
      return getOper(notEqual, greaterThan, lessThan);
    }
    /// <summary>
    /// Decoding table, checked in this order: NotEqual with GreaterThan gives GreaterThan, NotEqual
    /// with LessThan gives LessThan, NotEqual alone gives NotEqual, GreaterThan alone gives
    /// GreaterThanOrEqual, LessThan alone gives LessThanOrEqual. Because of the order, all three
    /// bits set decode as GreaterThan, and GreaterThan with LessThan but no NotEqual decodes as
    /// GreaterThanOrEqual.
    /// </summary>
    private static BlaqRuleOper getOper(Boolean notEqual, Boolean greaterThan, Boolean lessThan)
    {
      if (notEqual && greaterThan)
      {
        return BlaqRuleOper.GreaterThan;
      }
      if (notEqual && lessThan)
      {
        return BlaqRuleOper.LessThan;
      }
      if (notEqual)
      {
        return BlaqRuleOper.NotEqual;
      }
      if (greaterThan)
      {
        return BlaqRuleOper.GreaterThanOrEqual;
      }
      if (lessThan)
      {
        return BlaqRuleOper.LessThanOrEqual;
      }
      return BlaqRuleOper.Equal;
    }
    /// <summary>
    /// Inverse of the decoding: for example, LessThan writes NotEqual set, GreaterThan clear and
    /// LessThan set, which decodes back to LessThan. All three bits are written each time, so no
    /// stale operator bit remains.
    /// </summary>
    private void setOperFlags(BlaqRuleOper value)
    {
      switch (value)
      {       
        case BlaqRuleOper.Equal:
          this.setOperFlags(false, false, false);
          break;
        case BlaqRuleOper.NotEqual:
          this.setOperFlags(true, false, false);
          break;
        case BlaqRuleOper.GreaterThan:
          this.setOperFlags(true, true, false);
          break;
        case BlaqRuleOper.LessThan:
          this.setOperFlags(true, false, true);
          break;
        case BlaqRuleOper.GreaterThanOrEqual:
          this.setOperFlags(false, true, false);
          break;
        case BlaqRuleOper.LessThanOrEqual:
          this.setOperFlags(false, false, true);
          break;
        // A value not listed leaves Flags unchanged.
        default:
          return;
      }
    }
    private void setOperFlags(Boolean notEqual, Boolean greaterThan, Boolean lessThan)
    {
      this.setFlag(notEqual, BlaqRuleOptions.OperNotEqual);
      this.setFlag(greaterThan, BlaqRuleOptions.OperGreaterThan);
      this.setFlag(lessThan, BlaqRuleOptions.OperLessThan);
    }
    /// <summary>
    /// Only the option's bits change; bits outside the three operator options are preserved.
    /// </summary>
    private void setFlag(Boolean value, BlaqRuleOptions option)
    {
      if (value)
      {
        this.Flags |= (Int64)option;
      }
      else
      {
        this.Flags &= ~(Int64)option;
      }
    }
    /// <summary>
    /// True only when every bit of the option is set.
    /// </summary>
    private Boolean getFlag(BlaqRuleOptions option)
    {
      return ((this.Flags & (Int64)option) == (Int64)option) ? true : false;
    }
    #endregion
    #region Constructors

    public SpsBlaqRule()
      : base()
    {
    }

    #endregion
  }
}
