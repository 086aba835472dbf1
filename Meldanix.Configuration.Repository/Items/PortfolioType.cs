/*
 * Wraps a portfoliotype data object as a repository item. The static accessor delegates passed to
 * the base class let it read and write the number and name columns, and the source content type is
 * exposed as a WorkItemType cast from a stored long. The item's PortfolioRelation children are
 * read, added and removed through the repository's relationship manager under one relationship
 * key. Add and remove throw when the manager reports failure. CreateAsync allocates an ID, builds
 * the data object, creates the item through RepositoryItemFactory, calls OnCreated and registers
 * it with the repository. Later edits are persisted by an update command, and validation warns
 * when no relations exist.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Data;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Workflow;


namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    ///     Class to configure portfoliotype.
    /// </summary>
    [RepositoryItem( RepositoryItemType.PortfolioType )]
    public class PortfolioType : RepositoryItem<portfoliotype>
    {
        /// <summary>
        /// Holds the property-changed argument raised when SourceContentType is set, built once
        /// from a property expression so it is not rebuilt on every change.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            public static readonly PropertyChangedEventArgs SourceContentType = PropertyHelper.CreateEventArg((PortfolioType o) => o.SourceContentType);}

        /// <summary>
        /// These four delegates let the generic base class get and set the ID and name columns
        /// without knowing the portfoliotype type; being static, one set serves every instance.
        /// </summary>
        private static readonly Func<portfoliotype, long> fnGetID = (o) => o.portfoliotypenum;
        private static readonly Action<portfoliotype, long> fnSetID = (o, v) => o.portfoliotypenum = v;
        private static readonly Func<portfoliotype, string> fnGetName = (o) => o.portfoliotypename;
        private static readonly Action<portfoliotype, string> fnSetName = (o, v) => o.portfoliotypename = v;

        /// <summary>
        /// Obsolete with error set to true makes any direct call from source a compile error, so
        /// code creates items through RepositoryItemFactory.CreateAsync, as CreateAsync below does.
        /// </summary>
        [Obsolete( "You must use RepositoryItemFactory.CreateAsync to create this item", true )]
        public PortfolioType( Repository repository, RepositoryItemType itemType, RepositoryItemData itemData )
            : base( repository, itemType, itemData, portfoliotype.Columns.PORTFOLIOTYPENUM, portfoliotype.Columns.PORTFOLIOTYPENAME, fnGetID, fnSetID, fnGetName, fnSetName )
        {
        }

        /// <summary>
        ///     Gets or sets the source content type of this portfolio.
        /// </summary>
        public WorkItemType SourceContentType
        {
            // The column is a long, so the getter casts it to WorkItemType and the setter casts
            // back. The setter passes the current value and the SourceContentType event argument
            // to SetDataObjectProperty rather than assigning the field directly.
            get => ( WorkItemType )dataObject.sourcecontenttype;set => SetDataObjectProperty( dataObject.sourcecontenttype, ( long )value, v => dataObject.sourcecontenttype = v, BindingEventArgs.SourceContentType );
        }

        /// <summary>
        ///     Gets the portfolio relations associated with this portfolio.
        /// </summary>
        public IEnumerable<PortfolioRelation> Relations
        {
            get
            {

                // Synchronous wrapper over GetRelationsAsync. It passes CancellationToken.None, so
                // the caller has no way to cancel the lookup.
                return Meldanix.Common.Core.OnBaseStudio.AsyncUtils.RunSynchronously( () => GetRelationsAsync( CancellationToken.None ) );
            }
        }

        /// <summary>
        ///     Async gets the portfolio relations associated with this portfolio.
        /// </summary>
        public Task<IEnumerable<PortfolioRelation>> GetRelationsAsync( CancellationToken cancellation )
        {
            // Uses the same PortfolioRelation key as AddRelationAsync and RemoveRelationAsync, so
            // reads see exactly what those two methods change.
            return Repository.RelationshipManager.GetChildrenAsync<PortfolioRelation>( this, RelationshipKeys.Workflow.PortfolioType.PortfolioRelation, cancellation );
        }

        /// <summary>
        ///     Adds a portfolio relation to this Portfolio's list of relations.
        /// </summary>
        /// <param name="portfolioRelation">Portfolio relation to add.</param>
        internal async Task AddRelationAsync( PortfolioRelation portfolioRelation, CancellationToken cancellation )
        {
            // A false result from TryAddChildAsync is reported as a duplicate relation. Nothing is
            // added, and the caller gets a plain Exception naming both items.
            if( !await Repository.RelationshipManager.TryAddChildAsync( this, portfolioRelation, RelationshipKeys.Workflow.PortfolioType.PortfolioRelation, cancellation ) )
            {
                throw new Exception( string.Format( "Cannot insert duplicate portfolio relation {0} in portfolio type {1} ", portfolioRelation.Name, Name ) );
            }
        }

        /// <summary>
        ///     Removes a portfolio relation from this Portfolio's list of
        ///     relations.
        /// </summary>
        /// <param name="portfolioRelation">Portfolio relation to remove.</param>
        internal async Task RemoveRelationAsync( PortfolioRelation portfolioRelation, CancellationToken cancellation )
        {
            // A false result means the relation was not a child of this type under the
            // PortfolioRelation key.
            if( !await Repository.RelationshipManager.RemoveChildAsync( this, portfolioRelation, RelationshipKeys.Workflow.PortfolioType.PortfolioRelation, cancellation ) )
            {
                throw new Exception( string.Format( "Portfolio type {0} does not contain the portfolio relation {1}", Name, portfolioRelation.Name ) );
            }
        }

        /// <inherit />
        protected override Task OnModifiedExistingItemOverrideAsync( ChangeType changeType, string propertyName,
            CancellationToken cancellation )
        {
            // Every modification, whatever its changeType or propertyName, issues the same
            // UpdatePortfolioTypeCommand for the whole item.
            return Repository.ExecuteCommandAsync( new Commands.UpdatePortfolioTypeCommand( this ), cancellation );
        }

        internal static async Task<PortfolioType> CreateAsync( Configuration.Repository.Repository repository, string name, WorkItemType sourceContentType, CancellationToken cancellation )
        {
            // The ID is allocated from the repository before the item exists, and
            // sourceContentType is cast to long to match the column.
            portfoliotype dataObject = new portfoliotype
            {
                portfoliotypenum = repository.AllocateNewID( RepositoryItemType.PortfolioType ), portfoliotypename = name, sourcecontenttype = ( long )sourceContentType
            };
            RepositoryItemData itemData = new RepositoryItemData();
            itemData.AddDataObject( dataObject );

            // The order matters. The item is built from the prepared data, OnCreated runs, and
            // only then is it added to the repository.
            PortfolioType item = await RepositoryItemFactory.CreateAsync<PortfolioType>( repository, RepositoryItemType.PortfolioType, itemData, cancellation );
            item.OnCreated();

            await repository.AddRepositoryItemAsync( item );

            return item;
        }

        internal static Task DeleteAsync( PortfolioType portfolioType )
        {
            // Only removes the item from the repository; its relations are not touched here.
            return portfolioType.Repository.RemoveRepositoryItemAsync( portfolioType );
        }

        protected override async Task<IValidationResult> ValidateOverrideAsync( IValidateSettings settings, CancellationToken cancellation )
        {
            ValidationResultImpl result = new ValidationResultImpl();

            IEnumerable<PortfolioRelation> rels = await GetRelationsAsync( cancellation );
            // An empty relation list adds one Warning-severity issue rather than an error; with
            // one or more relations the result has no issues.
            bool hasRels = rels.Any( );

            if( !hasRels )
            {
                result.AddIssue( new ValidationIssueImpl( ValidationCategories.PortfolioTypeConfigurationIssue, Strings.GetString( "STR_NO_PORTFOLIO_REL_ASSIGNED" ),
                        ValidationIssueSeverity.Warning ) );
            }
            return result;
        }

        public static PortfolioType FromID( Configuration.Repository.Repository repository, ItemID id )
        {
            // Returns null instead of throwing when the repository lookup fails.
            return repository.TryGetRepositoryItem<PortfolioType>( id, out PortfolioType result ) ? result : null;
        }
    }
}
