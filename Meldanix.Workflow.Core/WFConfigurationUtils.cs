/*
 * Answers questions about workflow configuration for a named data source: whether a life cycle or
 * queue is in use, whether a life cycle owns items, whether a life cycle or notification exists,
 * and the work counts for queue members. Every query builds its own WFConfigurationUtilsDataAccess
 * and passes its arguments through unchanged, so calls share no state and need no set order. The
 * single-member work-count overload runs through the list overload.
 */
using Meldanix.Core;
using Meldanix.Workflow.Core.Data;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.DatabaseFlags;

namespace Meldanix.Workflow.Core
{
	/// <summary>
	/// This class provides methods to query workflow configuration.
	/// </summary>
	public static class WFConfigurationUtils
	{
		public static bool IsLifeCycleInUse( string dataSourceName, long lifeCycleID )
		{
			Guard.DoNotVerify( dataSourceName );
			Guard.DoNotVerify( lifeCycleID );
			// The class holds no accessor field, so each call creates and uses its own instance.
			WFConfigurationUtilsDataAccess dataAccessor = new WFConfigurationUtilsDataAccess();
			return dataAccessor.IsLifeCycleInUse( dataSourceName, lifeCycleID );
		}

		public static bool LifeCycleHasItemsOwned( string dataSourceName, long lifeCycleID )
		{
			Guard.DoNotVerify( dataSourceName );
			Guard.DoNotVerify( lifeCycleID );
			WFConfigurationUtilsDataAccess dataAccessor = new WFConfigurationUtilsDataAccess();
			return dataAccessor.LifeCycleHasItemsOwned( dataSourceName, lifeCycleID );
		}

		public static bool DoesLifeCycleExist( string dataSourceName, long lifeCycleID )
		{
			Guard.DoNotVerify( dataSourceName );
			Guard.DoNotVerify( lifeCycleID );
			WFConfigurationUtilsDataAccess dataAccessor = new WFConfigurationUtilsDataAccess();
			return dataAccessor.DoesLifeCycleExist( dataSourceName, lifeCycleID );
		}

		public static bool DoesNotificationExist( string dataSourceName, long notificationID )
		{
			Guard.DoNotVerify( dataSourceName );
			Guard.DoNotVerify( notificationID );
			WFConfigurationUtilsDataAccess dataAccessor = new WFConfigurationUtilsDataAccess();
			return dataAccessor.DoesNotificationExist( dataSourceName, notificationID );
		}

		public static bool IsQueueInUse( string dataSourceName, long queueID )
		{
			Guard.DoNotVerify( dataSourceName );
			Guard.DoNotVerify( queueID );
			WFConfigurationUtilsDataAccess dataAccessor = new WFConfigurationUtilsDataAccess();
			return dataAccessor.IsQueueInUse( dataSourceName, queueID );
		}

		public static long GetLbWorkCountAssignedToMember( string dataSourceName, long queueID, bool isGeneric, QueueTypeFlags queueTypeFlag, long memberID )
		{
			Guard.DoNotVerify( dataSourceName );
			Guard.DoNotVerify( queueID );
			Guard.DoNotVerify( memberID );
			// The single ID is wrapped in a one-element array so both overloads share one data
			// path. If the dictionary is empty, FirstOrDefault yields a default KeyValuePair, so
			// the result is 0 and nothing is thrown.
			return GetLbWorkCountAssignedToMember( dataSourceName, queueID, isGeneric, queueTypeFlag, new long[] { memberID } ).FirstOrDefault().Value;
		}

		/// <summary>
		/// Counts for several members are fetched in one data-layer call rather than one call per
		/// member.
		/// </summary>
		public static Dictionary<long, long> GetLbWorkCountAssignedToMember( string dataSourceName, long queueID, bool isGeneric, QueueTypeFlags queueTypeFlag, IList<long> memberIDs )
		{
			Guard.DoNotVerify( dataSourceName );
			Guard.DoNotVerify( queueID );
			Guard.DoNotVerify( memberIDs );

			var wfConfigurationUtilsDataAccess = new WFConfigurationUtilsDataAccess();

			// The dictionary is returned exactly as the data layer builds it.
			return wfConfigurationUtilsDataAccess.GetLbWorkCountAssignedToMember( dataSourceName, queueID, isGeneric, queueTypeFlag, memberIDs );
		}
	}
}
