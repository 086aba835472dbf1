/*
 * Models an attribute mask definition as a repository item backed by one rmmaskdef data object.
 * Its description, match text, placeholder and flags are set through SetDataObjectProperty, and
 * the static helpers create, update, delete and look up definitions, as the mask items do. It also
 * supplies six stock definitions that are plain objects, not repository items: they get fixed IDs
 * instead of allocated ones and are never added to a repository.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.Items
{
    [RepositoryItem(RepositoryItemType.WVAttributeMaskDefinition)]
    public class WVAttributeMaskDefinition : RepositoryItem<rmmaskdef>
    {
        #region Lambda function helpers

        /// <summary>
        /// These let the base class read and assign the definition ID and name on the rmmaskdef row
        /// without knowing its field names.
        /// </summary>
        private static readonly Func<rmmaskdef, long> fnGetID = o => o.maskdefid;
        private static readonly Action<rmmaskdef, long> fnSetID = (o, v) => o.maskdefid = v;

        private static readonly Func<rmmaskdef, string> fnGetName = o => o.maskdefname;
        private static readonly Action<rmmaskdef, string> fnSetName = (o, v) => o.maskdefname = v;
        #endregion

        /// <summary>
        /// Marked obsolete as an error, so direct calls do not compile; CreateAsync builds
        /// instances through RepositoryItemFactory.
        /// </summary>
        [Obsolete(RepositoryItem.UseFactoryToCreateThisItemMessage, true)]
        public WVAttributeMaskDefinition(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, rmmaskdef.Columns.MASKDEFID, rmmaskdef.Columns.MASKDEFNAME, fnGetID, fnSetID, fnGetName, fnSetName)
        {
        }

        public string Description
        {
            get => dataObject.description;
            // The setter hands the old and new value, a current-culture comparison, the setter and
            // this property's event args to SetDataObjectProperty instead of writing the field
            // directly.
            set => SetDataObjectProperty(dataObject.description,
                                         value, StringComparison.CurrentCulture,
                                         v => dataObject.description = v, WVAttributeMaskDefinition.BindingEventArgs.Description);
        }

        public string Match
        {
            get => dataObject.maskdefmatch;
            // Match uses the same route; passing another property's event args here would report
            // the change under the wrong name.
            set => SetDataObjectProperty(dataObject.maskdefmatch,
                                         value, StringComparison.CurrentCulture,
                                         v => dataObject.maskdefmatch = v, WVAttributeMaskDefinition.BindingEventArgs.Match);
        }

        public string Placeholder
        {
            get => dataObject.maskdefplaceholder;
            set => SetDataObjectProperty(dataObject.maskdefplaceholder,
                                         value, StringComparison.CurrentCulture,
                                         v => dataObject.maskdefplaceholder = v, WVAttributeMaskDefinition.BindingEventArgs.Placeholder);
        }

        public long Flags
        {
            get => dataObject.flags;
            // Numeric, so this uses the SetDataObjectProperty overload that takes no string
            // comparison.
            set => SetDataObjectProperty(dataObject.flags, value, v => dataObject.flags = v, WVAttributeMaskDefinition.BindingEventArgs.Flags);
        }

        #region Shared/Static Item Accessors

        /// <summary>
        /// Steps run in this order: allocate an ID of the definition type, build the rmmaskdef row,
        /// create the item through the factory, call OnCreated, add it to the repository, then
        /// record the create command. The local named attributeMask holds a definition.
        /// </summary>
        public static async Task<WVAttributeMaskDefinition> CreateAsync(Repository repository, string name, string description, string match, string placeholder, CancellationToken cancellation)
        {
            var repositoryItemData = new RepositoryItemData();
            repositoryItemData.AddDataObject(new rmmaskdef()
            {
                maskdefid = repository.AllocateNewID(RepositoryItemType.WVAttributeMaskDefinition),
                maskdefname = name,
                description = description,
                maskdefmatch = match,
                maskdefplaceholder = placeholder
            }, "");
            var attributeMask = await RepositoryItemFactory.CreateAsync<WVAttributeMaskDefinition>(repository, RepositoryItemType.WVAttributeMaskDefinition, repositoryItemData, cancellation);
            attributeMask.OnCreated();
            await repository.AddRepositoryItemAsync(attributeMask);
            await attributeMask.AddCreateItemRepositoryCommandAsync();
            return attributeMask;
        }

        /// <summary>
        /// Assigns nothing itself; it only records an update command for the definition as it
        /// stands.
        /// </summary>
        public static async Task UpdateAsync(WVAttributeMaskDefinition wVAttributeMask)
        {
            await wVAttributeMask.AddUpdateItemRepositoryCommandAsync();
        }

        /// <summary>
        /// The definition leaves the repository first, and only then is the delete command
        /// recorded.
        /// </summary>
        public static async Task DeleteAsync(WVAttributeMaskDefinition wVAttributeMask)
        {
            await wVAttributeMask.Repository.RemoveRepositoryItemAsync(wVAttributeMask);
            await wVAttributeMask.AddDeleteItemRepositoryCommandAsync();
        }

        /// <summary>
        /// Gets the attribute mask definitions.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <returns>RepositoryItemList{WVAttributeMaskDefinition}.</returns>
        public static Task<RepositoryItemList<WVAttributeMaskDefinition>> GetAttributeMasksAsync(Repository repository)
        {
            // Despite the method name, this returns the mask definitions, not the masks, and it
            // takes no cancellation token.
            return repository.GetAllItemsAsync<WVAttributeMaskDefinition>(RepositoryItemType.WVAttributeMaskDefinition);
        }

        /// <summary>
        /// Synchronous lookup that returns null when the repository holds no definition for this
        /// ID.
        /// </summary>
        public static WVAttributeMaskDefinition FromID(Repository repository, ItemID id)
        {
            if (repository.TryGetRepositoryItem<WVAttributeMaskDefinition>(id, out var item))
            {
                return item;
            }
            return null;
        }

        /// <summary>
        /// Returns a list of common stock attribute mask definitions that are available to all repositories
        /// </summary>
        public static IEnumerable<WVStockAttributeMaskDefinition> GetStockAttributeMaskDefinitions(Repository Repository)
        {
            // A new list is built on every call, and names and descriptions are looked up from
            // localized strings each time. IDs 1 to 6 are fixed here. The constructor takes the
            // placeholder before the match, so ID 2 gets placeholder "0" and match "[0-9]", ID 5
            // gets placeholder "X" and match ".", and IDs 1 and 6 use the same text for both.
            return new List<WVStockAttributeMaskDefinition>
            {                
                new
                    WVStockAttributeMaskDefinition(1, Strings.GetString("STR_RC_WV_MASKING_MATCH_STATIC"),
                                                   Strings.GetString("STR_RC_WV_MASKING_MATCH_STATIC_DESCRIPTION"), "S", "S"),

                new WVStockAttributeMaskDefinition(2, Strings.GetString("STR_RC_WV_MASKING_MATCH_NUMBER_ONLY"),
                                       Strings.GetString("STR_RC_WV_MASKING_MATCH_NUMBER_ONLY_DESCRIPTION"), "0", @"[0-9]"),

                new
                    WVStockAttributeMaskDefinition(3, Strings.GetString("STR_RC_WV_MASKING_MATCH_NUMBERIC"),
                                                   Strings.GetString("STR_RC_WV_MASKING_MATCH_NUMBERIC_DESCRIPTION"), "9", @"[0-9+.*-]"),
                new
                    WVStockAttributeMaskDefinition(4, Strings.GetString("STR_RC_WV_MASKING_MATCH_LETTER_ONLY"),
                                                   Strings.GetString("STR_RC_WV_MASKING_MATCH_LETTER_ONLY_DESCRIPTION"), "A", @"[a-zA-ZÀ-ÖØ-öø-ÿ]"),
                new
                    WVStockAttributeMaskDefinition(5, Strings.GetString("STR_RC_WV_MASKING_MATCH_ALPHANUMERIC"),
                                                   Strings.GetString("STR_RC_WV_MASKING_MATCH_ALPHANUMERIC_DESCRIPTION"), "X", "."),
                new
                    WVStockAttributeMaskDefinition(6, Strings.GetString("STR_RC_WV_MASKING_MATCH_OPTIONALCHARS"),
                                                   Strings.GetString("STR_RC_WV_MASKING_MATCH_OPTIONALCHARS_DESCRIPTION"), "?", "?")
            };

          }
          #endregion Shared/Static Item Accessors

        /// <summary>
        /// Each property has one shared event-args instance, built once from a property expression,
        /// so setters always pass the same object for a given property.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            public static readonly PropertyChangedEventArgs Description = PropertyHelper.CreateEventArg<WVAttributeMaskDefinition, string>(o => o.Description);
            public static readonly PropertyChangedEventArgs Match = PropertyHelper.CreateEventArg<WVAttributeMaskDefinition, string>(o => o.Match);
            public static readonly PropertyChangedEventArgs Placeholder = PropertyHelper.CreateEventArg<WVAttributeMaskDefinition, string>(o => o.Placeholder);
            public static readonly PropertyChangedEventArgs Flags = PropertyHelper.CreateEventArg<WVAttributeMaskDefinition, long>(o => o.Flags);
        }

        /// <summary>
        /// Stock definitions are set once by the constructor; the private setters keep them
        /// unchangeable from outside.
        /// </summary>
        public class WVStockAttributeMaskDefinition
        {   
          /// <summary>
          /// The argument order is id, name, description, placeholder, match, which differs from
          /// the property order; swapping the last two arguments silently exchanges placeholder and
          /// match.
          /// </summary>
          public WVStockAttributeMaskDefinition(long id, String name, String description, String placeholder, String match)
          {
              ID = id;
              Description = description;
              Placeholder = placeholder;
              Name = name;
              Match = match;
          }

          public long ID { get; private set;}

          public string Description {get; private set;}

          public string Placeholder {get; private set;}

          public string Match {get; private set;}

          public string Name {get; private set;}
        }
    }
}
