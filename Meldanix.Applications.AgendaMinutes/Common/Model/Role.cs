namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>A role that a member holds in an organization.</summary>
    public class Role : AmModelBase {
        public override string TableName {
            get { return "amorganrole"; }
        }
    }
}
