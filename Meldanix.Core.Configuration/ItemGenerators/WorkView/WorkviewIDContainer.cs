using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.ResultObjects;
using Meldanix.WorkView.Services;

namespace Meldanix.Core.Configuration.ItemGenerators.WorkView
{
    /// <summary>
    /// A package containing information about a single object.
    /// </summary>
    public class WorkviewIDContainer
    {
        #region Constructors

        /// <summary>
        /// Initializes a new WorkviewIDContainer.
        /// </summary>
        /// <param name="applicationID">The application the object is from.</param>
        /// <param name="classID">The class the object belongs to.</param>
        /// <param name="objectID">The object's ID.</param>
        public WorkviewIDContainer(long applicationID, long classID, long objectID)
        {
            this.ApplicationID = applicationID;
            this.ClassID = classID;
            this.ObjectID = objectID;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets this object's parent application ID.
        /// </summary>
        public long ApplicationID
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets this object's parent class ID. 
        /// </summary>
        public long ClassID
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the object ID.
        /// </summary>
        public long ObjectID
        {
            get;
            set;
        }
        #endregion
    }

    /// <summary>
    /// A list of WorkviewIDContainers.
    /// </summary>
    public class WorkviewIDContainerList : List<WorkviewIDContainer>
    {
        /// <summary>
        /// Initializes a new WorkviewIDContainerList based on an enumeration of containers.
        /// </summary>
        /// <param name="containerList">The initial IDs.</param>
        public WorkviewIDContainerList(IEnumerable<WorkviewIDContainer> containerList)
        {
            foreach (WorkviewIDContainer container in containerList)
            {
                this.Add(container);
            }
        }
    }




    /// <summary>
    /// Helper class to supply methods for generating items for WorkView.
    /// </summary>
    public class WorkViewItemGeneratorHelper : IItemGeneratorHelper
    {
        /// <summary>
        /// Builds attribute values from the tuples, stores a new object of the class with work item
        /// processing enabled, and returns it as a work item.
        /// </summary>
        public Meldanix.Workflow.IWorkItem CreateObject(Session session, long classID, List<Tuple<long, object>> attributeTuples)
        {
            AttributeValueList attList = new AttributeValueList();

            foreach (Tuple<long, object> attributeTuple in attributeTuples)
            {

                attList.Add(AttributeValue.CreateAttributeValue(
                    session,
                    Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IAttributeProvider>().FromID(session.DataSourceName, attributeTuple.Item1),
                    attributeTuple.Item2));
            }

            var theClass = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IClassProvider>().FromID(session.DataSourceName, classID);
            const StoreObjectOptions options = StoreObjectOptions.Store |
                                                  StoreObjectOptions.EnableWorkItemProcessing;

            ICreateObjectResult result = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IObjectService>().CreateObject(session, theClass, attList, options,0,0);

            return Meldanix.Common.Core.ServiceProvider.GetRequiredService<IWorkflowUtilityFactory>().WorkflowUtility.MakeWorkItem(session, result.GetObject(session));
        }

        /// <summary>
        /// Picks a data set line by the random number modulo the line count, e.g. 17 with 5 lines
        /// gives line 2; returns null for an empty data set. The number must not be negative, as a
        /// negative remainder would give a negative index.
        /// </summary>
        public object CreateDataSetValue(Session session, long attributeID, long randomNumber)
        {
            long dataSetID = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IAttributeProvider>().FromID(session.DataSourceName, attributeID).DataID;
            ICoreObjectList<IDataSetValue> dataSetLines = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IDataSetProvider>().FromID(session.DataSourceName, dataSetID).GetDataSetValues();

            if (dataSetLines.Count == 0)
                return null;

            return dataSetLines[(int)(randomNumber % dataSetLines.Count)].DataValue;
        }
    }
}
