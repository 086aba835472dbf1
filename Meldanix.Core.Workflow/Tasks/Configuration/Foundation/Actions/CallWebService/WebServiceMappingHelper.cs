/*
 * Turns the mapping section of a web-service configuration XML into objects and report tables.
 * GetWebMethodMappingInfo and GetWcfMethodMappingInfo each locate one method element by XPath in
 * their own document layout and hand it to GetMethodMappings, which gathers return value,
 * parameter, header and fault entries. For each entry, the element-level GetMappingInfo walks
 * nested TypeMember elements down to the leaves and builds a dotted name, and the string overload
 * reads each leaf's Mapping child into a MappingInfo.
 * MethodMappingInfo.GetConfigurationReportSettings then renders the four lists as report tables,
 * leaving out any with nothing mapped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallWebService
{
   internal static class WebServiceMappingHelper
   {
      public enum MappingType
      { None, Keyword, Property, Constant }

      /// <summary>
      /// Read-only record of one leaf mapping; which of KeywordTypeID, PropertyName or
      /// ConstantValue is filled depends on MappingType, and the others keep their defaults.
      /// </summary>
      public class MappingInfo
      {
         public MappingInfo(String name, MappingType mappingType, String value)
         {
            Name = name;
            MappingType = mappingType;
            switch (mappingType)
            {
               // Keyword text must parse as an Int32, otherwise Convert.ToInt32 throws and no
               // MappingInfo is created.
               case MappingType.Keyword: KeywordTypeID = Convert.ToInt32(value); break;
               case MappingType.Property: PropertyName = value; break;
               case MappingType.Constant: ConstantValue = value; break;
               case MappingType.None: break;
               // Only reachable with a cast integer outside the four enum members.
               default: throw new InvalidOperationException();
            }
         }

         public string Name { get; private set; }

         public MappingType MappingType { get; private set; }

         public long KeywordTypeID { get; private set; }

         public string PropertyName { get; private set; }

         public string ConstantValue { get; private set; }

         /// <summary>
         /// Produces, for example, "doc.Title = 12 (Keyword)"; a None mapping prints just the name.
         /// </summary>
         public override string ToString()
         {
            StringBuilder sb = new StringBuilder();
            sb.Append(Name);
            if (MappingType != MappingType.None)
            {
               sb.Append(" = ");
               switch (MappingType)
               {
                  case MappingType.Keyword: sb.Append(KeywordTypeID); break;
                  case MappingType.Property: sb.Append(PropertyName); break;
                  case MappingType.Constant: sb.Append(ConstantValue); break;
               }
               sb.Append(" (");
               sb.Append(MappingType);
               sb.Append(")");
            }
            return sb.ToString();
         }
      }

      /// <summary>
      /// The four lists are created empty and their setters are private, so callers fill them
      /// through the existing list instances.
      /// </summary>
      public class MethodMappingInfo
      {
         public MethodMappingInfo()
         {
            ReturnValue = new List<MappingInfo>();
            Parameters = new List<MappingInfo>();
            Headers = new List<MappingInfo>();
            Faults = new List<MappingInfo>();
         }

         public List<MappingInfo> ReturnValue { get; private set; }

         public List<MappingInfo> Parameters { get; private set; }

         public List<MappingInfo> Headers { get; private set; }

         public List<MappingInfo> Faults { get; private set; }

         /// <summary>
         /// Lazy iterator yielding at most four tables in fixed order: return value, parameters,
         /// headers, faults. A list that is empty, or whose entries are all None, produces no
         /// table.
         /// </summary>
         public IEnumerable<ConfigReportSetting> GetConfigurationReportSettings()
         {
            if (ReturnValue.Any(o => o.MappingType != MappingType.None))
            {
               yield return CreateTableFromMappingList(Strings.GetString("STR_OS_RETURN_VALUE"), ReturnValue);
            }

            if (Parameters.Any(o => o.MappingType != MappingType.None))
            {
               yield return CreateTableFromMappingList(Strings.GetString("STR_OS_PARAMETERS"), Parameters);
            }

            if (Headers.Any(o => o.MappingType != MappingType.None))
            {
               yield return CreateTableFromMappingList(Strings.GetString("STR_RC_HEADERS"), Headers);
            }

            if (Faults.Any(o => o.MappingType != MappingType.None))
            {
               yield return CreateTableFromMappingList(Strings.GetString("STR_OS_FAULTS"), Faults);
            }
         }

         private ConfigReportSettingTable CreateTableFromMappingList(String name, IEnumerable<MappingInfo> mappingInfoList)
         {
            // The name column appears only if at least one entry has a non-blank name; for
            // example, a return value mapped without names gives two-column rows of type and
            // target.
            bool nameExists = !mappingInfoList.All(o => String.IsNullOrWhiteSpace(o.Name));

            string[] commonColumns;
            if (nameExists)
            {
               commonColumns = new[]
                  {
                     Strings.GetString("STR_RC_NAME"),
                     Strings.GetString("STR_RC_TYPE"),
                     Strings.GetString("STR_OS_MAPPED_TO")
                  };
            }
            else
            {
               commonColumns = new[]
                  {
                     Strings.GetString("STR_RC_TYPE"),
                     Strings.GetString("STR_OS_MAPPED_TO")
                  };
            }
            ConfigReportSettingTable table = new ConfigReportSettingTable(name, commonColumns);

            foreach (MappingInfo mappingInfo in mappingInfoList)
            {
               // None entries have no case here, so they add no row, even though they count toward
               // the name check above.
               switch (mappingInfo.MappingType)
               {
                  case MappingType.Keyword:
                     if (nameExists)
                     {
                        table.AddRow(mappingInfo.Name, Strings.GetString("STR_OS_KEYWORD_TYPE"), mappingInfo.KeywordTypeID.ToString());
                     }
                     else
                     {
                        table.AddRow(Strings.GetString("STR_OS_KEYWORD_TYPE"), mappingInfo.KeywordTypeID.ToString());
                     }
                     break;
                  case MappingType.Property:
                     if (nameExists)
                     {
                        table.AddRow(mappingInfo.Name, Strings.GetString("STR_OS_PROPERTY"), mappingInfo.PropertyName);
                     }
                     else
                     {
                        table.AddRow(Strings.GetString("STR_OS_PROPERTY"), mappingInfo.PropertyName);
                     }
                     break;
                  case MappingType.Constant:
                     if (nameExists)
                     {
                        table.AddRow(mappingInfo.Name, Strings.GetString("STR_OS_CONSTANT"), mappingInfo.ConstantValue);
                     }
                     else
                     {
                        table.AddRow(Strings.GetString("STR_OS_CONSTANT"), mappingInfo.ConstantValue);
                     }
                     break;
               }
            }

            return table;
         }
      }

      public static MethodMappingInfo GetWebMethodMappingInfo(XmlDocument xmlDoc, string protocol, string methodName)
      {
         // Find the specified method first in case we have more than one protocol named this and one of those methods is invalid.
         //    <ProtocolList>
         //      <Protocol name="SOAP_1.1">
         //        <MethodList>
         //          <Method name="AddDocument">
         const string protocolMask = "/Config/ProtocolList/Protocol[@name='{0}']/MethodList/Method[@name='{1}']";
         string methodPath = String.Format(protocolMask, protocol, methodName);
         // A path matching nothing, or matching a non-element node, gives null, and
         // GetMethodMappings then returns an empty MethodMappingInfo.
         XmlElement xmlMethod = (xmlDoc.SelectSingleNode(methodPath)) as XmlElement;

         return GetMethodMappings(xmlMethod);
      }
      public static MethodMappingInfo GetWcfMethodMappingInfo(XmlDocument xmlDoc, string contractName, string methodName)
      {
         //<WebServiceInformation>
         //  <Contracts>
         //    <Contract name="DAVersion2.DocuShareWS">
         //      <Methods>
         //        <Method name="AddPropertySet">
         const string protocolMask = "/WebServiceInformation/Contracts/Contract[@name='{0}']/Methods/Method[@name='{1}']";
         string contractPath = String.Format(protocolMask, contractName, methodName);
         // Same handling as the web layout, for the WCF contract and method path.
         XmlElement xmlContract = (xmlDoc.SelectSingleNode(contractPath)) as XmlElement;

         return GetMethodMappings(xmlContract);
      }
      /// <summary>
      /// Each matched element may contribute several MappingInfo entries, one per mapped leaf,
      /// appended in the order the elements appear.
      /// </summary>
      static MethodMappingInfo GetMethodMappings(XmlElement xmlMethod)
      {
         MethodMappingInfo methodMapping = new MethodMappingInfo();
         if (xmlMethod != null)
         {
            foreach (XmlElement xmlReturnValue in xmlMethod.SelectNodes("ReturnValue"))
            {
               methodMapping.ReturnValue.AddRange(GetMappingInfo(xmlReturnValue));
            }
            foreach (XmlElement xmlMethodParameter in xmlMethod.SelectNodes("ParameterList/Parameter"))
            {
               methodMapping.Parameters.AddRange(GetMappingInfo(xmlMethodParameter));
            }
            foreach (XmlElement xmlMethodHeader in xmlMethod.SelectNodes("HeaderList/Header"))
            {
               methodMapping.Headers.AddRange(GetMappingInfo(xmlMethodHeader));
            }
            foreach (XmlElement xmlMethodFault in xmlMethod.SelectNodes("FaultList/Fault"))
            {
               methodMapping.Faults.AddRange(GetMappingInfo(xmlMethodFault));
            }
         }
         return methodMapping;
      }

      /// <summary>
      /// Iterative depth-first walk: elements with TypeMemberList/TypeMember children are expanded,
      /// only leaves become mappings, and leaves without a Mapping child are dropped.
      /// </summary>
      static IEnumerable<MappingInfo> GetMappingInfo(XmlElement xmlMapping)
      {
         // Loop through all the map collection tree leafs
         // AND through all the struct and object methods.
         List<MappingInfo> arrayElements = new List<MappingInfo>();
         Stack<XmlElement> typeMembers = new Stack<XmlElement>();
         // Start at the top!
         typeMembers.Push(xmlMapping);
         while (typeMembers.Count > 0)
         {
            XmlElement xmlTypeMember = typeMembers.Pop();
            XmlNodeList xmlTypeSubMembers = xmlTypeMember.SelectNodes("TypeMemberList/TypeMember");
            if (xmlTypeSubMembers.Count > 0)
            {
               foreach (XmlElement xmlTypeSubMember in xmlTypeSubMembers)
               {
                  // Children are pushed in document order and so popped last-first; the Reverse at
                  // the end restores document order. With children A (holding A1 and A2) and B,
                  // the list fills as B, A2, A1 and is returned as A1, A2, B.
                  typeMembers.Push(xmlTypeSubMember);
               }
            }
            else
            {
               // Try to get the NickName First
               List<string> memberNames = new List<string>();
               XmlElement workingMember = xmlTypeMember;
               // Climbs from the leaf to the starting element, collecting each name attribute on
               // the way; TypeMemberList wrappers have no name and add nothing.
               while (xmlMapping != workingMember)
               {
                  if (workingMember.HasAttribute("name"))
                  {
                     memberNames.Add(workingMember.GetAttribute("name"));
                  }
                  workingMember = workingMember.ParentNode as XmlElement;
                  if (workingMember == null)
                  {
                     break;
                  }
               }
               StringBuilder memberNameList = new StringBuilder();
               // After a normal climb, workingMember is the starting element, so its name becomes
               // the prefix. For example, Parameter name="doc" holding TypeMember "Props" holding
               // TypeMember "Title" yields "doc.Props.Title", and a Parameter with no members
               // yields just "doc".
               if (workingMember.HasAttribute("name"))
               {
                  memberNameList.Append(xmlMapping.GetAttribute("name"));
               }
               // Names were gathered leaf-first, so they are reversed to run from outer to inner
               // before being joined with dots.
               memberNames.Reverse();
               foreach (string memberName in memberNames)
               {
                  if (memberNameList.Length > 0)
                  {
                     memberNameList.Append(".");
                  }
                  memberNameList.Append(memberName);
               }

               XmlElement xmlValueMapping = (xmlTypeMember.SelectSingleNode("Mapping")) as XmlElement;
               if (xmlValueMapping != null)
               {
                  arrayElements.Add(GetMappingInfo(memberNameList.ToString(), xmlValueMapping));
               }
            }
         }

         arrayElements.Reverse();
         return arrayElements;
      }

      /// <summary>
      /// Checks Keyword, then Property, then Value, and the first child found wins. With none of
      /// them, the result is a None mapping with an empty value, which the report leaves out.
      /// </summary>
      static MappingInfo GetMappingInfo(String name, XmlElement xmlMapping)
      {
         MappingType mappingType = MappingType.None;
         String mappingValue = String.Empty;

         XmlElement xmlMappedKeyword = (xmlMapping.SelectSingleNode("Keyword")) as XmlElement;
         if (xmlMappedKeyword != null)
         {
            mappingType = MappingType.Keyword;
            mappingValue = xmlMappedKeyword.InnerText;
         }
         else
         {
            XmlElement xmlMappedProperty = (xmlMapping.SelectSingleNode("Property")) as XmlElement;
            if (xmlMappedProperty != null)
            {
               mappingType = MappingType.Property;
               mappingValue = xmlMappedProperty.InnerText;
            }
            else
            {
               XmlElement xmlMappedValue = (xmlMapping.SelectSingleNode("Value")) as XmlElement;
               if (xmlMappedValue != null)
               {
                  mappingType = MappingType.Constant;
                  mappingValue = xmlMappedValue.InnerText;
               }
            }
         }

         return new MappingInfo(name, mappingType, mappingValue);
      }
   }
}
