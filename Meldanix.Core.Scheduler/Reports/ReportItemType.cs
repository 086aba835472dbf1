/*
 * Report item kinds, numbered from 0 in declaration order through BlankLine.
 */
namespace Meldanix.Core.Scheduler.Reports;

public enum ReportItemType
{
  Section = 0,
  Group,
  NameValuePair,
  List,
  Table,
  BlankLine
}
