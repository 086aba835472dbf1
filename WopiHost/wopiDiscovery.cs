namespace WopiHost
{
    using System.Xml.Serialization;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Xml.Serialization.XmlRootAttribute("wopi-discovery", Namespace="", IsNullable=false)]
	public partial class wopidiscovery {
		
		private wopidiscoveryNetzone netzoneField;
		
		private wopidiscoveryProofkey proofkeyField;
		
		[System.Xml.Serialization.XmlElementAttribute("net-zone")]
		public wopidiscoveryNetzone netzone {
			get {
				return this.netzoneField;
			}
			set {
				this.netzoneField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute("proof-key")]
		public wopidiscoveryProofkey proofkey {
			get {
				return this.proofkeyField;
			}
			set {
				this.proofkeyField = value;
			}
		}
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	public partial class wopidiscoveryNetzone {
		
		private wopidiscoveryNetzoneApp[] appField;
		
		private string nameField;
		
		[System.Xml.Serialization.XmlElementAttribute("app")]
		public wopidiscoveryNetzoneApp[] app {
			get {
				return this.appField;
			}
			set {
				this.appField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string name {
			get {
				return this.nameField;
			}
			set {
				this.nameField = value;
			}
		}
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	public partial class wopidiscoveryNetzoneApp {
		
		private wopidiscoveryNetzoneAppAction[] actionField;
		
		private string nameField;

		private string favIconUrlField;

		private bool checkLicenseField;

		[System.Xml.Serialization.XmlElementAttribute("action")]
		public wopidiscoveryNetzoneAppAction[] action {
			get {
				return this.actionField;
			}
			set {
				this.actionField = value;
			}
		}
		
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
		public string favIconUrl {
			get {
				return this.favIconUrlField;
			}
			set {
				this.favIconUrlField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool checkLicense {
			get {
				return this.checkLicenseField;
			}
			set {
				this.checkLicenseField = value;
			}
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	public partial class wopidiscoveryProofkey {
		
		private string oldvalueField;
		
		private string valueField;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string oldvalue {
			get {
				return this.oldvalueField;
			}
			set {
				this.oldvalueField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string value {
			get {
				return this.valueField;
			}
			set {
				this.valueField = value;
			}
		}
	}
}
