/*
 * Holds one docdeficiency and one stageddocdeficiency together, each independently settable and
 * replaceable.
 */
using FenteLor;

namespace Meldanix.Core
{
    public sealed class MedicalDeficiencyProperties
    {
        public docdeficiency docdeficiency { get; set; }

        public stageddocdeficiency stageddocdeficiency { get; set; }

    }
}
