/*
 * Names amattendtype as the table; values stay in the base backing element.
 */
namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AttendanceType : AmModelBase {
        public override string TableName {
            get { return "amattendtype"; }
        }
    }
}
