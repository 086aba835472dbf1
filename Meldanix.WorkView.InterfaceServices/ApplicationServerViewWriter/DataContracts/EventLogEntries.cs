using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Meldanix.Common.Core.WorkView;
using Meldanix.Common.Core.WorkView.Models;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using System.Runtime.Serialization;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	/// <summary>
	/// DataContract used to expose an event log entry
	/// </summary>
	public class EventLogEntries : DataContractBase
	{
		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		public string ID { get; set; }

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Gets or sets the event date.
		/// </summary>
		public string EventDate { get; set; }

		/// <summary>
		/// Gets or sets the event type.
		/// </summary>
		public string EventType { get; set; }

		/// <summary>
		/// Gets or sets the name of the user.
		/// </summary>
		public string UserName { get; set; }
	}

	#region Serializer

	/// <summary>
	/// A class that spits out a serializer and deserializer for this class.
	/// </summary>
	public class EventLogEntriesSerializer 
	{
		#region Member Variables

		/// <summary>
		/// Created once in the static constructor and shared by all callers.
		/// </summary>
		internal static SerializationHelper<EventLogEntries> _serializationHelper;
		static readonly ElementSerializer<EventLogEntries> _serializer;
		static readonly ElementDeserializer<EventLogEntries> _deserializer;

		#endregion

		#region Constructors

		/// <summary>
		/// The serializer and deserializer are built before the helper that wraps them, because the
		/// helper needs both.
		/// </summary>
		static EventLogEntriesSerializer()
		{
			_serializer = BuildSerializer<EventLogEntries>().CreateSerializer();
			_deserializer = BuildDeserializer<EventLogEntries>();
			_serializationHelper = new SerializationHelper<EventLogEntries>(_serializer, _deserializer);
		}

		#endregion

		#region Internal Functionality

		/// <summary>
		/// Builds the deserializer.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns></returns>
		protected static ElementDeserializer<EventLogEntries> BuildDeserializer<T>() where T : EventLogEntries
		{
			// Maps short element names to properties, e.g. "date" to EventDate and "desc" to
			// Description.
			return ElementSerializerFactory.BuildDeserializer<EventLogEntries>().
				SetProperty("ID").FromValue("id").
				SetProperty("EventDate").FromValue("date").
				SetProperty("EventType").FromValue("type").
				SetProperty("UserName").FromValue("user").
				SetProperty("Description").FromValue("desc").CreateDeserializer();
		}

		/// <summary>
		/// Builds the serializer.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns></returns>
		protected static IPostAddBase<T> BuildSerializer<T>() where T : EventLogEntries
		{
			// The property names here must match EventLogEntries, since they are resolved by name.
			return ElementSerializerFactory.BuildSerializer<T>().
				AddProperty("ID").
				AddProperty("EventDate").
				AddProperty("EventType").
				AddProperty("UserName").
				AddProperty("Description");
		}

		#endregion

		#region Public Functionality

		/// <summary>
		/// Creates from element list.
		/// </summary>
		/// <param name="elementsToReference">The invalid attributes list.</param>
		/// <returns></returns>
		public static List<EventLogEntries> CreateFromElementList(ElementList elementsToReference)
		{
			// Converts each element through the shared helper.
			return WVModelBase.CreateFromElementList(elementsToReference,
				EventLogEntriesSerializer._serializationHelper);
		}

		/// <summary>
		/// Creates from element list.
		/// </summary>
		/// <param name="elementsToReference">The elements to reference.</param>
		/// <returns></returns>
		public static String ToJSON(ElementList elementsToReference)
		{
			// Serializes as a JSON array with no length limit, matching DataContractBase.
			var result = CreateFromElementList(elementsToReference);
			System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            serializer.MaxJsonLength = Int32.MaxValue;
            return serializer.Serialize(result);

		}

		#endregion
	}

	#endregion
}
