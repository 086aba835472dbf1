/*
 * Serves the keyword panel by reading and writing stored keyword screen positions and Unity form
 * choices, each keyed by user, scan queue and item type. Every handler reads its inputs with
 * GetRequestProperty and writes its results to SoaResponse. Reads try the current user's record
 * first and fall back to the record stored under user ID -1. Several writes also apply the same
 * change to the user ID -1 record when the caller holds AdministerScanners. The private helpers at
 * the end convert between KeywordScanPosition lists and the Element lists exchanged with the
 * client.
 */
using Meldanix.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Forms;
using Meldanix.Drawing;
using Meldanix.Logging;
using Meldanix.Services;
using Meldanix.StateStore.Abstractions;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Forms;
using Meldanix.Localization;
using Meldanix.Public;
using Meldanix.Workflow;
using Meldanix;

namespace Meldanix.Canvas.Services
{
  [ServiceClass(typeof (CanvasProvider), "Core\\KeywordScan")]
  public class KeywordScanService : ServiceClassBase
  {
    /// <summary>
    /// Returns the Unity form templates a user can pick for an item type, plus the form to
    /// preselect. The "forms" list is always returned, but it is empty when the item type is not
    /// part of the scan queue. SelectedFormID is added only when the item type is in the queue.
    /// </summary>
    [ServiceMethod("GetUnityFormsForKeywordPanel")]
    [ServiceParameter("ScanQueueID", true, ServiceParameterDirection.In)]
    [ServiceParameter("ItemTypeID", true, ServiceParameterDirection.In)]
    [ServiceParameter("forms", true, ServiceParameterDirection.Out)]
    [ServiceParameter("SelectedFormID", false, ServiceParameterDirection.Out)]
    private void GetUnityFormsForKeywordPanel()
    {
      // A missing property reads as 0, so the zero checks below also reject absent IDs.
      long scanQueueId = this.GetRequestProperty("ScanQueueID", 0L);
      long itemTypeId = this.GetRequestProperty("ItemTypeID", 0L);
      if (scanQueueId == 0L)
        throw new ArgumentException("scanQueueId", "scanQueueId cannot be null");
      if (itemTypeId == 0L)
        throw new ArgumentException("itemTypeId", "itemTypeId cannot be null");
      ElementList elist = new ElementList("forms");
      // The item type must be one of the document types configured on this scan queue. The queue
      // itself is looked up among the queues returned for the current session.
      if (ScanQueue.GetScanQueues(this.Session).Find(scanQueueId).GetScanQueueDocumentTypes(this.Session).Any<ScanQueueDocumentType>((Func<ScanQueueDocumentType, bool>) (o => o.DocumentTypeID == itemTypeId)))
      {
        // The second argument is a one-element FormType array whose single entry holds the enum's
        // default value.
        foreach (UnityForm unityForm in (IEnumerable<UnityForm>) ((IUnityFormRepository) new FormTemplateRepository(this.Session)).GetAccessibleFormTemplatesForFormType(itemTypeId, new FormType[1]))
        {
          Element element = new Element("Form");
          element["id"] = (object) unityForm.ID;
          element["type"] = (object) "unity";
          element["name"] = (object) unityForm.TitleLocalized;
          element["revisionNum"] = (object) unityForm.RevisionNum;
          elist.Add((IElement) element);
        }
        // Uses the user's own stored form choice when one exists, otherwise the choice under user
        // ID -1. If neither exists, SelectedFormID is 0.
        UFKeywordPosition uFkeywordPosition = UFKeywordPosition.GetUFKeywordPosition(this.Session.DataSourceName, this.Session.User.ID, scanQueueId, itemTypeId) ?? UFKeywordPosition.GetUFKeywordPosition(this.Session.DataSourceName, -1L, scanQueueId, itemTypeId);
        this.SoaResponse.AddParameter("SelectedFormID", (object) (uFkeywordPosition != null ? uFkeywordPosition.UFFormNum : 0L));
      }
      this.SoaResponse.AddParameter("forms", (ServiceObject) elist);
    }

