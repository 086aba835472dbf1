using Hyline = Meldanix;
using cd = Meldanix.Common.Core;


namespace Meldanix.Core
{
	/// <summary>
	/// The Properties class used as input into the generator
	/// </summary>
	public class PdfTiffRenditionGeneratorProperties
	{
		#region Constants

		/// <summary>
		/// The default DPI for the application
		/// </summary>
		private const int DEFAULT_DPI = 300;

		#endregion Constants

		#region Enums

		/// <summary>
		/// The file types that the generator can output for you
		/// </summary>
		public enum TargetFileTypeEnum
		{
			/// <summary>
			/// PDFs
			/// </summary>
			RG_PDF = 0,

			/// <summary>
			/// TIFFs
			/// </summary>
			RG_TIFF = 1
		}

		#endregion Enums

		#region Constructors

		/// <summary>
		/// Creates a new properties instance for the generator
		/// </summary>
		public PdfTiffRenditionGeneratorProperties()
		{
			// Defaults produce a PDF stored as a new document at 300 DPI; a new document also
			// needs DocumentType, or Process returns null.
			TargetFileType = TargetFileTypeEnum.RG_PDF;
			StoredAsNew = true;
			StorageOptions = StorageOptions.AddToAll;
			DPI = DEFAULT_DPI;

            HTMLCSSMediaOptions = Rendering.Common.HtmlCssMediaOptions.screenOnStyles;
		}


		#endregion Constructors

		#region Public Properties

		/// <summary>
		/// The target file type of the renditions
		/// </summary>
		public TargetFileTypeEnum TargetFileType { get; set; }

		/// <summary>
		/// <para>Whether or not the rendition is a stand alone new document. If not the rendition will be stored for the next
		///	latest revision of the source document.</para>
		///	<para>If false, the default revision info will be used, or you can pass in a revision.</para>
		/// </summary>
		public bool StoredAsNew { get; set; }

		/// <summary>
		/// <para>If stored as a new document, the document type of the new document.</para>
		/// <para>If not stored as a new document, no need to pass.</para>
		/// </summary>
		public DocumentType DocumentType { get; set; }

		/// <summary>
		/// <para>Whether or not to inherit the keywords from the source document.</para>
		/// <para>If stored as a new document, they will be the stored document keywords.</para>
		/// <para>If not stored as a new document, nothing should occur.</para>
		/// </summary>
		public bool InheritKeys { get; set; }

		/// <summary>
		/// <para>Whether or not to inherit the notes from the source document.</para>
		/// <para>If stored as a new document, they will be copied to the stored document.</para>
		/// <para>If not stored as a new document, nothing should occur.</para>
		/// </summary>
		public bool InheritNotes { get; set; }

		/// <summary>
		/// Used only when StoredAsNew and InheritKeys are both true; the generator stores these
		/// records as given and does not read the source's keywords itself.
		/// </summary>
		public cd.Keywords.KeywordRecordList KeywordRecords { get; set; }

		/// <summary>
		/// <para>Whether or not to send email and notes when the rendition has been created.
		/// Use in conjunction with StoredAsNew</para>
		/// </summary>
		public StorageOptions StorageOptions { get; set; }

		/// <summary>
		/// <para>If the target file type is PDF, whether or not to convert the pages to
		/// PDF at full fidelity.</para>
		/// <para>If TIFF and set to true, the generator will
		/// convert the pages in full fidelity color format.</para>
		/// </summary>
		public bool KeepColor { get; set; }

		/// <summary>
		/// The DPI to use when converting text to pdf.
		/// </summary>
		public int DPI { get; set; }

		/// <summary>
		/// <para>If not storing as new, the target revision to store the rendition as a version of</para>
		/// <para>If StoredAsNew is true, set to null</para>
		/// </summary>
		public Revision TargetRevision { get; set; }

		/// <summary>
		/// Gets or sets the Media type used in a pdf render of HTML
		/// </summary>
		public Rendering.Common.HtmlCssMediaOptions HTMLCSSMediaOptions { get; set; }

		#endregion Public Properties
	}
}
