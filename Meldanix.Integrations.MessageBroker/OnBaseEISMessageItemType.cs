using Meldanix.Core;
using Meldanix.Core.Unity;
using Meldanix.Integrations.EISWorkflowMessaging;
using Meldanix.Integrations.Server;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;

namespace Meldanix.Integrations.MessageBroker
{
	/// <summary>
	/// Wraps an EIS message item type so the broker can publish a schema whose root element
	/// references the item type's own stored XSD.
	/// </summary>
	internal class OnBaseEISMessageItemType : OnBaseType
	{
		#region variables

		/// <summary> Object representing the EIS message item type.</summary>
		private EISMessageItemType _msgItemType;
		private XmlSchema _messageTypeSchema;

		#endregion variables

		/// <summary> Constructor for a base message type.
		/// </summary>
		/// <param name="session">OnBase session.</param>
		/// <param name="messagingType">Object that wraps an EIS operation used by message
		/// broker to generate a specific message format.</param>
		public OnBaseEISMessageItemType(Session session, IMessageGeneratorType messagingType) :
			base(session, messagingType)
		{
			// The item type is looked up once here; the guard below stops construction when no
			// item type has the operation's object ID.
			_msgItemType = EISMessageItemType.FromID(_session.DataSourceName, messagingType.Operation.ObjectID);
			Common.Guard.VerifyArgumentNotNull(_msgItemType, "EISMessageItemType", "Cannot find EISMessageItemType with Id {0}.", messagingType.Operation.ObjectID);
			_messageTypeSchema = this.getEISMessageItemTypeSchema();
		}

		/// <summary>
		/// Generate the schema to be used in the message
		/// </summary>
		/// <returns>XML schema to use in the message</returns>
		public override string GetMessageSchema()
		{
			XmlSchema schema = new XmlSchema();

			schema.TargetNamespace = this._messagingType.TargetNamespace;
			schema.ElementFormDefault = XmlSchemaForm.Qualified;

			XmlSchemaElement mainElement = new XmlSchemaElement();
			mainElement.Name = this._messagingType.Operation.CanonicalName;

			XmlSchemaComplexType type = new XmlSchemaComplexType();
			XmlSchemaSequence sequence = new XmlSchemaSequence();

			XmlSchema typeSchema = this.getEISMessageItemTypeSchema();
			XmlSchemaElement requiredElement = new XmlSchemaElement();
			// References the first item of the stored schema as the required element, so that
			// schema must start with a top-level element.
			requiredElement.RefName = new XmlQualifiedName((typeSchema.Items[0] as XmlSchemaElement).Name, typeSchema.TargetNamespace);

			sequence.Items.Add(requiredElement);
			// Related document attachment elements follow the required element in the same
			// sequence.
			this.addRelatedDocumentAttachments(sequence);

			type.Particle = sequence;
			mainElement.SchemaType = type;

			schema.Items.Add(mainElement);

			//make sure main schema compiles with required elements schema
			XmlSchemaSet val = new XmlSchemaSet();

			val.Add(schema);
			val.Add(typeSchema);

			//import schema for any complex types
			XmlSchemaImport import = new XmlSchemaImport();
			import.Namespace = typeSchema.TargetNamespace;
			import.SchemaLocation = (_msgItemType.Name + ".xsd");
			import.Schema = typeSchema;

			// A reference into another namespace resolves only through an import, so the import
			// is present while compiling in that case.
			if (typeSchema.TargetNamespace != schema.TargetNamespace)
			{
				schema.Includes.Add(import);
			}

			// Compiling both schemas together throws if the reference above does not resolve
			// against the stored schema's namespace.
			val.Compile();

			// The written output names the stored schema by location rather than inlining its
			// content.
			if (!schema.Includes.Contains(import))
			{
				schema.Includes.Add(import);
			}

			StringBuilder sb = new StringBuilder();

			using (UTF8Writer writer = new UTF8Writer(sb))
			{
				schema.Write(writer);
			}

			return sb.ToString();
		}

		/// <summary>
		/// The sequence of a message: the item type's own root element, then the related document
		/// attachments.
		/// </summary>
		protected override XmlSchemaSequence generateXmlSchemaSequence()
		{
			XmlSchemaSequence sequence = new XmlSchemaSequence();
			this.addMessageItemTypeSchema(sequence);
			this.addRelatedDocumentAttachments(sequence);
			return sequence;
		}

		private void addMessageItemTypeSchema(XmlSchemaSequence sequence)
		{
			var addMessageItemTypeSchema = _messageTypeSchema.Items[0] as XmlSchemaElement;

			sequence.Items.Add(addMessageItemTypeSchema);
		}

		private XmlSchema getEISMessageItemTypeSchema()
		{
			XmlSchema result = null;

			using (StringReader sr = new StringReader(EISMessageItemHandler.GetMessageItemHandler(_session.DataSourceName).GetConfigBlobData(_msgItemType.XsdBlobID)))
			{
				// A null resolver keeps the stored XSD from loading external includes or entities
				// while it is read.
				using (XmlReader reader = XmlReader.Create(sr, new XmlReaderSettings { XmlResolver = null }))
				{
					result = XmlSchema.Read(reader, null);
				}
			}

			return result;
		}
	}
}
