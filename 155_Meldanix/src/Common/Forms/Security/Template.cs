using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Common.Forms.Security
{
    /// <summary>
    /// The layout of a form revision: its controls, as the form's template document lays them
    /// out.
    /// </summary>
    public class Template
    {
        /// <summary>Every control of the template, in template order.</summary>
        public List<ControlBase> Controls { get; } = new List<ControlBase>();

        /// <summary>
        /// The controls the form revision stores a visual for (a uffieldvisual row each): those
        /// with a key.
        /// </summary>
        public IEnumerable<ControlBase> VisualControls
        {
            get { return Controls.Where(control => !string.IsNullOrEmpty(control.ID)); }
        }

        public bool TryGetControlByID(string controlID, out ControlBase control)
        {
            control = controlID == null ? null : Controls.FirstOrDefault(c => ControlBase.IDComparer.Equals(c.ID, controlID));
            return control != null;
        }
    }
}
