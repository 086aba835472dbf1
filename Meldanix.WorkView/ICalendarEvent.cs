/*
 * A calendar entry for one object: its class, its name, and its start and end dates.
 */
using System;

namespace Meldanix.WorkView
{
  public interface ICalendarEvent
  {
    long ClassId { get; }

    DateTime EndEventDate { get; }

    DateTime EventDate { get; }

    long ObjectId { get; }

    string ObjectName { get; }
  }
}
