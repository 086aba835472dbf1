namespace Meldanix.Controls.Web.Workflow.GraphicView
{
	/// <summary>
	/// Creates unique label names and references for SVG components
	/// </summary>
	internal class DomLabelManager
	{

		/// <summary>
		/// Initializes a new instance of the <see cref="DomLabelManager"/> class.
		/// </summary>
		/// <param name="typeIdentifier">The type identifier.</param>
		/// <param name="id">The id.</param>
		public DomLabelManager(string typeIdentifier, string id)
		{
			// UniqueID is the type prefix followed by the id, e.g. "P" and "12" give "P12". Every
			// label and reference below appends it, so ids stay distinct between shapes.
			UniqueID = typeIdentifier + id;
		}

		public string UniqueID { get; private set; }

		/// <summary>
		/// Creates the unique label.
		/// </summary>
		/// <param name="tag">The tag.</param>
		/// <returns>The unique label of the format TagID where Tag is the parameter tag, and ID is the id given on construction</returns>
		public string CreateLabel(string tag)
		{
			return string.Format("{0}{1}", tag, UniqueID);
		}


		/// <summary>
		/// Creates a unique url reference 'url(#TagID)' where Tag is the parameter tag, and ID is the id given on construction
		/// </summary>
		/// <param name="tag">The tag.</param>
		/// <returns>The unique url reference of the format 'url(#TagID)' where Tag is the parameter tag, and ID is the id given on construction</returns>
		public string CreateUrlReference(string tag)
		{
			// This must use the same tag as the CreateLabel call that named the target element,
			// e.g. CreateLabel("fill") gives "fillP12" and this gives "url(#fillP12)".
			return string.Format("url(#{0}{1})", tag, UniqueID);
		}

		/// <summary>
		/// Creates a unique id reference '#TagID' where Tag is the parameter tag, and ID is the id given on construction
		/// </summary>
		/// <param name="tag">The tag.</param>
		/// <returns>The unique reference of the format '#TagID' where Tag is the parameter tag, and ID is the id given on construction</returns>
		public string CreateHrefReference(string tag)
		{
			return string.Format("#{0}{1}", tag, UniqueID);
		}
	}
}
