/*
 * Builds the input choices for filtering by document type group.
 * CreateDocumentTypeGroupInputDefinition makes a required group input whose values are limited to
 * an "all" entry with value 0 followed by every group. CreateDocTypeValuesDomainForDocTypeGroup
 * turns a chosen group ID into the list of document types to offer. In that method, 0 selects
 * every document type and any other ID selects one group's types. Both lists are sorted by
 * localized name and pair that name with the item's ID.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Structs;
using static Meldanix.ReportingDashboards.Core.Dashboard;
using Meldanix.ReportingDashboards.Core.Services;
using static Meldanix.Services.Extensions;
using Schema = FenteLor;

namespace Meldanix.Core.ReportServices
{
  public class DocumentQueryHelperService : IDocumentQueryHelperService
  {
    public IEnumerable<LabeledValue> CreateDocTypeValuesDomainForDocTypeGroup( ISession session,
      long docTypeGroupId )
    {
      // A group ID of 0 is the "all" choice from the group input, so every document type is listed
      // rather than one group's members.
      if( docTypeGroupId == 0 )
      {
        return DocumentType.GetDocumentTypes( CoreAbsSession.SafelyCastToSession(session) )
         .OrderBy( dt => dt.NameLocalized ).Select( dt => new LabeledValue( dt.NameLocalized, dt.ID ) );
      }
      else
      {
        DocumentTypeGroup docTypeGroup = DocumentTypeGroup.GetDocumentTypeGroups( CoreAbsSession.SafelyCastToSession(session) ).Find( docTypeGroupId );
        // An ID that matches no group leaves docTypeGroup null, so it falls through to the empty
        // result below instead of throwing.
        if( docTypeGroup != null )
        {
          return docTypeGroup.GetDocumentTypes( CoreAbsSession.SafelyCastToSession( session ) ).OrderBy( dt => dt.NameLocalized )
            .Select( dt => new LabeledValue( dt.NameLocalized, dt.ID ) );
        }
      }

      return Enumerable.Empty<LabeledValue>();
    }

    public InputDefinition CreateDocumentTypeGroupInputDefinition( ISession session )
    {
      List<LabeledValue> docTypeGroupDomain = new List<LabeledValue>();
      // Added before the sorted groups so the "all" choice stays first, and given value 0 so it
      // matches the branch in CreateDocTypeValuesDomainForDocTypeGroup.
      docTypeGroupDomain.Add( new LabeledValue( Strings.GetString( "STR_RC_OPTION_ALL" ), 0L ) );
      docTypeGroupDomain.AddRange( DocumentTypeGroup.GetDocumentTypeGroups( CoreAbsSession.SafelyCastToSession(session) )
       .OrderBy( dtg => dtg.NameLocalized ).Select( dtg => new LabeledValue( dtg.NameLocalized, dtg.ID ) ) );

      return new InputDefinition( Schema.itemtypegroup.Columns.ITEMTYPEGROUPNUM, InputDataType.Item )
       {
        AllowMultipleInstanceBinaryOp = false,
        AllowSelectibleLogicalOperator = false,
        EnableMultipleInstances = false,
        Caption = Strings.GetString( "STR_RC_DOCUMENTTYPEGROUP" ),
        InputRequired = true,
        ValuesDomain = docTypeGroupDomain,
        RestrictUserInputToDomain = true
      };
    }
  }
}
