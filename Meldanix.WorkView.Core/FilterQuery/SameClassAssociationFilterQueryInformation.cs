/*
 * Carries the primary and secondary attribute ids and two lists of view attribute names for a
 * same-class association filter query.
 */
using System.Collections.Generic;
using Meldanix.WorkView.FilterQuery;

namespace Meldanix.WorkView.Core.FilterQuery
{
    public class SameClassAssociationFilterQueryInformation : ISameClassAssociationFilterQueryInformation
    {
        #region Constructor
        /// <summary>
        /// The lists start empty so callers can add to them at once; the ids stay 0 until they are
        /// set.
        /// </summary>
        public SameClassAssociationFilterQueryInformation()
        {
            this.AddedViewAttributes = new List<string>();
            this.ExistingViewAttributes = new List<string>();
        }
        #endregion

        #region Properties

        public long PrimaryAttributeId { get; set; }
        public long SecondaryAttributeId { get; set; }
        public IList<string> AddedViewAttributes { get; set; }
        public IList<string> ExistingViewAttributes { get; set; }

        #endregion
    }
}
