using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;

using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Integrations.Server;

namespace Meldanix.Integrations.WebServicesPublishing.Core
{
	/// <summary>
	/// Creates and implements an IEISHandler object for Autofill in the context
	/// of the WebServices Publishing Integration Adaptor.  Encompasses the
	/// creation of XML schemas for the WSDL, as well as the execution of all
	/// operations as specified in the WSP Server Online Help.
	/// </summary>
	public class AutofillHandlerBase : CategoryHandlerBase
	{
		/// <summary>
		/// String constant used for identifying the 'KeysetData' element in Autofill XML requests.
		/// </summary>
		public const string KeysetData = "KeysetData";

		/// <summary>
		/// String constant used for identifying the 'Primary_key' element in Autofill XML requests.
		/// </summary>
		public const string PrimaryKey = "Primary_key";

		/// <summary>
		/// String constant used for identifying the 'Secondary_keys' element in Autofill XML requests.
		/// </summary>
		public const string SecondaryKeys = "Secondary_keys";

		private Keyset _keyset;

		/// <summary>
		/// AutofillHandlerBase constructor
		/// </summary>
		/// <param name="session">The OnBase session</param>
		/// <param name="operation">The Gateway operation</param>
		/// <param name="projectNamespace">The project namespace</param>
		public AutofillHandlerBase(Session session, EISGatewayOperation operation, string projectNamespace)
			: base(session, operation, projectNamespace)
		{
			// Resolved once per handler from the operation's ObjectID; every schema and update
			// call below reads this keyset.
			_keyset = Keyset.GetKeysets(_session).Find(CurrentOperation.ObjectID);
		}

		/// <summary>
		/// Builds the input schema for the corresponding operation so that the
		/// WSDL can be generated for the caller.
		/// </summary>
		/// <returns>The XML schema</returns>
		public override XmlSchema GetRequestSchema()
		{
			EISActionType type = CurrentOperation.ActionType;

			XmlSchema schema = new XmlSchema();
			schema.TargetNamespace = ProjectNamespace;
			// Child elements must be namespace-qualified, because updateAutofill finds them only
			// through the ns0 prefix bound to ProjectNamespace.
			schema.ElementFormDefault = XmlSchemaForm.Qualified;

			XmlSchemaElement root = new XmlSchemaElement();
			root.Name = CurrentOperation.CanonicalName;
			XmlSchemaComplexType complexType = new XmlSchemaComplexType();
			XmlSchemaSequence sequence = null;

			if (type == EISActionType.Update)
			{
				sequence = generateSequenceForAutofillUpdate();
			}
			else
			{
				throw new Exception(string.Format("Operation {0} not supported in CustomQuery category.", type));
			}

			complexType.Particle = sequence;
			root.SchemaType = complexType;
			schema.Items.Add(root);

			return schema;
		}

		/// <summary>
		/// Builds the output schema for the corresponding operation so that the
		/// WSDL can be generated for the caller.
		/// </summary>
		/// <returns>The XML schema</returns>
		public override XmlSchema GetResponseSchema()
		{
			EISActionType type = CurrentOperation.ActionType;

			var schema = new XmlSchema();
			schema.TargetNamespace = ProjectNamespace;
			// Qualified for the same reason as the request schema, so the response elements sit in
			// ProjectNamespace.
			schema.ElementFormDefault = XmlSchemaForm.Qualified;

			var root = new XmlSchemaElement();
			root.Name = CurrentOperation.CanonicalName + "Response";
			var complexType = new XmlSchemaComplexType();
			XmlSchemaSequence sequence = null;

			if (type == EISActionType.Update)
			{
				sequence = generateResponseSequenceWithSimpleType(BooleanType);
			}
			else
			{
				throw new Exception(string.Format("Operation {0} not supported in {1} category.", type, CurrentOperation.ObjectType));
			}

			complexType.Particle = sequence;
			root.SchemaType = complexType;
			schema.Items.Add(root);

			return schema;
		}


		/// <summary>
		/// This method creates XmlSchemaSequence for converting it to Request Schema for AutofillUpdate Operation.
		/// </summary>
		/// <returns> Returns the complete XmlSchemaSequence and then the request schema can be created using this XmlSchemaSequence Object.</returns>
		private XmlSchemaSequence generateSequenceForAutofillUpdate()
		{
			XmlSchemaSequence schemaSequence = new XmlSchemaSequence();

			XmlSchemaElement keysetData = new XmlSchemaElement();
			keysetData.Name = KeysetData;

			XmlSchemaComplexType keysetDataComplexType = new XmlSchemaComplexType();

			XmlSchemaSequence keysetDataSequence = new XmlSchemaSequence();

			//Generate Schema for Primary Key Element
			XmlSchemaElement primKey = new XmlSchemaElement();
			primKey.Name = PrimaryKey;

			XmlSchemaComplexType primKeyComplexType = new XmlSchemaComplexType();

			XmlSchemaSequence primKeySequence = new XmlSchemaSequence();

			// The primary element is named after the op item whose keyword type is the keyset's
			// primary keyword type, so the request's Primary_key child must use that op item's
			// canonical name.
			var primaryKeyWordOpItem = CurrentOperation.GetOpItems(_session).Find(
				opitem => opitem.ObjectType == EISFieldType.KeywordType && opitem.ObjectID == _keyset.PrimaryKeywordTypeID);
			primKeySequence.Items.Add(new XmlSchemaElement()
			{
				Name = primaryKeyWordOpItem.CanonicalName,
				SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace)
			});

