/*
 * Wraps three stored records behind one set of properties: the template itself, a per-user
 * privilege record and a category record. Most boolean options are bits of the template record's
 * flags; they are read with literal masks and written through setFlag with TemplateFlags members,
 * while two privilege bits are read-only. The object converts to an Element for exchange and to
 * the core TemplateInfo type, and Clone copies its settings into another existing Template.
 */
using System;
using Meldanix.Common.Core.DocumentComposition;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Types;

namespace Meldanix.DocumentComposition.Shared.Data {
  public class Template {
    internal readonly global::FenteLor.dctemplate _dctemplate;
    internal readonly global::FenteLor.usergdctemplate _usergdctemplate;
    internal readonly global::FenteLor.dccategory _dccategory;
  
    /// <summary>
    /// The template record is required, and the privilege and category records start as new empty
    /// ones; the wider constructors replace them after this one runs.
    /// </summary>
    public Template(global::FenteLor.dctemplate dctemplate) {
      _dctemplate = dctemplate;
      _usergdctemplate = new global::FenteLor.usergdctemplate();
      _dccategory = new global::FenteLor.dccategory();
    }

    public Template(global::FenteLor.dctemplate dctemplate, global::FenteLor.usergdctemplate usergdctemplate)
      : this(dctemplate) {
      _usergdctemplate = usergdctemplate;
    }

    public Template(global::FenteLor.dctemplate dctemplate, global::FenteLor.dccategory dccategory)
      : this(dctemplate) {
      _dccategory = dccategory;
    }

    public Template(global::FenteLor.dctemplate dctemplate, global::FenteLor.usergdctemplate usergdctemplate, global::FenteLor.dccategory dccategory)
      : this(dctemplate) {
      _usergdctemplate = usergdctemplate;
      _dccategory = dccategory;
    }

    public Template() : this(new global::FenteLor.dctemplate(), new global::FenteLor.usergdctemplate(), new global::FenteLor.dccategory())
    { }

    public string Name {
      get { return _dctemplate.dctemplatename; }
      set { _dctemplate.dctemplatename = value; }
    }

    public long ID {
      get { return _dctemplate.dctemplatenum; }
      set { _dctemplate.dctemplatenum = value; }
    }


    public long DestDocumentTypeID {
      get { return _dctemplate.destdoctypenum; }
      set { _dctemplate.destdoctypenum = value; }
    }

    /// <summary>
    /// Raw flag bits; the boolean properties below read and write single bits of this same value.
    /// </summary>
    public long Flags {
      get { return _dctemplate.flags; }
      set { _dctemplate.flags = value; }
    }

    public long DocID {
      get { return _dctemplate.itemnum; }
      set { _dctemplate.itemnum = value; }
    }

    /// <summary>
    /// The stored number is cast without a range check, so a number with no matching member gives
    /// an unnamed enum value.
    /// </summary>
    public TemplateType Type {
      get { return (TemplateType) _dctemplate.templatetype; }
      set { _dctemplate.templatetype = (long) value; }
    }

    public long ScriptID {
      get { return _dctemplate.vbscriptnum; }
      set { _dctemplate.vbscriptnum = value; }
    }

    public string EmailSender {
      get { return _dctemplate.emailfrom; }
      set { _dctemplate.emailfrom = value; }
    }

    public string EmailRecipients {
      get { return _dctemplate.emailto; }
      set { _dctemplate.emailto = value; }
    }

    public string EmailSubject {
      get { return _dctemplate.emailsubject; }
      set { _dctemplate.emailsubject = value; }
    }

    public string EmailBody {
      get { return _dctemplate.mailmessagetext; }
      set { _dctemplate.mailmessagetext = value; }
    }

    /// <summary>
    /// Not kept in any record, and sent out only through ToElement.
    /// </summary>
    public string DestinationDocumentTypeName { get; set; }

    /// <summary>
    /// Stored as 1 or 0, and any value above zero reads as true, so zero and negative values read
    /// false.
    /// </summary>
    public bool TemplateDisabled {
      get { return _dctemplate.templatedisabled > 0;}
      set {
        if(value)
          _dctemplate.templatedisabled = 1;
        else
          _dctemplate.templatedisabled = 0;
      }
    }

    public long TestingSourceID {
      get { return _dctemplate.testingsourcenum; }
      set { _dctemplate.testingsourcenum = value;}
    }

    public long TestingXmlID {
      get { return _dctemplate.obblobnum; }
      set { _dctemplate.obblobnum = value;}
    }

    public TestingSourceType TestingSourceType {
      get { return (TestingSourceType) _dctemplate.testingsourcetype; }
      set { _dctemplate.testingsourcetype = (long) value; }
    }

