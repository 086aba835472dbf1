/*
 * Supplies eismsgitem's key: an item whose eismsgitemnum is 0 gets a generated legacy key, and a
 * nonzero key such as 42 is kept as is.
 */
using Meldanix.Data;
using Meldanix.Types;

namespace FenteLor
{
    public partial class eismsgitem
    {
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (eismsgitemnum == 0)
            {
                this.eismsgitemnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EISMessageItemNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
    }
}
