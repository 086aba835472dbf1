/*
 * Base class for HAL resources. Subclasses add data properties, and the formatter reads the link
 * list and the Rel that embedding assigns.
 */
using System.Collections.Generic;

namespace Meldanix.OWIN.Core.Common
{
    public abstract class Representation : IRelation
    {
        protected Representation()
        {
        }

        public IList<Link> Links
        {
            // The list is created once and the property is get-only, so links are added to it
            // rather than replaced.
            get { return _links; }
        }

        #region IRelation Members

        public Rel Rel { get; set; }

        #endregion

        #region Private Vars

        private readonly List<Link> _links = new List<Link>();

        #endregion

    }
}