    /// <summary>
    /// Chooses which panel to show and returns its data. Context 0 returns the stored keyword
    /// positions; context 1 returns the stored Unity form template. ItmTypInSQ tells the client
    /// whether the item type belongs to the queue. KWPositions is returned only when it does.
    /// </summary>
    [ServiceMethod("GetKeywordPanelData")]
    [ServiceParameter("ScanQueueID", true, ServiceParameterDirection.In)]
    [ServiceParameter("ItemTypeID", true, ServiceParameterDirection.In)]
    [ServiceParameter("ForceStdKWPanel", true, ServiceParameterDirection.In)]
    [ServiceParameter("Context", false, ServiceParameterDirection.Out)]
    [ServiceParameter("KWPositions", false, ServiceParameterDirection.Out)]
    [ServiceParameter("FormTemplate", false, ServiceParameterDirection.Out)]
    [ServiceParameter("ItmTypInSQ", false, ServiceParameterDirection.Out)]
    private void GetKeywordPanelData()
    {
      long scanQueueId = this.GetRequestProperty("ScanQueueID", 0L);
      long itemTypeId = this.GetRequestProperty("ItemTypeID", 0L);
      // Converts the boolean to 1 or 0. Any nonzero value makes the context 0 on both lookups
      // below.
      long forceStandardPanel = this.GetRequestProperty("ForceStdKWPanel", false) ? 1L : 0L;
      if (scanQueueId == 0L)
        throw new ArgumentException("scanQueueId", "scanQueueId cannot be null");
      if (itemTypeId == 0L)
        throw new ArgumentException("itemTypeId", "itemTypeId cannot be null");
      long context = 0;
      if (ScanQueue.GetScanQueues(this.Session).Find(scanQueueId).GetScanQueueDocumentTypes(this.Session).Any<ScanQueueDocumentType>((Func<ScanQueueDocumentType, bool>) (o => o.DocumentTypeID == itemTypeId)))
      {
        context = forceStandardPanel != 0L ? 0L : KeywordScanPosition.GetContext(this.Session.DataSourceName, this.Session.User.ID, scanQueueId, itemTypeId);
        // An empty result triggers the fallback, not only a null one. For example, if the user's
        // stored context is 1 but their form is no longer accessible, the list is empty. In that
        // case both the context and the positions are taken again from the user ID -1 record.
        ElementList forUser = this.GetKeywordPositionElementsForUser(this.Session.User.ID, scanQueueId, itemTypeId, context);
        if (forUser == null || forUser.Count == 0)
        {
          context = forceStandardPanel != 0L ? 0L : KeywordScanPosition.GetContext(this.Session.DataSourceName, -1L, scanQueueId, itemTypeId);
          forUser = this.GetKeywordPositionElementsForUser(-1L, scanQueueId, itemTypeId, context);
        }
        this.SoaResponse.AddParameter("ItmTypInSQ", (object) true);
        this.SoaResponse.AddParameter("KWPositions", (ServiceObject) forUser);
      }
      else
        this.SoaResponse.AddParameter("ItmTypInSQ", (object) false);
      // Context reports the value used for the list that was finally returned. It stays 0 when the
      // item type is not in the queue.
      this.SoaResponse.AddParameter("Context", (object) context);
    }

    /// <summary>
    /// Saves a new set of keyword positions for the current user only. An empty list returns before
    /// anything is saved.
    /// </summary>
    [ServiceMethod("AddKeywordScanPositions")]
    [ServiceParameter("ScanQueueID", true, ServiceParameterDirection.In)]
    [ServiceParameter("ItemTypeID", true, ServiceParameterDirection.In)]
    [ServiceParameter("list", true, ServiceParameterDirection.In)]
    private void AddKeywordScanPositions()
    {
      try
      {
        long scanQueueId = this.GetRequestProperty("ScanQueueID", 0L);
        long itemTypeId = this.GetRequestProperty("ItemTypeID", 0L);
        // A queue that is not among the session's scan queues does not throw. Only an error is
        // logged, so the caller receives no failure.
        ScanQueue scanQueue = ScanQueue.GetScanQueues(this.Session).FirstOrDefault<ScanQueue>((Func<ScanQueue, bool>) (x => x.ID == scanQueueId));
        // The list is parsed before the queue check. Malformed elements therefore fail even when
        // the queue is rejected.
        KeywordScanPositionList scanList = this.CreateScanPositionListFromElementList(this.GetRequestElementList("list"));
        if (scanQueue != null)
        {
          if (scanList.Count <= 0)
            return;
          KeywordScanPosition.SaveKeywordScanPositions(this.Session.DataSourceName, this.Session.User.ID, scanQueueId, itemTypeId, scanList);
        }
        else
          DiagnosticsLogger.WriteErrorMessage(string.Format("User does not have rights to scan queue ID {0}.", scanQueueId));
      }
      catch
      {
        throw;
      }
    }

