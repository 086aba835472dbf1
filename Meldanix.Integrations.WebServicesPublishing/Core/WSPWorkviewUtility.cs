/*
 * Wraps WorkView object and filter operations for web services. DeleteObject, CreateWorkviewObject
 * and UpdateWorkviewObject call the object service and turn any code other than Success into an
 * ApplicationException that carries the service's message; CreateWorkviewObject returns the new
 * object's ID. GetWorkviewAttributes lists a class's attributes without the sequence ID pair on
 * association classes, and GetStockWVAttributes loads a fixed set of attributes by ID.
 * ExecuteFilter checks the user's access to a filter before running it with extra constraints. Two
 * comparers treat filter attributes as equal when their DataAddress strings match exactly.
 */
using Meldanix.Core;
using Meldanix.Common;
using Meldanix.Integrations.Server;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Core.FilterQuery;
using static Meldanix.WorkView.Core.QueryResults;
using Meldanix.WorkView.ResultObjects;
using System.Collections.Generic;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Providers;
using Meldanix.Common.Core;

namespace Meldanix.Integrations.WebServicesPublishing.Core
{

	public static class WSPWorkviewUtility
	{
		public static void DeleteObject(Meldanix.Core.Session session, long classID, long objectID)
		{
			IClass wvClass = ServiceProvider.GetRequiredService<IClassProvider>().FromID(session, classID);

			EISServiceUtil.VerifyArgumentNotNull(wvClass, "WorkView Class", classID);

			// The class is resolved from its ID first and then passed to the service together with
			// the object ID, under the user-session security context.
			IDeleteObjectResult result = ServiceProvider.GetRequiredService<IObjectService>().DeleteObject(session, wvClass, objectID, SecurityContext.UserSession);

			// Every code other than Success throws, carrying the service's own error text.
			if (result.Code != DeleteObjectReturnCode.Success)
			{
				throw new System.ApplicationException(result.ErrorMessage);
			}

		}

		public static long CreateWorkviewObject(Meldanix.Core.Session session, IClass wvClass, AttributeValueList attributeValues)
		{
			long objectID;

			ICreateObjectResult result = ServiceProvider.GetRequiredService<IObjectService>().CreateObject(session ,wvClass, attributeValues, StoreObjectOptions.Defaults, 0, 0);

			// On success, the ID is read from the object that the result loads for this session;
			// any other code throws the service message instead.
			if (result.Code == CreateObjectReturnCode.Success)
			{
				objectID = result.GetObject(session).ID;
			}
			else
			{
				throw new System.ApplicationException(result.ErrorMessage);			
			}

			return objectID;		
		}

		public static void UpdateWorkviewObject(Meldanix.Core.Session session, long objectID, IClass wvClass, AttributeValueList attributeValues)
		{
			// Unlike DeleteObject, this method takes the class from the caller and neither looks
			// it up nor checks it.
			IUpdateObjectResult result = ServiceProvider.GetRequiredService<IObjectService>().UpdateObject(session, wvClass, objectID, attributeValues, StoreObjectOptions.Defaults);

			if (result.Code != UpdateObjectReturnCode.Success)
			{
				throw new System.ApplicationException(result.ErrorMessage);	
			}
		}

		public static CoreObjectList<IAttribute> GetWorkviewAttributes(Meldanix.Core.Session session, long classId)
		{
			IClass wvClass = ServiceProvider.GetRequiredService<IClassProvider>().FromID(session, classId);

            EISServiceUtil.VerifyArgumentNotNull(wvClass, "WorkView Class", classId);

			CoreObjectList<IAttribute> wvAttributes = new CoreObjectList<IAttribute>();
			foreach (IAttribute attribute in wvClass.Attributes)
			{		
				bool addAttribute = true;
				// if the class is an association class leave the sequence ID attributes out of the list of attributes
				if (wvClass.IsAssociation && (attribute.Name == "sequence1ID" || attribute.Name == "sequence2ID"))
				{
					addAttribute = false;
				}

				if (addAttribute)
				{
					wvAttributes.Add(attribute);
				}
			}
			// The list keeps the order of wvClass.Attributes.
			return wvAttributes;
		}

		public static CoreObjectList<IAttribute> GetStockWVAttributes(Session session)
		{
			CoreObjectList<IAttribute> attributes = new CoreObjectList<IAttribute>();
			// Fixed attribute IDs are looked up by data source name and added in this order, with
			// 54 before 53.
			attributes.Add(ServiceProvider.GetRequiredService<IAttributeProvider>().FromID(session.DataSourceName, 1));
			attributes.Add(ServiceProvider.GetRequiredService<IAttributeProvider>().FromID(session.DataSourceName, 2));
			attributes.Add(ServiceProvider.GetRequiredService<IAttributeProvider>().FromID(session.DataSourceName, 5));
			attributes.Add(ServiceProvider.GetRequiredService<IAttributeProvider>().FromID(session.DataSourceName, 6));
			attributes.Add(ServiceProvider.GetRequiredService<IAttributeProvider>().FromID(session.DataSourceName, 54));
			attributes.Add(ServiceProvider.GetRequiredService<IAttributeProvider>().FromID(session.DataSourceName, 53));

			return attributes;
		}

		public static IQueryResults ExecuteFilter(Meldanix.Core.Session session, Meldanix.WorkView.IFilter workviewFilter, List<IFilterQueryConstraintProps> constraintProps)
		{
			Guard.VerifyArgumentNotNull(workviewFilter, "Workview Filter");

			ISecurityResolver security = ServiceProvider.GetRequiredService<ISecurityResolverFactory>().CreateSecurityResolver(session.DataSourceName, SecurityContext.UserSession);

			// Access is checked against the session user before any query is built.
			security.ValidateAccessToFilter(session.User, workviewFilter.ID);

			CreateFilterQueryProps filterQueryProps = new CreateFilterQueryProps(session, workviewFilter);

			IFilterQuery filterQuery = ServiceProvider.GetRequiredService<IFilterQueryService>().CreateFilterQuery(filterQueryProps);

			// The caller's constraints are added to the query built from the filter, which then
			// runs once and its results are returned.
			filterQuery.AddConstraints(constraintProps);

			return filterQuery.Execute();
		}
	}

	/// <summary>
	/// Two filter entry attributes are equal when their DataAddress strings match ordinally. The
	/// hash uses the same string, so equal items hash alike, as HashSet and Distinct require.
	/// </summary>
	public class FilterUserConstraintComparer : IEqualityComparer<IFilterEntryAttribute>
	{
		public bool Equals(IFilterEntryAttribute dc1, IFilterEntryAttribute dc2)
		{
			return string.Equals(dc1.DataAddress, dc2.DataAddress, System.StringComparison.Ordinal);
		}

		public int GetHashCode(IFilterEntryAttribute obj)
		{
			return obj.DataAddress.GetHashCode();
		}
	}

	/// <summary>
	/// Applies the same ordinal DataAddress equality and matching hash to filter view attributes.
	/// </summary>
	public class FilterViewAttributeComparer : IEqualityComparer<IFilterViewAttribute>
	{
		public bool Equals(IFilterViewAttribute dc1, IFilterViewAttribute dc2)
		{
			return string.Equals(dc1.DataAddress, dc2.DataAddress, System.StringComparison.Ordinal);
		}

		public int GetHashCode(IFilterViewAttribute obj)
		{
			return obj.DataAddress.GetHashCode();
		}
	}

} // namespace Meldanix.Integrations.WebServicesPublishing.Core
