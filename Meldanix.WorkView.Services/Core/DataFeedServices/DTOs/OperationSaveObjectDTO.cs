/*
 * Carries the session, class and object ids, attribute values, mobile component id and operation
 * id needed to save an object. The string constructor parses route values and rejects unparsable
 * class or object ids. The other constructors copy their values from an operation DTO or a create
 * DTO.
 */
using System.Collections.Generic;
using Meldanix.OWIN.Core.Diagnostics;
using Meldanix.WorkView.Services.DataFeedModels;

namespace Meldanix.WorkView.Services.Core.DataFeedServices.DTOs
{
	public class OperationSaveObjectDTO
	{

		public Meldanix.Core.Session Session { get; set; }

		public long ClassId { get; set; }
		public long ObjectId { get; set; }
		public IDictionary<string, AttributeValueModel> AttributeValues { get; set; }
		public long MobileComponentId { get; set; }
		public long OperationId { get; set; }

		public OperationSaveObjectDTO()
		{

		}
		public OperationSaveObjectDTO(Meldanix.Core.Session session, string classId, string objectId, IDictionary<string, AttributeValueModel> attributeValues, string mobileComponentId = "0", string operationId = "0")
		{
			long deserializedClassId = 0;
			long deserializedObjectId = 0;
			long deserializedMComponentId = 0;
			long deserializedOperationId = 0;

			// A non-numeric class or object id, such as "12a", throws ResourceNotFoundException;
			// the mobile component and operation ids fall back to 0 when they fail to parse.
			if (!long.TryParse(classId, out deserializedClassId))
			{
				throw new ResourceNotFoundException();
			}
			if (!long.TryParse(objectId, out deserializedObjectId))
			{
				throw new ResourceNotFoundException();
			}
			long.TryParse(mobileComponentId, out deserializedMComponentId);
			long.TryParse(operationId, out deserializedOperationId);

			this.Session = session;
			this.ClassId = deserializedClassId;
			this.ObjectId = deserializedObjectId;
			this.MobileComponentId = deserializedMComponentId;
			this.OperationId = deserializedOperationId;
			// The dictionary reference is stored as given and may be null.
			this.AttributeValues = attributeValues;
		}

		public OperationSaveObjectDTO(OperationDTO executeOperationDTO)
		{
			long deserializedMComponentId = 0;
			if (long.TryParse(executeOperationDTO.ContextMobileComponentId, out deserializedMComponentId))
			{
				this.MobileComponentId = deserializedMComponentId;
			}

			this.Session = executeOperationDTO.Session;
			this.ClassId = executeOperationDTO.ContextClassId;
			this.ObjectId = executeOperationDTO.ContextObjectId;
			this.AttributeValues = executeOperationDTO.AttributeValues;
			// A missing Operation gives an OperationId of 0 instead of a null dereference.
			this.OperationId = (executeOperationDTO.Operation == null) ? 0 : executeOperationDTO.Operation.ID;
		}

		public OperationSaveObjectDTO(OperationCreateObjectDTO createObjectDTO)
		{
			this.Session = createObjectDTO.Session;

			long deserializedClassId = 0;
			// Unlike the string constructor, an unparsable class id here does not throw; ClassId
			// simply stays 0.
			if (long.TryParse(createObjectDTO.ContextClassId, out deserializedClassId))
			{
				this.ClassId = deserializedClassId;
			}

			// ObjectId is set to 0 for every instance built from a create DTO.
			this.ObjectId = 0;
			this.AttributeValues = createObjectDTO.AttributeValues;

			long deserializedOperationId = 0;
			if (long.TryParse(createObjectDTO.OperationId, out deserializedOperationId))
			{
				this.OperationId = deserializedOperationId;
			}
		}
	}
}