    /// <summary>
    /// Updates one keyword's horizontal and vertical position for the current user only. Missing
    /// inputs default to 0 and are passed on unchanged.
    /// </summary>
    [ServiceMethod("UpdateKeywordScanPosition")]
    [ServiceParameter("ScanQueueID", true, ServiceParameterDirection.In)]
    [ServiceParameter("ItemTypeID", true, ServiceParameterDirection.In)]
    [ServiceParameter("KeyTypeID", true, ServiceParameterDirection.In)]
    [ServiceParameter("hPos", true, ServiceParameterDirection.In)]
    [ServiceParameter("vPos", true, ServiceParameterDirection.In)]
    private void UpdateKeywordScanPosition()
    {
      try
      {
        long scanQueueId = this.GetRequestProperty("ScanQueueID", 0L);
        if (ScanQueue.GetScanQueues(this.Session).FirstOrDefault<ScanQueue>((Func<ScanQueue, bool>) (x => x.ID == scanQueueId)) != null)
        {
          long itemTypeId = this.GetRequestProperty("ItemTypeID", 0L);
          long num = this.GetRequestProperty("KeyTypeID", 0L);
          long hPos = this.GetRequestProperty("hPos", 0L);
          long vPos = this.GetRequestProperty("vPos", 0L);
          KeywordScanPosition.UpdateKeywordScanPosition(this.Session.DataSourceName, this.Session.User.ID, scanQueueId, itemTypeId, num, hPos, vPos);
        }
        else
          DiagnosticsLogger.WriteErrorMessage(string.Format("User does not have rights to scan queue ID {0}.", scanQueueId));
      }
      catch
      {
        throw;
      }
    }

    /// <summary>
    /// Updates a batch of positions for the current user. When the caller holds AdministerScanners,
    /// the same list is then written to the user ID -1 record. Without that privilege the method
    /// returns after the first write.
    /// </summary>
    [ServiceMethod("UpdateKeywordScanPositions")]
    [ServiceParameter("ScanQueueID", true, ServiceParameterDirection.In)]
    [ServiceParameter("ItemTypeID", true, ServiceParameterDirection.In)]
    [ServiceParameter("PositionList", true, ServiceParameterDirection.In)]
    private void UpdateKeywordScanPositions()
    {
      try
      {
        long scanQueueId = this.GetRequestProperty("ScanQueueID", 0L);
        ScanQueue scanQueue = ScanQueue.GetScanQueues(this.Session).FirstOrDefault<ScanQueue>((Func<ScanQueue, bool>) (x => x.ID == scanQueueId));
        KeywordScanPositionList scanList = this.CreateScanPositionListFromElementList(this.GetRequestElementList("PositionList"));
        if (scanQueue != null)
        {
          if (scanList.Count <= 0)
            return;
          // ItemTypeID is read here, at the point of use, rather than stored in a local variable.
          KeywordScanPosition.UpdateKeywordScanPosition(this.Session.DataSourceName, this.Session.User.ID, scanQueueId, this.GetRequestProperty("ItemTypeID", 0L), scanList);
          if (!User.AccessPermissions(this.Session, ClientPrivilege.AdministerScanners))
            return;
          KeywordScanPosition.UpdateKeywordScanPosition(this.Session.DataSourceName, -1L, this.GetRequestProperty("ScanQueueID", 0L), this.GetRequestProperty("ItemTypeID", 0L), scanList);
        }
        else
          DiagnosticsLogger.WriteErrorMessage(string.Format("User does not have rights to scan queue ID {0}.", scanQueueId));
      }
      catch
      {
        throw;
      }
    }

