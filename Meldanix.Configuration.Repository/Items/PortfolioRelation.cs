using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Data;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.Items;
namespace Meldanix.Configuration.Repository.Items
{
    using IActionOrRule = Interfaces.IActionOrRule;

  /// <summary>
  /// Represents a portfolio relation in a repository.
  /// </summary>
  [RepositoryItem(RepositoryItemType.PortfolioRelation)]
  public class PortfolioRelation :
    RepositoryItem<portfoliorelation>, IPortfolioRelation,
    ITargetPortfolioRelationContentInfo
  {
    #region BindingEventArgs

    public class BindingEventArgs : RepositoryItemBindingEventArgs
    {
      #region Static Fields

      /// <summary>
      /// Contains PropertyChangedEventArgs for the SourceContentType property.
      /// </summary>
      public static readonly PropertyChangedEventArgs SourceContentType =
          PropertyHelper.CreateEventArg<PortfolioRelation, WorkItemType>(o => o.SourceContentType);

      /// <summary>
      /// Contains PropertyChangedEventArgs for the SourceItemID property.
      /// </summary>
      public static readonly PropertyChangedEventArgs SourceItemID =
          PropertyHelper.CreateEventArg<PortfolioRelation, long>(o => o.SourceItemID);

      /// <summary>
      /// Contains PropertyChangedEventArgs for the DestinationContentType property.
      /// </summary>
      public static readonly PropertyChangedEventArgs DestinationContentType =
          PropertyHelper.CreateEventArg<PortfolioRelation, WorkItemType>(o => o.DestinationContentType);

      /// <summary>
      /// Contains PropertyChangedEventArgs for the DestinationItemTypeID property.
      /// </summary>
      public static readonly PropertyChangedEventArgs DestinationItemTypeID =
          PropertyHelper.CreateEventArg<PortfolioRelation, long>(o => o.DestinationItemTypeID);

      /// <summary>
      /// Contains PropertyChangedEventArgs for the DestinationContentClassID property.
      /// </summary>
      public static readonly PropertyChangedEventArgs DestinationContentClassID =
          PropertyHelper.CreateEventArg<PortfolioRelation, long>(o => o.DestinationContentClassID);

      /// <summary>
      /// Contains PropertyChangedEventArgs for the RelationshipType property.
      /// </summary>
      public static readonly PropertyChangedEventArgs RelationshipType =
          PropertyHelper.CreateEventArg<PortfolioRelation, PortfolioRelationType>(o => o.RelationshipType);

      /// <summary>
      /// Contains PropertyChangedEventArgs for the RequireAllCommonValuesOnPrimaryItem property.
      /// </summary>
      public static readonly PropertyChangedEventArgs RequireAllCommonValuesOnPrimaryItem =
          PropertyHelper.CreateEventArg<PortfolioRelation, bool>(o => o.RequireAllCommonValuesOnPrimaryItem);

      /// <summary>
      /// Contains PropertyChangedEventArgs for the ExcludePrimaryItem property.
      /// </summary>
      public static readonly PropertyChangedEventArgs ExcludePrimaryItemFromResult =
          PropertyHelper.CreateEventArg<PortfolioRelation, bool>(o => o.ExcludePrimaryItem);

      /// <summary>
      /// Contains PropertyChangedEventArgs for the SourceApplicationID property.
      /// </summary>
      public static readonly PropertyChangedEventArgs SourceApplicationID =
          PropertyHelper.CreateEventArg<PortfolioRelation, long>(o => o.SourceApplicationID);

      /// <summary>
      /// Contains PropertyChangedEventArgs for the DestinationApplicationID property.
      /// </summary>
      public static readonly PropertyChangedEventArgs DestinationApplicationID =
          PropertyHelper.CreateEventArg<PortfolioRelation, long>(o => o.DestinationApplicationID);

      #endregion
    }

    #endregion  // BindingEventArgs

    #region Fields

    /// <summary>
    /// IDs at or below this value are temporary IDs.
    /// </summary>
    private const long TemporaryIdThreshold = -1000000L;

    /// <summary>
    /// Stores the portfolio relation mapping list.
    /// </summary>
    private List<PortfolioRelationMapping> _mappingList = null;

    /// <summary>
    /// Gets the portfolio relation ID.
    /// </summary>
    private static readonly Func<portfoliorelation, long> fnGetID =
            ((o) => o.portfoliorelnum);

    /// <summary>
    /// Sets the portfolio relation ID.
    /// </summary>
    private static readonly Action<portfoliorelation, long> fnSetID =
            ((o, v) => o.portfoliorelnum = v);

    /// <summary>
    /// Gets the portfolio relation name.
    /// </summary>
    private static readonly Func<portfoliorelation, string> fnGetName =
            ((o) => o.relationname);

    /// <summary>
    /// Sets the portfolio relation name.
    /// </summary>
    private static readonly Action<portfoliorelation, string> fnSetName =
            ((o, v) => o.relationname = v);

    #endregion  // Fields

    #region Constructors

    /// <summary>
    /// Initializes a <see cref="PortfolioRelation"/> object.
    /// </summary>
    /// <param name="repository">
    /// The repository that the item belongs to.
    /// </param>
    /// <param name="itemType">
    /// The repository item type.
    /// </param>
    /// <param name="itemData">
    /// The item data.
    /// </param>
    [System.Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
    public PortfolioRelation(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
      : base(repository, itemType, itemData,
          portfoliorelation.Columns.PORTFOLIORELNUM,
          portfoliorelation.Columns.RELATIONNAME,
          fnGetID, fnSetID, fnGetName, fnSetName)
    { }

    #endregion  // Constructors

    #region Properties

    /// <summary>
    /// Gets/sets the content type of primary object (i.e. the document in the example
    /// of ""all folders that are linked to a particular document"". In this example
    /// the document is the ""primary object""). 
    /// </summary>
    public WorkItemType SourceContentType
    {
      get { return (WorkItemType)dataObject.sourcecontenttype; }
      set
      {
        // The enum is stored as a long column. The getter casts it back, so stored values outside
        // the enum come back as unnamed values.
        long nValue = (long)value;
        SetDataObjectProperty(dataObject.sourcecontenttype, nValue,
                                v => dataObject.sourcecontenttype = v,
                                BindingEventArgs.SourceContentType);
      }
    }

    /// <summary>
    /// Gets/sets the source item ID.
    /// </summary>
    public long SourceItemID
    {
      get { return dataObject.sourcecontentypeid; }
      set
      {
        SetDataObjectProperty(dataObject.sourcecontentypeid, value,
                                v => dataObject.sourcecontentypeid = v,
                                BindingEventArgs.SourceItemID);
      }
    }

    /// <summary>
    /// Gets/sets the content type of related object (i.e. the folder in the example
    /// of ""all folders that are linked to a particular document"". In this example
    /// the folder is the related object).
    /// </summary>
    public WorkItemType DestinationContentType
    {
      get { return (WorkItemType)dataObject.destcontenttype; }
      set
      {
        long nValue = (long)value;
        SetDataObjectProperty(dataObject.destcontenttype, nValue,
                                v => dataObject.destcontenttype = v,
                                BindingEventArgs.DestinationContentType);
      }
    }

    /// <summary>
    /// Gets/sets the item type ID.
    /// </summary>
    public long DestinationItemTypeID
    {
      get { return dataObject.destcontenttypeid; }
      set
      {
        SetDataObjectProperty(dataObject.destcontenttypeid, value,
                                v => dataObject.destcontenttypeid = v,
                                BindingEventArgs.DestinationItemTypeID);
      }
    }

    /// <summary>
    /// Gets/sets the content class ID.
    /// </summary>
    public long DestinationContentClassID
    {
      get
      {
        // For entity destinations the class ID is taken from DestinationItemTypeID, and
        // destcontclassnum is ignored on read. The setter still writes destcontclassnum.
        if (DestinationContentType == WorkItemType.Entity)
        {
          return DestinationItemTypeID;
        }

        return dataObject.destcontclassnum;
      }
      set
      {
        SetDataObjectProperty(dataObject.destcontclassnum, value,
                                v => dataObject.destcontclassnum = v,
                                BindingEventArgs.DestinationContentClassID);
      }
    }

    /// <summary>
    /// Gets/sets the relationship type of the portfolio relation.
    /// </summary>
    public PortfolioRelationType RelationshipType
    {
      get { return (PortfolioRelationType)dataObject.relationshiptype; }
      set
      {
        long nValue = (long)value;
        SetDataObjectProperty(dataObject.relationshiptype, nValue,
                                v => dataObject.relationshiptype = v,
                                BindingEventArgs.RelationshipType);
      }
    }

    /// <summary>
    /// Gets/sets the source application ID.
    /// </summary>
    public long SourceApplicationID
    {
      get { return dataObject.sourceappnum; }
      set
      {
        SetDataObjectProperty(dataObject.sourceappnum, value,
                                v => dataObject.sourceappnum = v,
                                BindingEventArgs.SourceApplicationID);
      }
    }

    /// <summary>
    /// Gets/sets the destination application ID.
    /// </summary>
    public long DestinationApplicationID
    {
      get { return dataObject.destappnum; }
      set
      {
        SetDataObjectProperty(dataObject.destappnum, value,
                                v => dataObject.destappnum = v,
                                BindingEventArgs.DestinationApplicationID);
      }
    }

    /// <summary>
    /// Gets the mappings list
    /// </summary>
    public IEnumerable<PortfolioRelationMapping> Mappings
    {
      // Loaded lazily from the stored mapping data objects, ordered by seqnum, and cached until
      // RefreshDataObjectAsync or SetMappingsAsync replaces it. The second null check inside the
      // lock stops two threads from each building the list.
      get
      {
        if (_mappingList == null)
        {
          lock (dgx)
          {
            if (_mappingList == null)
            {
              var retList = new List<PortfolioRelationMapping>();
              foreach (var dataObject in GetDataObjects<portfoliorelmapping>()
                .OrderBy(o => o.seqnum))
              {
                PortfolioRelationMapping mapping =
                    new PortfolioRelationMapping(Repository, dataObject);
                retList.Add(mapping);
              }
              _mappingList = retList;
            }
          }
        }

        return _mappingList;
      }
    }

    /// <summary>
    /// Gets/sets whether or not all common values must exist on the primary item.
    /// </summary>
    public bool RequireAllCommonValuesOnPrimaryItem
    {
      // Both flags share the flags column with AdHocPortfolioRelation. The setter changes only its
      // own bit.
      get { return Meldanix.Common.FlagUtility.IsFlagSet(dataObject.flags, PortfolioRelationFlags.RequireAllCommonValuesOnPrimaryItem); }
      set
      {
        SetDataObjectFlagsProperty(dataObject.flags, PortfolioRelationFlags.RequireAllCommonValuesOnPrimaryItem,
                                    value, v => dataObject.flags = v,
                                    BindingEventArgs.RequireAllCommonValuesOnPrimaryItem);
      }
    }

    /// <summary>
    /// Gets/sets whether or not the primary item should be excluded from the result.
    /// </summary>
    public bool ExcludePrimaryItem
    {
      get { return Meldanix.Common.FlagUtility.IsFlagSet(dataObject.flags, PortfolioRelationFlags.ExcludePrimaryItemFromResult); }
      set
      {
        SetDataObjectFlagsProperty(dataObject.flags, PortfolioRelationFlags.ExcludePrimaryItemFromResult,
                                    value, v => dataObject.flags = v,
                                    BindingEventArgs.ExcludePrimaryItemFromResult);
      }
    }

    /// <summary>
    /// Gets if this PortfolioRelation is an ad-hoc portfolio relation.
    /// </summary>
    public bool IsAdHocPortfolioRelation
    {
      get
      {
        return Meldanix.Common.FlagUtility.IsFlagSet(dataObject.flags, PortfolioRelationFlags.AdHocPortfolioRelation);
      }
    }

    /// <summary>
    /// Gets a description of the portfolio relation
    /// </summary>
    public string ConfigurationDisplayText
    {
      get
      {
        StringBuilder sb = new StringBuilder();

        sb.AppendLine(Strings.GetString("STR_SOURCE_CONTENT_TYPE"));

        sb.AppendFormat(" - {0}", GetWorkItemContentTypeDisplayText(SourceContentType));
        sb.AppendLine();

        sb.AppendLine();

        // The middle line of the summary depends on the relationship type. Types not listed fall
        // to the default branch, which names the destination content type instead.
        switch ((PortfolioRelationType)dataObject.relationshiptype)
        {
          case PortfolioRelationType.GetObjectFromDtaObjectRelationId:
            {
              sb.AppendLine(Strings.GetString("STR_FIND_WVOBJECT_BY_DTA"));
              break;
            }
          case PortfolioRelationType.GetObjectByFilter:
          case PortfolioRelationType.GetListOfObjectsByFilter:
          case PortfolioRelationType.GetObjectsByOpenFilterCondition:
          case PortfolioRelationType.GetListOfObjectsByOpenFilterCondition:
            {
              sb.AppendLine(Strings.GetString("STR_FIND_WVOBJECT_BY_FILTER"));
              break;
            }
          case PortfolioRelationType.GetObjectFromRelatedWVObjectId:
          case PortfolioRelationType.GetObjectFromRelatedWVObjectFilter:
          case PortfolioRelationType.GetObjectFromRelatedWVObject:
            {
              sb.AppendLine(Strings.GetString("STR_FIND_BY_RELATED_WVOBJECT"));
              break;
            }
          case PortfolioRelationType.GetObjectByWVObject:
            {
              sb.AppendLine(Strings.GetString("STR_FIND_BY_WVOBJECT_ID"));
              break;
            }
          case PortfolioRelationType.GetDocAttachments:
            {
              sb.AppendLine(Strings.GetString("STR_FIND_ATTACHED_DOCUMENTS"));
              break;
            }
          case PortfolioRelationType.GetDocFromDynamicFolder:
            {
              sb.AppendLine(Strings.GetString("STR_FIND_DOCS_IN_DYNAMIC_FOLDER"));
              break;
            }
          case PortfolioRelationType.GetDocByAttribute:
            {
              sb.AppendLine(Strings.GetString("STR_FIND_DOCS_BY_ATTRIBUTE_VALUE"));
              break;
            }
          case PortfolioRelationType.FindByWorkItemId:
            {
              sb.AppendLine(Strings.GetString("STR_FIND_DOC_BY_ID"));
              break;
            }
          case PortfolioRelationType.FindDuplicateDocs:
          case PortfolioRelationType.FindObject:
          case PortfolioRelationType.FindByPropertyWVObject:
          case PortfolioRelationType.FindByPropertyEntity:
          case PortfolioRelationType.FindDuplicateFolders:
          case PortfolioRelationType.FindDuplicateMessageItems:
            {
              sb.AppendLine(Strings.GetString("STR_RC_FIND_DOC_BY_ID_FROM_CONTENT_TYPE"));
              break;
            }
          case PortfolioRelationType.CriteriaFilter:
            {
              // A CriteriaFilter from a message item to a document is described as a keyword
              // lookup. Any other pairing uses the generic text.
              if (SourceContentType == WorkItemType.MessageItem
                  && DestinationContentType == WorkItemType.Document)
              {
                sb.AppendLine(Strings.GetString("STR_RC_FIND_DOC_BY_KEYWORD_FROM_PROPERTY"));
              }
              else
              {
                sb.AppendLine(Strings.GetString("STR_RC_FIND_DOC_BY_ID_FROM_CONTENT_TYPE"));
              }
              break;
            }
          case PortfolioRelationType.FindByPropertyFolder:
            {
              // A FindByPropertyFolder relation gets message item wording only when the
              // destination is a message item.
              if (DestinationContentType == WorkItemType.MessageItem)
              {
                sb.AppendLine(Strings.GetString("STR_RC_FIND_MESSAGEITEM_BY_ID_FROM_PROPERTY"));
              }
              else
              {
                sb.AppendLine(Strings.GetString("STR_RC_FIND_DOC_BY_ID_FROM_PROPERTY"));
              }
              break;
            }
          default:
            {
              sb.AppendLine(Strings.GetString("STR_RELATED_CONTENT_TYPE"));
              sb.AppendFormat(" - {0}", GetWorkItemContentTypeDisplayText(DestinationContentType));
              break;
            }
        }

        return sb.ToString();
      }
    }
    #endregion  // Properties

    #region Create Portfolio Relation Item for Action/Rule

    /// <summary>
    /// Creates a Portfolio Relation Item from an Element
    /// </summary>
    /// <param name="repository">The repository to get the portfolio relation for.</param>
    /// <param name="element">
    /// The element that contains the information for the portfolio relation.
    /// </param>
    /// <param name="cancellation">The cancellation token.</param>
    /// <returns>A Portfolio Relation Item</returns>
    public static Task<PortfolioRelation> CreateFromElementAsync(
               Repository repository,
               Element element,
               CancellationToken cancellation)
    {
      // Builds an item from an exchange element, reading the same column names that ToElement
      // writes. Every listed key must be present and convertible, and Mappings must be an
      // ElementList. The item is created but not added to the repository.
      RepositoryItemData itemData = new RepositoryItemData();

      portfoliorelation portfolioData = new portfoliorelation();
      portfolioData.portfoliorelnum = Convert.ToInt64(element["portfoliorelnum"]);
      portfolioData.relationname = Convert.ToString(element["relationname"]);
      portfolioData.sourcecontenttype = Convert.ToInt64(element["sourcecontenttype"]);
      portfolioData.sourcecontentypeid = Convert.ToInt64(element["sourcecontentypeid"]);
      portfolioData.srccontclassnum = Convert.ToInt64(element["srccontclassnum"]);
      portfolioData.destcontenttype = Convert.ToInt64(element["destcontenttype"]);
      portfolioData.destcontenttypeid = Convert.ToInt64(element["destcontenttypeid"]);
      portfolioData.destcontclassnum = Convert.ToInt64(element["destcontclassnum"]);
      portfolioData.relationshiptype = Convert.ToInt64(element["relationshiptype"]);
      portfolioData.flags = Convert.ToInt64(element["flags"]);
      portfolioData.sourceappnum = Convert.ToInt64(element["sourceappnum"]);
      portfolioData.destappnum = Convert.ToInt64(element["destappnum"]);

      itemData.AddDataObject(portfolioData);

      List<portfoliorelmapping> mappings = new List<portfoliorelmapping>();
      foreach (Element mapping in (ElementList)element["Mappings"])
      {
        // Mapping keys use the exchange names, such as RelationID and SequenceNumber, rather than
        // column names. SequenceNumber fills seqnum, which sets the order Mappings returns.
        portfoliorelmapping portfolioMapping = new portfoliorelmapping
        {
          portfoliorelnum = Convert.ToInt64(mapping["RelationID"]),
          sourcemappingtype = Convert.ToInt64(mapping["SourceMappingType"]),
          sourcemappingid = Convert.ToInt64(mapping["SourceMappingID"]),
          sourcemappingvalue = Convert.ToString(mapping["SourceMappingValue"]),
          destmappingtype = Convert.ToInt64(mapping["DestMappingType"]),
          destmappingid = Convert.ToInt64(mapping["DestMappingID"]),
          flags = Convert.ToInt64(mapping["Flags"]),
          destmappingvalue = Convert.ToString(mapping["DestMappingValue"]),
          constraintoperator = Convert.ToInt64(mapping["MappingOperator"]),
          numleftparens = Convert.ToInt64(mapping["NumLeftParenthesis"]),
          numrightparens = Convert.ToInt64(mapping["NumRightParenthesis"]),
          connector = Convert.ToInt64(mapping["Connector"]),
          // Sequence number matters due to Login called the sequence number SequenceNumber on the portfoliorelmapping element 
          // instead of seqnum
          seqnum = Convert.ToInt64(mapping["SequenceNumber"])
        };

        mappings.Add(portfolioMapping);
      }

      itemData.AddDataObjects(mappings);

      return RepositoryItemFactory.CreateAsync<PortfolioRelation>(
        repository,
        RepositoryItemType.PortfolioRelation,
        itemData,
        cancellation);
    }

    /// <summary>
    /// Sets the Mappings on an ad-hoc PortfolioRelation on an Action or Rule.
    /// </summary>
    /// <remarks>
    /// IMPORTANT! This method is used for Actions and Rules only. If you are attempting
    /// to change a portfolio relation mapping on a portfolio relation, see the
    /// Mappings property.
    /// </remarks>
    /// <param name="mappingList">
    /// The portfolio relation mappings to update on the ad hoc
    /// portfolio relation.
    /// </param>
    /// <param name="cancellation">The cancellation token.</param>
    /// <returns>An awaitable Task.</returns>
    /// <exception cref="InvalidOperationException">
    /// The portfolio relation is not associated with an action or rule.
    /// </exception>
    public Task SetMappingsForActionOrRuleRelationAsync(
      IEnumerable<PortfolioRelationMapping> mappingList,
      CancellationToken cancellation)
    {
      // Only relations flagged as ad hoc may have their mappings replaced this way. A relation
      // created without an action or rule throws here.
      if (IsAdHocPortfolioRelation == false)
      {
        throw new InvalidOperationException(
          "The portfolio relation is not associated with an action or rule.");
      }

      return SetMappingsAsync(mappingList, cancellation);
    }

    /// <summary>
    /// Sets the Mappings.
    /// </summary>
    /// <param name="mappingList">The Mapping List to set of the portfolio relation passed in.</param>
    /// <param name="cancellation">The cancellation token.</param>
    internal Task SetMappingsAsync(IEnumerable<PortfolioRelationMapping> mappingList, CancellationToken cancellation)
    {
      // Copies the given mappings into a new list, so later changes to the caller's collection do
      // not affect this relation. The stored data objects are only replaced in
      // OnBeforeSerializeAsync.
      _mappingList = new List<PortfolioRelationMapping>(mappingList);

      return OnModifiedAsync(ChangeType.Unknown, null, cancellation);
    }

    /// <summary>
    /// When the mapping list has been loaded or replaced, the stored mapping data objects are
    /// cleared and rebuilt from it, so removed mappings do not survive serialization. When the list
    /// was never touched, the stored mappings are kept as they are.
    /// </summary>
    protected internal override Task OnBeforeSerializeAsync(CancellationToken cancellation)
    {
      if (_mappingList != null)
      {
        // Reset current mapping list
        RemoveDataObjectsOfType<portfoliorelmapping>();

        AddDataObjects(_mappingList.Select(o => o.DataObject));
      }

      return Task.CompletedTask;
    }

    /// <summary>
    /// Runs after the repository is saved, when the permanent IDs for temporary IDs can be looked
    /// up. The relation's own columns are updated first, then the attribute data addresses inside
    /// its mappings.
    /// </summary>
    protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
    {
      await UpdatePortfolioRelationTempIdsAsync();
      await UpdatePortfolioRelMappingTempIdsAsync();
    }

    /// <summary>
    /// Only mappings whose source or destination type is AttributeValue carry IDs inside a
    /// dot-separated string, so only those strings are rewritten. Other mapping types are left
    /// untouched.
    /// </summary>
    private async Task UpdatePortfolioRelMappingTempIdsAsync()
    {
      foreach (var mapping in GetDataObjects<portfoliorelmapping>())
      {
        if ((PortfolioRelationMappingType)mapping.destmappingtype ==
            PortfolioRelationMappingType.AttributeValue)
        {
          mapping.destmappingvalue = await UpdateDataAddressAsync(mapping.destmappingvalue);
        }

        if ((PortfolioRelationMappingType)mapping.sourcemappingtype ==
            PortfolioRelationMappingType.AttributeValue)
        {
          mapping.sourcemappingvalue = await UpdateDataAddressAsync(mapping.sourcemappingvalue);
        }
      }
    }

    /// <summary>
    /// Each temporary ID is swapped for the permanent database ID of the item type it refers to.
    /// Which column refers to which item type depends on the content type and the relationship
    /// type. The cases mirror the ones in GetDependenciesOverrideAsync, so both places must change
    /// together.
    /// </summary>
    private async Task UpdatePortfolioRelationTempIdsAsync()
    {
      PortfolioRelationType relationType = (PortfolioRelationType)dataObject.relationshiptype;

      switch ((WorkItemType)(dataObject.sourcecontenttype))
      {
        case WorkItemType.WorkView:
          if (dataObject.sourceappnum <= TemporaryIdThreshold)
          {
            dataObject.sourceappnum = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WorkViewApplication, dataObject.sourceappnum);
          }
          if (dataObject.srccontclassnum <= TemporaryIdThreshold)
          {
            dataObject.srccontclassnum = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WorkViewClass, dataObject.srccontclassnum);
          }

          switch (relationType)
          {
            case PortfolioRelationType.CriteriaFilter:
            case PortfolioRelationType.GetDocAttachments:
            case PortfolioRelationType.GetDocFromDynamicFolder:
            case PortfolioRelationType.GetDocByAttribute:
            case PortfolioRelationType.FindByWorkItemId:
            case PortfolioRelationType.Versioning:
              if (dataObject.sourcecontentypeid <= TemporaryIdThreshold)
              {
                dataObject.sourcecontentypeid = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WorkViewClass, dataObject.sourcecontentypeid);
              }
              break;
          }
          break;
      }

      switch ((WorkItemType)(dataObject.destcontenttype))
      {
        case WorkItemType.WorkView:
          if (dataObject.destappnum <= TemporaryIdThreshold)
          {
            dataObject.destappnum = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WorkViewApplication, dataObject.destappnum);
          }
          if (dataObject.destcontclassnum <= TemporaryIdThreshold)
          {
            dataObject.destcontclassnum = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WorkViewClass, dataObject.destcontclassnum);
          }

