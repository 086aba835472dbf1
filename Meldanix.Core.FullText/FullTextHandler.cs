using System.Data.Common;
using Meldanix.Common.Core.FullText;
using Meldanix.Common.Core;
using Meldanix.Logging;

namespace Meldanix.Core.FullText
{
	/// <summary>
	/// Summary description for FullTextHandler.
	/// </summary>
	public abstract class FullTextHandler
	{
		#region Public Members
		/// <summary>
		/// Gets and sets the name of the data source for this handler.
		/// </summary>
		public virtual string DataSourceName
		{
			// The Engine sets this to its datasource before calling Prepare, so Prepare can rely
			// on it.
			get{ return _dataSourceName; }
			set{ _dataSourceName = value; }
		}
		#endregion

		#region Implementation

		/// <summary>
		/// Compress the specified catalog file.
		/// </summary>
		/// <param name="catalog">The catalog to compress.</param>
		public abstract void Compress(FtCatalog catalog);

		/// <summary>
		/// Executed once for each full-text populate operation.
		/// Used to perform specialized initialization operations that may be needed.
		/// </summary>
		public virtual void Prepare()
		{ }
		
		/// <summary>
		/// Processes the given index data and catalog.
		/// </summary>
		/// <param name="catalog">The catalog into which the data is to indexed.</param>
		/// <param name="indexData">The data to be indexed.</param>
		public abstract void Process( FtCatalog catalog, FullTextData indexData );

		/// <summary>
		/// Closes the current handler. May be invoked multiple times during a run.
		/// Called at the end of a processing batch, and when a processing error is encountered.
		/// </summary>
		public virtual void Close(){}
		
		#endregion

		#region Data Members
		/// <summary>
		/// Starts as empty rather than null, so a handler used outside the Engine never reads null
		/// here.
		/// </summary>
		private string _dataSourceName = "";
		#endregion
	}
}
