using System;
using System.Collections.Generic;

namespace Meldanix.Canvas.Automation
{
    [Serializable]
    public class OpenWorkviewFilterAction : UpopAction, ISupportUriSharing
    {
        public OpenWorkviewFilterAction()
        {
        }

        public OpenWorkviewFilterAction(long filterId, string constraint)
        {
            FilterId = filterId;
            Constraint = constraint;
        }

        public long FilterId { get; set; }

        /// <summary>The constraint the filter opens with; none when empty.</summary>
        public string Constraint { get; set; }

        public override object GetHash()
        {
            // With an empty or null constraint the hash is only the filter ID, such as "42". With
            // "Open" it is "42|Open", so the two cases sign differently.
            return string.IsNullOrEmpty(Constraint) ? string.Join("|", FilterId) : string.Join("|", FilterId, Constraint);
        }

        public string ResolveUri()
        {
            // The constraint parameter is added, escaped, only when it is set.
            return "onbase://wv/filter/?" + "filterid=" + FilterId + (string.IsNullOrEmpty(Constraint) ? string.Empty : "&constraint=" + Uri.EscapeDataString(Constraint)) + "&Sig=" + ComputeSignature();
        }
    }
}
