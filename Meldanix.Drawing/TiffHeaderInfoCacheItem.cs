/*
 * Holds one file's cached TIFF page headers, sorted by page number, along with the last time the
 * entry was touched and the highest page number added. Callers fill it through Add, which keeps
 * that highest page current. GetClosestIFDPositionForPage clamps a requested page to that highest
 * page to report where the page's directory starts. TiffHeaderInfo carries one page's orientation,
 * inverted flag, bits per pixel and directory position.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Drawing
{
    public class TiffHeaderInfoCacheItem
    {
        private SortedDictionary<long, TiffHeaderInfo> _headers;
        private DateTime _lastAccessed;
        /// <summary>
        /// -1 means no page has been added yet; lookups then return an empty position.
        /// </summary>
        private long _highestCachedPage = -1;

        public TiffHeaderInfoCacheItem()
        {
            _headers = new SortedDictionary<long, TiffHeaderInfo>();
            _lastAccessed = DateTime.Now;
        }

        public SortedDictionary<long, TiffHeaderInfo> Headers
        {
            get { return _headers; }
            // Replacing the dictionary here does not update _highestCachedPage.
            set { _headers = value; }
        }

        internal DateTime LastAccessed
        {
            get { return _lastAccessed; }
            set { _lastAccessed = value; }
        }

        public void Add(long key, TiffHeaderInfo header)
        {
            // SortedDictionary.Add throws if this page number is already present.
            _headers.Add(key, header);
            if (key > _highestCachedPage)
            {
                _highestCachedPage = key;
            }
        }

        public TiffPageHeader.TIFFHeaderIFDPosition GetClosestIFDPositionForPage(long pageNumber)
        {
            TiffPageHeader.TIFFHeaderIFDPosition position = new TiffPageHeader.TIFFHeaderIFDPosition();
            TiffHeaderInfo info = null;
            // Example: with pages 0 to 4 cached, a request for page 10 becomes page 4. A page
            // missing below that limit, such as page 2 when it was never added, leaves the
            // position at its defaults.
            pageNumber = Math.Min(pageNumber, _highestCachedPage);

            if (pageNumber >= 0)
            {
                _headers.TryGetValue(pageNumber, out info);
                if (info != null)
                {
                    position.PageNumber = pageNumber;
                    position.Position = info.Position;
                }
            }
            return position;
        }
    }

    public class TiffHeaderInfo
    {
        public TiffHeaderInfo() { }

        public TiffHeaderInfo(ushort imgOrientation, ushort inverted, ushort bps, long ifdPosition)
        {
            Orientation = imgOrientation;
            Inverted = inverted;
            BitsPerPixel = bps;
            Position = ifdPosition;
        }

        public long Position { get; set; }

        public ushort Orientation { get; set; }

        public ushort Inverted { get; set; }

        public ushort BitsPerPixel { get; set; }
    }
}
