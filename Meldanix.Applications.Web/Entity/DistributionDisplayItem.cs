/*
 * Pairs display text with a DistributionFlags value; two items are equal under IEquatable only
 * when their Flag values match, whatever their DisplayText.
 */
using System;

namespace Meldanix.Applications.Web.Entity
{
    public class DistributionDisplayItem : IEquatable<DistributionDisplayItem>
    {
        public string DisplayText { get; set; }
        public DistributionFlags Flag { get; set; }

        #region IEquatable Implementation

        public bool Equals(DistributionDisplayItem other)
        {
            if (other != null)
            {
                return Flag.Equals(other.Flag);
            }
            
            return false;
        }

        #endregion
    }
}
