/*
 * Runs and inspects stored filter queries through the Workview\FilterQuery commands, identifying
 * the filter only by its ID. Execute and ExecuteCount send that ID with caller-supplied
 * constraints and sorts, serialized by the same serializers the class service uses. Execute also
 * passes a maximum and returns the XmlResult text, while ExecuteCount returns the Count parameter
 * as a long. The three getters each fetch one part of the stored definition (constraints, sorts or
 * view attributes) and deserialize it, the last through a helper inherited from
 * WorkViewServiceAccessBase.
 */
using System;
using Deserializers = Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers;
using Serializers = Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Serializers;

namespace Meldanix.Unity.WorkView.Services.MeldanixServices
{
    class FilterQueryServiceAccess : WorkViewServiceAccessBase, IFilterQueryServiceAccess
    {
        public FilterQueryServiceAccess(Meldanix.Unity.Application application, UnityServiceClient serviceClient)
            : base(application, serviceClient) { }

        /// <summary>
        /// The truncation flag comes from the query object itself rather than from a parameter.
        /// maximum is sent as Count unchanged, including zero or negative values.
        /// </summary>
        string IFilterQueryServiceAccess.Execute(ExecutableFilterQuery filterQuery, FilterConstraintList constraints, FilterSortList sorts, long maximum)
        {
            Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityWorkView", "Workview\\FilterQuery\\Execute");

            request.AddParameter("FilterID", filterQuery.ID);

            Meldanix.Types.ElementList constraintList = new Serializers.FilterConstraintSerializer().SerializeList(constraints);

            request.AddParameter("FilterQueryConstraintList", constraintList);

            Meldanix.Types.ElementList sortList = new Serializers.FilterSortSerializer().SerializeList(sorts);

            request.AddParameter("SortList", sortList);
            request.AddParameter("Count", maximum);

            request.AddParameter("TruncateTextFields", filterQuery.TruncateTextFields);

            Meldanix.Types.Response response = ServiceClient.Execute(request);
            return Convert.ToString(response.Parameters.Values["XmlResult"]);
        }

        /// <summary>
        /// Sends the same filter ID, constraints and sorts as Execute but no Count or truncation
        /// flag; Convert.ToInt64 turns the returned Count into a long.
        /// </summary>
        long IFilterQueryServiceAccess.ExecuteCount(ExecutableFilterQuery filterQuery, FilterConstraintList constraints, FilterSortList sorts)
        {
            Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityWorkView", "Workview\\FilterQuery\\ExecuteForCount");

            request.AddParameter("FilterID", filterQuery.ID);

            Meldanix.Types.ElementList constraintList = new Serializers.FilterConstraintSerializer().SerializeList(constraints);

            request.AddParameter("FilterQueryConstraintList", constraintList);

            Meldanix.Types.ElementList sortList = new Serializers.FilterSortSerializer().SerializeList(sorts);

            request.AddParameter("SortList", sortList);


            Meldanix.Types.Response response = ServiceClient.Execute(request);
            return Convert.ToInt64(response.Parameters.Values["Count"]);
        }

        /// <summary>
        /// Fetches the constraints stored with the filter from the Constraints parameter of the
        /// reply.
        /// </summary>
        FilterConstraintList IFilterQueryServiceAccess.GetConstraintsForFilter(Filter filter)
        {
            Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityWorkView", "Workview\\FilterQuery\\GetConstraintsForFilter");

            request.AddParameter("FilterID", filter.ID);

            Meldanix.Types.Response response = ServiceClient.Execute(request);

            Meldanix.Types.ElementList constraintList = response.Parameters.AccessList("Constraints") as Meldanix.Types.ElementList;

            Deserializers.FilterConstraintDeserializer deserializer = new Deserializers.FilterConstraintDeserializer(Application);
            // Filter is assigned before DeserializeList runs, so the deserializer holds the owning
            // filter while it builds each constraint.
            deserializer.Filter = filter;

            return deserializer.DeserializeList(constraintList);
        }

        /// <summary>
        /// Unlike constraints, sorts are deserialized without handing the filter to the
        /// deserializer.
        /// </summary>
        FilterSortList IFilterQueryServiceAccess.GetSortsForFilter(Filter filter)
        {
            Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityWorkView", "Workview\\FilterQuery\\GetSortsForFilter");

            request.AddParameter("FilterID", filter.ID);

            Meldanix.Types.Response response = ServiceClient.Execute(request);

            Meldanix.Types.ElementList sortList = response.Parameters.AccessList("Sorts") as Meldanix.Types.ElementList;

            Deserializers.FilterSortDeserializer deserializer = new Deserializers.FilterSortDeserializer(Application);

            return deserializer.DeserializeList(sortList);
        }

        FilterViewAttributeList IFilterQueryServiceAccess.GetViewAttributesForFilter(Filter filter)
        {
            Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityWorkView", "Workview\\FilterQuery\\GetViewAttributesForFilter");

            request.AddParameter("FilterID", filter.ID);

            Meldanix.Types.Response response = ServiceClient.Execute(request);

            Meldanix.Types.ElementList viewAttributeList = response.Parameters.AccessList("ViewAttributes") as Meldanix.Types.ElementList;

            // The raw ViewAttributes list goes to the inherited deserializeFilterViewAttributeList
            // rather than to a deserializer created here.
            return this.deserializeFilterViewAttributeList(viewAttributeList);
        }
    }
}
