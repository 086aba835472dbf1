/*
 * Compiles an XML mapping configuration into a tree of MappedItem nodes once, at construction, and
 * then walks incoming XML messages against that tree. compileMapping turns Field, XmlAttribute and
 * NodeValue nodes into leaf items and ComplexType nodes into nested WorkViewClass items.
 * ProcessMappings checks the message root, then internalProcessMappings descends level by level:
 * it sets search-key values, reads each leaf's source values, optionally rewrites them through an
 * expression evaluator and passes them to the handler. Search-key items keep the SourceValue
 * written during processing, so that state lives on the shared tree between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml;
using Meldanix.Integrations.EISWorkflowMessaging;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks
{
	internal class XmlToOnBaseMapper
	{
		/// <summary>
		/// Mapping nodes without this attribute are skipped entirely by compileMapping, whatever
		/// their name.
		/// </summary>
		private const string MapDestinationName_AttributeName = "Name";

		private const string MapField_NodeName = "Field";
		private const string Mapping_NodeName = "Mapping";
		private const string ExpressionMapping_NodeName = "Expression";
		private const string PropertyMapping_NodeName = "Property";
		private const string KeywordMapping_NodeName = "Keyword";
		private const string WorkViewAttributeMapping_NodeName = "WVAttribute";
		private const string WorkViewSearchKey_NodeName = "WVSearchKey";
		private const string ComplexMapping_NodeName = "ComplexType";
		private const string XmlSelectSourceData_XPath = "./{0}";
		/// <summary>
		/// Besides Field (child element text), values can come from an attribute on the current
		/// source node or from that node's own text; getSourceXmlValues handles all three.
		/// </summary>
		private const string MAPATTRIBUTE_NODENAME = "XmlAttribute";
		private const string MAPNODEVALUE_NODENAME = "NodeValue";

		#region Member variables

		private XmlDocument _xmlConfigDoc = null;
		/// <summary>
		/// Built in the constructor and reused by every ProcessMappings call; only search-key
		/// SourceValue fields change afterwards.
		/// </summary>
		private MappedItem _mappingRoot = null;
		private string _dataSourceName = null;
		#endregion Member variables

		#region Constructors
		//Constructor
		internal XmlToOnBaseMapper(string dataSourceName, XmlDocument xmlConfigDoc)
		{
			_xmlConfigDoc = xmlConfigDoc;
			_dataSourceName = dataSourceName;

			// 'root' node is supplied by default
			_mappingRoot = CreateMappedItem(xmlConfigDoc.DocumentElement.Name, null, MappedItem.MappedObjectTypeEnum.WorkViewClass,
											MappedItem.UpdateModeEnum.Replace, MappedItem.MapValueFrom.Field);

			// Runs after the root exists because compiled items are added beneath it. The root is
			// passed WorkViewClass explicitly, so CreateMappedItem gives it no destination data
			// and no DestinationInfo.
			compileMapping(xmlConfigDoc.DocumentElement, _mappingRoot);
		}

		#endregion Constructors

		#region Properties

		internal MappedItem MappingRoot
		{
			get { return _mappingRoot; }
		}

		#endregion Properties

		#region Helper methods

		/// <summary>
		/// Only nodes that have children and attributes are considered, so a self-closing node such
		/// as &lt;Field Name="x"/&gt; adds nothing. Each Mapping child of a Field-like node becomes
		/// one leaf item. A ComplexType becomes a WorkViewClass item and is compiled recursively,
		/// so nested XML maps to nested items.
		/// </summary>
		private void compileMapping(XmlNode node, MappedItem mappingItem)
		{
			foreach (XmlNode tmpNode in node.ChildNodes)
			{
				if (tmpNode.HasChildNodes && tmpNode.Attributes != null)
				{
					XmlNode destName = tmpNode.Attributes.GetNamedItem(MapDestinationName_AttributeName);

					if (destName != null)
					{
						if ((tmpNode.Name == MapField_NodeName) || 
							(tmpNode.Name == MAPATTRIBUTE_NODENAME) ||
							(tmpNode.Name == MAPNODEVALUE_NODENAME))
						{
							// Bucketize all Mappings into various MappedItem items
							MappedItem.MapValueFrom fromType = getMapSourceType(tmpNode.Name);

							foreach (XmlNode fieldChildNode in tmpNode.ChildNodes)
							{
								if (fieldChildNode.HasChildNodes && fieldChildNode.Name == Mapping_NodeName)
								{
									// Read the expression
									XmlNode xmlexpression = fieldChildNode.SelectSingleNode(ExpressionMapping_NodeName);
									string expression = (xmlexpression != null) ? xmlexpression.InnerText.Trim() : string.Empty;

									MappedItem.MappedObjectTypeEnum mapobjType = MappedItem.MappedObjectTypeEnum.None;
									XmlNode mapTypeNode = null;
									// Precedence is WVAttribute, then Keyword, then Property. If
									// none is present the type stays None and the node null, and
									// CreateMappedItem returns null, so the mapping is dropped.
									getMapObjectType(fieldChildNode, out mapobjType, out mapTypeNode);

									// Determine map destination type
									MappedItem.UpdateModeEnum mode = MappedItem.UpdateModeEnum.Replace;
									XmlNode search = fieldChildNode.SelectSingleNode(WorkViewSearchKey_NodeName);
									// Only the text "True", in any case, selects Search; any other
									// text or a missing node keeps Replace.
									if (search != null && string.Equals(search.InnerText, "True", StringComparison.InvariantCultureIgnoreCase))
									{
										mode = MappedItem.UpdateModeEnum.Search;
									}

									var item = CreateMappedItem(destName.Value, mapTypeNode, mapobjType, mode, fromType);
									if (item != null)
									{
										// The expression is HTML-decoded, so an escaped form such
										// as &lt; in the config reaches the evaluator as <.
										item.Expression = HttpUtility.HtmlDecode(expression);
										mappingItem.Add(item);
									}
								}
							}
						}
						else if (tmpNode.Name == ComplexMapping_NodeName)
						{
							// Mapping a WorkView object
							var item = CreateMappedItem(destName.Value, tmpNode);
							if (item != null)
							{
								mappingItem.Add(item);
								// Recursion adds the ComplexType's own children beneath the new
								// item, not beneath the current parent.
								compileMapping(tmpNode, item);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Translates the three accepted node names into value sources: Field to Field,
		/// XmlAttribute to Attribute and NodeValue to NodeValue.
		/// </summary>
		private MappedItem.MapValueFrom getMapSourceType(string nodeName)
		{
			MappedItem.MapValueFrom fromType = MappedItem.MapValueFrom.None;
			if (nodeName == MapField_NodeName)
			{
				fromType = MappedItem.MapValueFrom.Field;
			}
			else if (nodeName == MAPATTRIBUTE_NODENAME)
			{
				fromType = MappedItem.MapValueFrom.Attribute;
			}
			else if (nodeName == MAPNODEVALUE_NODENAME)
			{
				fromType = MappedItem.MapValueFrom.NodeValue;
			}

			if (fromType == MappedItem.MapValueFrom.None)
			{
				throw new System.Exception(string.Format("Unknown Mapping type found '{0}'", nodeName));
			}

			return fromType;
		}

		private static void getMapObjectType(XmlNode fieldChildNode, out MappedItem.MappedObjectTypeEnum mapobjType, out XmlNode mapTypeNode)
		{
			mapobjType = MappedItem.MappedObjectTypeEnum.None;
			mapTypeNode = null;

			var wvAttrib = fieldChildNode.SelectSingleNode(WorkViewAttributeMapping_NodeName);
			var keywordType = fieldChildNode.SelectSingleNode(KeywordMapping_NodeName);
			var propertyType = fieldChildNode.SelectSingleNode(PropertyMapping_NodeName);

			if (wvAttrib != null)
			{
				mapobjType = MappedItem.MappedObjectTypeEnum.WorkViewAttribute;
				mapTypeNode = wvAttrib;
			}
			else if (keywordType != null)
			{
				mapobjType = MappedItem.MappedObjectTypeEnum.Keyword;
				mapTypeNode = keywordType;
			}
			else if (propertyType != null)
			{
				mapobjType = MappedItem.MappedObjectTypeEnum.Property;
				mapTypeNode = propertyType;
			}
		}

		/// <summary>
		/// A root name mismatch throws rather than returning false. The result is true when the
		/// handler accepted at least one mapping anywhere in the tree, and only then is
		/// PostProcessMapping called.
		/// </summary>
		internal bool ProcessMappings(ITaskExecutionUtils taskExecutionUtils, MapperExecutionHandlerBase handler, XmlDocument xmlDocData, IEISExpressionEvaluator expressionEvaluator = null)
		{
			bool anyMappingsProcessed = false;
			// Check namespace and body element names against the map's sourcedata
			if (xmlDocData.DocumentElement.LocalName == _mappingRoot.SourceName)
			{
				Trace(handler.Session, WorkflowTraceLevel.Verbose,
						"Processing EIS Message Mappings on message with root '{0}#{1}' by handler {2}",
						(xmlDocData.NamespaceURI == null) ? string.Empty : xmlDocData.DocumentElement.NamespaceURI,
						xmlDocData.DocumentElement.LocalName,
						handler.HandlerName()
						);

				anyMappingsProcessed = internalProcessMappings(taskExecutionUtils, _mappingRoot, xmlDocData.DocumentElement, handler, expressionEvaluator);
				if (anyMappingsProcessed)
				{
					handler.PostProcessMapping();
				}
			}
			else
			{
				throw new Exception(string.Format("Unexpected XML root name '{0}'.  Expected '{1}'", xmlDocData.DocumentElement.Name, _mappingRoot.SourceName));
			}
			return anyMappingsProcessed;
		}

		/// <summary>
		/// Throws if the source node's LocalName differs from the item's SourceName by an exact
		/// comparison. FindChildNode matches children ignoring case and prefix, so a child that
		/// differs only in case passes that search and then throws here.
		/// </summary>
		private bool internalProcessMappings(ITaskExecutionUtils taskExecutionUtils, MappedItem mappedItem, XmlNode curSourceNode, MapperExecutionHandlerBase handler, IEISExpressionEvaluator expressionEvaluator)
		{
			bool anyMappingsProcessed = false;
			if (curSourceNode.LocalName == mappedItem.SourceName)
			{
				// Runs before the leaf mappings, so the search items handed to the handler carry
				// values from this source node.
				initializeSearchKeys(mappedItem, curSourceNode);

				// Only leaves of the handler's own object type are processed here; nested
				// WorkViewClass items follow in the second loop.
				foreach (MappedItem kw in mappedItem.GetChildrenOfMappingType(handler.ObjectTypeHandled).ToList())
				{
					var values = getSourceXmlValues(curSourceNode, kw);
					if (values != null && values.Length > 0)
					{
						// Example: for values ["5","7"] and an expression that doubles,
						// finalValues is ["10","14"]. A failed evaluation or a null result keeps
						// the raw value at that index.
						var finalValues = new string[values.Length];

						for (int valuesIndex = 0; valuesIndex < values.Length; valuesIndex++)
						{
							string rawValue = values[valuesIndex];
							if (expressionEvaluator != null && !string.IsNullOrWhiteSpace(kw.Expression))
							{
								object result = null;
								bool expressionSucceeded = expressionEvaluator.EvaluateExpression(kw.Expression, rawValue, out result);
								if (expressionSucceeded)
								{
									if (result != null)
									{
										rawValue = result.ToString();
									}
								}
								else
								{
									Trace(handler.Session, WorkflowTraceLevel.Error, "Expression execution failed. '{0}' : '{1}' on '{2}'", curSourceNode, kw.Expression, rawValue);
								}
							}
							finalValues[valuesIndex] = rawValue;
						}
						// The list is built again for each leaf, so the search items passed to the
						// handler reflect the SourceValue set above.
						var searchMappedItems = mappedItem.GetSearchMapItems(handler.ObjectTypeHandled).ToList();

						// The handler receives every transformed value and also the first
						// untransformed value.
						if (handler.ProcessMapping(taskExecutionUtils, kw, finalValues, values[0], searchMappedItems))
						{
							anyMappingsProcessed = true;
						}
					}
				}

				// Each matching child XML node is processed separately, so a repeated element
				// applies the nested mappings once per occurrence.
				foreach (MappedItem nextMappedItems in mappedItem.GetChildrenOfMappingType(MappedItem.MappedObjectTypeEnum.WorkViewClass))
				{
					var childXmlNodes = FindChildNode(curSourceNode, nextMappedItems.SourceName);
					foreach (var xmlNode in childXmlNodes)
					{
						if (internalProcessMappings(taskExecutionUtils, nextMappedItems, xmlNode, handler, expressionEvaluator))
						{
							anyMappingsProcessed = true;
						}
					}
				}
			}
			else
			{
				throw new System.Exception(string.Format("Unexpected source XML node name '{0}'.  Expected '{1}'", curSourceNode.LocalName, mappedItem.SourceName));
			}
			return anyMappingsProcessed;
		}

		/// <summary>
		/// Copies the trimmed-free InnerText of the first matching child into each Search-mode
		/// child item. If nothing matches, SourceValue keeps whatever it held from an earlier
		/// message.
		/// </summary>
		private void initializeSearchKeys(MappedItem baseMappedItem, XmlNode curSourceNode)
		{
			foreach (MappedItem kw in baseMappedItem.Children.FindAll(delegate (MappedItem mp)
			{
				return (mp.Mode == MappedItem.UpdateModeEnum.Search);
			}))
			{
				var xmlMappedItems = FindChildNode(curSourceNode, kw.SourceName);
				if (xmlMappedItems.Count > 0)
				{
					kw.SourceValue = xmlMappedItems[0].InnerText;
				}
			}
		}

		/// <summary>
		/// Field returns the trimmed text of every matching non-empty child, or null when none
		/// match, so that leaf is skipped. Attribute always returns one value, an empty string if
		/// the attribute is missing, so the handler is still called. NodeValue returns the node's
		/// whole trimmed InnerText, including descendant text.
		/// </summary>
		private string[] getSourceXmlValues(XmlNode curSourceNode, MappedItem mapping)
		{
			string[] value = null;

			if (mapping.MapFrom == MappedItem.MapValueFrom.Field)
			{
				var xmlNodes = FindChildNode(curSourceNode, mapping.SourceName);
				if (xmlNodes.Count > 0)
				{
					value = new string[xmlNodes.Count];
					int cnt = 0;
					foreach (XmlNode nd in xmlNodes)
					{
						value[cnt++] = nd.InnerText.Trim();
					}
				}
			}
			else if (mapping.MapFrom == MappedItem.MapValueFrom.Attribute)
			{
				value = new string[1];
				value[0] = FindAttributeValue(curSourceNode, mapping.SourceName);
			}
			else if (mapping.MapFrom == MappedItem.MapValueFrom.NodeValue)
			{
				value = new string[1];
				value[0] = curSourceNode.InnerText.Trim();
			}
			return value;
		}

		/// <summary>
		/// Removes all characters up to and including the first ':' from the argument string,
		/// provided at least one character follows the colon.
		/// </summary>
		private static string RemoveXmlNamespace(string xmlName)
		{
			// Example: "ns:Amount" becomes "Amount", while "Amount" and "ns:" come back unchanged.
			int endIndex = xmlName.IndexOf(':');
			if (endIndex >= 0 && xmlName.Length > endIndex + 1)
			{
				xmlName = xmlName.Substring(endIndex + 1);
			}
			return xmlName;
		}


		/// <summary>
		/// Children count as empty and are dropped when their InnerXml is whitespace and they have
		/// no attributes, as with &lt;Amount/&gt; or &lt;Amount&gt; &lt;/Amount&gt;.
		/// </summary>
		private static List<XmlNode> FindChildNode(XmlNode complexNode, string searchName)
		{
			searchName = RemoveXmlNamespace(searchName);

			var returnValues = new List<XmlNode>();

			foreach (XmlNode nd in complexNode.ChildNodes)
			{
				string compareName = RemoveXmlNamespace(nd.Name);
				if (string.Compare(searchName, compareName, StringComparison.OrdinalIgnoreCase) == 0)
				{
					// Child node found
					// Now, check to see if this node is valid or "empty"
					if (!string.IsNullOrWhiteSpace(nd.InnerXml) || nd.Attributes.Count > 0)
					{
						returnValues.Add(nd);
					}
				}
			}
			return returnValues;
		}

		private static string FindAttributeValue(XmlNode complexNode, string attributeName)
		{
			string attribValue = string.Empty;
			// The indexer yields null for a missing attribute, which this method turns into an
			// empty string.
			var aNode = complexNode.Attributes[attributeName];
			if (aNode != null)
			{
				attribValue = aNode.Value;
			}

			return attribValue;
		}

		/// <summary>
		/// Returns null when no object type can be determined: the type is None and either no node
		/// was given or the node's name is not one of Property, Keyword, WVAttribute or
		/// ComplexType.
		/// </summary>
		private MappedItem CreateMappedItem(
			string name,
			XmlNode xmlMappingNode = null,
			MappedItem.MappedObjectTypeEnum mappedObjectType = MappedItem.MappedObjectTypeEnum.None,
			MappedItem.UpdateModeEnum mode = MappedItem.UpdateModeEnum.Replace,
			MappedItem.MapValueFrom mapFrom = MappedItem.MapValueFrom.Field)
		{
			MappedItem newMappedItem = null;

			if (mappedObjectType == MappedItem.MappedObjectTypeEnum.None && xmlMappingNode != null)
			{
				// Evaluate the eis mapping node
				mappedObjectType = GetMappedObjectType(xmlMappingNode);
			}

			if (mappedObjectType != MappedItem.MappedObjectTypeEnum.None)
			{
				newMappedItem = new MappedItem(this, name, mode, false, mappedObjectType, mapFrom);
				// The item's MappedObjectType picks the destination-data builder; WorkViewClass
				// items get null here.
				newMappedItem.DestinationData = SetMappedDestinationData(newMappedItem.MappedObjectType, xmlMappingNode);
				if (xmlMappingNode != null)
				{
					newMappedItem.DestinationInfo = xmlMappingNode.InnerText;
				}
			}

			return newMappedItem;
		}

		private static MappedItem.MappedObjectTypeEnum GetMappedObjectType(XmlNode xmlMappingNode = null)
		{
			var retValue = MappedItem.MappedObjectTypeEnum.None;
			if (xmlMappingNode != null)
			{
				if (xmlMappingNode.Name == PropertyMapping_NodeName)
				{
					retValue = MappedItem.MappedObjectTypeEnum.Property;
				}
				else if (xmlMappingNode.Name == KeywordMapping_NodeName)
				{
					retValue = MappedItem.MappedObjectTypeEnum.Keyword;
				}
				else if (xmlMappingNode.Name == WorkViewAttributeMapping_NodeName)
				{
					retValue = MappedItem.MappedObjectTypeEnum.WorkViewAttribute;
				}
				else if (xmlMappingNode.Name == ComplexMapping_NodeName)
				{
					retValue = MappedItem.MappedObjectTypeEnum.WorkViewClass;
				}
			}
			return retValue;
		}

		#endregion Helper Methods

		#region Accessor helper methods

		internal static string parseMapString(string inStr)
		{
			// This method assumes that the supplied string is in the format:
			// [TableName].[ColumnName]

			inStr = inStr.TrimStart();
			// Only text after the last ']' is kept, and only if something follows it. Example:
			// "[Docs]Title" yields "Title", "[T].C" yields ".C", and "[T].[C]" comes back whole
			// because nothing follows its last bracket.
			if (inStr.StartsWith("["))
			{
				var lastBracketIndex = inStr.LastIndexOf(']');
				if (lastBracketIndex >= 0 && inStr.Length > lastBracketIndex + 1)
				{
					return inStr.Substring(lastBracketIndex + 1);
				}
			}
			return inStr;
		}

		#endregion Accessor helper methods

		#region Helper methods

		/// <summary>
		/// Throws for any type outside the four handled cases; CreateMappedItem never passes None
		/// here.
		/// </summary>
		private MappedItem.OBTypeData SetMappedDestinationData(MappedItem.MappedObjectTypeEnum mappedType, XmlNode xmlMappingNode)
		{
			MappedItem.OBTypeData retData = null;
			switch (mappedType)
			{
				case MappedItem.MappedObjectTypeEnum.Property:
					{
						retData = MessageBrokerPropertyExecutionHandler.CreateMapData(xmlMappingNode);
						break;
					}
				case MappedItem.MappedObjectTypeEnum.Keyword:
					{
						retData = MessageBrokerDocumentExecutionHandler.CreateMapData(xmlMappingNode);
						break;
					}
				case MappedItem.MappedObjectTypeEnum.WorkViewAttribute:
					{
						retData = MessageBrokerWorkViewExecutionHandler.CreateMapData(_dataSourceName, xmlMappingNode);
						break;
					}
				case MappedItem.MappedObjectTypeEnum.WorkViewClass:
					{
						break;
					}
				default:
					{
						throw new System.Exception("Unknown MappedItem.MappedObjectType on map node");
					}
			}
			// Set mapping information
			return retData;
		}


		#endregion Helper methods
		#region debug helpers
		/// <summary>
		/// Writes a header, then the recursive dump of the tree from the root at depth 0, then a
		/// footer.
		/// </summary>
		public string Dump()
		{
			StringBuilder dumpBuilder = new StringBuilder(10000);

			dumpBuilder.AppendLine("---------- BEGIN ----------");
			dumpBuilder.AppendFormat("XmlToOnBaseMapper dump:");
			dumpBuilder.AppendLine();

			_mappingRoot.Dump(dumpBuilder, 0);

			dumpBuilder.AppendLine("---------- END ----------");

			return dumpBuilder.ToString();
		}

		#endregion

		/// <summary>
		/// Critical messages go through WriteAlways and every other level through Write, each with
		/// the same arguments.
		/// </summary>
		public static void Trace(Session session, WorkflowTraceLevel level, string message, params object[] args)
		{
			var trace = Meldanix.Workflow.Core.Trace.WorkflowTrace.GetWorkflowTrace((ISession)session);
			if (WorkflowTraceLevel.Critical == level)
				trace.WriteAlways(level, 1, message, args);
			else
				trace.Write(level, 1, message, args);

		}

	}
}