    /// <summary>
    /// Removes the stored position of a single keyword type for the current user only.
    /// </summary>
    [ServiceMethod("RemoveKeywordScanPosition")]
    [ServiceParameter("ScanQueueID", true, ServiceParameterDirection.In)]
    [ServiceParameter("ItemTypeID", true, ServiceParameterDirection.In)]
    [ServiceParameter("KeyTypeID", true, ServiceParameterDirection.In)]
    private void RemoveKeywordScanPosition()
    {
      try
      {
        long scanQueueId = this.GetRequestProperty("ScanQueueID", 0L);
        if (ScanQueue.GetScanQueues(this.Session).FirstOrDefault<ScanQueue>((Func<ScanQueue, bool>) (x => x.ID == scanQueueId)) != null)
        {
          long itemTypeId = this.GetRequestProperty("ItemTypeID", 0L);
          long keywordTypeId = this.GetRequestProperty("KeyTypeID", 0L);
          KeywordScanPosition.RemoveKeywordScanPosition(this.Session.DataSourceName, this.Session.User.ID, scanQueueId, itemTypeId, keywordTypeId);
        }
        else
          DiagnosticsLogger.WriteErrorMessage(string.Format("User does not have rights to scan queue ID {0}.", scanQueueId));
      }
      catch
      {
        throw;
      }
    }

    /// <summary>
    /// Clears all of the current user's positions for the queue and item type by reading them first
    /// and then removing that list. For administrators, the same list read from the user's record
    /// is also removed from the user ID -1 record. Positions that exist only under -1 are not in
    /// that list.
    /// </summary>
    [ServiceMethod("RemoveKeywordScanPositions")]
    [ServiceParameter("ScanQueueID", true, ServiceParameterDirection.In)]
    [ServiceParameter("ItemTypeID", true, ServiceParameterDirection.In)]
    private void RemoveKeywordScanPositions()
    {
      try
      {
        long scanQueueId = this.GetRequestProperty("ScanQueueID", 0L);
        if (ScanQueue.GetScanQueues(this.Session).FirstOrDefault<ScanQueue>((Func<ScanQueue, bool>) (x => x.ID == scanQueueId)) != null)
        {
          long itemTypeId = this.GetRequestProperty("ItemTypeID", 0L);
          KeywordScanPositionList scanPositionList = KeywordScanPosition.GetKeywordScanPositions(this.Session.DataSourceName, this.Session.User.ID, scanQueueId, itemTypeId);
          if (scanPositionList != null)
            KeywordScanPosition.RemoveKeywordScanPosition(this.Session.DataSourceName, this.Session.User.ID, scanQueueId, itemTypeId, scanPositionList);
          if (!User.AccessPermissions(this.Session, ClientPrivilege.AdministerScanners))
            return;
          KeywordScanPosition.RemoveKeywordScanPosition(this.Session.DataSourceName, -1L, scanQueueId, this.GetRequestProperty("ItemTypeID", 0L), scanPositionList);
        }
        else
          DiagnosticsLogger.WriteErrorMessage(string.Format("User does not have rights to scan queue ID {0}.", scanQueueId));
      }
      catch
      {
        throw;
      }
    }

    /// <summary>
    /// Records which Unity form the current user chose for the queue and item type. All three IDs
    /// must be nonzero.
    /// </summary>
    [ServiceMethod("AddUFKeywordPosition")]
    [ServiceParameter("ScanQueueID", true, ServiceParameterDirection.In)]
    [ServiceParameter("ItemTypeID", true, ServiceParameterDirection.In)]
    [ServiceParameter("FormID", true, ServiceParameterDirection.In)]
    private void AddUFKeywordPosition()
    {
      long formId = this.GetRequestProperty("FormID", 0L);
      long scanQueueId = this.GetRequestProperty("ScanQueueID", 0L);
      long itemTypeId = this.GetRequestProperty("ItemTypeID", 0L);
      if (scanQueueId == 0L)
        throw new ArgumentException("scanQueueId", "scanQueueId cannot be null");
      if (itemTypeId == 0L)
        throw new ArgumentException("itemTypeId", "itemTypeId cannot be null");
      if (formId == 0L)
        throw new ArgumentException("formId", "formId cannot be null");
      if (ScanQueue.GetScanQueues(this.Session).FirstOrDefault<ScanQueue>((Func<ScanQueue, bool>) (x => x.ID == scanQueueId)) != null)
        UFKeywordPosition.SaveUFKeywordPosition(this.Session.DataSourceName, this.Session.User.ID, scanQueueId, itemTypeId, formId);
      else
        DiagnosticsLogger.WriteErrorMessage(string.Format("User does not have rights to scan queue ID {0}.", scanQueueId));
    }

