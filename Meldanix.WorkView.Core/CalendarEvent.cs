/*
 * Immutable record of one calendar entry: a start date, an optional end date, and the name, ID and
 * class ID of the object it shows. The five-argument constructor chains to the four-argument one
 * and only then sets the end date.
 */
using System;

namespace Meldanix.WorkView.Core
{
  public class CalendarEvent : ICalendarEvent
  {
    #region Constructors

    public CalendarEvent(
      DateTime eventStartDate, 
      string objectName, 
      long objectId, 
      long classId)
    {
      EventDate = eventStartDate;
      ObjectName = objectName;
      ObjectId = objectId;
      ClassId = classId;
    }

    public CalendarEvent(
      DateTime eventStartDate, 
      DateTime? eventEndDate, 
      string objectName, 
      long objectId, 
      long classId) : this(eventStartDate, objectName, objectId, classId)
    {
      // A null end date leaves EndEventDate at default(DateTime), the same value the four-argument
      // constructor leaves.
      if (eventEndDate.HasValue)
      {
        EndEventDate = eventEndDate.Value;
      }
    }
    #endregion

    #region ICalendarEvent Members

    public DateTime EventDate
    {
      get;
      private set;
    }

    public DateTime EndEventDate
    {
      get;
      private set;
    }

    public string ObjectName
    {
      get;
      private set;
    }

    public long ObjectId
    {
      get;
      private set;
    }

    public long ClassId
    {
      get;
      private set;
    }
    #endregion
  }
}
