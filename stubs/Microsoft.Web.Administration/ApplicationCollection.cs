// Stand-in for Microsoft.Web.Administration (not served by any registry here).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Web.Administration
{
    /// <summary>
    /// The applications of a site.
    /// </summary>
    public sealed class ApplicationCollection : IEnumerable<Application>
    {
        private readonly List<Application> _applications;

        internal ApplicationCollection(IEnumerable<Application> applications)
        {
            // The applications are copied once into a list; unlike the collection in
            // Microsoft.Web.Administration, this one has no Add or Remove.
            _applications = applications.ToList();
        }

        public int Count
        {
            get { return _applications.Count; }
        }

        public IEnumerator<Application> GetEnumerator()
        {
            return _applications.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
