/*
 * Shared helpers for workflow repository handlers: they read a user's group IDs, queue a
 * life-cycle config-version callback, and replace temporary item IDs inside a task configuration
 * with database IDs allocated by the save context. PreprocessTaskConfiguration walks every
 * configuration value and the related portfolio settings. It passes each ItemID it finds to
 * UpdateRepositoryItemIDWithAllocatedDatabaseID, which changes that ItemID in place through
 * SetDatabaseID.
 */
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Exceptions;
using Meldanix.Core.Configuration.Repository.Workflow;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Meldanix.Unity;
using Meldanix.Workflow;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Configuration.Repository.Items.Workflow
{
	internal class WFRepositoryItemBase : RepositoryItemBase
	{
		public WFRepositoryItemBase(RepositoryItemAttribute attrib)
			: base(attrib)
		{
		}

		/// <summary>
		/// Loads the user-to-group relationship rows for this one user and returns that user's
		/// group list from the resulting map. A user with no rows gets an empty list, not null.
		/// </summary>
		protected List<long> GetUserGroupIdListForUser(SerializationContext context, User user)
		{
			RepositoryDataAccess dataAccess = context.GetDataAccess<RepositoryDataAccess>();
			List<long> value = new List<long>();
			WhereClause where = new WhereClause();
			where.Add(userxusergroup.Columns.USERNUM, user.ID);
			if (!dataAccess.LoadRelationshipIDs<userxusergroup>(userxusergroup.Columns.USERNUM, userxusergroup.Columns.USERGROUPNUM, where).TryGetValue(user.ID, out value))
			{
				value = new List<long>();
			}
			return value;
		}

		protected void UpdateLifeCycleConfigVersion(ExecuteCommandResults results, long lifeCycleId)
		{
			// IDs of 0 and -1 are skipped, so only other IDs queue a LifeCycleConfigVersion
			// aggregate callback on the results.
			if (lifeCycleId != 0 && lifeCycleId != -1)
			{
				results.AddAggregateCallbackForId(RepositoryAggregateSaveCallbackType.LifeCycleConfigVersion, lifeCycleId);
			}
		}

		protected void PreprocessTaskConfiguration(SaveContext context, ITaskConfiguration config)
		{
			foreach (KeyValuePair<string, object> item in config)
			{
				object value = item.Value;
				// Only ItemID and ItemID[] values are rewritten. Values of any other type are left
				// untouched.
				if (value is ItemID)
				{
					ItemID itemID = (ItemID)value;
					UpdateRepositoryItemIDWithAllocatedDatabaseID(context, itemID);
				}
				else
				{
					if (!(value is ItemID[]))
					{
						continue;
					}
					ItemID[] itemIDs = (ItemID[])value;
					foreach (ItemID itemID2 in itemIDs)
					{
						UpdateRepositoryItemIDWithAllocatedDatabaseID(context, itemID2);
					}
				}
			}
			// Portfolio type and relation IDs live on the related configuration rather than among
			// the values, so they are handled separately. A null ID is skipped.
			IPortfolioTaskConfiguration portfolioTaskConfiguration = config.RelatedConfiguration as IPortfolioTaskConfiguration;
			if (portfolioTaskConfiguration != null)
			{
				if (portfolioTaskConfiguration.PortfolioTypeID != null)
				{
					UpdateRepositoryItemIDWithAllocatedDatabaseID(context, portfolioTaskConfiguration.PortfolioTypeID);
				}
				if (portfolioTaskConfiguration.PortfolioRelationID != null)
				{
					UpdateRepositoryItemIDWithAllocatedDatabaseID(context, portfolioTaskConfiguration.PortfolioRelationID);
				}
			}
		}

		private void UpdateRepositoryItemIDWithAllocatedDatabaseID(SaveContext context, ItemID itemID)
		{
			// Only IDs of a known type at or below -1000000 are replaced. For example, -1000005 is
			// passed to AllocateIDIfRequired and the ItemID takes its result, while -5 or an
			// Unknown-type ID stays as it is.
			if (itemID.Type != RepositoryItemType.Unknown && itemID.DatabaseID <= -1000000)
			{
				itemID.SetDatabaseID(context.AllocateIDIfRequired(itemID.Type, 0L, itemID.DatabaseID));
			}
		}
	}
}
