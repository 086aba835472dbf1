// Stand-in for Microsoft.Web.Administration (not served by any registry here).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Web.Administration
{
    /// <summary>
    /// The virtual directories of an application.
    /// </summary>
    public sealed class VirtualDirectoryCollection : IEnumerable<VirtualDirectory>
    {
        private readonly List<VirtualDirectory> _directories;

        internal VirtualDirectoryCollection(IEnumerable<VirtualDirectory> directories)
        {
            _directories = directories.ToList();
        }

        public int Count
        {
            get { return _directories.Count; }
        }

        public IEnumerator<VirtualDirectory> GetEnumerator()
        {
            return _directories.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
