/*
 * Builds data access adapters for fonts and document tracking from a data source name, either
 * creating the backing context itself or taking one from the caller. The font adapter asks its
 * context for fonts by name and converts the result into a list of bitmapfont objects, passing
 * along the data source name.
 */
using static Meldanix.Core.DocumentDataProvider;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Creates font data access adapters, building the context from the data source name unless a
    /// context is supplied.
    /// </summary>
    public class DJDEFontDataAccessAdapterFactory : IDJDEFontDataAccessFactory
    {
        public IDJDEFontDataAccess Create(string dataSource)
        {
            // Delegates to the two-argument overload, so both paths build the adapter the same
            // way.
            return Create(dataSource, DJDEFontContext.Create(dataSource));
        }

        public IDJDEFontDataAccess Create(string dataSource, IDJDEFontContext context)
        {
            return new DJDEFontDataAccessAdapter(dataSource, context);
        }
    }

    internal class DJDEFontDataAccessAdapter : IDJDEFontDataAccess
    {
        private string _dataSource;
        private IDJDEFontContext _context;

        /// <summary>
        /// Stores both values without checks, so a null context only fails when GetFontList is
        /// first called.
        /// </summary>
        internal DJDEFontDataAccessAdapter(string dataSource, IDJDEFontContext context)
        {
            _dataSource = dataSource;
            _context = context;
        }

        public DataObjectList<bitmapfont> GetFontList(string name)
        {
            var fontList = _context.GetFontList(name);
            // The conversion gets the stored data source name, not one read from the context.
            return fontList.ConvertTo<bitmapfont, DataObjectList<bitmapfont>>(_dataSource);
        }
    }

    /// <summary>
    /// Creates tracking data access adapters; the one-argument overload gives each adapter its own
    /// new KeywordTypeCache.
    /// </summary>
    public class DocTrackDataAccessAdapterFactory : IDocTrackDataAccessFactory
    {
        public IDocTrackDataAccess Create(string dataSource)
        {
            // To have several adapters use one cache, call the three-argument overload with the
            // same cache.
            return Create(dataSource, DocTrackContext.Create(dataSource), new KeywordTypeCache());
        }

        public IDocTrackDataAccess Create(string dataSource, IDocTrackContext context, KeywordTypeCache keywordTypeCache)
        {
            return new DocTrackDataAccessAdapter(dataSource, context, keywordTypeCache);
        }
    }
}
