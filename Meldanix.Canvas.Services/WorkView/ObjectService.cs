/*
 * Provides two object operations as service methods: creating an object of a class, optionally
 * linked to a related object, and returning an object's attribute history together with its event
 * log. Both methods require a valid session first. Creation resolves the class from the full class
 * list, picks the linking attribute, builds an attribute value list and hands it to the object
 * service. History output is produced only when the object grants the read-history right.
 */
using System;
using Meldanix.Common.Canvas;
using Meldanix.Common.Core;
using Meldanix.Localization;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.ResultObjects;
using Meldanix.WorkView.Services;

namespace Meldanix.Canvas.Services.WorkView
{
  /// <summary>
  /// Provides Object Services
  /// </summary>
  [ServiceClass(typeof(CanvasProvider), "WorkView\\Object")]
  internal class ObjectService : WorkViewService
  {
    static ObjectService()
    {
      // Event entries flatten EventType to its string form under "type", while the other
      // properties are copied under short keys.
      _eventLogSerializer = ElementSerializerFactory.BuildSerializer<IEventLog>()
        .AddProperty(nameof(IEventLog.EventDate)).RenameTo("date")
        .AddValue("type", (el) => el.EventType.ToString())
        .AddProperty(nameof(IEventLog.TransactionID)).RenameTo("tranid")
        .AddProperty(nameof(IEventLog.UserName)).RenameTo("user")
        .AddProperty(nameof(IEventLog.Description)).RenameTo("description")
        .CreateSerializer();

      // The keys set here must match the column keys in GetHistory, such as "attribute" and
      // "trandate". The "attrid" and "tranid" keys are sent as data but have no display column.
      _historyItemSerializer = ElementSerializerFactory.BuildSerializer<IObjectHistory>()
        .AddProperty(nameof(IObjectHistory.AttributeID)).RenameTo("attrid")
        .AddProperty(nameof(IObjectHistory.AttributeName)).RenameTo("attribute")
        .AddProperty(nameof(IObjectHistory.ID)).RenameTo("tranid")
        .AddProperty(nameof(IObjectHistory.TransactionDate)).RenameTo("trandate")
        .AddProperty(nameof(IObjectHistory.StartValue)).RenameTo("start")
        .AddProperty(nameof(IObjectHistory.EndValue)).RenameTo("end")
        .AddProperty(nameof(IObjectHistory.UserName)).RenameTo("user")
        .CreateSerializer();
    }

