/*
 * Wraps an spsschedule row with a config id, day, month and year counts, a last run date and a
 * Flags bit field. ScheduleType reads and writes one bit of that field through setFlag and
 * getFlag.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Applications.Sharepoint.Services
{
  public class SpsSchedule : DataObjectContainer<spsschedule>
  {
    public long SpsConfigID
    {
      get { return dataObject.spsconfignum; }
      set { dataObject.spsconfignum = value; }
    }

    public long Days
    {
      get { return dataObject.days; }
      set { dataObject.days = value; }
    }

    public long Months
    {
      get { return dataObject.months; }
      set { dataObject.months = value; }
    }

    public long Years
    {
      get { return dataObject.years; }
      set { dataObject.years = value; }
    }

    public long Flags
    {
      get { return dataObject.flags; }
      set { dataObject.flags = value; }
    }

    public DateTime LastRunDate
    {
      get { return dataObject.lastrundate; }
      set { dataObject.lastrundate = value; }
    }

    public ScheduleSpanType ScheduleType
    {
      get
      {
        // A set SpanType bit reads as Modified and a clear bit reads as Created.
        return (getFlag(ScheduleOptions.SpanType)) ? ScheduleSpanType.Modified : ScheduleSpanType.Created;
      }

      set
      {
        // Convert.ToBoolean turns any nonzero ScheduleSpanType value into a set bit and zero into
        // a clear bit, so the enum's numeric values decide the mapping.
        setFlag(Convert.ToBoolean(value), ScheduleOptions.SpanType);
      }
    }

    private void setFlag(bool value, ScheduleOptions option)
    {
      // OR sets the option's bits and AND with the complement clears them, leaving the other bits
      // of Flags unchanged.
      if (value)
        this.Flags |= (long)option;
      else
        this.Flags &= ~(long)option;
    }

    private bool getFlag(ScheduleOptions option)
    {
      // Returns true only when every bit of option is set, not just some of them.
      return ((this.Flags & (long)option) == (long)option);
    }
  }
}
