/*
 * Turns workflow objects (life cycles, queues, task lists, filter queries, portfolio relations and
 * API tasks) into Element or ElementList values for scripts. Each kind has a static serializer
 * built when the class is first used: a fluent builder lists the properties to copy and their
 * output names, adds computed values, and CreateSerializer finishes it. The public Serialize
 * overloads are chosen by argument type, pass the argument to Guard.DoNotVerify, then call
 * CreateElement for one object or CreateElementList for a sequence.
 */
using Meldanix.Common.Core.Workflow;
using Meldanix.Core;
using Meldanix.Core.Unity;
using Meldanix.Logging.Audit;
using Meldanix.Unity;
using Meldanix.Unity.Scripts.Engine.Core;
using Meldanix.Unity.Scripts.Engine.Core.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Core.Portfolios;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Unity;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using CustomQuery = Meldanix.Core.CustomQuery;
using CustomQueryList = Meldanix.Core.CustomQueryList;
using System.Collections.Generic;

namespace Meldanix.Workflow.Core.Unity
{
  /// <summary>
  /// Serializes Core API types and Unity Scripts that need to be sent over the wire.
  /// 
  /// Use sparingly.
  /// </summary>
  internal class UnitySerializer
  {
    #region Workflow

    #region LifeCycle
    /// <summary>
    /// RenameTo renames the property added just before it, so image IDs come out as BitmapID and
    /// IconID. The WorkItemType enum is written as its long value under ContentType.
    /// </summary>
    static ElementSerializer<ILifeCycle> _lifeCycleSerializer = ElementSerializerFactory.BuildSerializer<ILifeCycle>()
      .AddProperty(nameof(ILifeCycle.ID))
      .AddProperty(nameof(ILifeCycle.Name))
      .AddProperty(nameof(ILifeCycle.SmallImageID)).RenameTo("BitmapID")
      .AddProperty(nameof(ILifeCycle.LargeImageID)).RenameTo("IconID")
      .AddValue("IsUnityLifeCycle", lc => lc.IsUnityLifeCycle)
      .AddValue("ContentType", lc => (long)lc.WorkItemType)
      .CreateSerializer();

    #endregion

    #region Queue

    /// <summary>
    /// The boolean flags drop their Is prefix in the output, so IsHidden is written as Hidden.
    /// </summary>
    static ElementSerializer<IQueue> _queueSerializer = ElementSerializerFactory.BuildSerializer<IQueue>()
      .AddProperty(nameof(IQueue.ID))
      .AddProperty(nameof(IQueue.Name))
      .AddProperty(nameof(IQueue.SmallImageID)).RenameTo("BitmapID")
      .AddProperty(nameof(IQueue.LargeImageID)).RenameTo("IconID")
      .AddProperty(nameof(IQueue.IsHidden)).RenameTo("Hidden")
      .AddProperty(nameof(IQueue.IsExclusiveView)).RenameTo("ExclusiveView")
      .AddProperty(nameof(IQueue.IsAutoFeed)).RenameTo("AutoFeed")
      .AddProperty(nameof(IQueue.LifeCycleID))
      .AddProperty(nameof(IQueue.HelpText))
      .AddProperty(nameof(IQueue.DefaultFilterID))
      .CreateSerializer();

    static ElementSerializer<ITaskList> _taskListSerializer = ElementSerializerFactory.BuildSerializer<ITaskList>()
      .AddProperty(nameof(ITaskList.ID))
      .AddProperty(nameof(ITaskList.Name))
      .CreateSerializer();

    /// <summary>
    /// Filters carry only their ID.
    /// </summary>
    static ElementSerializer<CustomQuery> _wfFilterSerializer = ElementSerializerFactory.BuildSerializer<CustomQuery>()
      .AddProperty(nameof(CustomQuery.ID))
      .CreateSerializer();

    #endregion Queue

    #region Portfolio

    /// <summary>
    /// Source and target work item types are cast to long and written as ContentType and
    /// RelatedContentType, matching the key the life cycle serializer uses.
    /// </summary>
    static ElementSerializer<Portfolios.PortfolioRelation> _portfolioRelSerializer = ElementSerializerFactory.BuildSerializer<Portfolios.PortfolioRelation>()
      .AddProperty(nameof(Portfolios.PortfolioRelation.ID))
      .AddProperty(nameof(Portfolios.PortfolioRelation.Name))
      .AddValue("ContentType", pr => (long)pr.SourceWorkItemType)
      .AddValue("RelatedContentType", pr => (long)pr.TargetWorkItemType)
      .CreateSerializer();

    #endregion
    #endregion

    static ElementSerializer<IApiTask> _apiTaskSerializer = ElementSerializerFactory.BuildSerializer<IApiTask>()
      .AddProperty(nameof(IApiTask.ID))
      .AddProperty(nameof(IApiTask.Name))
      .CreateSerializer();

    #region Workflow

    #region LifeCycle

    public static Element Serialize(ILifeCycle lifeCycle)
    {
      Guard.DoNotVerify(lifeCycle);
      return _lifeCycleSerializer.CreateElement(lifeCycle);
    }

    public static ElementList Serialize(IEnumerable<ILifeCycle> lifeCycleList)
    {
      Guard.DoNotVerify(lifeCycleList);
      return _lifeCycleSerializer.CreateElementList(lifeCycleList);
    }

    #endregion

    #region Queue

    public static ElementList Serialize(IEnumerable<IQueue> queueList)
    {
      Guard.DoNotVerify(queueList);

      return _queueSerializer.CreateElementList(queueList);
    }

    /// <summary>
    /// WorkflowScriptDescriptor calls this overload to fill its Queue script parameter, and only
    /// when a queue is set.
    /// </summary>
    public static Element Serialize(IQueue queue)
    {
      Guard.DoNotVerify(queue);

      return _queueSerializer.CreateElement(queue);
    }

    public static ElementList Serialize(IEnumerable<ITaskList> taskListList)
    {
      Guard.DoNotVerify(taskListList);
      return _taskListSerializer.CreateElementList(taskListList);
    }

    /// <summary>
    /// A CustomQueryList picks this overload, not the IEnumerable ones, because the parameter type
    /// matches exactly.
    /// </summary>
    public static ElementList Serialize(CustomQueryList wfFilterList)
    {
      Guard.DoNotVerify(wfFilterList);
      return _wfFilterSerializer.CreateElementList(wfFilterList);
    }

    #endregion Queue

    #region Portfolio

    public static ElementList Serialize(PortfolioRelationList portfolioRelationList)
    {
      Guard.DoNotVerify(portfolioRelationList);
      return _portfolioRelSerializer.CreateElementList(portfolioRelationList);
    }
    #endregion
    #endregion

    public static ElementList Serialize(IEnumerable<IApiTask> apiTaskList)
    {
      Guard.DoNotVerify(apiTaskList);
      return _apiTaskSerializer.CreateElementList(apiTaskList);
    }
  }
}
