using System.Collections.Generic;

namespace Meldanix.WorkView
{
    /// <summary>
    /// An object known by its class and id, with the constraints a caller gives for its dotted
    /// addresses (keyed by named or numeric dotted address).
    /// </summary>
    public class PseudoObjectModel
    {
        public long ClassID { get; set; }

        public long ObjectID { get; set; }

        public Dictionary<string, List<ConstraintModel>> DottedAddressToConstraints { get; set; } = new Dictionary<string, List<ConstraintModel>>();
    }
}
