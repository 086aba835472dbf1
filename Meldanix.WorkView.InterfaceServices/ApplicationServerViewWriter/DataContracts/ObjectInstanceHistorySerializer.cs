/*
 * Converts ObjectInstanceHistory records between the element format and model objects, and renders
 * element lists as JSON. The static constructor builds a serializer and a deserializer for the
 * same seven properties and wraps both in one shared helper. CreateFromElementList hands that
 * helper to the base model's converter, and ToJSON runs that conversion before serializing.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.WorkView.Models;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using System.Web.Script.Serialization;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	public class ObjectInstanceHistorySerializer
	{

		internal static SerializationHelper<ObjectInstanceHistory> _serializationHelper;
		

		static ObjectInstanceHistorySerializer()
		{
			IPostAddBase<ObjectInstanceHistory> serializer = BuildSerializer<ObjectInstanceHistory>();
			// The serializer and deserializer are assigned before the helper is built, so it never
			// receives null fields.
			_serializer = serializer.CreateSerializer();
			_deserializer = BuildDeserializer<ObjectInstanceHistory>();
			_serializationHelper = new SerializationHelper<ObjectInstanceHistory>(_serializer, _deserializer);
		}
		
		protected static ElementDeserializer<ObjectInstanceHistory> BuildDeserializer<T>() where T : ObjectInstanceHistory
		{
			// Each property is read from a short value key; for example, TransactionDate comes
			// from "date".
			return ElementSerializerFactory.BuildDeserializer<ObjectInstanceHistory>().SetProperty("ID").FromValue("id").SetProperty("TransactionDate").FromValue("date").SetProperty("UserName").FromValue("user").SetProperty("AttributeName").FromValue("attrname").SetProperty("AttributeID").FromValue("attrid").SetProperty("StartValue").FromValue("start").SetProperty("EndValue").FromValue("end").CreateDeserializer();
		}
		
		protected static IPostAddBase<T> BuildSerializer<T>() where T : ObjectInstanceHistory
		{
			return ElementSerializerFactory.BuildSerializer<T>().AddProperty("ID").AddProperty("TransactionDate").AddProperty("UserName").AddProperty("AttributeName").AddProperty("AttributeID").AddProperty("StartValue").AddProperty("EndValue");
		}
		
		private static readonly ElementSerializer<ObjectInstanceHistory> _serializer;
		
		private static readonly ElementDeserializer<ObjectInstanceHistory> _deserializer;
		
		public static List<ObjectInstanceHistory> CreateFromElementList(ElementList elementsToReference)
		{
			return WVModelBase.CreateFromElementList<ObjectInstanceHistory>(elementsToReference, _serializationHelper);
		}
		
		public static string ToJSON(ElementList elementsToReference)
		{
			List<ObjectInstanceHistory> objectInstanceHistory = CreateFromElementList(elementsToReference);
			
			// Raising MaxJsonLength to int.MaxValue stops Serialize from throwing on long
			// histories that exceed the default limit.
			var offSerializer = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
			return offSerializer.Serialize(objectInstanceHistory);
		}
	}
}
