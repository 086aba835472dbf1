/*
 * Groups a form's type (Unity or legacy), numeric id, name and UnityFormField list into one
 * settable object; no member validates or fills in its values.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Actions.CreateOrUpdateAgendaItem.Models {
    using System.Collections.Generic;
    using Meldanix.Configuration.Repository.Items.Helpers;

    public class KeyConfigurationParameters {
        public MappingInfo.AMFormTypeEnum FormType { get; set; }
        public long FormId { get; set; }
        public string FormName { get; set; }
        public IEnumerable<UnityFormField> FormFields { get; set; }
    }
}
