/*
 * Describes one attribute defined for a workspace template: its ID, name, owning template, data
 * type, data length and sequence number. Each property maps directly to a column of the underlying
 * row, with no checks or conversions beyond the enum cast. The ID and Name properties back the
 * indexed-by-ID and indexed-by-name interfaces that the class declares.
 */
namespace Meldanix.Core.Collaboration.Data {

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = @"WorkspaceAttribute", Namespace = @"")]
    public class WorkspaceAttribute
        : Meldanix.Data.Legacy.DataObjectContainer<FenteLor.cbwksattr>, Meldanix.Data.Legacy.IDataIndexed, Meldanix.Data.Legacy.IDataIndexedById, Meldanix.ICoreObjectIndexedById, Meldanix.Data.Legacy.IDataIndexedByName, Meldanix.ICoreObjectIndexedByName, Meldanix.ICoreObjectIndexed {

        /// <summary>Initializes a new instance of the WorkspaceAttribute class</summary>
        public WorkspaceAttribute() : 
                base() {
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long ID {
            get {
                // The ID is stored in the attributenum column.
                return base.dataObject.attributenum;
            }
            set {
                base.dataObject.attributenum = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return base.dataObject.attributename;
            }
            set {
                base.dataObject.attributename = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long WorkspaceTemplateID {
            get {
                // Links the attribute to its template; WorkspaceAttributeList.FilterForTemplate
                // matches on this value.
                return base.dataObject.wkstemplatenum;
            }
            set {
                base.dataObject.wkstemplatenum = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public AttributeDataType DataType {
            get {
                // The stored integer is cast to AttributeDataType with no range check; the setter
                // stores the enum's numeric value.
                return ((AttributeDataType)(base.dataObject.attrdatatype));
            }
            set {
                base.dataObject.attrdatatype = System.Convert.ToInt64(value);
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long AttributeDataLength {
            get {
                // Stores the attribute's data length in the datalength column, with no check
                // against DataType.
                return base.dataObject.datalength;
            }
            set {
                base.dataObject.datalength = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long SequenceNumber {
            get {
                return base.dataObject.seqnum;
            }
            set {
                base.dataObject.seqnum = value;
            }
        }
    }

}
