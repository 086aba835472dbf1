using System;
using System.Collections.Generic;
using System.Text;

namespace Meldanix.Canvas.Automation
{
    /// <summary>
    /// A signed list of UPOP actions, written to and read from a .upop file as XML.
    /// </summary>
    [Serializable]
    public class UpopAutomationFile
    {
        public UpopAutomationFile()
        {
            Actions = new List<UpopAction>();
        }

        public List<UpopAction> Actions { get; set; }

        public string Signature { get; set; }

        public void AddAction(UpopAction action)
        {
            Actions.Add(action);
        }

        /// <summary>
        /// Signs the actions the file holds now.
        /// </summary>
        public void UpdateSignature()
        {
            Signature = ComputeSignature();
        }

        /// <summary>
        /// True when the stored signature matches the actions the file holds.
        /// </summary>
        public bool ValidateSignature()
        {
            return !string.IsNullOrEmpty(Signature) && string.Equals(Signature, ComputeSignature(), StringComparison.Ordinal);
        }

        private string ComputeSignature()
        {
            var text = new StringBuilder();
            foreach (UpopAction action in Actions ?? new List<UpopAction>())
            {
                if (action == null)
                    continue;
                text.Append(action.GetType().Name).Append(':').Append(Convert.ToString(action.GetHash())).Append(';');
            }
            return UpopUtils.ComputeSignature(text.ToString());
        }
    }
}
