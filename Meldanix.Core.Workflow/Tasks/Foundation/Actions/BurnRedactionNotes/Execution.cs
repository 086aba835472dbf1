/*
 * Workflow action that burns a document's redaction notes into a new redacted document. Execute
 * reads four on/off options, then collects the latest revision's default rendition and turns each
 * redaction note into an image modification. It hands these to StorageProvider.StoreRedaction,
 * which returns the redacted document. Afterwards the original and redacted documents can be
 * cross-linked through a document handle keyword, and the redacted copy can be shown through a
 * display suspended task. Resume does nothing beyond argument checks. LastExecutionStatus starts
 * as None and is set to Error only on the failure paths.
 */
using System;
using Collections = System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Drawing = Meldanix.Drawing;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.DocLock;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Tasks;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Meldanix.Drawing;
using Meldanix.Data;
using Guard = Meldanix.Common.Guard;
using Meldanix.Workflow.Shared;

namespace Meldanix.Core.Workflow.Tasks.Foundation.Actions.BurnRedactionNotes
{
  using DocumentProperties = Meldanix.Core.DocumentStorageProperties.DSPDocumentProperties;
  using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.BurnRedactionNotes.Configuration;
  using WorkflowUtils = Meldanix.Workflow.Core.WorkflowUtils;
  /// <summary>
  /// Methods used to handle Redactions attached to a Document
  /// </summary>	
  internal class Execution
    : ExecutionBase<Configuration, IWorkItem>
  {
    /// <summary>
    /// Keyword type ID that FillDocumentHandleKeywords writes the partner document's ID into.
    /// </summary>
    private const long DocHandleKeywordTypeID = 19;

    private readonly ITaskExecutionUtils _taskExecutionUtils;

    /// <summary>
    /// Holds the four boolean task options; a key missing from the configuration leaves that option
    /// at false.
    /// </summary>
    private class ExecutionProps
    {
        public ExecutionProps(ITaskConfiguration config)
        {
            bool deleteNotes;
            if (config.TryGetValue("DeleteNotes", out deleteNotes))
            {
                this.DeleteNotes = deleteNotes;
            }
            bool convertToBW;
            if (config.TryGetValue("ConvertToBW", out convertToBW))
            {
                this.ConvertToBW = convertToBW;
            }
            bool fillDocHandleKW;
            if (config.TryGetValue("FillDocHandleKW", out fillDocHandleKW))
            {
                this.FillDocHandleKW = fillDocHandleKW;
            }
            bool display;
            if (config.TryGetValue("Display", out display))
            {
                this.Display = display;
            }
        }

        public bool DeleteNotes { get; private set; }
        public bool ConvertToBW { get; private set; }
        public bool FillDocHandleKW { get; private set; }
        public bool Display { get; private set; }

      }

    public Execution(ITaskExecutionUtils taskExecutionUtils)
            : base()
    {
      Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
      _taskExecutionUtils = taskExecutionUtils;
    }

    /// <summary>
    /// Builds one pixel-based modification per note, copying its page, text, color and font, and
    /// mapping its flavor through redactionType.
    /// </summary>
    private static IImageModification extractMarkup(
      Note redaction,
      System.Drawing.Point position,
      System.Drawing.Size size,
      FontSettings font)
    {
        IImageModification im = Drawing.ImageModification.GetModification();
        im.Properties.Flavor = redactionType(redaction.NoteType);
        im.Properties.MarkupColor = redaction.redactionColor();
        im.Properties.Metric = Drawing.RedactionMetric.Pixels;
        im.Properties.Location = new System.Drawing.Rectangle(position, size);
        im.Properties.FromDB = true;
        im.Properties.Page = redaction.Page;
        im.Properties.MarkupText = redaction.Text;
        im.Properties.Font = font;

        return im;
    }

    public override ExecutionResult Execute(
      ISession sessionIn,
      IWorkItem item,
      IQueue queue,
      Configuration configuration,
      ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(sessionIn,      nameof(sessionIn));
      Guard.VerifyArgumentNotNull(item,           nameof(item));
      Guard.VerifyArgumentNotNull(configuration,  nameof(configuration));
      Guard.VerifyArgumentNotNull(args,           nameof(args));

      Session session = (Session)sessionIn;

      var props = new ExecutionProps(configuration.TaskConfiguration);


      // Set to None first, so only the explicit failure branches below mark the run as Error.
      args.LastExecutionStatus = LastExecutionStatus.None;

      Document? document = item as Document;

      // Non-document items fail here with an exception instead of a traced error.
      if (document == null)
      {
        throw new ArgumentNullException("The item is not a document");
      }

      DocumentStorageProperties documentStorageProperties = new DocumentStorageProperties();

      //store the properties that let the ImageProcessor know what to and not
      //to do with the document in terms of rendering and burning redactions
      DocumentProperties documentProperties = documentStorageProperties.DocumentProperties;
      documentProperties.Document = document;
      // The Manipulate and Delete privilege checks are suspended only while the rendition is read.
      using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
      {
        DocumentPrivilege.Manipulate,
        DocumentPrivilege.Delete
      }))
      {
        documentProperties.Rendition = document.DefaultRenditionOfLatestRevision;
      }