          switch (relationType)
          {
            case PortfolioRelationType.GetObjectFromDtaObjectRelationId:
              // Here destcontclassnum is looked up as a CriteriaFilter ID. This only happens if it
              // is still at or below the threshold after the WorkViewClass lookup above.
              if (dataObject.destcontclassnum <= TemporaryIdThreshold)
              {
                dataObject.destcontclassnum = await GetUpdatedDatabaseIDAsync(RepositoryItemType.CriteriaFilter, dataObject.destcontclassnum);
              }
              break;
            case PortfolioRelationType.GetObjectByFilter:
            case PortfolioRelationType.GetListOfObjectsByFilter:
              if (dataObject.destcontenttypeid <= TemporaryIdThreshold)
              {
                dataObject.destcontenttypeid = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WorkViewFilter, dataObject.destcontenttypeid);
              }
              break;
          }

          break;
        case WorkItemType.Composition:
          // For a Composition destination, destcontenttypeid holds the bundle ID.
          if (dataObject.destcontenttypeid <= TemporaryIdThreshold)
          {
            dataObject.destcontenttypeid = await GetUpdatedDatabaseIDAsync(RepositoryItemType.ContentComposerBundle, dataObject.destcontenttypeid);
          }
          break;
      }
    }
    #endregion

    #region Temporary ID Update Helpers

    /// <summary>
    /// Update the Temporary ID's in Data Address
    /// </summary>
    /// <param name="dataAddress">The data address.</param>
    /// <returns>The data address with updated IDs.</returns>
    private async Task<string> UpdateDataAddressAsync(string dataAddress)
    {
      StringBuilder sb = new StringBuilder();

      string[] parts = dataAddress.Split('.');
      foreach (string part in parts)
      {
        long SysTypeID;
        // Only parts that parse as whole numbers are treated as system type IDs. Other parts are
        // copied through unchanged, so the number and order of dot-separated parts stay the same.
        if (long.TryParse(part, out SysTypeID))
        {
          // Only IDs at or below TemporaryIdThreshold are remapped, so -1000000 is remapped and
          // -999999 is kept as it is.
          if (SysTypeID <= TemporaryIdThreshold)
          {
            SysTypeID = await GetUpdatedDatabaseIDAsync(RepositoryItemType.SysType, SysTypeID);
          }

          sb.AppendFormat("{0}.", SysTypeID);
        }
        else
        {
          sb.AppendFormat("{0}.", part);
        }
      }
      // Each part is written with a trailing dot, so the last dot is dropped. For example,
      // "-1000005.Name" comes back as "77.Name" if -1000005 was saved as 77. An empty address
      // splits into one empty part and ends as the empty string. A null address throws on Split.
      sb.Remove((sb.Length - 1), 1);

      return sb.ToString();
    }

    #endregion

    #region RefreshDataObject

    internal override async Task RefreshDataObjectAsync(RepositoryItemData itemData)
    {
      await base.RefreshDataObjectAsync(itemData);
      // Drops the cached mappings so the next read of Mappings rebuilds them from the refreshed
      // data.
      _mappingList = null;
    }

    #endregion

    #region Modified Actions

    /// <summary>
    /// Ad hoc relations are not sent as their own update command. Only standalone relations execute
    /// UpdatePortfolioRelationCommand when modified.
    /// </summary>
    protected override Task OnModifiedExistingItemOverrideAsync(
      ChangeType changeType,
      string propertyName,
      CancellationToken cancellation)
    {
      if (IsAdHocPortfolioRelation == true)
      {
        return Task.CompletedTask;
      }

      return Repository.ExecuteCommandAsync(
        new UpdatePortfolioRelationCommand(this),
        cancellation);
    }
    #endregion

    #region Dependencies

    /// <summary>
    /// Gets the Portfolio Relation ID Dependencies for a given Portfolio Relation
    /// </summary>
    /// <param name="cancellation">The cancellation token.</param>
    /// <returns>
    /// The Portfolio Relation item ID dependencies.
    /// </returns>
    internal Task<IEnumerable<ItemID>> GetPortfolioDependenciesAsync(CancellationToken cancellation)
    {
      return GetDependenciesOverrideAsync(cancellation);
    }

    /// <summary>
    /// Collects the IDs of every repository item this relation refers to: applications, classes,
    /// filters, types, bundles, keyword types and application groups from its columns, plus
    /// document types and system types from its mappings. The HashSet removes duplicates, so an ID
    /// referenced by several columns or mappings is listed once.
    /// </summary>
    protected override Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(CancellationToken cancellation)
    {
      HashSet<ItemID> itemList = new HashSet<ItemID>();

      PortfolioRelationType relationType = (PortfolioRelationType)dataObject.relationshiptype;

      switch ((WorkItemType)(dataObject.sourcecontenttype))
      {
        case WorkItemType.WorkView:
          {
            itemList.Add(new ItemID(RepositoryItemType.WorkViewApplication, dataObject.sourceappnum));
            itemList.Add(new ItemID(RepositoryItemType.WorkViewClass, dataObject.srccontclassnum));

            switch (relationType)
            {
              case PortfolioRelationType.CriteriaFilter:
              case PortfolioRelationType.GetDocAttachments:
              case PortfolioRelationType.GetDocFromDynamicFolder:
              case PortfolioRelationType.GetDocByAttribute:
              case PortfolioRelationType.FindByWorkItemId:
              case PortfolioRelationType.Versioning:
                {
                  itemList.Add(new ItemID(RepositoryItemType.WorkViewClass, dataObject.sourcecontentypeid));
                  break;
                }
            }
            break;
          }
      }

      switch ((WorkItemType)(dataObject.destcontenttype))
      {
        case WorkItemType.WorkView:
          itemList.Add(new ItemID(RepositoryItemType.WorkViewApplication, dataObject.destappnum));
          // For WorkView destinations, destcontclassnum is listed as a WorkView class here. For
          // GetObjectFromDtaObjectRelationId it is also listed as a CriteriaFilter below, so the
          // same number appears under two item types.
          itemList.Add(new ItemID(RepositoryItemType.WorkViewClass, dataObject.destcontclassnum));

          switch (relationType)
          {
            case PortfolioRelationType.GetObjectFromDtaObjectRelationId:
              {
                itemList.Add(new ItemID(RepositoryItemType.CriteriaFilter, dataObject.destcontclassnum));
                break;
              }
            case PortfolioRelationType.GetObjectByFilter:
            case PortfolioRelationType.GetListOfObjectsByFilter:
              {
                itemList.Add(new ItemID(RepositoryItemType.WorkViewFilter, dataObject.destcontenttypeid));
                break;
              }
            case PortfolioRelationType.GetDocFromDynamicFolder:
              {
                itemList.Add(new ItemID(RepositoryItemType.WorkViewType, dataObject.destcontenttypeid));
                break;
              }
          }

          break;
        case WorkItemType.Composition:
          {
            itemList.Add(new ItemID(RepositoryItemType.ContentComposerBundle, dataObject.destcontenttypeid));
            break;
          }
        case WorkItemType.Document:
          {
            // For a Document destination, destcontenttypeid means different things depending on
            // the relationship type: a keyword type for CriteriaFilter and an application group
            // for FindByPropertyWVObject. Other relationship types add nothing here.
            switch (relationType)
            {
              case (PortfolioRelationType.CriteriaFilter):
                {
                  itemList.Add(new ItemID(RepositoryItemType.KeywordType, dataObject.destcontenttypeid));
                  break;
                }
              case (PortfolioRelationType.FindByPropertyWVObject):
                {
                  itemList.Add(new ItemID(RepositoryItemType.ApplicationGroup, dataObject.destcontenttypeid));
                  break;
                }
            }
            break;
          }
      }

      // Mappings are read through the property, so unsaved edits made through SetMappingsAsync are
      // included.
      foreach (PortfolioRelationMapping mapping in Mappings)
      {
        switch (mapping.DestinationMappingType)
        {
          case PortfolioRelationMappingType.DocumentType:
            {
              ItemID itemId = new ItemID(RepositoryItemType.DocType, mapping.DestinationMappingID);
              if (!itemList.Contains(itemId))
              {
                itemList.Add(itemId);
              }
            }
            break;
          case PortfolioRelationMappingType.AttributeValue:
            {
              AddAttributeDependency(mapping.DestinationMappingValue, itemList);
            }
            break;
        }

        switch (mapping.SourceMappingType)
        {
          case PortfolioRelationMappingType.DocumentType:
            {
              ItemID itemId = new ItemID(RepositoryItemType.DocType, mapping.SourceMappingID);
              if (!itemList.Contains(itemId))
              {
                itemList.Add(itemId);
              }
            }
            break;
          case PortfolioRelationMappingType.AttributeValue:
            {
              AddAttributeDependency(mapping.SourceMappingValue, itemList);
            }
            break;
        }
      }

      return Task.FromResult<IEnumerable<ItemID>>(itemList);
    }

    /// <summary>
    /// Add any System Type Id's in the Data Address to the Dependency List
    /// </summary>
    /// <param name="dataAddress">The data address</param>
    /// <param name="list">The List of Item ID Dependencies</param>
    private void AddAttributeDependency(string dataAddress, HashSet<ItemID> list)
    {
      string[] parts = dataAddress.Split('.');
      foreach (string part in parts)
      {
        long SysTypeID;
        if (long.TryParse(part, out SysTypeID))
        {
          list.Add(new ItemID(RepositoryItemType.SysType, SysTypeID));
        }
      }
    }
    #endregion  // Dependencies

    #region Helpers

    /// <summary>
    /// Get the destination content type text to use for building displayed descriptions.
    /// </summary>
    /// <param name="contentType">The content type of the portfolio relation item.</param>
    /// <returns>A user friendly string of the destination content type value.</returns>
    private string GetWorkItemContentTypeDisplayText(WorkItemType contentType)
    {
      // Content types with no display string of their own fall back to an "unknown" label, so
      // unrecognised stored values still produce text.
      switch (contentType)
      {
        case WorkItemType.Document:
          {
            return Strings.GetString("STR_RC_DOCUMENTS");
          }
        case WorkItemType.Folder:
          {
            return Strings.GetString("STR_MANAGED_FOLDERS");
          }
        case WorkItemType.WorkView:
          {
            return Strings.GetString("STR_WORKVIEW_OBJECTS");
          }
        case WorkItemType.Entity:
          {
            return Strings.GetString("STR_RC_ENTITY_ITEMS");
          }
        case WorkItemType.MessageItem:
          {
            return Strings.GetString("STR_RC_MESSAGEITEMS");
          }
        case WorkItemType.Composition:
          {
            return Strings.GetString("STR_RC_CCM_CONTENT_COMPOSER_BUNDLE");
          }

        default:
          {
            return Strings.GetString("STR_RC_UNKNOWN");
          }
      }
    }
    #endregion  // Helpers
    #region Create/Delete/Find/Convert

    /// <summary>
    /// Creates a new <see cref="PortfolioRelation"/> and adds it to the repository.
    /// </summary>
    /// <param name="repository">
    /// The repository to create the portfolio relation for.
    /// </param>
    /// <param name="name">
    /// The name of the portfolio relation.
    /// </param>
    /// <param name="sourceContentType">
    /// The source content type of the portfolio relation (primary item).
    /// </param>
    /// <param name="destContentType">
    /// The destination content type of the portfolio relation.
    /// </param>
    /// <param name="forActionOrRule">
    /// If this is for an action or rule (null, if not).
    /// </param>
    /// <param name="cancellation">The cancellation token.</param>
    /// <returns>
    /// The newly created <see cref="PortfolioRelation"/>.
    /// </returns>
    internal static async Task<PortfolioRelation> CreateAsync(
      Repository repository,
      string name,
      WorkItemType sourceContentType,
      WorkItemType destContentType,
      IActionOrRule forActionOrRule,
      CancellationToken cancellation)
    {
      // A new ID is allocated from the repository. The ad hoc flag is set exactly when an action
      // or rule is given.
      RepositoryItemData itemData = new RepositoryItemData();
      itemData.AddDataObject(
        new portfoliorelation
        {
          portfoliorelnum = repository.AllocateNewID(RepositoryItemType.PortfolioRelation),
          relationname = name,
          sourcecontenttype = (long)sourceContentType,
          destcontenttype = (long)destContentType,
          flags = forActionOrRule == null ? 0 : (long)PortfolioRelationFlags.AdHocPortfolioRelation
        });

      PortfolioRelation portfolioRelation = await RepositoryItemFactory.CreateAsync<PortfolioRelation>(
        repository,
        RepositoryItemType.PortfolioRelation,
        itemData,
        cancellation);

      portfolioRelation.OnCreated();

      // Ad hoc relations are not added to the repository as standalone items. Only relations
      // without an action or rule are registered.
      if (forActionOrRule == null)
      {
        await repository.AddRepositoryItemAsync(portfolioRelation);
      }

      return portfolioRelation;
    }

    /// <summary>
    /// Deletes the portfolioRelation.
    /// </summary>
    /// <param name="portfolioRelation">the <see cref="PortfolioRelation"/> to remove.</param>
    internal static Task DeleteAsync(PortfolioRelation portfolioRelation)
    {
      return portfolioRelation.Repository.RemoveRepositoryItemAsync(portfolioRelation);
    }

    /// <summary>
    /// Gets all portfolio relation items where the <c>SourceContentType</c> matches the
    /// value of the sourceContentType parameter.
    /// </summary>
    /// <param name="repository">The repository object to be target for the query.</param>
    /// <param name="sourceContentType">The content type to query on.</param>
    /// <returns>A list of portfolio relation ID.</returns>
    public static Task<RepositoryItemList<PortfolioRelation>> GetPortfolioRelationsAsync(
      Repository repository, WorkItemType sourceContentType)
    {
      // Filters on SourceContentType only, so ad hoc relations that are in the repository are
      // returned alongside standalone ones.
      return repository.GetAllItemsAsync<PortfolioRelation>(
        RepositoryItemType.PortfolioRelation,
        (o) => o.SourceContentType == sourceContentType);
    }

    /// <summary>
    /// Gets a <see cref="PortfolioRelation"/> using its ID.
    /// </summary>
    /// <param name="repository">The repository object to be queried.</param>
    /// <param name="id">The ID of the portfolio relation item to get.</param>
    /// <returns>
    /// A <see cref="PortfolioRelation"/> object or <see langword="null" /> if there
    /// isn't any with the specified ID.
    /// </returns>
    public static PortfolioRelation FromID(Repository repository, ItemID id)
    {
      PortfolioRelation portfolioRelation;
      // Returns null rather than throwing when no item has this ID.
      if (repository.TryGetRepositoryItem(id, out portfolioRelation))
      {
        return portfolioRelation;
      }
      return null;
    }
    #endregion // Create/Delete/Find/Convert
    #region Element

    /// <summary>
    /// Each mapping element is stamped with this relation's ID and SourceItemID, so mappings
    /// written out for one relation carry that relation's identity.
    /// </summary>
    internal static ElementList ConvertMappingsToElementList(
      PortfolioRelation relation, IEnumerable<PortfolioRelationMapping> mappingList)
    {
      ElementList mappings = new ElementList("Mapping");

      foreach (var oMapping in mappingList)
      {
        var mapping = oMapping.ToElement();
        mapping["RelationID"] = Utility.GetItemIDAsPropertyValue(relation.ID);
        mapping["SourceItemTypeID"] = relation.SourceItemID;
        mappings.Add(mapping);
      }
      return mappings;
    }

    public Element ToElement()
    {
      Element element = new Element("Relation");

      // Every column is written with invariant culture, so numbers read back the same on any
      // locale. The ID and name columns are written a second time under the keys ID and Name.
      foreach (var oDataType in GetDataObject<portfoliorelation>().ColumnValues)
      {
        element[oDataType.ColumnName] =
          Convert.ToString(oDataType.Value, System.Globalization.CultureInfo.InvariantCulture);

        if (string.Equals(oDataType.ColumnName, portfoliorelation.Columns.PORTFOLIORELNUM,
                          System.StringComparison.Ordinal))
        {
          element["ID"] =
              Convert.ToString(oDataType.Value, System.Globalization.CultureInfo.InvariantCulture);
        }
        else if (string.Equals(oDataType.ColumnName, portfoliorelation.Columns.RELATIONNAME,
                               System.StringComparison.Ordinal))
        {
          element["Name"] =
            Convert.ToString(oDataType.Value, System.Globalization.CultureInfo.InvariantCulture);
        }
      }

      element["Mappings"] = ConvertMappingsToElementList(this, this.Mappings);
      return element;
    }

    #endregion  // Element

    #region ITargetPortfolioRelationContentInfo Members

    /// <summary>
    /// Picks the repository items that describe what this relation returns, testing cases in order
    /// and returning at the first match. Entity destinations resolve through
    /// DestinationContentClassID, which for entities returns DestinationItemTypeID. A document
    /// destination reached through FindByPropertyWVObject yields nothing. Filter-based WorkView
    /// relations yield the WorkView class. Every other case prefers a nonzero
    /// DestinationItemTypeID, then a nonzero DestinationContentClassID, and yields nothing when
    /// both are zero.
    /// </summary>
    IEnumerable<ItemID> ITargetPortfolioRelationContentInfo.ContentTypeItems
    {
      get
      {
        if (DestinationContentType == WorkItemType.Entity)
        {
          return RepositoryItemType.ApplicationEntity.Convert(DestinationContentClassID).AsEnumerable();
        }
        else if (DestinationContentType == WorkItemType.Document &&
                 RelationshipType == PortfolioRelationType.FindByPropertyWVObject)
        {
          return Enumerable.Empty<ItemID>();
        }
        else if (DestinationContentType == WorkItemType.WorkView &&
                 RelationshipType == PortfolioRelationType.GetObjectFromDtaObjectRelationId)
        {
          return WorkItemContentTypeExtensions.GetRepositoryItemType(DestinationContentType).Convert(DestinationContentClassID).AsEnumerable();
        }

        if (DestinationContentType == WorkItemType.WorkView)
        {
          switch (RelationshipType)
          {
            case PortfolioRelationType.GetObjectByFilter:
            case PortfolioRelationType.GetListOfObjectsByFilter:
            case PortfolioRelationType.GetObjectsByOpenFilterCondition:
            case PortfolioRelationType.GetListOfObjectsByOpenFilterCondition:
              {
                return RepositoryItemType.WorkViewClass.Convert(DestinationContentClassID).AsEnumerable();
              }
          }
        }

        // The item type ID wins over the class ID when both are set. For example, item type 12
        // with class 40 yields the item for 12, while item type 0 with class 40 yields the item
        // for 40.
        if (DestinationItemTypeID != 0)
        {
          return WorkItemContentTypeExtensions.GetRepositoryItemType(DestinationContentType).Convert(DestinationItemTypeID).AsEnumerable();
        }
        else if (DestinationContentClassID != 0)
        {
          return WorkItemContentTypeExtensions.GetRepositoryItemType(DestinationContentType).Convert(DestinationContentClassID).AsEnumerable();
        }
        return Enumerable.Empty<ItemID>();
      }
    }

    IEnumerable<WorkItemType> ITargetPortfolioRelationContentInfo.ContentTypes
    {
      get { return DestinationContentType.AsEnumerable(); }
    }

    #endregion
  }
}
