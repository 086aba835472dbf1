using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Common.Forms
{
    /// <summary>The fields of a form that a user may see (or edit), found by field key.</summary>
    public class SecuredFieldList : List<FormFieldBase>
    {
        public bool ContainsFieldWithID(string fieldID)
        {
            return this.Any(field => ControlBase.IDComparer.Equals(field.ID, fieldID));
        }
    }
}
