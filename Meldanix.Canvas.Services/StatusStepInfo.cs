using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Types;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// One step of a scan process as a scan queue's properties list it: its number, name and
    /// document action.
    /// </summary>
    public class StatusStepInfo
    {
        public StatusStepInfo(long id, string name, BatchDocumentAction action)
        {
            ID = id;
            Name = name;
            Action = action;
        }

        public long ID { get; private set; }

        public string Name { get; private set; }

        public BatchDocumentAction Action { get; private set; }

        /// <summary>
        /// The steps as a "steps" list of "step" elements, named as the action list's steps are.
        /// </summary>
        public static ElementList Serialize(List<StatusStepInfo> steps)
        {
            var stepList = new ElementList("steps");
            foreach (StatusStepInfo step in steps)
            {
                var stepElement = new Element("step");
                stepElement.Properties.Add("stepNum", step.ID);
                stepElement.Properties.Add("name", step.Name);
                stepElement.Properties.Add("action", (long)step.Action);
                stepList.Add(stepElement);
            }
            return stepList;
        }
    }
}
