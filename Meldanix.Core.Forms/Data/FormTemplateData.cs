/*
 * Pairs a form header row with one of its revision rows, checking both constructor arguments for
 * null through Guard before storing them in properties that only this class can set.
 */
namespace Meldanix.Core.Forms.Data
{
	using Meldanix.Common;
	using FenteLor;
	using Guard = Meldanix.Common.Guard;


	/// <summary>
	/// Holds the form header and specified form revision.
	/// </summary>
	public class FormTemplateData
	{
		public FormTemplateData(ufform formHeader, ufformrev formRevision)
		{
			Guard.VerifyArgumentNotNull(formHeader, nameof(formHeader));
			Guard.VerifyArgumentNotNull(formRevision, nameof(formRevision));

			this.FormHeader = formHeader;
			this.FormRevision = formRevision;
		}

		public ufform FormHeader { get; private set; }
		public ufformrev FormRevision { get; private set; }
	}
}
