/*
 * Adapts a note data row to the INote interface. Most values are read straight from the row, while
 * printing, flags and stapling return fixed answers. Page and Text write back to the row, and the
 * note type wrapper is created on first use and cached. Position, size and revision members throw
 * NotImplementedException. NoteConverter gives a note row a short text form for display in
 * expandable property views.
 */
using System.ComponentModel;
using System.Globalization;
using Meldanix.Common;

namespace Meldanix.Disconnected.Core {
  internal sealed class Note : INote {
    private readonly NoteDataObject _dataObject;
    private NoteType _noteType;

    /// <summary>
    /// A null row is rejected here, so the members below can use _dataObject without checks.
    /// </summary>
    public Note(NoteDataObject dataObject) {
      Guard.VerifyArgumentNotNull(dataObject, "dataObject");
      _dataObject = dataObject;
    }

    public bool AlwaysPrint {
      get {
        return false;
      }
    }

    public bool AlwaysPrintIconOnly {
      get {
        return false;
      }
    }

    public System.DateTime CreationDateTime {
      get {
        return _dataObject.CreationDateTime;
      }
    }

    public string DisplayName {
      get {
        return _dataObject.DisplayName;
      }
    }

    public bool DisplayOnAllPages {
      get {
        return _dataObject.DisplayOnAllPages;
      }
    }

    public bool DisplayOnAllRevisions {
      get {
        // Returns the same row value as DisplayOnAllPages.
        return _dataObject.DisplayOnAllPages;
      }
    }

    public long ID {
      get {
        return _dataObject.LocalID;
      }
    }

    public long DocumentID {
      get {
        return _dataObject.DocumentID;
      }
    }

    public string Name {
      get {
        return _dataObject.Name;
      }
    }

    public string NameLocalized {
      get {
        // Returns the plain Name with no localization step.
        return _dataObject.Name;
      }
    }

    public bool NeverPrint {
      get {
        return true;
      }
    }

    public NoteDisplayFlags NoteFlags {
      get {
        return NoteDisplayFlags.None;
      }
    }

    public INoteType NoteType {
      get {
        // Wrapped once, so a later change to the row's note type is not reflected here.
        if (_noteType == null) {
          _noteType = new NoteType(_dataObject.NoteType);
        }
        return _noteType;
      }
    }

    public long OtherStapleID {
      get {
        return 0;
      }
    }

    public long Page {
      get {
        return _dataObject.Page;
      }
      set {
        _dataObject.Page = value;
      }
    }

    public long StapledDocumentID {
      get {
        return 0;
      }
    }

    public string Text {
      get {
        return _dataObject.Text;
      }
      set {
        _dataObject.Text = value;
      }
    }

    public long UserID {
      get {
        return _dataObject.UserID;
      }
    }

    public long DocumentRevisionID {
      get {
        throw new System.NotImplementedException();
      }
      set {
        throw new System.NotImplementedException();
      }
    }

    /// <summary>
    /// Create maps to the row's CanModify flag and Delete to CanDelete; any other privilege throws
    /// NotSupportedException, which names it.
    /// </summary>
    public bool CanI(Meldanix.NoteTypePrivilege privilege) {
      if (privilege == Meldanix.NoteTypePrivilege.Create) {
        return _dataObject.CanModify;
      }
      else if (privilege == Meldanix.NoteTypePrivilege.Delete) {
        return _dataObject.CanDelete;
      }
      else {
        throw new System.NotSupportedException(string.Format("NoteTypePrivilege {0} is not supported in the disconnected core.", privilege));
      }
    }

    public void GetPosition(out long X, out long Y) {
      throw new System.NotImplementedException();
    }

    public void GetSize(out long width, out long height) {
      throw new System.NotImplementedException();
    }

    public void SetPosition(long X, long Y) {
      throw new System.NotImplementedException();
    }

    public void SetSize(long width, long height) {
      throw new System.NotImplementedException();
    }
  }

  /// <summary>
  /// Lets a note row expand in a property view and show as one line of text.
  /// </summary>
  internal sealed class NoteConverter : ExpandableObjectConverter {
    public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destinationType) {
      if (destinationType == typeof(string)) {
        return true;
      }

      return base.CanConvertTo(context, destinationType);
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType) {
      NoteDataObject item = value as NoteDataObject;
      // Only note rows converted to string get the custom form: a DocumentID of 42 with title
      // Invoice gives "42, Invoice". Any other value or target type goes to the base converter.
      if (item != null && destinationType == typeof(string)) {
        return item.DocumentID.ToString() + ", " + item.Title;
      }

      return base.ConvertTo(context, culture, value, destinationType);
    }
  }
}