    /// <summary>
    /// Success carries the result of the last update performed. For an administrator, the result of
    /// the -1 update replaces the user's result. For example, if the user update returns true and
    /// the -1 update returns false, Success is false.
    /// </summary>
    [ServiceMethod("UpdateUFKeywordPosition")]
    [ServiceParameter("ScanQueueID", true, ServiceParameterDirection.In)]
    [ServiceParameter("ItemTypeID", true, ServiceParameterDirection.In)]
    [ServiceParameter("FormID", true, ServiceParameterDirection.In)]
    [ServiceParameter("Success", false, ServiceParameterDirection.Out)]
    private void UpdateUFKeywordPosition()
    {
      long formId = this.GetRequestProperty("FormID", 0L);
      long scanQueueId = this.GetRequestProperty("ScanQueueID", 0L);
      long itemTypeId = this.GetRequestProperty("ItemTypeID", 0L);
      bool parameterValue;
      if (scanQueueId == 0L)
        throw new ArgumentException("scanQueueId", "scanQueueId cannot be null");
      if (itemTypeId == 0L)
        throw new ArgumentException("itemTypeId", "itemTypeId cannot be null");
      if (formId == 0L)
        throw new ArgumentException("formId", "formId cannot be null");
      if (ScanQueue.GetScanQueues(this.Session).FirstOrDefault<ScanQueue>((Func<ScanQueue, bool>) (x => x.ID == scanQueueId)) != null)
      {
        parameterValue = UFKeywordPosition.UpdateKeywordScanPosition(this.Session.DataSourceName, this.Session.User.ID, scanQueueId, itemTypeId, formId);
        if (User.AccessPermissions(this.Session, ClientPrivilege.AdministerScanners))
          parameterValue = UFKeywordPosition.UpdateKeywordScanPosition(this.Session.DataSourceName, -1L, scanQueueId, itemTypeId, formId);
      }
      else
      {
        DiagnosticsLogger.WriteErrorMessage(string.Format("User does not have rights to scan queue ID {0}.", scanQueueId));
        // A rejected queue reports Success as false instead of throwing.
        parameterValue = false;
      }
      this.SoaResponse.AddParameter("Success", (object) parameterValue);
    }

    /// <summary>
    /// Rolls back the stored form choice for the current user. When the caller holds
    /// AdministerScanners, it also rolls back the choice stored under user ID -1.
    /// </summary>
    [ServiceMethod("RollbackUFKeywordPosition")]
    [ServiceParameter("ScanQueueID", true, ServiceParameterDirection.In)]
    [ServiceParameter("ItemTypeID", true, ServiceParameterDirection.In)]
    [ServiceParameter("FormID", true, ServiceParameterDirection.In)]
    private void RollbackUFKeywordPosition()
    {
      long formId = this.GetRequestProperty("FormID", 0L);
      long scanQueueId = this.GetRequestProperty("ScanQueueID", 0L);
      long itemTypeId = this.GetRequestProperty("ItemTypeID", 0L);
      if (scanQueueId == 0L)
        throw new ArgumentException("scanQueueId", "scanQueueId cannot be null");
      if (itemTypeId == 0L)
        throw new ArgumentException("itemTypeId", "itemTypeId cannot be null");
      if (formId == 0L)
        throw new ArgumentException("formId", "formId cannot be null");
      if (ScanQueue.GetScanQueues(this.Session).FirstOrDefault<ScanQueue>((Func<ScanQueue, bool>) (x => x.ID == scanQueueId)) != null)
      {
        UFKeywordPosition.RollbackKeywordPosition(this.Session.DataSourceName, this.Session.User.ID, scanQueueId, itemTypeId, formId);
        if (!User.AccessPermissions(this.Session, ClientPrivilege.AdministerScanners))
          return;
        UFKeywordPosition.RollbackKeywordPosition(this.Session.DataSourceName, -1L, scanQueueId, itemTypeId, formId);
      }
      else
        DiagnosticsLogger.WriteErrorMessage(string.Format("User does not have rights to scan queue ID {0}.", scanQueueId));
    }

    /// <summary>
    /// Output element names differ from the names CreateScanPositionListFromElementList reads
    /// ("KeyTypeID", "hPos", "vPos"). Output "ID" is the position's ID, while input "ID" becomes
    /// PositionLinkID.
    /// </summary>
    private Element CreateElement(
      KeywordScanPosition scanPosition)
    {
      return new Element("Batch")
      {
        ["ID"] = (object) scanPosition.ID,
        ["KeyTypeNum"] = (object) scanPosition.KeyTypeNum,
        ["HorizontalPosition"] = (object) scanPosition.HorizontalPosition,
        ["VerticalPosition"] = (object) scanPosition.VerticalPosition
      };
    }

