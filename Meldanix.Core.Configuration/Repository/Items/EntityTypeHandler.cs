/*
 * Turns the entity types of the session's data source into repository item data, one item per type
 * that passes the visibility filter. Serialize walks the type repository and builds an element for
 * each type holding its ID, names, description, routability and visible fields. It then attaches
 * lists of dependent and parent types, built the same way and filtered by the same test. Related
 * types are written with createEntityTypeElement only, so they carry their fields but no lists of
 * related types of their own.
 */
using Meldanix.Types;
using Meldanix.Entity;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using System.Linq;
using Meldanix.Entity.Common;
using System;

namespace Meldanix.Core.Configuration.Repository.Items
{
	[RepositoryItem(RepositoryItemTypeGroup.Server, RepositoryItemType.EntityType, typeof(Element))]
	internal class EntityTypeHandler : RepositoryItemBase
	{
		public EntityTypeHandler(RepositoryItemAttribute attrib)
			: base(attrib)
		{
		}

		public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
		{
			RepositoryItemDataList dataList = new RepositoryItemDataList(ItemType);

			// Types come from the repository keyed by the session's data source name rather than
			// from a query through dataAccess, so the serialization context plays no part in
			// choosing them.
			TypeRepository repository = TypeRepository.GetRepository(session.DataSourceName);

			foreach (EntityType entityType in repository.Types)
			{
				if (!includeType(entityType))
				{
					continue;
				}

				try
				{
					Element entityTypeElement = createEntityTypeElement(entityType);
					entityTypeElement[PropertyKeys.DependentTypes] = getDependentTypes(entityType);
					entityTypeElement[PropertyKeys.ParentTypes] = getParentTypes(entityType);

					ServerRepositoryItemData data = new ServerRepositoryItemData();
					data.AddElement(PropertyKeys.DataObject, entityTypeElement);
					dataList.AddItem(data);
				}
				catch (Exception e)
				{
					// The failure is logged with the type's ID and rethrown, so one type that
					// cannot be serialized ends the whole serialization instead of being skipped.
					ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + entityType.ID);
					ConfigurationLog.Write(e);
					throw;
				}
			}

			return dataList;
		}

		/// <summary>
		/// Keeps a type only when its Hidden visibility bit is clear and it is visible in at least
		/// one of the three listed modules; for example, a type visible only in modules outside
		/// that set fails the second test and returns false.
		/// </summary>
		private static bool includeType(EntityType entityType)
		{
			// We don't need to serialize some entity types.
			// 1) Types with a visibility of Hidden are internal, and customers can't do anything with them.
			if ((entityType.Visibility & (long)MetadataVisibility.Hidden) != 0)
			{
				return false;
			}

			// 2) If a type isn't visible in any of the important modules, we can ignore it.
			if (((entityType.ModuleVisibility & (ModuleVisibility.ContentRepository | ModuleVisibility.Workflow | ModuleVisibility.Standalone)) == 0))
			{
				return false;
			}

			return true;
		}

		private static Element createEntityTypeElement(EntityType entityType)
		{
			return new Element
			{
				[PropertyKeys.DataObject_ID] = entityType.ID,
				[PropertyKeys.DataObject_Name] = entityType.Name,
				[PropertyKeys.DataObject_DisplayName] = entityType.DisplayName,
				[PropertyKeys.DataObject_Description] = entityType.Description,
				[PropertyKeys.EntityType_IsRoutable] = entityType.IsRoutable,
				[PropertyKeys.EntityFields] = getPublicFields(entityType)
			};
		}

		private static ElementList getPublicFields(EntityType entityType)
		{
			ElementList fields = new ElementList(PropertyKeys.EntityFields);
			// Only fields whose visibility equals None are kept; this is an equality test, so a
			// field with any visibility flag set is left out.
			foreach (EntityField field in entityType.Fields.Where(f => f.Visibility == MetadataVisibility.None))
			{
				Element fieldElement = new Element();
				fieldElement[PropertyKeys.DataObject_Name] = field.Name;
				fieldElement[PropertyKeys.DataObject_DisplayName] = (field.DisplayName ?? field.Name);
				fieldElement[PropertyKeys.EntityField_RelatedTypeID] = field.RelatedTypeID;
				fieldElement[PropertyKeys.EntityField_DataType] = ((int)field.DataType);

				fields.AddFast(fieldElement);
			}
			return fields;
		}

		private static ElementList getDependentTypes(EntityType entityType)
		{
			// This list is named with the literal "RelatedTypes", while the element property it is
			// stored under is PropertyKeys.DependentTypes.
			ElementList dependentTypes = new ElementList("RelatedTypes");
			foreach (EntityType childType in entityType.DependentTypes)
			{
				if (!includeType(childType))
				{
					continue;
				}

				Element childTypeElement = createEntityTypeElement(childType);
				dependentTypes.AddFast(childTypeElement);
			}
			return dependentTypes;
		}

		private static ElementList getParentTypes(EntityType entityType)
		{
			ElementList parentTypes = new ElementList(PropertyKeys.ParentTypes);
			foreach (EntityType parentType in entityType.GetTypesOfContainedRelationships(false))
			{
				if (!includeType(parentType))
				{
					continue;
				}

				Element parentTypeElement = createEntityTypeElement(parentType);
				parentTypes.AddFast(parentTypeElement);
			}
			return parentTypes;
		}
	}
}
