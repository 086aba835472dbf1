/*
 * Holds a form's ID, name and maximum revision number, set together by the constructor and still
 * writable through public setters afterwards.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Actions.CreateOrUpdateAgendaItem
{
    public class FormItem
    {
        public FormItem(long id, string name, long maxRevisionNumber)
        {
            Id = id;
            Name = name;
            MaxRevisionNumber = maxRevisionNumber;
        }

        public long Id { get; set; }
        public string Name { get; set; }
        public long MaxRevisionNumber { get; set; }
    }
}
