using System;
using System.ComponentModel;

namespace Meldanix.Unity.UnityForm
{
    /// <summary>
    /// Contains information for modifying the data of a specific <see cref="RepeaterItem" />.
    /// </summary>
    public sealed class EditableRepeaterItem : EditableRepeaterItemBase<RepeaterDefinition, RepeaterItem>
    {
        [Obsolete("Please use the AllFields property", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public FieldList Fields
        {
            get { return ChangeItem.Fields; }
        }

        internal EditableRepeaterItem(Application app, RepeaterItem repeaterItem) : base(app, repeaterItem)
        {
        }
    }
}