      documentProperties.DeleteNotesAfterRedaction = props.DeleteNotes;
      // One option drives two settings: bitonal redaction output, and the inverse of the page
      // layout's color flag.
      documentProperties.ConvertRedactionToBitonal = props.ConvertToBW;
      documentStorageProperties.PageLayoutProperties.UseColor = !props.ConvertToBW;


      foreach ( Note redaction in documentProperties.Rendition.Notes.GetRedactions())
      {
        // Note coordinates are truncated to whole pixels, e.g. a position of (10.7, 20.2) becomes
        // (10, 20).
        System.Drawing.Point positionPoint = new System.Drawing.Point((int)redaction.Position.X, (int)redaction.Position.Y);
        System.Drawing.Size noteSize = new System.Drawing.Size((int)redaction.Size.Width, (int)redaction.Size.Height);

        documentProperties.ImageModifications.Add(extractMarkup(redaction, positionPoint, noteSize, FontUtility.GetFontInfo(session.DataSourceName, redaction.NoteType.FontID)));
      }

      // With no redaction notes nothing is stored, and the run is traced and marked as Error.
      if (documentProperties.ImageModifications.HasItems())
      {
        Document? redactedDocument = null;
        try
        {
          using (session.Security.OverrideDocumentTypePrivilegeChecks())
          using (session.Security.OverrideNoteTypePrivilegeChecks())
          {
            StorageProvider documentStorageObject = new StorageProvider(session);
            using (PageDataList pageDataList = new PageDataList())
            {
              redactedDocument = documentStorageObject.StoreRedaction(pageDataList, documentStorageProperties);
            }
          }
        }
        catch (Exception ex)
        {
          args.WorkflowTrace.Write(ex.Message);
          args.LastExecutionStatus = LastExecutionStatus.Error;

          return ExecutionResult.None;
        }

        if (redactedDocument != null)
        {
          // Each document receives the other's ID, so the link can be followed from either side.
          if (props.FillDocHandleKW)
          {
            this.FillDocumentHandleKeywords(session, args.WorkflowTrace, document, redactedDocument.ID); // DocSet = FillDocHandleKW
            this.FillDocumentHandleKeywords(session, args.WorkflowTrace, redactedDocument, document.ID); // DocSet = FillDocHandleKW
          }

          // When the client cannot show a separate display, the run only writes a trace line and
          // still ends with status None.
          if (props.Display) // DocSet = DisplayOutput
          {
            // The legacy Display Output option converts the task to a ViewFramedirect task; here it is a configuration option.
            if (args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.DisplaySeparate))
            {
              return new ExecutionResult(this.CreateSuspendedTask(session, document, redactedDocument, args));
            }
            else
            {
              args.WorkflowTrace.Write("Client does not support the display document suspended task type");
            }
          }
        }
        else
        {
          args.WorkflowTrace.Write("Redacted document could not be created");
          args.LastExecutionStatus = LastExecutionStatus.Error;
        }
      }
      else
      {
        args.WorkflowTrace.Write("Document does not contain any redaction notes");
        args.LastExecutionStatus = LastExecutionStatus.Error;
      }

      return ExecutionResult.None;
    }

    /// <summary>
    /// Nothing is done when the display task resumes; the redacted document has already been stored
    /// by Execute.
    /// </summary>
    public override ExecutionResult Resume(
      ISession session,
      IWorkItem item,
      IQueue queue,
      Configuration configuration,
      ITaskExecutionArgs args,
      ISuspendedTask resumedTask)
    {
      Guard.VerifyArgumentNotNull(session,      nameof(session));
      Guard.VerifyArgumentNotNull(item,         nameof(item));
      Guard.VerifyArgumentNotNull(configuration,nameof(configuration));
      Guard.VerifyArgumentNotNull(args,         nameof(args));
      Guard.VerifyArgumentNotNull(resumedTask,  nameof(resumedTask));

      return ExecutionResult.None;
    }

    /// <summary>
    /// Push pin, freehand and stamp notes map directly. Label, free and callout flavors, and any
    /// flavor not listed, fall through to the display flag check: a label note flagged
    /// ShowRedaction becomes Redaction, otherwise Highlight.
    /// </summary>
    private static RedactionFlavor redactionType(NoteType type)
    {
        switch (type.NoteFlavor)
        {
            case NoteTypeFlavor.Label:
                break;
            case NoteTypeFlavor.Free:
                break;
            case NoteTypeFlavor.CalloutLine:
                break;
            case NoteTypeFlavor.CalloutLineLeft:
                break;
            case NoteTypeFlavor.PushPin:
                return RedactionFlavor.Pushpin;
            case NoteTypeFlavor.FreeHand:
                return RedactionFlavor.Freehand;
            case NoteTypeFlavor.StampText:
                return RedactionFlavor.Stamp;
        }
        if (type.NoteTypeDisplayFlag.HasFlag(NoteTypeDisplayFlag.ShowRedaction))
        {
            return RedactionFlavor.Redaction;
        }
        return RedactionFlavor.Highlight;
    }
    /// <summary>
    /// Returns a task that displays the redacted document as a separate document alongside the
    /// original.
    /// </summary>
    private Meldanix.Workflow.SuspendedTasks.DisplaySeparateSuspendedTask CreateSuspendedTask(
      Session session,
      Document document,
      Document redactedDoc,
      ITaskExecutionArgs args)
    {
      var dsst = new Meldanix.Workflow.SuspendedTasks.DisplaySeparateSuspendedTask(document);
      dsst.DisplayItems = redactedDoc.AsEnumerable();
      dsst.DisplayType = Meldanix.Workflow.Shared.DisplayItemType.SeparateDocument;

      return dsst;
    }

    /// <summary>
    /// Does nothing unless the document has the handle keyword type and its lock allows keyword
    /// changes. The document is stored only when the keyword was added, and a failed add is traced.
    /// </summary>
    private void FillDocumentHandleKeywords(Session session, IWorkflowTrace trace, Document doc, long id)
    {
      if (WorkflowUtils.IsKeywordTypeOnDocument(doc, DocHandleKeywordTypeID) &&
          doc.IsActionAllowed(DocumentLockActions.KeywordModify).IsAllowed)
      {
        if (_taskExecutionUtils.Keywords.TryAddKeywordToDocument(
          session, trace, doc, DocHandleKeywordTypeID, Convert.ToDecimal(id)))
        {
          WorkflowServerUtils.StoreDocument(session, doc, StorageType.Document, StorageOptions.ModifyKeywords, true);
        }
        else
        {
          trace.Write("Document handle could not be set");
        }
      }
    }

  }
}
