/*
 * Display-form suspended task that also stores a URL in the Properties dictionary and reports
 * DisplayFormURLSuspendedTask as its type.
 */
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.Core.TaskExecution.SuspendedTasks
{
    internal class DisplayFormURLSuspendedTask : DisplayFormSuspendedTask
    {
        public DisplayFormURLSuspendedTask(Meldanix.Core.Session session, IWorkItem document)
            : base(session, document)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(document);
            // Replaces the ClientAppDisplayForm type passed up by the base constructor, so this
            // variant reports its own type.
            this.Type = SuspendedTaskType.DisplayFormURLSuspendedTask;
        }

        public string URL
        {
            // A missing key gives an empty string; a stored value is returned through ToString.
            get => this.Properties.ContainsKey("URL") ? this.Properties["URL"].ToString() : string.Empty;
            set => this.Properties["URL"] = (object) value;
        }
    }
}
