/*
 * Property value kinds numbered from 1: Integer 1, String 2, Boolean 3, DateTime 4.
 */
namespace Meldanix.Core.Scheduler.Enumerations;

public enum PropertyType
{
  Integer = 1,
  String,
  Boolean,
  DateTime
}
