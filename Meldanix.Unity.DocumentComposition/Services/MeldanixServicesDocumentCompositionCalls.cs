/*
 * Groups the batch, config and runtime-services contracts behind one access interface and defines
 * the string names used to call them: method paths, parameter keys and element property keys.
 * Method paths begin with the sub-service name (Batch, Config or RuntimeServices) rather than with
 * a DocumentComposition prefix. These ServiceMethods, ServiceParameters and ElementProperties
 * classes live in namespaces of their own, separate from the same-named classes for other areas.
 */
namespace Meldanix.Unity.DocumentComposition.Services
{
	/// <summary>
	/// Callers reach each of the three sub-service contracts through these properties rather than
	/// through methods on this interface.
	/// </summary>
	internal interface IDocumentCompositionServiceAccess
	{
		IBatchServiceAccess BatchServiceAccess { get; }

		IConfigServiceAccess ConfigServiceAccess { get; }

		IRuntimeServicesServiceAccess RuntimeServicesServiceAccess { get; }
	}
}

namespace Meldanix.Unity.DocumentComposition.Services.MeldanixServices.Formatters
{
	internal static class ElementListNames
	{
		/// <summary>
		/// Placeholder is the only element list name declared for this area.
		/// </summary>
		public const string Placeholder = "Placeholder";
	}
	internal static class ElementProperties
	{
		internal static class Category
		{
			public const string ID = "ID";
			public const string Name = "Name";
		}

		/// <summary>
		/// Keys for one composition request status; ErrorCount and ErrorMessage sit beside the
		/// request's IDs, its Xml and its RequestTime.
		/// </summary>
		internal static class CompositionRequestStatus
		{
			public const string DocID = "DocID";
			public const string DocTypeID = "DocTypeID";
			public const string ErrorCount = "ErrorCount";
			public const string ErrorMessage = "ErrorMessage";
			public const string ID = "ID";
			public const string ObjectID = "ObjectID";
			public const string RequestTime = "RequestTime";
			public const string TemplateID = "TemplateID";
			public const string Xml = "Xml";
		}

		internal static class DocumentTemplate
		{
			public const string ID = "ID";
			public const string Name = "Name";
		}

		internal static class Placeholder
		{
			public const string ID = "ID";
			public const string Name = "Name";
			public const string Value = "Value";
		}
	}
}

namespace Meldanix.Unity.DocumentComposition.Services.MeldanixServices
{
	internal static class ServiceMethods
	{
		internal static class DocumentComposition
		{
			internal static class Batch
			{
				public const string AddBatchRequest = "Batch\\AddBatchRequest";
				/// <summary>
				/// The path names this call GetFailedBatches, while the interface member is
				/// GetFailedCompositionRequestStatuses.
				/// </summary>
				public const string GetFailedBatches = "Batch\\GetFailedBatches";
				public const string RemoveFailedBatches = "Batch\\RemoveFailedBatches";
				public const string RetryFailedBatches = "Batch\\RetryFailedBatches";
			}

			internal static class Config
			{
				public const string GetCategories = "Config\\GetCategories";
				public const string GetTemplate = "Config\\GetTemplate";
				public const string GetTemplates = "Config\\GetTemplates";
			}

			internal static class RuntimeServices
			{
				public const string GetPlaceholderValue = "RuntimeServices\\GetPlaceholderValue";
			}
		}
	}
	internal static class ServiceParameters
	{
		internal static class DocumentComposition
		{
			internal static class Batch
			{
				/// <summary>
				/// Batch parameter keys are camelCase, and templateid is all lowercase while
				/// Config.templateID is not; each key is a literal string, so its case is part of
				/// its value.
				/// </summary>
				public const string createRevisionIfPossible = "createRevisionIfPossible";
				public const string docID = "docID";
				public const string docTypeID = "docTypeID";
				public const string documentCompositionErrorType = "documentCompositionErrorType";
				public const string documentInfo = "documentInfo";
				public const string error = "error";
				public const string errorCount = "errorCount";
				public const string failedBatches = "failedBatches";
				public const string inheritKeywords = "inheritKeywords";
				public const string matchingRevisions = "matchingRevisions";
				public const string objectID = "objectID";
				public const string overrideTemplate = "overrideTemplate";
				public const string parentDocument = "parentDocument";
				public const string synchronous = "synchronous";
				public const string templateid = "templateid";
				public const string xml = "xml";
			}

			/// <summary>
			/// Config declares templateID and templateName keys, the same two values GetTemplate
			/// receives.
			/// </summary>
			internal static class Config
			{
				public const string categories = "categories";
				public const string categoryID = "categoryID";
				public const string template = "template";
				public const string templateID = "templateID";
				public const string templateName = "templateName";
				public const string templates = "templates";
				public const string templateType = "templateType";
			}

			internal static class RuntimeServices
			{
				public const string guid = "guid";
				public const string pID = "pID";
				public const string value = "value";
			}
		}
	}
}