    /// <summary>
    /// Clone copies this value, but ToElement and ToTemplateInfo do not send it.
    /// </summary>
    public long MaxFragmentID {
      get { return _dctemplate.maxfragmentid; }
      set { _dctemplate.maxfragmentid = value;}
    }

    /// <summary>
    /// Kept in the template record's fontnum field.
    /// </summary>
    public long ConvertedFromLegacyTemplateID {
      get { return _dctemplate.fontnum; }
      set { _dctemplate.fontnum = value;}
    }

    public ImageFormatOptions ImageOptions {
      get { return (ImageFormatOptions) _dctemplate.imageoptions; }
      set { _dctemplate.imageoptions = (long) value; }
    }

    public PdfOptions PdfOptions {
      get { return (PdfOptions) _dctemplate.pdfoptions; }
      set { _dctemplate.pdfoptions = (long) value; }
    }

    /// <summary>
    /// Raw privilege bits from the per-user record, from which CanEditPreview and DisablePrinting
    /// are derived.
    /// </summary>
    public long Privileges {
      get { return _usergdctemplate.dctemplateprivs; }
      set { _usergdctemplate.dctemplateprivs = value; }
    }

    public long CategoryID {
      get { return _dccategory.dccategorynum; }
      set { _dccategory.dccategorynum = value; }
    }

    public string CategoryName {
      get { return _dccategory.dccategoryname; }
      set { _dccategory.dccategoryname = value; }
    }


    /// <summary>
    /// Privilege bit 4 of the per-user record; it is read-only here and changes only by writing
    /// Privileges.
    /// </summary>
    public bool CanEditPreview {
      get { return (Privileges & 4) > 0; }
    }

    /// <summary>
    /// Privilege bit 8 of the per-user record, read the same way.
    /// </summary>
    public bool DisablePrinting {
      get { return (Privileges & 8) > 0; }
    }

    /// <summary>
    /// Each flag getter tests a literal mask on the raw flags while its setter passes a
    /// TemplateFlags member, so a change to either side must keep the two in step.
    /// </summary>
    public bool ForceDocumentType {
      get { return (_dctemplate.flags & 2) > 0; }
      set { setFlag(value, TemplateFlags.ForceDocumentType); }
    }

    public bool InheritKeywords {
      get { return (_dctemplate.flags & 4) > 0; }
      set { setFlag(value, TemplateFlags.InheritKeywords); }
    }

    public bool DisableImportDialog {
      get { return (_dctemplate.flags & 8) > 0; }
      set { setFlag(value, TemplateFlags.DisableImportDialog); }
    }

    public bool ForcePreview {
      get { return (_dctemplate.flags & 16) > 0; }
      set { setFlag(value, TemplateFlags.ForcePreview); }
    }

    public bool SendEmail {
      get { return (_dctemplate.flags & 32) > 0; }
      set { setFlag(value, TemplateFlags.SendEmail); }
    }

    public bool ConvertedFromOldDocumentComposition {
      get { return (_dctemplate.flags & 64) > 0; }
      set { setFlag(value, TemplateFlags.ConvertedFromOldDocumentComposition); }
    }

    public bool ArchiveAsDocx {
      get { return (_dctemplate.flags & 128) > 0; }
      set { setFlag(value, TemplateFlags.ArchiveAsDocx); }
    }

    public bool ArchiveAsPDF {
      get { return (_dctemplate.flags & 256) > 0; }
      set { setFlag(value, TemplateFlags.ArchiveAsPDF); }
    }

    public bool ArchiveAsTIFF {
      get { return (_dctemplate.flags & 512) > 0; }
      set { setFlag(value, TemplateFlags.ArchiveAsTIFF); }
    }

    public bool IsUnityScript {
      get { return (_dctemplate.flags & 1024) > 0; }
      set { setFlag(value, TemplateFlags.IsUnityScript); }
    }

    public bool AllowFormFields {
      get { return (_dctemplate.flags & 2048) > 0; }
      set { setFlag(value, TemplateFlags.AllowFormFields); }
    }

    public bool ViewAfterArchiving {
      get { return (_dctemplate.flags & 8192) > 0; }
      set { setFlag(value, TemplateFlags.ViewAfterArchiving); }
    }

    /// <summary>
    /// Its mask, 4096, is lower than ViewAfterArchiving's 8192, so these properties are not in bit
    /// order.
    /// </summary>
    public bool ContainsTemplateReferenceInfiniteLoop {
      get { return (_dctemplate.flags & 4096) > 0; }
      set { setFlag(value, TemplateFlags.ContainsTemplateReferenceInfiniteLoop); }
    }

