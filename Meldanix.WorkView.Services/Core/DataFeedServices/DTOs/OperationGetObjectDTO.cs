/*
 * Carries the session, class and object ids, mobile component and related-object ids, and the
 * requested dotted addresses used to fetch an object. The string constructor parses raw route
 * values and requires valid class and object ids. The other constructors copy only the identifying
 * fields from a save DTO or an operation DTO and leave the rest at their defaults.
 */
using Meldanix.WorkView.Services.DataFeedModels;
using System.Collections.Generic;
using Meldanix.OWIN.Core.Diagnostics;

namespace Meldanix.WorkView.Services.Core.DataFeedServices.DTOs
{
	public class OperationGetObjectDTO
	{

		public Meldanix.Core.Session Session { get; set; }

		public long ClassId { get; set; }

		public long ObjectId { get; set; }

		public long MobileComponentId { get; set; }

		public string DottedAddress { get; set; }

		public long NewRelatedObjectId { get; set; }

		public long NewRelatedClassId { get; set; }

		public IEnumerable<string> AllDesiredDottedAddresses { get; set; }

		/// <summary>
		/// GetOperationObject DTO constructor, parsing the identifiers from their string form
		/// </summary>
		public OperationGetObjectDTO(Meldanix.Core.Session session, string classId, string objectId, string mobileComponentId = "0", string dottedAddress = "", string newRelatedObjectId = "", string newRelatedClassId = "", IEnumerable<string> allDesiredDottedAddresses = null)
		{
			long deserializedClassId = 0;
			// Class and object ids are required: a value such as "abc" or an empty string fails to
			// parse and is reported as ResourceNotFoundException rather than as a format error.
			if (!long.TryParse(classId, out deserializedClassId))
			{
				throw new ResourceNotFoundException();
			}
			long deserializedObjectId = 0;
			if (!long.TryParse(objectId, out deserializedObjectId))
			{
				throw new ResourceNotFoundException();
			}
			long deserializedMComponentId = 0;
			// Optional ids never throw; a failed parse, such as the default "" for the related
			// ids, leaves the value at 0.
			long.TryParse(mobileComponentId, out deserializedMComponentId);

			long deserializedNewRelatedObjectId = 0;
			long.TryParse(newRelatedObjectId, out deserializedNewRelatedObjectId);
			long deserializedNewClassId = 0;
			long.TryParse(newRelatedClassId, out deserializedNewClassId);

			// Null is replaced by an empty list so callers can enumerate it without a null check.
			if (allDesiredDottedAddresses == null)
				AllDesiredDottedAddresses = new List<string>();
			else
				AllDesiredDottedAddresses = allDesiredDottedAddresses;

			this.DottedAddress = dottedAddress;

			this.Session = session;
			this.ClassId = deserializedClassId;
			this.ObjectId = deserializedObjectId;
			this.MobileComponentId = deserializedMComponentId;
			this.NewRelatedClassId = deserializedNewClassId;
			this.NewRelatedObjectId = deserializedNewRelatedObjectId;
		}

		/// <summary>
		/// Copies only the session, class, object and mobile component ids;
		/// AllDesiredDottedAddresses stays null here, unlike with the string constructor.
		/// </summary>
		public OperationGetObjectDTO(OperationSaveObjectDTO saveObjectDTO)
		{
			this.Session = saveObjectDTO.Session;
			this.ClassId = saveObjectDTO.ClassId;
			this.ObjectId = saveObjectDTO.ObjectId;
			this.MobileComponentId = saveObjectDTO.MobileComponentId;
		}
		public OperationGetObjectDTO(OperationDTO executeOperationDTO)
		{
			long deserializedMComponentId = 0;
			if (long.TryParse(executeOperationDTO.ContextMobileComponentId, out deserializedMComponentId))
			{
				this.MobileComponentId = deserializedMComponentId;
			}

			this.Session = executeOperationDTO.Session;
			this.ClassId = executeOperationDTO.ContextClassId;
			this.ObjectId = executeOperationDTO.ContextObjectId;
		}
		public OperationGetObjectDTO()
		{

		}

	}
}
