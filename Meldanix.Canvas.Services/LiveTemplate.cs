/*
 * Declares the Canvas service calls for designing advanced capture form templates: listing forms,
 * fields, identification zones and sub-fields, and adding or updating forms and zones. As the
 * bodies stand, each list call answers with an empty element list and each add call answers with
 * an id of 0. The update calls answer with nothing, and no call reads its declared inputs or uses
 * Session. Parameter names match the keys SerializationHelpers writes, such as fName, dtId, fldId
 * and identId.
 */
using Meldanix.Core;
using Meldanix.Types;

using Meldanix.Services;

namespace Meldanix.Canvas.Services
{
	[ ServiceClass( typeof(CanvasProvider), "AdvancedCapture\\DynamicAdvancedCapture" ) ]
	public class LiveTemplate : ServiceClassBase
	{
		[ ServiceMethod("GetAIForms") ]
		[ ServiceParameter("forms", false, ServiceParameterDirection.Output) ]
		void GetAIForms()
		{
			ElementList servElemList = new ElementList( "f" );
			
			// The list is added even when empty, so unlike the lists in AutomatedIndexingService
			// this parameter is always present.
			this.SoaResponse.AddParameter( "forms", servElemList );
		}
		
		[ ServiceMethod("GetAIFormsByDocumentType") ]
		[ ServiceParameter("dtId", true, ServiceParameterDirection.Input) ]
		[ ServiceParameter("forms", false, ServiceParameterDirection.Output) ]
		void GetAIFormsByDocumentType()
		{
			ElementList servElemList = new ElementList( "f" );
			
			this.SoaResponse.AddParameter( "forms", servElemList );
		}
		
		[ ServiceMethod("GetAIFormFieldsByFormID") ]
		[ ServiceParameter("fId", true, ServiceParameterDirection.Input) ]
		[ ServiceParameter("formFlds", false, ServiceParameterDirection.Output) ]
		void GetAIFormFieldsByFormID()
		{
			// formFlds shares its name with the output of GetFormFields. However, elements built
			// by SerializationHelpers for AIFormField use fldId, fldPgId and fBottom rather than
			// id, pgId and fBtm.
			ElementList servElemList = new ElementList( "f" );
			
			this.SoaResponse.AddParameter( "formFlds", servElemList );
		}
		
		[ ServiceMethod("GetAIFormIdentsByFormID") ]
		[ ServiceParameter("fId", true, ServiceParameterDirection.Input) ]
		[ ServiceParameter("idents", false, ServiceParameterDirection.Output) ]
		void GetAIFormIdentsByFormID()
		{
			// Identification zones use the element tag i, while forms, fields and sub-fields all
			// use f.
			ElementList servElemList = new ElementList( "i" );
			
			this.SoaResponse.AddParameter( "idents", servElemList );
		}
		
		[ ServiceMethod("GetAIFormSubFieldsByFieldID") ]
		[ ServiceParameter("fldId", true, ServiceParameterDirection.Input) ]
		[ ServiceParameter("subFlds", false, ServiceParameterDirection.Output) ]
		void GetAIFormSubFieldsByFieldID()
		{
			// The input fldId lines up with the key SerializationHelpers writes from a sub-field's
			// FormFieldID, which is the id of the owning field.
			ElementList servElemList = new ElementList( "f" );
			
			this.SoaResponse.AddParameter( "subFlds", servElemList );
		}
		
		[ ServiceMethod("AddAIForm") ]
		[ ServiceParameter("fName", true, ServiceParameterDirection.Input) ]
		[ ServiceParameter("dtId", true, ServiceParameterDirection.Input) ]
		[ ServiceParameter("suspectLev", false, ServiceParameterDirection.Input) ]
		[ ServiceParameter("minOcrPgs", false, ServiceParameterDirection.Input) ]
		[ ServiceParameter("maxOcrPgs", false, ServiceParameterDirection.Input) ]
		[ ServiceParameter("seqKts", false, ServiceParameterDirection.Input) ]
		[ ServiceParameter("noteText", false, ServiceParameterDirection.Input) ]
		[ ServiceParameter("templateNote", false, ServiceParameterDirection.Input) ]
		[ ServiceParameter("fId", true, ServiceParameterDirection.Output) ]
		void AddAIForm()
		{
			// The inputs mirror the keys of Elementify for AIForm, apart from fId, vbScriptId,
			// noteTypeId, institution and identGuid, which that method also writes.
			this.SoaResponse.AddParameter( "fId", 0L );
		}
		
		/// <summary>
		/// Members without an access modifier are private in C#, so marking this one private puts
		/// it at the same access as the calls above.
		/// </summary>
		[ ServiceMethod("UpdateAIForm") ]
		private void UpdateAIForm()
		{
		}
		
		[ ServiceMethod("AddAIFormFieldZone") ]
		[ ServiceParameter("fId", true, ServiceParameterDirection.Input) ]
		[ ServiceParameter("ktId", true, ServiceParameterDirection.Input) ]
		[ ServiceParameter("fLeft", true, ServiceParameterDirection.Input) ]
		[ ServiceParameter("fTop", true, ServiceParameterDirection.Input) ]
		[ ServiceParameter("fBottom", true, ServiceParameterDirection.Input) ]
		[ ServiceParameter("fRight", true, ServiceParameterDirection.Input) ]
		[ ServiceParameter("matchRegEx", false, ServiceParameterDirection.Input) ]
		[ ServiceParameter("fldId", true, ServiceParameterDirection.Output) ]
		private void AddAIFormFieldZone()
		{
			// The output fldId is the key Elementify for AIFormField uses for a field's own id.
			this.SoaResponse.AddParameter( "fldId", 0L );
		}
		
		[ ServiceMethod("UpdateAIFormFieldZone") ]
		private void UpdateAIFormFieldZone()
		{
		}

		[ ServiceMethod("AddAIFormIdentZone") ]
		[ ServiceParameter("fId", true, ServiceParameterDirection.Input) ]
		[ ServiceParameter("seqId", false, ServiceParameterDirection.Input) ]
		[ ServiceParameter("fLeft", true, ServiceParameterDirection.Input) ]
		[ ServiceParameter("fRight", true, ServiceParameterDirection.Input) ]
		[ ServiceParameter("fTop", true, ServiceParameterDirection.Input) ]
		[ ServiceParameter("fBottom", true, ServiceParameterDirection.Input) ]
		[ ServiceParameter("fldValue", true, ServiceParameterDirection.Input) ]
		[ ServiceParameter("matchLeft", false, ServiceParameterDirection.Input) ]
		[ ServiceParameter("matchTop", false, ServiceParameterDirection.Input) ]
		[ ServiceParameter("identId", true, ServiceParameterDirection.Output) ]
		private void AddAIFormIdentZone()
		{
			// identId is the key Elementify for AIFormIdentificationField writes for a zone's own
			// id; that element's matchtTolerance has no matching input here.
			this.SoaResponse.AddParameter( "identId", 0L );
		}
		
		[ ServiceMethod("UpdateAIFormIdentZone") ]
		private void UpdateAIFormIdentZone()
		{
		}
	}
}