    /// <summary>
    /// Sets the option with OR or clears it with AND NOT, leaving the other bits alone, then
    /// converts the result to a 32-bit value before storing it; with flags 18 and an option of 16,
    /// setting keeps 18 and clearing gives 2.
    /// </summary>
    private void setFlag(bool val, TemplateFlags option) {
      if (val)
        _dctemplate.flags = Meldanix.Common.OnBaseUtility.ConvertToInt32((TemplateFlags) _dctemplate.flags | option);
      else
        _dctemplate.flags = Meldanix.Common.OnBaseUtility.ConvertToInt32((TemplateFlags) _dctemplate.flags & ~option);
    }

    /// <summary>
    /// Copies settings into an existing target, which must not be null. ID, DocID, category,
    /// privileges, TemplateDisabled, DestinationDocumentTypeName and ConvertedFromLegacyTemplateID
    /// are not copied, so the target keeps its own values.
    /// </summary>
    public void Clone(Template clone) {
      // The name, destination type, flags and type are copied through the raw record, and the rest
      // through properties that write the same record fields.
      clone._dctemplate.dctemplatename = _dctemplate.dctemplatename;
      clone._dctemplate.destdoctypenum = _dctemplate.destdoctypenum;
      // All flag bits move at once, including ContainsTemplateReferenceInfiniteLoop and
      // ConvertedFromOldDocumentComposition.
      clone._dctemplate.flags = _dctemplate.flags;
      clone._dctemplate.templatetype = _dctemplate.templatetype;

      clone.MaxFragmentID = MaxFragmentID;
      clone.EmailBody = EmailBody;
      clone.EmailRecipients = EmailRecipients;
      clone.EmailSender = EmailSender;
      clone.EmailSubject = EmailSubject;
      clone.ScriptID = ScriptID;
      clone.TestingSourceID = TestingSourceID;
      clone.TestingSourceType = TestingSourceType;
      clone.TestingXmlID = TestingXmlID;
      clone.PdfOptions = PdfOptions;
      clone.ImageOptions = ImageOptions;
    }

    /// <summary>
    /// Writes only the properties listed here: the archive-format, script and loop flags,
    /// CategoryID, and the testing and output options are left out, and templateType is sent as 0
    /// whatever Type holds.
    /// </summary>
    public Element ToElement() {
      PropertyBag properties = new PropertyBag();
      properties["name"] = Name;
      properties["id"] = ID;
      properties["docID"] = DocID;
      properties["templateType"] = 0;//The old DC Admin tool used to send this to the DC API.
      properties["forcePreview"] = ForcePreview;
      properties["viewAfterArchiving"] = ViewAfterArchiving;
      properties["forceDocumentType"] = ForceDocumentType;
      properties["allowFormFields"] = AllowFormFields;
      properties["inheritKeywords"] = InheritKeywords;
      properties["disableImportDialog"] = DisableImportDialog;
      properties["sendEmail"] = SendEmail;
      properties["emailSender"] = EmailSender;
      properties["emailRecipients"] = EmailRecipients;
      properties["emailSubject"] = EmailSubject;
      properties["emailBody"] = EmailBody;
      properties["destDocumentTypeID"] = DestDocumentTypeID;
      properties["destDocumentTypeName"] = DestinationDocumentTypeName;
      properties["disabled"] = TemplateDisabled;

      return new Element("Element", properties);
    }

    /// <summary>
    /// Maps to the core TemplateInfo: CategoryID travels as TemplateGroupID and DisablePrinting as
    /// IsPrintingDisabled, and both privilege-based values come from the per-user record.
    /// </summary>
    public TemplateInfo ToTemplateInfo() {
      return new TemplateInfo {
        ID = this.ID,
        Name = this.Name,
        DocID = this.DocID,
        TemplateGroupID = this.CategoryID,
        ForceDocumentType = this.ForceDocumentType,
        ForcePreview = this.ForcePreview,
        ViewAfterArchiving = this.ViewAfterArchiving,
        AllowFormFields = this.AllowFormFields,
        InheritKeywords = this.InheritKeywords,
        DisableImportDialog = this.DisableImportDialog,
        DestinationDocTypeID = this.DestDocumentTypeID,
        ScriptID = this.ScriptID,
        IsUnityScript = this.IsUnityScript,
        ContainsTemplateReferenceInfiniteLoop = this.ContainsTemplateReferenceInfiniteLoop,
        SendEmail = this.SendEmail,
        EmailBody = this.EmailBody,
        EmailRecipients = this.EmailRecipients,
        EmailSender = this.EmailSender,
        EmailSubject = this.EmailSubject,
        ArchiveAsDocx = this.ArchiveAsDocx,
        ArchiveAsPdf = this.ArchiveAsPDF,
        ArchiveAsTiff = this.ArchiveAsTIFF,
        ImageOptions = this.ImageOptions,
        PdfOptions = this.PdfOptions,
        CanEditPreview = this.CanEditPreview,
        IsPrintingDisabled = this.DisablePrinting
      };
    }
  }
}
