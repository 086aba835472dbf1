namespace WopiHost
{
    using System.Xml.Serialization;

	/// <summary>
	/// One action element of an app in the WOPI discovery document: the file extension it
	/// serves, its action name (view, edit, ...), the URL template of the editor and the
	/// capabilities the host must support.
	/// </summary>
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	public partial class wopidiscoveryNetzoneAppAction {
		
		private string nameField;
		
		private string extField;
		
		private string urlsrcField;
		
		private string requiresField;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string name {
			get {
				return this.nameField;
			}
			set {
				this.nameField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string ext {
			get {
				return this.extField;
			}
			set {
				this.extField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string urlsrc {
			get {
				return this.urlsrcField;
			}
			set {
				this.urlsrcField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string requires {
			get {
				return this.requiresField;
			}
			set {
				this.requiresField = value;
			}
		}
	}
}
