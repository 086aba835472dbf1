using Meldanix.ChangeControl.Shared.Import;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.ChangeControl.Shared
{
	/// <summary>
	/// Utility methods for common logging events.
	/// </summary>
	public static class LogHelper
	{
		/// <summary>
		/// Creates an ItemSpecificEvent instance intended to be used by the analysis thread to log postfactum mapping errors.
		/// </summary>
		/// <param name="instance">The instance to log.</param>
		/// <param name="type">The error type that prevented the instance from being mapped.</param>
		/// <returns>A new ItemSpecificEvent instance containing the specified information.</returns>
		public static ItemSpecificEvent CreateAnalysisEvent(TypeInstance instance, ImportErrorType type) =>
			new ItemSpecificEvent(
				instance.GetNameInstance(),
				instance.BusinessObjectDefinitionType,
				instance.BaseObjectGuid,
				type);

		/// <summary>
		/// Creates an ItemSpecificEvent instance specified with the message and format constants.
		/// </summary>
		/// <param name="instance">The TypeInstance instance that the error occurred with.</param>
		/// <param name="type">The ImportErrorType describing the type of error.</param>
		/// <param name="messageConstant">The constant to use for the message itself.</param>
		/// <param name="formatValues">The values used in the message constant.</param>
		/// <returns>A new ItemSpecificEvent instance containing the specified information.</returns>
		public static ItemSpecificEvent CreateItemSpecificEvent(TypeInstance instance, ImportErrorType type, string messageConstant, params string[] formatValues)
			=> new ItemSpecificEvent(
				instance.GetNameInstance(),
				instance.BusinessObjectDefinitionType,
				instance.BaseObjectGuid,
				type,
				messageConstant,
				formatValues);

		/// <summary>
		/// Creates an ItemSpecificEvent instance intended to be used by the engine to log errors when an instance cannot be imported.
		/// </summary>
		/// <param name="instance">The instance to log.</param>
		/// <param name="type">The error type that prevented the instance from being imported.</param>
		/// <returns>A new ItemSpecificEvent instance containing the specified information.</returns>
		public static ItemSpecificEvent CreateItemSpecificEvent(TypeInstance instance, ImportErrorType type) =>
			new ItemSpecificEvent(
				instance.GetNameInstance(),
				instance.BusinessObjectDefinitionType,
				instance.BaseObjectGuid,
				type);

		/// <summary>
		/// Creates a ReferencedItemNotDecisioned event representing the case when a child was present in the analysed 
		/// package but the parent was not, and therefore the child was not decisioned, either.
		/// </summary>
		/// <param name="referencing">The referencing (child) instances.</param>
		/// <param name="referenced">The instance being referenced (parent).</param>
		/// <returns>The ReferencedItemNotDecisioned event.</returns>
		public static ReferencedItemNotDecisioned CreateParentChildReferenceMissingEvent(IEnumerable<TypeInstance> referencing, TypeInstance referenced)
			=> new ReferencedItemNotDecisioned(
				referencing.Select(i => (i.BusinessObjectDefinitionType, i.GetNameInstance())),
				referenced.BusinessObjectDefinitionType, referenced.GetNameInstance(), referenced.BaseObjectGuid, ImportErrorType.MissingLinkedParent);

		/// <summary>
		/// Creates a ReferencedItemNotDecisioned event representing the case when a DocumentTypeConfiguration referenced a DocumentMapKeywordDefinition in the analysed
		/// package but the DocumentMapKeywordDefinition was not, and therefore the DocumentTypeConfiguration was not decisioned, either.
		/// </summary>
		/// <param name="referencing">The referencing (child) instances.</param>
		/// <param name="referenced">The instance being referenced (parent).</param>
		/// <returns>The ReferencedItemNotDecisioned event.</returns>
		public static ReferencedItemNotDecisioned CreateDocumentMapKeywordCreateEvent(IEnumerable<TypeInstance> referencing, TypeInstance referenced)
			=> new ReferencedItemNotDecisioned(
				referencing.Select(i => (i.BusinessObjectDefinitionType, i.GetNameInstance())),
				referenced.BusinessObjectDefinitionType, referenced.GetNameInstance(), referenced.BaseObjectGuid, ImportErrorType.MissingLinkedDocMapKeyword);

		/// <summary>
		/// Creates a ReferencedItemNotDecisioned event representing the case when a reference was present in the analysed package that resolved to zero possible
		/// types. This makes it impossible to import as we cannot even locate the referenced object even if it exists on the target server.
		/// </summary>
		/// <param name="referencing">The referencing instances.</param>
		/// <param name="referenced">The instance being referenced.</param>
		/// <returns>The ReferencedItemNotDecisioned event.</returns>
		public static ReferencedItemNotDecisioned CreateUnresolvedReferenceEvent(IEnumerable<TypeInstance> referencing, TypeInstance referenced)
			=> new ReferencedItemNotDecisioned(
				referencing.Select(i => (i.BusinessObjectDefinitionType, i.GetNameInstance())),
				referenced.BusinessObjectDefinitionType, referenced.GetNameInstance(), referenced.BaseObjectGuid, ImportErrorType.ReferenceUnknown);

		/// <inheritdoc />
		public static ReferencedItemNotDecisioned CreateUnresolvedReferenceEvent(TypeInstance referencing, TypeInstance referenced)
			=> CreateUnresolvedReferenceEvent(new[] { referencing }, referenced);

		/// <summary>
		/// Creates a ReferencedItemNotDecisioned event representing the case when the referencing (parent) instance
		/// failed to be decisioned, and therefore the referenced instance was not decisioned, either.
		/// </summary>
		/// <param name="referencing">The referencing instance.</param>
		/// <param name="referenced">The instance being referenced.</param>
		/// <returns>The ReferencedItemNotDecisioned event.</returns>
		public static ReferencedItemNotDecisioned CreateMissingReferencingEvent(TypeInstance referencing, TypeInstance referenced)
			=> new ReferencedItemNotDecisioned(
				new[] { (referencing.BusinessObjectDefinitionType, referencing.GetNameInstance()) },
				referenced.BusinessObjectDefinitionType, referenced.GetNameInstance(), referenced.BaseObjectGuid, ImportErrorType.ParentFailedToDecision);

		/// <summary>
		/// Creates an ItemSpecificInvalidPath event intended to be used by the engine to log the presence of an invalid foreign object file reference.
		/// </summary>
		/// <param name="instance">The instance that has the invalid foreign object file.</param>
		/// <param name="subType">The type of invalid path.</param>
		/// <param name="path">The file path that is invalid.</param>
		/// <returns>A new ItemSpecificInvalidPath instance containing the specified information.</returns>
		public static ItemSpecificInvalidPath CreateInvalidPathEvent(TypeInstance instance, ItemSpecificInvalidPath.ErrorSubType subType, string path)
			=> new ItemSpecificInvalidPath(instance.GetNameInstance(), instance.BusinessObjectDefinitionType, instance.BaseObjectGuid, subType, path);

		/// <summary>
		/// Creates a new GenericProgressEvent using the specified progress keys and values.
		/// </summary>
		/// <param name="currentStep">The current step constant.</param>
		/// <param name="message">The message to log as progress.</param>
		/// <param name="messageValues">The values corresponding to the constant specified.</param>
		/// <returns>A new GenericProgressEvent instance.</returns>
		public static GenericProgressEvent CreateProgressEvent(string currentStep, string message, params string[] messageValues) =>
			new GenericProgressEvent(System.DateTime.Now, currentStep, message, messageValues);

		/// <summary>
		/// Informs that current step of the export/import engine.
		/// </summary>
		/// <param name="logger">The logger to log to.</param>
		/// <param name="currentStep">The current step constant.</param>
		/// <param name="message">The current step.</param>
		public static void UpdateProgress(this IMigrationLogger logger, string currentStep, string message) =>
			logger.LogEvent(CreateProgressEvent(currentStep, message), Common.Core.ChangeControl.EventSeverity.Debug);

		/// <summary>
		/// Informs that current step of the export/import engine.
		/// </summary>
		/// <param name="logger">The logger to log to.</param>
		/// <param name="currentStep">The current step constant.</param>
		/// <param name="message">The current step.</param>
		/// <param name="messageValues">The values corresponding to the constant specified.</param>
		public static void UpdateProgress(this IMigrationLogger logger, string currentStep, string message, params string[] messageValues)
		{
			// Same as the overload above, with the format values passed through to the event.
			logger.LogEvent(CreateProgressEvent(currentStep, message, messageValues),
				Common.Core.ChangeControl.EventSeverity.Debug);
		}

		/// <summary>
		/// Creates a LifecycleDocTypeRemoved event for document types removed from a lifecycle.
		/// </summary>
		/// <param name="lifecycleName">The name of the lifecycle.</param>
		/// <param name="removedDocTypes">The document types removed from the lifecycle.</param>
		/// <returns>The LifecycleDocTypeRemoved event.</returns>
		public static LifecycleDocTypeRemoved CreateLifecycleDocTypeRemovedEvent(Name lifecycleName, IEnumerable<DocTypeInfo> removedDocTypes)
			=> new LifecycleDocTypeRemoved(lifecycleName, removedDocTypes, ImportErrorType.LifecycleRemovedDocType);
	}
}