    /// <summary>
    /// Create an Object
    /// </summary>
    [ServiceMethod("CreateObject")]
    [ServiceParameter("ClassID", true, ServiceParameterDirection.In)]
    [ServiceParameter("RelatedObjectID", false, ServiceParameterDirection.In)]
    [ServiceParameter("RelatedAttribute", false, ServiceParameterDirection.In)]
    [ServiceParameter("FilterClassID", false, ServiceParameterDirection.In)]
    [ServiceParameter("ObjectID", true, ServiceParameterDirection.Out)]
    [ServiceParameter("Error", false, ServiceParameterDirection.Out)]
    private void CreateObject()
    {
      EnsureValidSession();

      // Get the Input Parameters
      long classId = GetRequestProperty("ClassID", 0L);
      long relatedObjectId = GetRequestProperty("RelatedObjectID", 0L);
      string relatedAttribute = GetRequestProperty("RelatedAttribute", string.Empty);
      long filterClassId = GetRequestProperty("FilterClassID", 0L);

      // Get the class
      ICoreObjectList<IClass> classCol = ServiceProvider.GetRequiredService<IClassProvider>().GetClasses(Session);
      if (classCol == null)
        throw new Exception("Failed to retrieve global collection of Classes.");

      IClass objClass = classCol.Find(classId);
      if (objClass == null)
        throw new Exception($"Failed to locate Class with specified ID '{classId}'.");

      // Find the attribute of the class related to the filter
      ICoreObjectList<IAttribute> attrCol = objClass.Attributes;
      // When a related object and a filter class are both given, the first attribute of the new
      // class that relates to the filter class replaces any RelatedAttribute from the request. If
      // no attribute matches, the requested name is kept. The filter class must exist, or an
      // exception is thrown.
      if (relatedObjectId != 0 && filterClassId > 0)
      {
        IClass filterClass = classCol.Find(filterClassId);
        if (filterClass == null)
          throw new Exception($"Failed to locate Filter Class with specified ID '{filterClassId}'.");

        foreach (IAttribute attribute in attrCol)
        {
          if (attribute.IsRelatedToClass(filterClassId))
          {
            relatedAttribute = attribute.Name;
            break;
          }
        }
      }

      // Attribute list to create object with
      AttributeValueList attrValues = new AttributeValueList();

      // Set related Attribute
      if ((!String.IsNullOrEmpty(relatedAttribute)) && (relatedObjectId != 0))
      {
        // Reached only when an attribute name is known and the related object ID is non-zero. An
        // unknown name fails here rather than creating an unlinked object.
        IAttribute attr = attrCol.Find(relatedAttribute);
        if (attr == null)
          throw new Exception($"Failed to locate Attribute '{relatedAttribute}' for Class '{objClass.DisplayName}'.");

        attrValues.Add(AttributeValue.CreateAttributeValue(Session, attr, relatedObjectId, null));
      }

      // Create the object
      ICreateObjectResult createObjectResult = ServiceProvider.GetRequiredService<IObjectService>().CreateObject(Session, objClass, attrValues, StoreObjectOptions.KeepCheckedOut, 0L);

      // The object is created checked out. ObjectID is always returned, and any error message from
      // creation is sent separately.
      IObject createdObject = createObjectResult.GetObject(Session);
      string errorMessage = createObjectResult.ErrorMessage;

      // Set Response
      SoaResponse.AddParameter("ObjectID", createdObject.ID);
      // Error is added only when creation reported a non-empty message, so its absence signals no
      // reported error.
      if (!string.IsNullOrEmpty(errorMessage))
        SoaResponse.AddParameter("Error", errorMessage);
    }

    /// <summary>
    /// Gets all attribute history entries and event log entries for the specified object
    /// </summary>
    [ServiceMethod("GetHistory")]
    [ServiceParameter("ObjectID", true, ServiceParameterDirection.In)]
    [ServiceParameter("HistoryData", false, ServiceParameterDirection.Out)]
    [ServiceParameter("Events", false, ServiceParameterDirection.Out)]
    private void GetHistory()
    {
      EnsureValidSession();

      long id = GetRequestProperty("ObjectID", 0L);
      IObject obj = GetObject(id);

      // Generate response only if user has permission
      if (obj.CheckSecurity(AccessRight.ReadHistory))
      {
        // Without the ReadHistory right, neither HistoryData nor Events is added and no error is
        // raised, so the caller simply receives no history.
        ElementList historyData = _historyItemSerializer.CreateElementList(obj.History);
        ElementList events = _eventLogSerializer.CreateElementList(obj.EventLogEntries);

        // Defines the display columns for the history grid, keyed to the serializer's names with
        // localized headers. The transaction date column takes extra arguments that the other
        // columns do not.
        DisplayColumnList columns = new DisplayColumnList
        {
          new DisplayColumn("attribute", Strings.GetString("STR_RC_ATTRIBUTENAME")),
          new DisplayColumn("trandate", Strings.GetString("STR_RC_TRANSACTIONDATE"), 100L, false, true),
          new DisplayColumn("start", Strings.GetString("STR_RC_STARTVALUE")),
          new DisplayColumn("end", Strings.GetString("STR_RC_ENDVALUE")),
          new DisplayColumn("user", Strings.GetString("STR_RC_USERNAME"))
        };

        Element hdResponse = new Element("HistoryData");
        hdResponse.SetProperty("Columns", columns);
        hdResponse.SetProperty("Data", historyData);

        SoaResponse.AddParameter("HistoryData", hdResponse);
        SoaResponse.AddParameter("Events", events);
      }
    }

    private static readonly ElementSerializer<IEventLog> _eventLogSerializer;
    private static readonly ElementSerializer<IObjectHistory> _historyItemSerializer;
  }
}
