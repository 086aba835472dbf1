using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Signatures
{
	/// <summary>
	/// The sample signature file associated with a document type (a row of the sigfiledesc table).
	/// </summary>
	public class SignatureFileDesc : DataObjectContainer<sigfiledesc>
	{
		/// <summary>The ID of the document type the file belongs to.</summary>
		public long ItemTypeNum => dataObject.itemtypenum;

		/// <summary>The name of the associated signature file.</summary>
		public string AssociatedSigFile => dataObject.assocsigfile;

		public long Flags => dataObject.sigfileflags;
	}
}
