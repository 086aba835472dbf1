namespace Meldanix.Common.Core
{
    public interface IWorkItemResults
    {
        Meldanix.Workflow.IWorkItem Current { get; set; }
        bool MoveNext();
    }
}
