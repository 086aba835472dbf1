/*
 * Exposes an application's scan formats as a list filled from the application cache or, on a miss,
 * from the scan format service. ScanFormatListImplementation keeps its own Application and sends
 * count, indexing, enumeration, Contains and CopyTo through GetScanFormatList. Find by ID or name
 * never queries a single scan format from the service. It makes sure the full list has been
 * fetched and cached, then reads the item from the application cache alone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Unity.Extensions;
using Meldanix.Unity.Services;

namespace Meldanix.Unity
{
    /// <summary>
    ///  Represents a list of <see cref="Meldanix.Unity.ScanFormat" />.
    /// </summary>
    public class ScanFormatList : SearchableIndexedList<ScanFormat>
    {
        internal ScanFormatList()
        {
        }
    }

    internal class ScanFormatListImplementation : ScanFormatList, IEnumerable
    {
        public override int Count => GetScanFormatList().Count;

        public override ScanFormat this[int index] => GetScanFormatList()[index];

        private Application Application { get; }

        public ScanFormatListImplementation(Application app)
        {
            Application = app;
        }

        public override bool Contains(ScanFormat item)
        {
            if (item == null) { return false; }
            // A cached scan format with the same ID settles the result by default equality with
            // that instance; the whole list is searched only on a cache miss.
            if (Application.TryGetUserItem(item.ID, out ScanFormat cachedItem))
            {
                return System.Collections.Generic.EqualityComparer<ScanFormat>.Default.Equals(item, cachedItem);
            }
            else
            {
                return GetScanFormatList().Contains(item);
            }
        }

        public override void CopyTo(ScanFormat[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }
            if (arrayIndex < 0)
            {
                throw new ArgumentOutOfRangeException("arrayIndex");
            }
            if (arrayIndex > array.Length)
            {
                throw new ArgumentException("arrayIndex");
            }
            GetScanFormatList().CopyTo(array, arrayIndex);
        }

        public override ScanFormat Find(long id)
        {
            if (id <= 0) { return null; }
            // The result is discarded; the call is made only so the list is fetched and cached
            // before the cache lookup below.
            _ = GetScanFormatList();
            // The success flag is ignored, so the method returns whatever the lookup writes to
            // scanFormat.
            _ = Application.TryGetUserItem(id, out ScanFormat scanFormat);
            return scanFormat;
        }

        public override ScanFormat Find(string name)
        {
            if (string.IsNullOrEmpty(name)) { return null; }
            _ = GetScanFormatList();
            _ = Application.TryGetUserItem(name, out ScanFormat scanFormat);
            return scanFormat;
        }

        public override IEnumerator<ScanFormat> GetEnumerator()
        {
            return GetScanFormatList().GetEnumerator();
        }

        /// <summary>
        /// Non-generic enumeration forwards to the generic enumerator, so both walk the same list.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private IList<ScanFormat> GetScanFormatList()
        {
            if (!Application.TryGetUserList(out IList<ScanFormat> scanFormatList))
            {
                scanFormatList = Application.CoreContext.ScanFormatServiceAccess.GetScanFormats();
                Application.AddUserListToCache(scanFormatList);
            }
            return scanFormatList;
        }
    }
}
