/*
 * Defines three row types tagged with the ABAP names RFC_DB_FLD, RFC_DB_OPT and TAB512, each
 * paired with a collection class that carries the same ABAP name. Row properties carry both a
 * BAPIInformation ABAP name and an XML element name. Each table class wraps the untyped List of
 * CollectionBase in members typed to its own row class. GetElementType and CreateNewRow let
 * generic code find and instantiate the row type without knowing it at compile time.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using Meldanix.SAPIntegration.Common.SAPTypes;
namespace Meldanix.SAPIntegration.Data
{
/// <remarks/>
[System.Serializable()]
[BAPIInformation(ABAPName="RFC_DB_FLD")]
public class RFC_DB_FLD : ISAPType {
    
    /// <summary>
    /// Each row property carries two names: the BAPIInformation ABAPName for the SAP side and the
    /// XmlElement name for XML. Here both are FIELDNAME, and they must be edited together to stay
    /// aligned.
    /// </summary>
    private string _Fieldname;
    /// <remarks/>
    [BAPIInformation(ABAPName="FIELDNAME")]
     [System.Xml.Serialization.XmlElementAttribute("FIELDNAME", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Fieldname {
        get {
            return this._Fieldname;
        }
        set {
            this._Fieldname = value;
        }
    }
    

    
    /// <summary>
    /// Offset and Length are strings, so no numeric parsing happens here. Any caller that converts
    /// them must handle empty or non-numeric text.
    /// </summary>
    private string _Offset;
    /// <remarks/>
    [BAPIInformation(ABAPName="OFFSET")]
     [System.Xml.Serialization.XmlElementAttribute("OFFSET", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Offset {
        get {
            return this._Offset;
        }
        set {
            this._Offset = value;
        }
    }
    

    
    private string _Length;
    /// <remarks/>
    [BAPIInformation(ABAPName="LENGTH")]
     [System.Xml.Serialization.XmlElementAttribute("LENGTH", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Length {
        get {
            return this._Length;
        }
        set {
            this._Length = value;
        }
    }
    

    
    private string _Type;
    /// <remarks/>
    [BAPIInformation(ABAPName="TYPE")]
     [System.Xml.Serialization.XmlElementAttribute("TYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Type {
        get {
            return this._Type;
        }
        set {
            this._Type = value;
        }
    }
    

    
    private string _Fieldtext;
    /// <remarks/>
    [BAPIInformation(ABAPName="FIELDTEXT")]
     [System.Xml.Serialization.XmlElementAttribute("FIELDTEXT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Fieldtext {
        get {
            return this._Fieldtext;
        }
        set {
            this._Fieldtext = value;
        }
    }
}


/// <remarks/>
[System.Serializable()]
[BAPIInformation(ABAPName="RFC_DB_FLD")]
public class RFC_DB_FLDTable : System.Collections.CollectionBase, ISAPType {
#region Converted Methods
/// <summary>
/// Lets code that holds the table only as a CollectionBase learn its row class. This is the same
/// type that CreateNewRow builds.
/// </summary>
public System.Type GetElementType()
{
    return typeof(RFC_DB_FLD);
}

public object CreateNewRow()
{
    // Returns a new empty row but does not add it. The caller must pass it to Add to make it part
    // of the table.
    return new RFC_DB_FLD();
}

public Meldanix.SAPIntegration.Data.RFC_DB_FLD this[int index] {
    get {
        // The cast throws InvalidCastException if another kind of object was added through the
        // untyped IList interface that CollectionBase also exposes. An index outside 0..Count-1
        // throws ArgumentOutOfRangeException.
        return (Meldanix.SAPIntegration.Data.RFC_DB_FLD)(this.List[index]);
    }
    set {
        this.List[index] = value;
    }
}

public int Add(Meldanix.SAPIntegration.Data.RFC_DB_FLD value)
{
        // Returns the zero-based position of the new row, for example 0 for the first row added.
        // The same instance may be added twice, but CollectionBase rejects null with
        // ArgumentNullException.
        return this.List.Add(value);
}

public void Insert(int index, Meldanix.SAPIntegration.Data.RFC_DB_FLD value)
{
        this.List.Insert(index, value);
}

public int IndexOf(Meldanix.SAPIntegration.Data.RFC_DB_FLD value)
{
        // Matching uses Equals, which RFC_DB_FLD does not override, so only the same instance is
        // found. A different row with equal field values returns -1.
        return this.List.IndexOf(value);
}

public bool Contains(Meldanix.SAPIntegration.Data.RFC_DB_FLD value)
{
        return this.List.Contains(value);
}

public void Remove(Meldanix.SAPIntegration.Data.RFC_DB_FLD value)
{
        // Removes the first occurrence of that instance. CollectionBase throws ArgumentException
        // if the row is not in the table.
        this.List.Remove(value);
}

public void CopyTo(Meldanix.SAPIntegration.Data.RFC_DB_FLD[] array, int index)
{
        // Copies the rows starting at array[index], so the array needs at least index + Count
        // slots. For example, 3 rows copied at index 2 need a length of 5.
        this.List.CopyTo(array, index);
}
#endregion
}


/// <remarks/>
[System.Serializable()]
[BAPIInformation(ABAPName="RFC_DB_OPT")]
public class RFC_DB_OPT : ISAPType {
    
    /// <summary>
    /// RFC_DB_OPT carries a single TEXT string under the same ABAP and XML name, and that string
    /// defaults to null.
    /// </summary>
    private string _Text;
    /// <remarks/>
    [BAPIInformation(ABAPName="TEXT")]
     [System.Xml.Serialization.XmlElementAttribute("TEXT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Text {
        get {
            return this._Text;
        }
        set {
            this._Text = value;
        }
    }
}


/// <remarks/>
[System.Serializable()]
[BAPIInformation(ABAPName="RFC_DB_OPT")]
public class RFC_DB_OPTTable : System.Collections.CollectionBase, ISAPType {
#region Converted Methods
/// <summary>
/// Mirrors RFC_DB_FLDTable. It reports RFC_DB_OPT, matching what CreateNewRow returns.
/// </summary>
public System.Type GetElementType()
{
    return typeof(RFC_DB_OPT);
}

public object CreateNewRow()
{
    return new RFC_DB_OPT();
}

public Meldanix.SAPIntegration.Data.RFC_DB_OPT this[int index] {
    get {
        // Throws InvalidCastException for a non-RFC_DB_OPT entry added through the untyped IList
        // interface.
        return (Meldanix.SAPIntegration.Data.RFC_DB_OPT)(this.List[index]);
    }
    set {
        this.List[index] = value;
    }
}

public int Add(Meldanix.SAPIntegration.Data.RFC_DB_OPT value)
{
        // Rejects null through CollectionBase validation, and returns the zero-based index of the
        // new row.
        return this.List.Add(value);
}

public void Insert(int index, Meldanix.SAPIntegration.Data.RFC_DB_OPT value)
{
        this.List.Insert(index, value);
}

public int IndexOf(Meldanix.SAPIntegration.Data.RFC_DB_OPT value)
{
        // Matches by reference, because RFC_DB_OPT does not override Equals.
        return this.List.IndexOf(value);
}

public bool Contains(Meldanix.SAPIntegration.Data.RFC_DB_OPT value)
{
        return this.List.Contains(value);
}

public void Remove(Meldanix.SAPIntegration.Data.RFC_DB_OPT value)
{
        // Throws ArgumentException when the instance is not in the table.
        this.List.Remove(value);
}

public void CopyTo(Meldanix.SAPIntegration.Data.RFC_DB_OPT[] array, int index)
{
        this.List.CopyTo(array, index);
}
#endregion
}


/// <remarks/>
[System.Serializable()]
[BAPIInformation(ABAPName="TAB512")]
public class TAB512 : ISAPType {
    
    /// <summary>
    /// TAB512 carries a single string mapped to WA on both the ABAP and the XML side.
    /// </summary>
    private string _Wa;
    /// <remarks/>
    [BAPIInformation(ABAPName="WA")]
     [System.Xml.Serialization.XmlElementAttribute("WA", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Wa {
        get {
            return this._Wa;
        }
        set {
            this._Wa = value;
        }
    }
}


/// <remarks/>
[System.Serializable()]
[BAPIInformation(ABAPName="TAB512")]
public class TAB512Table : System.Collections.CollectionBase, ISAPType {
#region Converted Methods
/// <summary>
/// Mirrors the other table classes. It reports TAB512, the same type that CreateNewRow builds.
/// </summary>
public System.Type GetElementType()
{
    return typeof(TAB512);
}

public object CreateNewRow()
{
    return new TAB512();
}

public Meldanix.SAPIntegration.Data.TAB512 this[int index] {
    get {
        // Throws InvalidCastException for a non-TAB512 entry added through the untyped IList
        // interface, and ArgumentOutOfRangeException for a bad index.
        return (Meldanix.SAPIntegration.Data.TAB512)(this.List[index]);
    }
    set {
        this.List[index] = value;
    }
}

public int Add(Meldanix.SAPIntegration.Data.TAB512 value)
{
        // Rejects null through CollectionBase validation, and accepts the same row instance more
        // than once.
        return this.List.Add(value);
}

public void Insert(int index, Meldanix.SAPIntegration.Data.TAB512 value)
{
        this.List.Insert(index, value);
}

public int IndexOf(Meldanix.SAPIntegration.Data.TAB512 value)
{
        // Matches by reference only, because TAB512 does not override Equals.
        return this.List.IndexOf(value);
}

public bool Contains(Meldanix.SAPIntegration.Data.TAB512 value)
{
        return this.List.Contains(value);
}

public void Remove(Meldanix.SAPIntegration.Data.TAB512 value)
{
        // Throws ArgumentException when the instance is not in the table.
        this.List.Remove(value);
}

public void CopyTo(Meldanix.SAPIntegration.Data.TAB512[] array, int index)
{
        // The target array needs at least index + Count slots.
        this.List.CopyTo(array, index);
}
#endregion
}
}
