using Meldanix.Common.Core.Keywords;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Logging.Legacy;
using Meldanix.Types;

namespace Meldanix.Disconnected.Core.Storage
{
	/// <summary>
	/// Options used when archiving a document.
	/// </summary>
	internal sealed class DocumentArchiverProperties
	{
		/// <summary>
		/// Constructs with defaults.
		/// </summary>
		public DocumentArchiverProperties()
		{
			// Keyword refresh is on by default, while the other two flags start as false.
			RefreshKeywords = true;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the we should prevent the creation of update events
		/// </summary>
		public bool PreventUpdateEventCreation { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the keywords should be recalculated (only applies for new documents).
		/// </summary>
		public bool RefreshKeywords { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the pages belonging to this Document should be deleted
		/// </summary>
		public bool ShouldDeleteExistingPages { get; set; }
	}
}