    /// <summary>
    /// Keeps only positions whose keyword type still belongs to the document type. For example,
    /// positions for key types 5 and 9 against a type that has only 5 yield one element. A null
    /// document type yields an empty list.
    /// </summary>
    private ElementList CreateElementList(
      KeywordScanPositionList scanList,
      DocumentType dt)
    {
      ElementList elist = new ElementList("KeywordScanList");
      if (dt != null)
      {
        foreach (KeywordScanPosition scanPosition in scanList)
        {
          if (dt.KeywordTypes.Find(scanPosition.KeyTypeNum) != null)
          {
            Element element = this.CreateElement(scanPosition);
            elist.Add((IElement) element);
          }
        }
      }
      return elist;
    }

    /// <summary>
    /// Each element becomes one position. Absent properties become 0, so no element is dropped. A
    /// null list gives an empty KeywordScanPositionList.
    /// </summary>
    private KeywordScanPositionList CreateScanPositionListFromElementList(
      ElementList list)
    {
      KeywordScanPositionList positionListFromElementList = new KeywordScanPositionList();
      if (list != null)
      {
        foreach (Element element in list)
        {
          KeywordScanPosition scanPosition = new KeywordScanPosition();
          scanPosition.PositionLinkID = this.GetPropertyFromElement<long>(element, "ID", 0L);
          scanPosition.KeyTypeNum = this.GetPropertyFromElement<long>(element, "KeyTypeID", 0L);
          scanPosition.HorizontalPosition = this.GetPropertyFromElement<long>(element, "hPos", 0L);
          scanPosition.VerticalPosition = this.GetPropertyFromElement<long>(element, "vPos", 0L);
          positionListFromElementList.Add(scanPosition);
        }
      }
      return positionListFromElementList;
    }

    /// <summary>
    /// Builds the KWPositions list for one user ID and context. Any context other than 0 or 1
    /// returns an empty list.
    /// </summary>
    private ElementList GetKeywordPositionElementsForUser(
      long userID,
      long scanQueueId,
      long itemTypeId,
      long context)
    {
      ElementList keywordPositionElementsForUser = new ElementList("KWPositions");
      // Positions are filtered against the item type's current keyword types by CreateElementList.
      if (context == 0L)
      {
        KeywordScanPositionList keywordScanPositions = KeywordScanPosition.GetKeywordScanPositions(this.Session.DataSourceName, userID, scanQueueId, itemTypeId);
        if (keywordScanPositions != null)
        {
          DocumentType dt = DocumentType.FromID(this.Session, itemTypeId);
          keywordPositionElementsForUser = this.CreateElementList(keywordScanPositions, dt);
        }
      }
      else if (context == 1L)
      {
        UFKeywordPosition uFkeywordPosition = UFKeywordPosition.GetUFKeywordPosition(this.Session.DataSourceName, userID, scanQueueId, itemTypeId);
        IUnityFormRepository unityFormRepository = (IUnityFormRepository) new FormTemplateRepository(this.Session);
        UnityForm unityForm = null;
        if (uFkeywordPosition != null)
        {
          // For the duration of this using scope, the session's document type privilege checks are
          // overridden for StoreDocument. Disposing restores them once the template lookup
          // finishes.
          using (this.Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.StoreDocument))
            unityForm = unityFormRepository.GetAccessibleFormTemplates(itemTypeId).Where<UnityForm>((Func<UnityForm, bool>) (f => f.ID == uFkeywordPosition.UFFormNum)).FirstOrDefault<UnityForm>();
        }
        // The form is included only if its ID matches the stored UFFormNum among the accessible
        // templates. A stored form that is no longer accessible leaves the list empty.
        if (unityForm != null)
        {
          Element element = new Element("formTemplate");
          element["id"] = (object) unityForm.ID;
          element["type"] = (object) "unity";
          element["name"] = (object) unityForm.TitleLocalized;
          element["revisionNum"] = (object) unityForm.RevisionNum;
          // Besides adding the form to the returned list, this writes the FormTemplate response
          // parameter directly. GetKeywordPanelData then receives it without handling it itself.
          this.SoaResponse.AddParameter("FormTemplate", (ServiceObject) element);
          keywordPositionElementsForUser.Add((IElement) element);
        }
      }
      return keywordPositionElementsForUser;
    }
  }
}
