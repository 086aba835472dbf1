/*
 * Opens temp cache file streams by handing each request, along with the session context, to the
 * file access implementation that the session's factory supplies.
 */
using Meldanix.PlatterManagement.Dependencies;
using System.IO;

namespace Meldanix.PlatterManagement.Core
{
    internal class TempCache : ITempCache
    {
		private IPMSessionContext _context;

		internal TempCache(IPMSessionContext context)
		{
			_context = context;
		}
		
		#region ITempCache Implementation

		public Stream OpenFile(long tempCacheNum, long keyIdentifier, string fullFilePath, bool forWriting, bool encrypted)
		{
			return _context.Factory.GetFileAccessImpl().OpenTempCacheFile(_context, tempCacheNum, keyIdentifier, fullFilePath, forWriting, encrypted);
		}
		#endregion
    }
}
