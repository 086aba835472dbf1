/*
 * Model of an amvotetype row; only its table name is defined.
 */
namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class VoteType : AmModelBase {
        public override string TableName {
            get { return "amvotetype"; }
        }
    }
}
