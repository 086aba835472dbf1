namespace Meldanix.Core.Configuration.Repository.Items
{
	/// <summary>
	/// Names of the elements and properties the server handlers write into repository item data,
	/// as the client items read them back (RepositoryItem_Element, EntityType,
	/// UpdateItemDocumentationCommand).
	/// </summary>
	internal static class PropertyKeys
	{
		public const string DataObject = "DataObject";
		public const string DataObject_ID = "ID";
		public const string DataObject_Name = "Name";
		public const string DataObject_DisplayName = "DisplayName";
		public const string DataObject_Description = "Description";
		public const string EntityType_IsRoutable = "IsRoutable";
		public const string EntityFields = "EntityFields";
		public const string EntityField_RelatedTypeID = "RelatedTypeID";
		public const string EntityField_DataType = "DataType";
		public const string DependentTypes = "DependentTypes";
		public const string ParentTypes = "ParentTypes";
		public const string Documentation = "Documentation";
	}
}