			primKeyComplexType.Particle = primKeySequence;

			primKey.SchemaType = primKeyComplexType;
			keysetDataSequence.Items.Add(primKey);

			//Generate Schema for Secondary Keys Element
			XmlSchemaElement secondaryKeys = new XmlSchemaElement();
			secondaryKeys.Name = SecondaryKeys;

			XmlSchemaComplexType secondaryKeysComplexType = new XmlSchemaComplexType();

			XmlSchemaSequence secondaryKeysSequence = new XmlSchemaSequence();

			// Only top-level keyword op items, with ParentObjectID 0, are candidates for secondary
			// elements.
			var secondaryOpItems = EISServiceUtil.Filter(CurrentOperation.GetOpItems(_session),
				opitem => opitem.ObjectType == EISFieldType.KeywordType && opitem.ParentObjectID == 0);
			foreach (var scOpItem in secondaryOpItems)
			{
				var keyword = _keyset.KeywordTypes.Find(scOpItem.ObjectID);
				// Keywords outside the keyset are left out, and so is the primary keyword type, so
				// it appears only under Primary_key.
				if (keyword != null && keyword.ID != _keyset.PrimaryKeywordTypeID)
				{
					secondaryKeysSequence.Items.Add(new XmlSchemaElement()
					{
						Name = scOpItem.CanonicalName,
						SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace)
					});
				}
			}

			secondaryKeysComplexType.Particle = secondaryKeysSequence;
			secondaryKeys.SchemaType = secondaryKeysComplexType;
			keysetDataSequence.Items.Add(secondaryKeys);

			keysetDataComplexType.Particle = keysetDataSequence;
			keysetData.SchemaType = keysetDataComplexType;
			schemaSequence.Items.Add(keysetData);

