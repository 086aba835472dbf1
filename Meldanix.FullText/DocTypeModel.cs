namespace Meldanix.FullText
{
	/// <summary>
	/// A document type and the document type group it was listed under, as the configuration
	/// controller returns them.
	/// </summary>
	public class DocTypeModel
	{
		public DocTypeModel(long id, long documentTypeGroupID, string name)
		{
			ID = id;
			DocumentTypeGroupID = documentTypeGroupID;
			Name = name;
		}

		public long ID { get; set; }

		public long DocumentTypeGroupID { get; set; }

		public string Name { get; set; }
	}
}
