/*
 * Presents an entity type held as a loosely typed element, so values such as Description,
 * IsRoutable and EntityFields are read by key from dataObject. Dependent and parent types are
 * nested elements, and each is wrapped as its own EntityType through
 * RepositoryItemFactory.CreateAsync, then cached on first request. GetRelatedRepositoryItemsAsync
 * sends the relationship kinds to those two loaders, and the field display name helpers search
 * EntityFields by name. Each cache is filled once per instance and never cleared, so later changes
 * to the underlying element are not seen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Types;

namespace Meldanix.Configuration.Repository.Items
{
    [RepositoryItem(RepositoryItemType.EntityType)]
    public class EntityType : RepositoryItem_Element
    {
        /// <summary>
        /// Stays null until GetDependentTypesAsync first runs; after that it holds a list, which
        /// may be empty, and is returned as is.
        /// </summary>
        private List<EntityType> _dependentTypes;
        /// <summary>
        /// Parent types followed by dependent types; like _dependentTypes, it is built once and
        /// then reused.
        /// </summary>
        private List<EntityType> _allRelatedTypes;

        /// <summary>
        /// With error set to true, any direct `new EntityType(...)` fails to compile, so instances
        /// have to come from RepositoryItemFactory.CreateAsync.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public EntityType(Repository repositoryBase, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repositoryBase, itemType, itemData)
        {
        }

        #region OverrideMethods

        public override Task<string> GetDisplayNameAsync()
        {
            // When the stored DisplayName value is not a string, including when it is null, the
            // base DisplayName is returned instead.
            return Task.FromResult(dataObject["DisplayName"] as string ?? DisplayName);
        }

        #endregion

        #region Read Properties

        public string Description
        {
            get { return dataObject["Description"] as string; }
        }

        public bool IsRoutable
        {
            // Convert.ToBoolean returns false for a null value and parses strings such as "True",
            // so an entity type with no flag stored counts as not routable.
            get { return Convert.ToBoolean(dataObject["IsRoutable"]); }
        }

        public ElementList EntityFields
        {
            get { return dataObject["EntityFields"] as ElementList; }
        }

        public IEnumerable<EntityType> DependentTypes
        {
            // Blocks the caller until the async load finishes; it uses the same cache as
            // GetDependentTypesAsync.
            get { return Common.Core.OnBaseStudio.AsyncUtils.RunSynchronously(() => GetDependentTypesAsync(CancellationToken.None)); }
        }

        public async Task<IEnumerable<EntityType>> GetDependentTypesAsync(CancellationToken cancellation)
        {
            // A null check is enough as a cache test because an empty list is also stored, so a
            // missing DependentTypes element is read only once.
            if (_dependentTypes == null)
            {
                ElementList list = dataObject["DependentTypes"] as ElementList;
                // Only sizes the list; a missing or non-ElementList value gives capacity 0 and an
                // empty result.
                int count = list == null ? 0 : list.Count;
                List<EntityType> dependentTypes = new List<EntityType>(count);
                if (list != null)
                {
                    foreach (Element element in list)
                    {
                        // Each nested element is wrapped as the DataObject of new item data so the
                        // factory builds a full EntityType from it. Elements are created one at a
                        // time, in list order.
                        RepositoryItemData itemData = new RepositoryItemData();
                        itemData.AddElement("DataObject", element);
                        EntityType entity = await RepositoryItemFactory.CreateAsync<EntityType>(Repository, RepositoryItemType.EntityType, itemData, cancellation);
                        dependentTypes.Add(entity);
                    }

                }
                _dependentTypes = dependentTypes;
            }
            return _dependentTypes;
        }

        public async Task<IEnumerable<EntityType>> GetAllRelatedTypesAsync(CancellationToken cancellation)
        {
            if (_allRelatedTypes == null)
            {
                // Parents are added to the list first and dependents after them, so callers see
                // the parent types at the front.
                ElementList list = dataObject["ParentTypes"] as ElementList;
                int count = list == null ? 0 : list.Count;
                List<EntityType> allRelatedTypes = new List<EntityType>(count);
                if (list != null)
                {
                    foreach (Element element in list)
                    {
                        RepositoryItemData itemData = new RepositoryItemData();
                        itemData.AddElement("DataObject", element);
                        EntityType entity = await RepositoryItemFactory.CreateAsync<EntityType>(Repository, RepositoryItemType.EntityType, itemData, CancellationToken.None);
                        allRelatedTypes.Add(entity);
                    }
                }
                // Goes through the DependentTypes property, which fills or reuses _dependentTypes,
                // so the two caches share one set of dependent instances.
                allRelatedTypes.AddRange(DependentTypes);
                _allRelatedTypes = allRelatedTypes;
            }
            return _allRelatedTypes;
        }

        protected Repository WorkflowRepository
        {
            get { return Repository; }
        }

        /// <summary>
        /// Only the two entity type relationships are handled; any other relationship type gives an
        /// empty sequence rather than null.
        /// </summary>
        public override async Task<IEnumerable<IRepositoryItem>> GetRelatedRepositoryItemsAsync(RepositoryItemRelationshipType relationshipType, CancellationToken cancellation)
        {
            IEnumerable<IRepositoryItem> relatedItems = Enumerable.Empty<IRepositoryItem>();
            switch (relationshipType)
            {
                case RepositoryItemRelationshipType.DependentEntityTypes:
                    relatedItems = await GetDependentTypesAsync(cancellation);
                    break;
                case RepositoryItemRelationshipType.RelatedEntityTypes:
                    relatedItems = await GetAllRelatedTypesAsync(cancellation);
                    break;
                default:
                    break;
            }

            return relatedItems;
        }

        #endregion Methods

        /// <summary>
        /// Gets the Entity field display name for the given entity field.
        /// </summary>
        /// <param name="fieldName">The name of the field to be found.</param>
        /// <returns>Gets the Entity field display name.</returns>
        public string GetEntityFieldDisplayName(string fieldName)
        {
            string displayName;
            // If the field is not found, the out value is already fieldName, but it is set again
            // here so the fallback is plain to see.
            if (!TryGetEntityFieldDisplayName(fieldName, out displayName))
            {
                displayName = fieldName;
            }
            return displayName;
        }

        /// <summary>
        /// Finds the entity field that matches the given field name in the Entity fields list then gets the display name for the found entity.
        /// </summary>
        /// <param name="fieldName">The name of the field to be found.</param>
        /// <param name="displayName">The display name of the found entity.</param>
        /// <returns>Returns true if the field name matches one in the entity fields list; otherwise false.</returns>
        public bool TryGetEntityFieldDisplayName(string fieldName, out string displayName)
        {
            // EntityFields must be non-null here, because Where throws on a null source. Names are
            // compared with ordinal ==, and on duplicate names the first match wins.
            var element = EntityFields.Where(o => Convert.ToString(o["Name"]) == fieldName).FirstOrDefault();
            if (element != null)
            {
                // A matching field with no DisplayName property still returns true, with the field
                // name standing in for it; for example, "Amount" gives ("Amount", true) while an
                // unknown "Foo" gives ("Foo", false).
                if (element.ContainsProperty("DisplayName"))
                {
                    displayName = Convert.ToString(element["DisplayName"]);
                }
                else
                {
                    displayName = fieldName;
                }
                return true;
            }
            else
            {
                displayName = fieldName;
                return false;
            }
        }

        /// <summary>
        /// Wraps the repository's generic loader for the EntityType item type.
        /// </summary>
        public static Task<RepositoryItemList<EntityType>> GetEntityTypesAsync(Repository repository, CancellationToken cancellation)
        {
            return repository.GetAllItemsAsync<EntityType>(RepositoryItemType.EntityType, cancellation);
        }
    }
}