			return schemaSequence;
		}

		/// <summary>
		/// Executes the operation as specified in the corresponding message.
		/// Only the Update operation is supported; it updates the Autofill
		/// keyset from the request XML.
		/// </summary>
		/// <param name="inputMessage">The XML message</param>
		/// <returns>XML message to return for the given operation, if applicable</returns>
		public override string ExecuteOperation(string inputMessage)
		{

			string outputXml = string.Empty;

			// With no current operation nothing runs and an empty string is returned.
			if (CurrentOperation != null)
			{
				EISActionType type = CurrentOperation.ActionType;

				if (type == EISActionType.Update)
				{
					outputXml = updateAutofill(inputMessage);
				}
				else
				{
					throw new Exception(string.Format("Operation {0} not supported in {1} category.", type, CurrentOperation.ObjectType));
				}
			}

			return outputXml;
		}


		/// <summary>
		/// This methods updates the autofill based on request XML.
		/// </summary>
		/// <param name="inputXml">The request XML document</param>
		/// <param name="includeDisplayColumns">Not used.</param>
		/// <returns>The response XML holding a result of true for a successful update operation.</returns>
		private string updateAutofill(string inputXml, bool includeDisplayColumns = false)
		{
			// Load keys into XmlDocument from XmlDataString
			XmlDocument xml = new XmlDocument();
			SecureXmlDocument.SecureLoadXml(xml, inputXml);

			XmlNamespaceManager nsmgr = new XmlNamespaceManager(xml.NameTable);
			// Unprefixed names in XPath match only elements with no namespace, so a prefix is
			// bound to the project namespace for the qualified request elements.
			nsmgr.AddNamespace("ns0", ProjectNamespace);

			// Build keyword list based on Autofill operations
			KeywordList keyList = new KeywordList();

			XmlNode primaryKeyNode = xml.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName +
				"/ns0:" + KeysetData + "/ns0:" + PrimaryKey, nsmgr);
			if (primaryKeyNode == null)
			{
				throw new Common.Core.Integrations.Exceptions.BadRequestException("Primary key node not found");
			}
			// Only the first child of Primary_key is read. Its local name must equal an op item's
			// canonical name, otherwise addKeyword adds nothing and that item is not marked
			// available.
			addKeyword(keyList, primaryKeyNode.ChildNodes[0]);

			XmlNode secondaryKeysNodes = xml.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName +
				"/ns0:" + KeysetData + "/ns0:" + SecondaryKeys, nsmgr);
			if (secondaryKeysNodes != null)
			{
				foreach (XmlNode scKeyNode in secondaryKeysNodes.ChildNodes)
				{
					// Empty values and the blank-date placeholder are skipped. They add no keyword
					// and do not mark their op item available, so a required secondary left blank
					// is reported as missing.
					if (!string.IsNullOrEmpty(scKeyNode.InnerText) && scKeyNode.InnerText != BlankDateFormat)
					{
						addKeyword(keyList, scKeyNode);
					}
				}
			}

			// This must run after every addKeyword call, because markOpItemAsAvailable sets the
			// flags this check reads. If validation fails, nothing is written.
			validateParameters();

			// Write keyset to database and file
			WSPAutofillUtility.CreateKeysetOrWriteToFile(_session, _keyset, primaryKeyNode.ChildNodes[0].InnerText, keyList);

			var outputXmlBuilder = new StringBuilder();
			// The declaration is omitted so the output is a bare element. For an operation named
			// Foo the output is <FooResponse><FooResult>true</FooResult></FooResponse> in
			// ProjectNamespace.
			using (XmlWriter xw = XmlWriter.Create(outputXmlBuilder, new XmlWriterSettings { OmitXmlDeclaration = true }))
			{
				xw.WriteStartElement(CurrentOperation.CanonicalName + "Response", ProjectNamespace);
				xw.WriteStartElement(CurrentOperation.CanonicalName + "Result", ProjectNamespace);
				xw.WriteValue(true);
				xw.WriteEndElement();
				xw.WriteEndElement();
			}
			return outputXmlBuilder.ToString();
		}

		/// <summary>
		/// This method find the opitem corresponding to the keyword node and adds keyword to the keylist object.
		/// </summary>
		/// <param name="keylist">Keyword list object to add keyword value to.</param>
		/// <param name="keywordNode">One of Primary/Secondary keyword nodes present in Xml argument for Autofill Update Request.</param>
		private void addKeyword(KeywordList keylist, XmlNode keywordNode)
		{
			// The op item is matched by local name only, so the element's namespace plays no part
			// here.
			EISGatewayOpItem opitem = CurrentOperation.OpItems.Find(it => it.CanonicalName == keywordNode.LocalName);
			if (opitem != null)
			{
				// Marks the item as supplied for the required-item check in validateParameters.
				markOpItemAsAvailable(keywordNode.LocalName, EISFieldType.KeywordType);
				var keywordValue = KeywordType.FromID(_session.DataSourceName, opitem.ObjectID)
					.CreateKeyword(_session);
				// The raw text is given to the keyword as a normalized string, so its format must
				// suit the keyword type.
				keywordValue.SetNormalizedString(keywordNode.InnerText);
				keylist.Add(keywordValue);
			}
		}

		/// <summary>
		/// Validates the parameters for the operation such as required parameters, Those are missing etc.
		/// </summary>
		private void validateParameters()
		{
			// Update and validate dictionary
			updateRequiredItemDictionary();

			var requestvalidationErrors = new List<string>();
			// Only keyword op items still flagged false produce errors, one message per missing
			// item.
			AppendValidationErrorMessages(from kvp in _requiredItemsDictionary where kvp.Key.ObjectType == EISFieldType.KeywordType && kvp.Value == false select kvp.Key, Keyword, requestvalidationErrors);

			CheckForErrors(requestvalidationErrors);
		}

		/// <summary>
		/// Appends the validation error messages to list of validation errors for missing items.
		/// </summary>
		/// <param name="missingOpItems">List of opitems which are missing.</param>
		/// <param name="missingType">Missing type enum.</param>
		/// <param name="validationErrors">List of validation errors.</param>
		public static void AppendValidationErrorMessages(IEnumerable<EISGatewayOpItem> missingOpItems, string missingType, List<string> validationErrors)
		{
			// A null sequence adds nothing; it is not treated as an error.
			if (missingOpItems != null)
			{
				validationErrors.AddRange(missingOpItems.Select(opitem => string.Format("{0} '{1}' is required.", missingType, opitem.CanonicalName)));
			}
		}

		/// <summary>
		/// Gets the missing opitems based on beow logic.
		/// All the opitems whose OpItemType field matches the FieldType parameter given and whose IsAvailable flag is passed as false.
		/// </summary>
		/// <param name="fieldType">The type of the opitems.</param>
		/// <returns>List of opitems which are missing.</returns>
		private IEnumerable<EISGatewayOpItem> GetMissingItems(EISFieldType fieldType)
		{
			// Same filter as validateParameters, but for any given field type.
			return from kvp in _requiredItemsDictionary
				   where kvp.Key.ObjectType == fieldType && kvp.Value == false
				   select kvp.Key;
		}

		/// <summary>
		/// Checks for errors and accordingly throws the exception.
		/// </summary>
		/// <param name="requestvalidationErrors">The requestvalidation errors.</param>
		public static void CheckForErrors(List<string> requestvalidationErrors)
		{
			// An empty list returns normally. Otherwise every message goes into a single
			// exception, after a "Failed to execute operation." line, so two missing items give
			// three lines.
			if (requestvalidationErrors.Count > 0)
			{
				StringBuilder message = new StringBuilder();
				message.AppendLine(string.Format("Failed to execute operation."));
				message.AppendLine(string.Join(Environment.NewLine, requestvalidationErrors));
				throw new Exception(message.ToString());
			}
		}

	}
}
