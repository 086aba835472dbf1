/*
 * Builds the fixed select, update and delete statements that the AgendaMinutes data access code
 * runs, using the fluent Select, Update and Delete builders, and stores each one in a static
 * field. Compared values are left as `.Value` or `.In.Values` slots for the caller to supply,
 * while `.ConstantValue(...)` writes a literal into the statement. Most meeting-scoped reads start
 * at the link table ammeetxagendaitem and go through amagendasection and amagendaoutline to filter
 * by AMMEETINGNUM and AMOUTLINETYPE. Several updates and deletes embed an earlier select through
 * `InQuery`, so each embedded select must be assigned earlier in the constructor than the
 * statements that use it.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Types;
using Meldanix.Logging;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
	/// <summary>
	/// Class responsible for queries for the AgendaMinutes module
	/// </summary>
    internal partial class MinutesDataAccess : DataAccessBase
    {
    	#region Static Query Definitions

    	/// <summary>
    	/// Runs once, before the first use of MinutesDataAccess, and fills the static query fields
    	/// that every instance shares. Assignment order matters: `InQuery` takes the field's
    	/// current value when the outer statement is built. _updateMotionEventOrderQuery, for
    	/// example, reads _getEventOrderIdForMotion, so moving that select below the update would
    	/// leave the update built from an unassigned field. Any exception thrown by a builder here
    	/// surfaces as a TypeInitializationException, and the C# runtime then refuses every later
    	/// use of the type for the rest of the process. New queries belong after any select they
    	/// nest.
    	/// </summary>
    	static MinutesDataAccess()
        {
            //	Member List for Meeting Query
            _memberListQuery =

                Select
                    .Columns( 
						ammember.Columns.AMMEMBERNUM,
						ammember.Columns.FIRSTNAME,
						ammember.Columns.MIDDLENAME,
						ammember.Columns.LASTNAME,
						ammember.Columns.MEMBERTITLE,
						ammember.Columns.USERNUM,
						ammeetingxmember.Columns.All)
					.From<ammember>()
                    .InnerJoin<ammeetingxmember>()
						.On.Column(ammember.Columns.AMMEMBERNUM).Equals.Column(ammeetingxmember.Columns.AMMEMBERNUM)
                    .Where.Column(ammeetingxmember.Columns.AMMEETINGNUM).Equals.Value
                    .OrderAscendingBy.Column(ammeetingxmember.Columns.SEQNUM).EndQuery;

            //	Speaker List for Meeting Query
            _speakerListQuery =

                Select
                    .Columns( amspeaker.Columns.All, ammeetxspeaker.Columns.All )
					.From<amspeaker>()
                    .InnerJoin<ammeetxspeaker>()
						.On.Column(amspeaker.Columns.AMSPEAKERNUM).Equals.Column(ammeetxspeaker.Columns.AMSPEAKERNUM)
                    .Where.Column(ammeetxspeaker.Columns.AMMEETINGNUM).Equals.Value
                    .OrderAscendingBy.Column(ammeetxspeaker.Columns.AMSPEAKERNUM).EndQuery;

			//	Query Section by Outline ID
            _queryOutlineSectionList =

                Select
                    .From<amagendasection>()
                    .InnerJoin<amagendaoutline>()
						.On.Column(amagendasection.Columns.AGENDAOUTLINENUM).Equals.Column(amagendaoutline.Columns.AGENDAOUTLINENUM)
                    .InnerJoin<ammeetxagendaitem>()
						.On.Column(amagendasection.Columns.AGENDASECTIONNUM).Equals.Column(ammeetxagendaitem.Columns.AGENDASECTIONNUM)
                    .InnerJoin<amagendaitem>()
						.On.Column(ammeetxagendaitem.Columns.AGENDAITEMNUM).Equals.Column(amagendaitem.Columns.AGENDAITEMNUM)
                    .Where.Column(ammeetxagendaitem.Columns.AMMEETINGNUM) .Equals.Value
                        .And.Column(amagendaoutline.Columns.AMOUTLINETYPE) .Equals.Value
                        .And.Column(amagendaitem.Columns.ISSECTION).Equals.Value
                    .OrderAscendingBy.Column(amagendasection.Columns.PARENTSECNUM)
						.OrderAscendingBy.Column(amagendasection.Columns.SEQNUM).EndQuery;

			//	Query Agenda Items by meeting and outline types
            _queryAgendaItemList =

                Select
                    .Columns(
						amagendaitem.Columns.All,
                        ammeetxagendaitem.Columns.AGENDASECTIONNUM,
                        ammeetxagendaitem.Columns.AMMEETINGNUM,
                        ammeetxagendaitem.Columns.SEQNUM,
                        amagendaitemtype.Columns.AGENDAITEMTYPNAME )
                    .From<amagendaitem>()
                    .InnerJoin<ammeetxagendaitem>()
						.On.Column(amagendaitem.Columns.AGENDAITEMNUM).Equals.Column(ammeetxagendaitem.Columns.AGENDAITEMNUM)
                    .LeftOuterJoin<amagendaitemtype>()
						.On.Column(amagendaitem.Columns.AGENDAITEMTYPENUM).Equals.Column(amagendaitemtype.Columns.AGENDAITEMTYPENUM)
                    .InnerJoin<amagendasection>()
						.On.Column(ammeetxagendaitem.Columns.AGENDASECTIONNUM).Equals.Column(amagendasection.Columns.AGENDASECTIONNUM)
                    .InnerJoin<amagendaoutline>()
						.On.Column(amagendasection.Columns.AGENDAOUTLINENUM).Equals.Column(amagendaoutline.Columns.AGENDAOUTLINENUM)
                    .Where.Column(ammeetxagendaitem.Columns.AMMEETINGNUM).Equals.Value
                        .And.Column(amagendaoutline.Columns.AMOUTLINETYPE).In.Values
                    .OrderAscendingBy.Column(ammeetxagendaitem.Columns.SEQNUM).EndQuery;

			//	List Items under a given Section	
			_getAgendaSectionChildrenQuery = 

				Select
					.Columns( 
						ammeetxagendaitem.Columns.AGENDASECTIONNUM,
						ammeetxagendaitem.Columns.AMMEETINGNUM,
						ammeetxagendaitem.Columns.SEQNUM,
						amagendasection.Columns.AGENDASECTIONNUM, 
						amagendasection.Columns.PARENTSECNUM,
						amagendaitemtype.Columns.AGENDAITEMTYPNAME,
						amagendaitem.Columns.All)
					.From<amagendaitem>()
					.InnerJoin<ammeetxagendaitem>()
						.On.Column(amagendaitem.Columns.AGENDAITEMNUM).Equals.Column(ammeetxagendaitem.Columns.AGENDAITEMNUM)
					.InnerJoin<amagendasection>()
						.On.Column(ammeetxagendaitem.Columns.AGENDASECTIONNUM).Equals.Column(amagendasection.Columns.AGENDASECTIONNUM)
					.LeftOuterJoin<amagendaitemtype>()
						.On.Column(amagendaitem.Columns.AGENDAITEMTYPENUM).Equals.Column(amagendaitemtype.Columns.AGENDAITEMTYPENUM)
					.Where.Column(amagendasection.Columns.PARENTSECNUM).Equals.Value
						.And.Column(amagendaitem.Columns.ISSECTION).Equals.ConstantValue( 1 )
						.Or.Column(amagendasection.Columns.AGENDASECTIONNUM).Equals.Value
							.And.Column(amagendaitem.Columns.ISSECTION).Equals.ConstantValue( 0 );
			
			//	Query for the roll calls of an agenda item
			_getAgendaItemRollCallQuery = 

				Select
					.Columns( amrollcall.Columns.All )
					.From<amrollcall>()
					.Where.Column(amrollcall.Columns.AGENDAITEMNUM).Equals.Value;
			
			// Finds the amagendasection row that an agenda item is filed under by joining the
			// section to ammeetxagendaitem on AGENDASECTIONNUM and matching the given
			// AGENDAITEMNUM. No meeting or outline filter is applied, so one row comes back for
			// each link row of that item. For example, if item 42 is linked into section 7 and
			// section 9, both sections are returned. Only amagendasection columns are selected, so
			// the caller cannot tell which link row produced a given section.
			_getSectionByHiddenItemId = 
				Select
					.Columns( amagendasection.Columns.All )
					.From<amagendasection>()
					.InnerJoin<ammeetxagendaitem>()
						.On.Column(amagendasection.Columns.AGENDASECTIONNUM).Equals.Column(ammeetxagendaitem.Columns.AGENDASECTIONNUM)
					.Where.Column(ammeetxagendaitem.Columns.AGENDAITEMNUM).Equals.Value;
			
			//	Query for Section Texts by section id
			_sectionTextListBySectionIDQuery = 				
				Select
					.From<amsectiontext>()
					.Where.Column(amsectiontext.Columns.AGENDASECTIONNUM).Equals.Value
					.OrderAscendingBy.Column(amsectiontext.Columns.SECTIONTEXTNUM).EndQuery;
			
			//	Query for Section Texts by outline id
			_sectionTextListByOutlineIDQuery = 				
				Select
					.Columns( amsectiontext.Columns.All, amagendatexttype.Columns.All )
					.From<amsectiontext>()
					.InnerJoin<amagendatexttype>()
						.On.Column(amsectiontext.Columns.TEXTTYPENUM).Equals.Column(amagendatexttype.Columns.TEXTTYPENUM)
					.InnerJoin<amagendasection>()						
						.On.Column(amsectiontext.Columns.AGENDASECTIONNUM).Equals.Column(amagendasection.Columns.AGENDASECTIONNUM)
					.Where.Column(amagendasection.Columns.AGENDAOUTLINENUM).Equals.Value
					.OrderAscendingBy.Column(amsectiontext.Columns.SECTIONTEXTNUM).EndQuery;

			//	Query to gets total number of child items for an agenda section
			_getChildItemCountQuery = 

				Select
					.Columns( ammeetxagendaitem.Columns.AGENDAITEMNUM.SQLCountOf() )
					.From<ammeetxagendaitem>()
					.InnerJoin<amagendaitem>()
						.On.Column(ammeetxagendaitem.Columns.AGENDAITEMNUM).Equals.Column(amagendaitem.Columns.AGENDAITEMNUM)
					.Where.Column(ammeetxagendaitem.Columns.AGENDASECTIONNUM).Equals.Value
						.And.Column(amagendaitem.Columns.ISSECTION).Equals.ConstantValue( 0 );
								
			//	Query to get the next expected section sequence
			_getNextChildSectionSequenceQuery =

				Select
					.Columns( amagendasection.Columns.SEQNUM.SQLMaxOf() )
					.From<amagendasection>()
					.Where.Column(amagendasection.Columns.PARENTSECNUM).Equals.Value;

			//	Query to get the next expected item sequence
			_getNextChildItemSequenceQuery =

				Select
					.Columns( ammeetxagendaitem.Columns.SEQNUM.SQLMaxOf() )
					.From<ammeetxagendaitem>()
					.InnerJoin<amagendaitem>()
						.On.Column(ammeetxagendaitem.Columns.AGENDAITEMNUM).Equals.Column(amagendaitem.Columns.AGENDAITEMNUM)
					.Where.Column(ammeetxagendaitem.Columns.AGENDASECTIONNUM).Equals.Value
						.And.Column(amagendaitem.Columns.ISSECTION).Equals.ConstantValue( 0 );
			
			//	Query for Agenda texts by item id
			_agendaTextListByItemIDQuery =

				Select
					.From<amagendatext>()
					.Where.Column(amagendatext.Columns.AGENDAITEMNUM).Equals.Value
					.OrderAscendingBy.Column(amagendatext.Columns.AGENDATEXTNUM).EndQuery;

			//  Query for Agenda texts by OutlineID        
			_agendaTextListByOutlineIDQuery =

				Select
					.Columns( amagendatext.Columns.All, amagendatexttype.Columns.All )
					.From<amagendatext>()
					.InnerJoin<amagendatexttype>()
						.On.Column(amagendatext.Columns.TEXTTYPENUM).Equals.Column(amagendatexttype.Columns.TEXTTYPENUM)
					.InnerJoin<amagendaitem>()
						.On.Column(amagendatext.Columns.AGENDAITEMNUM).Equals.Column(amagendaitem.Columns.AGENDAITEMNUM)
					.InnerJoin<ammeetxagendaitem>()
						.On.Column(amagendaitem.Columns.AGENDAITEMNUM).Equals.Column(ammeetxagendaitem.Columns.AGENDAITEMNUM)
					.InnerJoin<amagendasection>()						
						.On.Column(ammeetxagendaitem.Columns.AGENDASECTIONNUM).Equals.Column(amagendasection.Columns.AGENDASECTIONNUM)
					.Where.Column(amagendaitem.Columns.ISSECTION).Equals.ConstantValue( 0 )
						.And.Column(amagendasection.Columns.AGENDAOUTLINENUM).Equals.Value
					.OrderAscendingBy.Column(amagendatext.Columns.AGENDATEXTNUM).EndQuery;

			//	Roll Call for Meetings
			_rollCallQuery =
                Select
                    .Columns( amrollcall.Columns.All, amrollcallitem.Columns.All, amaieventorder.Columns.All )
                    .From<ammeetxagendaitem>()
                    .InnerJoin<amrollcall>()
						.On.Column(ammeetxagendaitem.Columns.AGENDAITEMNUM).Equals.Column(amrollcall.Columns.AGENDAITEMNUM)
                    .InnerJoin<amrollcallitem>()
						.On.Column(amrollcall.Columns.AMROLLCALLNUM).Equals.Column(amrollcallitem.Columns.AMROLLCALLNUM)
                    .InnerJoin<amaieventorder>()
						.On.Column(amrollcall.Columns.AMAIEVENTORDERNUM).Equals.Column(amaieventorder.Columns.AMAIEVENTORDERNUM)
                    .InnerJoin<amagendasection>()
						.On.Column(ammeetxagendaitem.Columns.AGENDASECTIONNUM).Equals.Column(amagendasection.Columns.AGENDASECTIONNUM)
                    .InnerJoin<amagendaoutline>()
						.On.Column(amagendasection.Columns.AGENDAOUTLINENUM).Equals.Column(amagendaoutline.Columns.AGENDAOUTLINENUM)
                    .Where.Column(ammeetxagendaitem.Columns.AMMEETINGNUM).Equals.Value
						.And.Column(amagendaoutline.Columns.AMOUTLINETYPE).Equals.Value
					.OrderAscendingBy.Column(ammeetxagendaitem.Columns.AGENDAITEMNUM)
                        .OrderAscendingBy.Column(amaieventorder.Columns.SEQNUM)
                        .OrderAscendingBy.Column(amrollcallitem.Columns.SEQNUM).EndQuery;
			
			//	Item Sponsors
			_itemSponsorsQuery =

				Select
					.Distinct
					.Columns( 
						amaisponsor.Columns.All,
						ammeetxagendaitem.Columns.All)
					.From<amaisponsor>()
					.InnerJoin<ammeetxagendaitem>()
						.On.Column(amaisponsor.Columns.AGENDAITEMNUM).Equals.Column(ammeetxagendaitem.Columns.AGENDAITEMNUM)
					.InnerJoin<amagendasection>()
						.On.Column(ammeetxagendaitem.Columns.AGENDASECTIONNUM).Equals.Column(amagendasection.Columns.AGENDASECTIONNUM)
					.InnerJoin<amagendaoutline>()
						.On.Column(amagendasection.Columns.AGENDAOUTLINENUM).Equals.Column(amagendaoutline.Columns.AGENDAOUTLINENUM)
					.Where.Column(ammeetxagendaitem.Columns.AMMEETINGNUM).Equals.Value
						.And.Column(amagendaoutline.Columns.AMOUTLINETYPE).Equals.Value;
			
			//	Item Speakers
			_itemSpeakersQuery =

				Select
					.From<amaispeaker>()
					.InnerJoin<ammeetxagendaitem>()
						.On.Column(amaispeaker.Columns.AGENDAITEMNUM).Equals.Column(ammeetxagendaitem.Columns.AGENDAITEMNUM)
					.Where.Column(ammeetxagendaitem.Columns.AMMEETINGNUM).Equals.Value;
			
			//	Minutes History
			_minutesHistoryQuery =

				Select
					.Distinct
					.Columns( 
						amminutehistory.Columns.AMMINUTEHISTNUM, 
						amminutehistory.Columns.AMMEETINGNUM, 
						amminutehistory.Columns.USERNUM,
						amminutehistory.Columns.AMEVENTTIME,
						amminutehistory.Columns.AMEVENTTYPE,
						amminutehistory.Columns.AMEVENTDETAIL,
						amminutehistory.Columns.AMIPADDRESS,
						useraccount.Columns.All
					 )
					.From<amminutehistory>()
					.InnerJoin<useraccount>()
						.On.Column(amminutehistory.Columns.USERNUM).Equals.Column(useraccount.Columns.USERNUM)
					.Where.Column(amminutehistory.Columns.AMMEETINGNUM).Equals.Value
					.OrderDescendingBy.Column(amminutehistory.Columns.AMMINUTEHISTNUM).EndQuery;

			//	Gets a custom document template
			_documentGenerationTemplateQuery =

				 Select
					.From<amdocgentemplate>()
						.Where.Column(amdocgentemplate.Columns.DOCGENNUM).Equals.Value;


			//	Gets all custom document templates for a meeting
			_documentGenerationTemplateListQuery =

				 Select
					.From<amdocgentemplate>()
						.InnerJoin<ammtgtypexdocgentmpl>()
							.On.Column(amdocgentemplate.Columns.DOCGENNUM).Equals.Column(ammtgtypexdocgentmpl.Columns.DOCGENNUM)
						.InnerJoin<ammeetingtype>()
							.On.Column(ammtgtypexdocgentmpl.Columns.AMMEETINGTYPENUM).Equals.Column(ammeetingtype.Columns.AMMEETINGTYPENUM)
						.InnerJoin<ammeeting>()
							.On.Column(ammeetingtype.Columns.AMMEETINGTYPENUM).Equals.Column(ammeeting.Columns.AMMEETINGTYPENUM)
						.Where.Column(ammeeting.Columns.AMMEETINGNUM).Equals.Value.And.Column(amdocgentemplate.Columns.DOCGENTYPE).Equals.Value;

			//	Gets all item documents for an agenda outline
			_itemDocumenttListByOutlineIDQuery =

				Select
					.From<amagendaitemxid>()
					.InnerJoin<amagendaitem>()
						.On.Column(amagendaitemxid.Columns.AGENDAITEMNUM).Equals.Column(amagendaitem.Columns.AGENDAITEMNUM)
					.InnerJoin<ammeetxagendaitem>()
						.On.Column(amagendaitem.Columns.AGENDAITEMNUM).Equals.Column(ammeetxagendaitem.Columns.AGENDAITEMNUM)
					.InnerJoin<amagendasection>()						
						.On.Column(ammeetxagendaitem.Columns.AGENDASECTIONNUM).Equals.Column(amagendasection.Columns.AGENDASECTIONNUM)
					.Where.Column(amagendaitem.Columns.ISSECTION).Equals.ConstantValue( 0 )
						.And.Column(amagendasection.Columns.AGENDAOUTLINENUM).Equals.Value;

			//	Queries agenda item type
			_agendaItemTypeQuery = 				
				Select
					.Columns( amagendaitemtype.Columns.All, ufform.Columns.All )
					.From<amagendaitemtype>()
					.InnerJoin<ufform>()
						.On.Column(amagendaitemtype.Columns.TEMPLATENUM).Equals.Column(ufform.Columns.UFFORMNUM)
					.OrderAscendingBy.Column(ufform.Columns.UFFORMNUM).EndQuery;

			//	Queries agenda item form links by meeting and outline type
			_agendaItemFormLinksByOutlineIDQuery =
				Select
					.From<ufforminstance>()
					.InnerJoin<amagendaitem>()
						.On.Column(ufforminstance.Columns.UFOBJECTNUM).Equals.Column(amagendaitem.Columns.AGENDAITEMNUM)
					.InnerJoin<ammeetxagendaitem>()
						.On.Column(amagendaitem.Columns.AGENDAITEMNUM).Equals.Column(ammeetxagendaitem.Columns.AGENDAITEMNUM)
					.InnerJoin<amagendasection>()
						.On.Column(ammeetxagendaitem.Columns.AGENDASECTIONNUM).Equals.Column(amagendasection.Columns.AGENDASECTIONNUM)
					.InnerJoin<amagendaoutline>()
						.On.Column(amagendasection.Columns.AGENDAOUTLINENUM).Equals.Column(amagendaoutline.Columns.AGENDAOUTLINENUM)
					.Where.Column(ammeetxagendaitem.Columns.AMMEETINGNUM).Equals.Value
					.And.Column(ufforminstance.Columns.UFINSTANCETYPE).Equals.ConstantValue( 1L )
					.And.Column(amagendaitem.Columns.ISSECTION).Equals.ConstantValue( 0 )
					.And.Column(amagendaoutline.Columns.AMOUTLINETYPE).Equals.Value;

			//	Return future meetings
			_futureMeetingListByOrganizationIDQuery = 

				Select
					.Columns( ammeeting.Columns.AMMEETINGNUM )
					.From<ammeeting>()
						.InnerJoin<ammeetingtype>()
							.On.Column(ammeeting.Columns.AMMEETINGTYPENUM).Equals.Column(ammeetingtype.Columns.AMMEETINGTYPENUM)
					.Where.Column(ammeeting.Columns.AMMEETINGTIME).GreaterThan.Value
						.And.Column(ammeetingtype.Columns.AMORGANNUM).Equals.Value;

			//	Returns the future meeting entries of a member in an organization
			_futureMeetingMemberListForMemberQuery =
					

				Select
					.Columns(
						ammeetingxmember.Columns.AMMEETINGNUM,
						ammeetingxmember.Columns.AMMEMBERNUM,
						ammeetingxmember.Columns.AMROLENUM,
						ammeetingxmember.Columns.SEQNUM,
						ammeetingxmember.Columns.STATUS )
					.From<ammeetingxmember>()					
						.InnerJoin<ammeeting>()
							.On.Column(ammeetingxmember.Columns.AMMEETINGNUM).Equals.Column(ammeeting.Columns.AMMEETINGNUM)
						.InnerJoin<ammeetingtype>()
							.On.Column(ammeeting.Columns.AMMEETINGTYPENUM).Equals.Column(ammeetingtype.Columns.AMMEETINGTYPENUM)
					.Where.Column(ammeeting.Columns.AMMEETINGTIME).GreaterThan.Value
						.And.Column(ammeetingtype.Columns.AMORGANNUM).Equals.Value
						.And.Column(ammeetingxmember.Columns.AMMEMBERNUM).Equals.Value;
			
			//	Returns items (amagendaitem/amagendaoutline/amagendsection) for an agenda outline
			_queryMinitesOutlineItemsList = 

				Select
					.Columns( amagendaoutline.Columns.All, amagendaitem.Columns.All)
					.From<amagendaoutline>()
					.InnerJoin<amagendasection>()
						.On.Column(amagendaoutline.Columns.AGENDAOUTLINENUM).Equals.Column(amagendasection.Columns.AGENDAOUTLINENUM)
					.InnerJoin<ammeetxagendaitem>()
						.On.Column(amagendasection.Columns.AGENDASECTIONNUM).Equals.Column(ammeetxagendaitem.Columns.AGENDASECTIONNUM)
					.InnerJoin<amagendaitem>()
						.On.Column(ammeetxagendaitem.Columns.AGENDAITEMNUM).Equals.Column(amagendaitem.Columns.AGENDAITEMNUM)
					.Where.Column(ammeetxagendaitem.Columns.AMMEETINGNUM).Equals.Value
						.And.Column(amagendaitem.Columns.ISSECTION).Equals.Value
						.And.Column(amagendaoutline.Columns.AMOUTLINETYPE).Equals.Value
						.And.Column(amagendasection.Columns.PARENTSECNUM).Equals.Value
					.OrderAscendingBy.Column(amagendasection.Columns.SEQNUM).EndQuery;
			
			//	Retrives Meeting XMember
			_meetingXMemberListQuery = 

				Select
					.From<ammeetingxmember>()
						.Where.Column(ammeetingxmember.Columns.AMMEETINGNUM).Equals.Value
						.OrderAscendingBy.Column(ammeetingxmember.Columns.SEQNUM).EndQuery;
			
			// Reads every ammtgxmpmedia row for one AMMEETINGNUM. There is no ordering clause, so
			// when a meeting has several media rows their order is whatever the database returns.
			// _updateLiveInstanceQuery below uses the same key, so it changes all the rows this
			// lookup returns. _updateVODInstanceQuery is keyed by MPMEDIANUM instead and can reach
			// a narrower set of rows.
			_mediaLinkLookup =

				Select
					.From<ammtgxmpmedia>()
					.Where.Column(ammtgxmpmedia.Columns.AMMEETINGNUM).Equals.Value;

			// Reads the amkeywordmap rows for a meeting type, not for a single meeting. A caller
			// holding only an AMMEETINGNUM must first resolve it to ammeeting.AMMEETINGTYPENUM, as
			// the template and future-meeting queries do through their joins. All meetings of the
			// same type therefore share one mapping set. There is no ordering clause, so rows come
			// back in database order.
			_meetingFieldToKeywordTypeQuery =

				Select
					.From<amkeywordmap>()
					.Where.Column(amkeywordmap.Columns.AMMEETINGTYPENUM).Equals.Value;

			//	Queries Attach document max sequence number with count documents
			_itemDocumentMaxSequenceNumberByItemIDQuery =
				Select
					.Columns(
						amagendaitemxid.Columns.SEQNUM.SQLMaxOf(),
						amagendaitemxid.Columns.AGENDAITEMNUM.SQLCountOf() )
					.From<amagendaitemxid>()
						.InnerJoin<amagendaitem>()
							.On.Column(amagendaitemxid.Columns.AGENDAITEMNUM).Equals.Column(amagendaitem.Columns.AGENDAITEMNUM)
					.Where.Column(amagendaitem.Columns.AGENDAITEMNUM).Equals.Value;

			//	Queries for whether or not a document already exists by FILENUM or MPMEDIANUM
			_itemDocumentExistsQuery =
				Select
					.Columns( amagendaitemxid.Columns.ITEMNUM.SQLCountOf() )
					.From<amagendaitemxid>()
						.InnerJoin<amagendaitem>()
							.On.Column(amagendaitemxid.Columns.AGENDAITEMNUM).Equals.Column(amagendaitem.Columns.AGENDAITEMNUM)
					.Where.Column(amagendaitem.Columns.AGENDAITEMNUM).Equals.Value
						.And // Or block
							.BeginScope //Open parentheses
								.Column( amagendaitemxid.Columns.ITEMNUM ).Equals.Value		// @FILENUM
								.Or.Column(amagendaitemxid.Columns.ITEMNUM).Equals.Value			// @MPMEDIANUM
							.EndScope;

			//	Query Specific Motion
			_getMotionById = 
				Select
					.Columns( ammotion.Columns.All )
					.From<ammotion>()
					.Where.Column(ammotion.Columns.MOTIONNUM).Equals.Value;

			//	Updates an outline section
			_updateSectionParentAndSequenceQuery = 
				Meldanix.Data.Update<amagendasection>
					.Set
					.Column( amagendasection.Columns.PARENTSECNUM ).Equals.Value
						.Column( amagendasection.Columns.SEQNUM ).Equals.Value
					.Where.Column(amagendasection.Columns.AGENDASECTIONNUM).Equals.Value;

			//	Updates an outline section
			_updateSectionSequenceQuery = 
				Meldanix.Data.Update<amagendasection>
					.Set
					.Column( amagendasection.Columns.SEQNUM ).Equals.Value
					.Where.Column(amagendasection.Columns.AGENDASECTIONNUM).Equals.Value;

			//	Updates the sequence of a section's hidden item
			_updateSectionHiddenItemSequenceQuery = 
				Meldanix.Data.Update<ammeetxagendaitem>
					.Set
					.Column( ammeetxagendaitem.Columns.SEQNUM ).Equals.Value
					.Where.Column(ammeetxagendaitem.Columns.AGENDASECTIONNUM).Equals.Value
						.And.Column(ammeetxagendaitem.Columns.AGENDAITEMNUM).Equals.Value;

			//	Updates an agendaitem
			_updateAgendaItemQuery = 
				Meldanix.Data.Update<amagendaitem>
					.Set
					.Column( amagendaitem.Columns.AGENDATITLE ).Equals.Value
						.Column( amagendaitem.Columns.AMNUMBER ).Equals.Value
						.Column( amagendaitem.Columns.AMEVENTTIME ).Equals.Value
						.Column( amagendaitem.Columns.MPEVENTPOINTNUM ).Equals.Value
					.Where.Column(amagendaitem.Columns.AGENDAITEMNUM).Equals.Value;

			//	Deletes an agendaitem
			_deleteAgendaItemQuery = 
				Meldanix.Data.Delete<amagendaitem>
					.Where.Column(amagendaitem.Columns.AGENDAITEMNUM).Equals.Value;

			//	Deletes an agendaitem's minutes
			_deleteMinutes = 
				Meldanix.Data.Delete<amminute>
					.Where.Column(amminute.Columns.AGENDAITEMNUM).Equals.Value;

			//	Deletes an agendaitem's sponsors
			_deleteSponsors = 
				Meldanix.Data.Delete<amaisponsor>
					.Where.Column(amaisponsor.Columns.AGENDAITEMNUM).Equals.Value;

			//	Deletes an agendaitem's event orders
			_deleteItemEventOrderQuery = 
				Meldanix.Data.Delete<amaieventorder>
					.Where.Column(amaieventorder.Columns.AGENDAITEMNUM).Equals.Value;

			//	Updates an agendaitem
			_updateAgendaItemSequenceQuery = 
				Meldanix.Data.Update<ammeetxagendaitem>
					.Set
					.Column( ammeetxagendaitem.Columns.SEQNUM ).Equals.Value
					.Where.Column(ammeetxagendaitem.Columns.AGENDAITEMNUM).Equals.Value;

			//	Updates an agendaitem's target meeting type and meeting
			_updateAgendaItemTargetMeetingQuery = 
				Meldanix.Data.Update<amagendaitem>
					.Set
					.Column( amagendaitem.Columns.AMMEETINGTYPENUM ).Equals.Value
						.Column( amagendaitem.Columns.TGTTMEETINGNUM ).Equals.Value
					.Where.Column(amagendaitem.Columns.AGENDAITEMNUM).Equals.Value;

			//	Updates an agendaitem's event point num
			_updateAgendaItemEventPointQuery = 
				Meldanix.Data.Update<amagendaitem>
					.Set
					.Column( amagendaitem.Columns.MPEVENTPOINTNUM ).Equals.Value
					.Where.Column(amagendaitem.Columns.AGENDAITEMNUM).Equals.Value;

			//	Updates an agenda item's agenda event time and event point num 
			_updateAgendaItemEventTimeQuery = 
				Meldanix.Data.Update<amagendaitem>
					.Set
					.Column( amagendaitem.Columns.MPEVENTPOINTNUM ).Equals.Value
						.Column( amagendaitem.Columns.AMEVENTTIME ).Equals.Value
					.Where.Column(amagendaitem.Columns.AGENDAITEMNUM).Equals.Value;

			//	Update an agenda item parent
			_updateItemParentQuery = 
				Meldanix.Data.Update<ammeetxagendaitem>
					.Set
					.Column( ammeetxagendaitem.Columns.AGENDASECTIONNUM ).Equals.Value
						.Column( ammeetxagendaitem.Columns.SEQNUM ).Equals.Value
					.Where.Column(ammeetxagendaitem.Columns.AGENDAITEMNUM).Equals.Value;

			//	Updates an agendaitem order sequence
			_updateItemSequenceQuery = 
				Meldanix.Data.Update<ammeetxagendaitem>
					.Set
					.Column( ammeetxagendaitem.Columns.SEQNUM).Equals.Value
					.Where.Column(ammeetxagendaitem.Columns.AGENDAITEMNUM).Equals.Value;

			//	Updates an agendaitem attachment's sequence
			_updateItemAttachmentSequenceQuery = 
				Meldanix.Data.Update<amagendaitemxid>
					.Set
					.Column( amagendaitemxid.Columns.SEQNUM).Equals.Value
					.Where.Column(amagendaitemxid.Columns.AGENDAITEMNUM).Equals.Value
						.And // Opens or block
							.BeginScope //Open parentheses
								.Column( amagendaitemxid.Columns.ITEMNUM ).Equals.Value		// @FILENUM
								.Or.Column(amagendaitemxid.Columns.ITEMNUM).Equals.Value			// @MPMEDIANUM
							.EndScope;

			//	Updates an item type=section <-> type=agenda
			_updateItemToSectionQuery = 
				Meldanix.Data.Update<amagendaitem>
					.Set
					.Column( amagendaitem.Columns.ISSECTION ).Equals.Value
					.Where.Column(amagendaitem.Columns.AGENDAITEMNUM).Equals.Value;

			//	Updates a section number/title
			_updateSectionNumberAndTitleQuery =
				Meldanix.Data.Update<amagendasection>
					.Set
					.Column( amagendasection.Columns.AMNUMBER ).Equals.Value
						.Column( amagendasection.Columns.AGENDASECTIONNAME ).Equals.Value
					.Where.Column(amagendasection.Columns.AGENDASECTIONNUM).Equals.Value;

			//	Updates an item number/title
			_updateItemNumberAndTitleQuery =
				Meldanix.Data.Update<amagendaitem>
					.Set
					.Column( amagendaitem.Columns.AMNUMBER ).Equals.Value
						.Column( amagendaitem.Columns.AGENDATITLE ).Equals.Value
					.Where.Column(amagendaitem.Columns.AGENDAITEMNUM).Equals.Value;

			//	Member Queries

			_updateMemberQuery =
				Meldanix.Data.Update<ammember>
					.Set
					.Column( ammember.Columns.FIRSTNAME ).Equals.Value
						.Column( ammember.Columns.MIDDLENAME ).Equals.Value
						.Column( ammember.Columns.LASTNAME ).Equals.Value
						.Column( ammember.Columns.MEMBERTITLE ).Equals.Value
					.Where.Column(ammember.Columns.AMMEMBERNUM).Equals.Value;
			
			//	Delete Query
			_deleteMemberQuery = 
				Meldanix.Data.Delete<ammember>
					.Where.Column(ammember.Columns.AMMEMBERNUM).Equals.Value;

			//	Update Query
			_updateMeetingXMemberQuery = 
				Meldanix.Data.Update<ammeetingxmember>
					.Set
					.Column( ammeetingxmember.Columns.SEQNUM ).Equals.Value
						.Column( ammeetingxmember.Columns.AMROLENUM ).Equals.Value
					.Where.Column(ammeetingxmember.Columns.AMMEETINGNUM).Equals.Value
						.And.Column(ammeetingxmember.Columns.AMMEMBERNUM).Equals.Value;

			//	Updates a meeting memeber's amrolenum
			_updateMeetingXMemberRole =
				Meldanix.Data.Update<ammeetingxmember>
					.Set
					.Column( ammeetingxmember.Columns.AMROLENUM ).Equals.Value
					.Where.Column(ammeetingxmember.Columns.AMMEETINGNUM).Equals.Value
						.And.Column(ammeetingxmember.Columns.AMMEMBERNUM).Equals.Value;
			
			//	Update Query
			_updateMeetingXMemberSequence = 
				Meldanix.Data.Update<ammeetingxmember>
					.Set
					.Column( ammeetingxmember.Columns.SEQNUM ).Equals.Value
					.Where.Column(ammeetingxmember.Columns.AMMEETINGNUM).Equals.Value
						.And.Column(ammeetingxmember.Columns.AMMEMBERNUM).Equals.Value;

			//	Update Query
			_updateMeetingXMemberStatus = 
				Meldanix.Data.Update<ammeetingxmember>
					.Set
					.Column( ammeetingxmember.Columns.STATUS ).Equals.Value
					.Where.Column(ammeetingxmember.Columns.AMMEETINGNUM).Equals.Value
						.And.Column(ammeetingxmember.Columns.AMMEMBERNUM).Equals.Value;
						
			//	Update Query
			_updateMeetXMemberFutureQuery = 
				Meldanix.Data.Update<ammeetingxmember>
					.Set
					.Column( ammeetingxmember.Columns.AMROLENUM ).Equals.Value
					.Where.Column(ammeetingxmember.Columns.AMMEMBERNUM).Equals.Value
						.And.Column(ammeetingxmember.Columns.AMMEETINGNUM).In.Values;
						
			//	Delete Queries
			
			_deleteMeetingXMembersQuery =
				Meldanix.Data.Delete<ammeetingxmember>
					.Where.Column(ammeetingxmember.Columns.AMMEETINGNUM).Equals.Value
					.And.Column(ammeetingxmember.Columns.AMMEMBERNUM).In.Values;

			// Removes exactly one ammeetingxmember link, matched on both AMMEETINGNUM and
			// AMMEMBERNUM, with the two slots in that order. For meeting 10 and member 5, only
			// that pairing is deleted. Member 5 stays linked to other meetings, and the ammember
			// row itself is untouched; _deleteMemberQuery handles that row. To remove several
			// members from one meeting in a single statement, use _deleteMeetingXMembersQuery,
			// which takes the member ids as an `In.Values` list.
			_deleteMeetingXMemberQuery =
				Meldanix.Data.Delete<ammeetingxmember>
					.Where.Column(ammeetingxmember.Columns.AMMEETINGNUM).Equals.Value
					.And.Column(ammeetingxmember.Columns.AMMEMBERNUM).Equals.Value;

			//	Speaker Queries

			//	Update Query
			_updateSpeakerQuery = 
				Meldanix.Data.Update<amspeaker>
					.Set
					.Column( amspeaker.Columns.FIRSTNAME ).Equals.Value
						.Column( amspeaker.Columns.LASTNAME ).Equals.Value
						.Column( amspeaker.Columns.MIDDLENAME ).Equals.Value
						.Column( amspeaker.Columns.AMSPEAKERTITLE ).Equals.Value
						.Column( amspeaker.Columns.ADDRESS1 ).Equals.Value
						.Column( amspeaker.Columns.ADDRESS2 ).Equals.Value
						.Column( amspeaker.Columns.CITY ).Equals.Value
						.Column( amspeaker.Columns.STATE ).Equals.Value
						.Column( amspeaker.Columns.ZIPCODE ).Equals.Value
						.Column( amspeaker.Columns.EMAILADDRESS ).Equals.Value
						.Column( amspeaker.Columns.WARD ).Equals.Value
						.Column( amspeaker.Columns.DATECREATED ).Equals.Value
					.Where.Column(amspeaker.Columns.AMSPEAKERNUM).Equals.Value;
			
			//	Delete Query
			_deleteSpeakerQuery = 
				Meldanix.Data.Delete<amspeaker>
					.Where.Column(amspeaker.Columns.AMSPEAKERNUM).Equals.Value;

			//	Update Query
			_updateMeetingXSpeakerQuery = 
				Meldanix.Data.Update<ammeetxspeaker>
					.Set
					.Column( ammeetxspeaker.Columns.AMREMAININGTIME ).Equals.Value
						.Column( ammeetxspeaker.Columns.AMELAPSEDTIME ).Equals.Value
						.Column( ammeetxspeaker.Columns.AMSPEAKERNOTES ).Equals.Value
					.Where.Column(ammeetxspeaker.Columns.AMMEETINGNUM).Equals.Value
						.And.Column(ammeetxspeaker.Columns.AMSPEAKERNUM).Equals.Value;
			
			//	Delete Query
			_deleteMeetingXSpeakerQuery = 
				Meldanix.Data.Delete<ammeetxspeaker>
					.Where.Column(ammeetxspeaker.Columns.AMMEETINGNUM).Equals.Value
						.And.Column(ammeetxspeaker.Columns.AMSPEAKERNUM).Equals.Value;

			//	Update Query
			_updateItemSpeakerQuery = 
				Meldanix.Data.Update<amaispeaker>
					.Set
					.Column( amaispeaker.Columns.AGENDAITEMNUM ).Equals.Value
						.Column( amaispeaker.Columns.AMSPEAKERNUM ).Equals.Value
						.Column( amaispeaker.Columns.AMMEMBERRNUM ).Equals.Value
						.Column( amaispeaker.Columns.AMREMAININGTIME ).Equals.Value
						.Column( amaispeaker.Columns.AMELAPSEDTIME ).Equals.Value
						.Column( amaispeaker.Columns.AMORIGINALTIME ).Equals.Value
						.Column( amaispeaker.Columns.AMSTARTTIME).Equals.Value
						.Column( amaispeaker.Columns.DATECREATED ).Equals.Value
						.Column( amaispeaker.Columns.SEQNUM ).Equals.Value
						.Column( amaispeaker.Columns.AMSPEAKERPOSITION ).Equals.Value
						.Column( amaispeaker.Columns.AMSPEAKERNOTES ).Equals.Value
					.Where.Column(amaispeaker.Columns.AMAISPEAKERNUM).Equals.Value;

			//	Update Query
			_updateItemSpeakerInfoQuery = 
				Meldanix.Data.Update<amaispeaker>
					.Set
					.Column( amaispeaker.Columns.AMSPEAKERPOSITION ).Equals.Value
						.Column( amaispeaker.Columns.AMREMAININGTIME ).Equals.Value
						.Column( amaispeaker.Columns.AMSPEAKERNOTES ).Equals.Value
					.Where.Column(amaispeaker.Columns.AMAISPEAKERNUM).Equals.Value;

			//	Updates the position of an item speaker
			_updateItemSpeakerPositionQuery = 
				Meldanix.Data.Update<amaispeaker>
					.Set
					.Column( amaispeaker.Columns.AMSPEAKERPOSITION ).Equals.Value
					.Where.Column(amaispeaker.Columns.AMAISPEAKERNUM).Equals.Value;

			//	Updates the time and notes for an item speaker
			_updateItemSpeakerTimeQuery =
				Meldanix.Data.Update<amaispeaker>
					.Set
					.Column(amaispeaker.Columns.AMREMAININGTIME).Equals.Value
						.Column(amaispeaker.Columns.AMELAPSEDTIME).Equals.Value
						.Column(amaispeaker.Columns.AMSTARTTIME).Equals.Value
						.Column(amaispeaker.Columns.AMSPEAKERNOTES).Equals.Value
					.Where.Column(amaispeaker.Columns.AMAISPEAKERNUM).Equals.Value;
			
			//	Updates the notes for an item speaker
			_updateItemSpeakerNotesQuery =
				Meldanix.Data.Update<amaispeaker>
					.Set
					.Column( amaispeaker.Columns.AMSPEAKERNOTES ).Equals.Value
					.Where.Column(amaispeaker.Columns.AMAISPEAKERNUM).Equals.Value;

			//	Updates the flags for an item speaker
			_updateItemSpeakerFlagsQuery =
				Meldanix.Data.Update<amaispeaker>
					.Set
					.Column( amaispeaker.Columns.FLAGS ).Equals.Value
					.Where.Column(amaispeaker.Columns.AMAISPEAKERNUM).Equals.Value;

			//	Updates the flags and sequence for an item speaker
			_updateItemSpeakerFlagsAndSequenceQuery =
				Meldanix.Data.Update<amaispeaker>
					.Set
					.Column( amaispeaker.Columns.FLAGS ).Equals.Value
						.Column( amaispeaker.Columns.SEQNUM ).Equals.Value
					.Where.Column(amaispeaker.Columns.AMAISPEAKERNUM).Equals.Value;

			//	Updates the start time and elapsed times for starting a speaker start/pause/unpause
			_updateItemSpeakerOnMemberStartQuery =
				Meldanix.Data.Update<amaispeaker>
					.Set
					.Column( amaispeaker.Columns.AMSTARTTIME ).Equals.Value
						.Column( amaispeaker.Columns.AMELAPSEDTIME ).Equals.Value
					.Where.Column(amaispeaker.Columns.AMAISPEAKERNUM).Equals.Value;

			//	Updates the notes and elapsed times for starting a speaker stop/pause
			_updateItemSpeakerOnMemberStopQuery =
				Meldanix.Data.Update<amaispeaker>
					.Set
					.Column( amaispeaker.Columns.AMSPEAKERNOTES ).Equals.Value
						.Column(amaispeaker.Columns.AMELAPSEDTIME).Equals.Value
					.Where.Column(amaispeaker.Columns.AMAISPEAKERNUM).Equals.Value;
			
			//	Delete Query
			_deleteItemSpeakerQuery =
				Meldanix.Data.Delete<amaispeaker>
					.Where.Column(amaispeaker.Columns.AMAISPEAKERNUM).Equals.Value;

			//	Delete Query
			_deleteItemSpeakersByItemIdQuery =
				Meldanix.Data.Delete<amaispeaker>
					.Where.Column(amaispeaker.Columns.AGENDAITEMNUM).Equals.Value;

			//	Event Order Queries

			//	Update Query
			_updateEventOrderQuery = 
				Meldanix.Data.Update<amaieventorder>
					.Set
					.Column( amaieventorder.Columns.AGENDAITEMNUM ).Equals.Value
						.Column( amaieventorder.Columns.SEQNUM ).Equals.Value
					.Where.Column(amaieventorder.Columns.AMAIEVENTORDERNUM).Equals.Value;
			

			//	Query Delete for Event Order
			_deleteEventOrderQuery =
				Meldanix.Data.Delete<amaieventorder>
					.Where.Column(amaieventorder.Columns.AMAIEVENTORDERNUM).Equals.Value;

			//	RollCall Queries
			//	Update Queries
			_updateRollCallQuery = 
				Meldanix.Data.Update<amrollcall>
					.Set
					.Column( amrollcall.Columns.AGENDAITEMNUM ).Equals.Value
						.Column( amrollcall.Columns.AMAIEVENTORDERNUM ).Equals.Value
						.Column( amrollcall.Columns.AMEVENTTIME ).Equals.Value
					.Where.Column(amrollcall.Columns.AMROLLCALLNUM).Equals.Value;

			//	Update Queries
			_updateRollCallEventTimeQuery =
				Meldanix.Data.Update<amrollcall>
					.Set
					.Column( amrollcall.Columns.AMEVENTTIME ).Equals.Value
					.Where.Column(amrollcall.Columns.AMROLLCALLNUM).Equals.Value;

			//	Query exvent order id by rollcall num
			_getEventOrderIdForRollCall =
				Select
					.Columns( amrollcall.Columns.AMAIEVENTORDERNUM )
					.From<amrollcall>()
					.Where.Column(amrollcall.Columns.AMROLLCALLNUM).Equals.Value;
			
			//	Update Queries
			_updateRollCallSequenceQuery =
				Meldanix.Data.Update<amaieventorder>
					.Set
					.Column( amaieventorder.Columns.SEQNUM ).Equals.Value
						.Where.Column(amaieventorder.Columns.AMAIEVENTORDERNUM).InQuery( _getEventOrderIdForRollCall );
			
			//	Query event order ids for a list of roll calls
			_getEventOrderIdFromRollCall = 
				Select
					.Columns( amrollcall.Columns.AMAIEVENTORDERNUM )
					.From<amrollcall>()
					.Where.Column(amrollcall.Columns.AMROLLCALLNUM).In.Values;

			//  Query to delete records from amaieventorder by roll call
			_deleteEventOrderByRollCall =
				Meldanix.Data.Delete<amaieventorder>
					.Where.Column(amaieventorder.Columns.AMAIEVENTORDERNUM).InQuery( _getEventOrderIdFromRollCall );
			
			// Deletes the listed amrollcall rows. _deleteEventOrderByRollCall finds its
			// amaieventorder ids by selecting from amrollcall through `InQuery`, so it must run
			// before this statement with the same id list. If this delete ran first, that subquery
			// would match nothing and the roll calls' event order rows would remain. For example,
			// with roll calls 3 and 4 pointing at event orders 20 and 21, the event-order delete
			// must remove 20 and 21 before 3 and 4 disappear.
			_deleteRollCallQuery =
				Meldanix.Data.Delete<amrollcall>
					.Where.Column(amrollcall.Columns.AMROLLCALLNUM).In.Values;

			// Deletes every amrollcallitem row whose AMROLLCALLNUM is in the list. It filters on
			// the item's own column and does not read amrollcall, so its result does not depend on
			// whether the parent roll calls have already been deleted. Passing roll calls 3 and 4
			// clears all member entries under both. An empty list leaves no ids to match, so
			// nothing is deleted.
			_deleteRollCallItemsQuery =
				Meldanix.Data.Delete<amrollcallitem>
					.Where.Column(amrollcallitem.Columns.AMROLLCALLNUM).In.Values;

			// Rewrites the role, attendance type and position of one member inside one roll call.
			// The `.Value` slots appear in this order: AMROLENUM, AMATTENDTYPENUM, SEQNUM, then
			// the key AMROLLCALLNUM and AMMEMBERNUM. Because the member is part of the key, this
			// statement cannot move an entry to another member. That takes
			// _deleteRollCallItemQuery followed by a new row. If no row matches the key, zero rows
			// change and no row is created.
			_updateRollCallItemQuery =
				Meldanix.Data.Update<amrollcallitem>
					.Set
						.Column( amrollcallitem.Columns.AMROLENUM ).Equals.Value
						.Column( amrollcallitem.Columns.AMATTENDTYPENUM ).Equals.Value
						.Column( amrollcallitem.Columns.SEQNUM ).Equals.Value
					.Where.Column(amrollcallitem.Columns.AMROLLCALLNUM).Equals.Value
						.And.Column(amrollcallitem.Columns.AMMEMBERNUM).Equals.Value;

			// Removes one member's entry from one roll call, matched on the pair AMROLLCALLNUM and
			// AMMEMBERNUM. The other members' entries in that roll call are left unchanged, and so
			// are the same member's entries in other roll calls. SEQNUM values are not renumbered.
			// If a roll call holds items at 1, 2 and 3 and the item at 2 is deleted, 1 and 3
			// remain until the caller rewrites them through _updateRollCallItemQuery.
			_deleteRollCallItemQuery =
				Meldanix.Data.Delete<amrollcallitem>
					.Where.Column(amrollcallitem.Columns.AMROLLCALLNUM).Equals.Value
						.And.Column(amrollcallitem.Columns.AMMEMBERNUM).Equals.Value;
						
			//	Delete Queries
			_deleteAttendanceTypeQuery =
				Meldanix.Data.Delete<amattendtype>
					.Where.Column(amattendtype.Columns.AMATTENDTYPENUM).Equals.Value;

			//	Update Queries
			_updateMemberXOrganizationQuery =
				Meldanix.Data.Update<amorganxmember>
					.Set
					.Column( amorganxmember.Columns.AMROLENUM ).Equals.Value
					.Where.Column(amorganxmember.Columns.AMORGANNUM).Equals.Value
					.And.Column(amorganxmember.Columns.AMMEMBERNUM).Equals.Value;
			
			//	Delete Queries
			_deleteOrganizationXMemberQuery =
				Meldanix.Data.Delete<ammeetingxmember>
					.Where.Column(ammeetingxmember.Columns.AMMEETINGNUM).Equals.Value
					.And.Column(ammeetingxmember.Columns.AMMEMBERNUM).Equals.Value;
						
			//	Delete Queries
			_deleteItemSponsorQuery = 
				Meldanix.Data.Delete<amaisponsor>
					.Where.Column(amaisponsor.Columns.AGENDAITEMNUM).Equals.Value
					.And.Column(amaisponsor.Columns.AMMEMBERNUM).Equals.Value;

			//	Update Queries
			_updateMotionQuery =

				Meldanix.Data.Update<ammotion>
					.Set
					.Column( ammotion.Columns.AGENDAITEMNUM ).Equals.Value
						.Column( ammotion.Columns.MOTIONTYPENUM ).Equals.Value
						.Column( ammotion.Columns.AMNOTES ).Equals.Value
						.Column( ammotion.Columns.AMMOVEDBY ).Equals.Value
						.Column( ammotion.Columns.AMSECONDEDBY ).Equals.Value
						.Column( ammotion.Columns.AMVOTETYPE ).Equals.Value
						.Column( ammotion.Columns.AMMTNRSLTTYPENUM ).Equals.Value
						.Column( ammotion.Columns.AMEVENTTIME ).Equals.Value
					.Where.Column(ammotion.Columns.MOTIONNUM).Equals.Value;

			//	Updates a motion
			_updateMotionEventTimeQuery =
				Meldanix.Data.Update<ammotion>
					.Set
					.Column( ammotion.Columns.AMEVENTTIME ).Equals.Value
					.Where.Column(ammotion.Columns.MOTIONNUM).Equals.Value;

			//	Updates a motion
			_updateMotionTypeAndTextQuery =

				Meldanix.Data.Update<ammotion>
					.Set
					.Column( ammotion.Columns.MOTIONTYPENUM ).Equals.Value
						.Column( ammotion.Columns.AMNOTES ).Equals.Value
					.Where.Column(ammotion.Columns.MOTIONNUM).Equals.Value;

			//	Updates a motion's parent item
			_updateMotionParentQuery =

				Meldanix.Data.Update<ammotion>
					.Set							
						.Column( ammotion.Columns.AGENDAITEMNUM ).Equals.Value
					.Where.Column(ammotion.Columns.MOTIONNUM).Equals.Value;
		
			// Single-column select that maps a MOTIONNUM to its amaieventorder key.
			// _updateMotionEventOrderQuery and _updateMotionSequenceQuery embed it through
			// `InQuery`, so the caller addresses the event order through the motion id and never
			// handles AMAIEVENTORDERNUM directly. For example, if motion 300 points at event order
			// 88, the moving update rewrites AGENDAITEMNUM and SEQNUM on row 88. This select must
			// be assigned before both of those updates.
			_getEventOrderIdForMotion =

				Select
					.Columns( ammotion.Columns.AMAIEVENTORDERNUM )
					.From<ammotion>()
					.Where.Column(ammotion.Columns.MOTIONNUM).Equals.Value;

			//	Update an motion's eventorder, to be used when event order is moved to another agenda item
			_updateMotionEventOrderQuery =
				Meldanix.Data.Update<amaieventorder>
					.Set
					.Column( amaieventorder.Columns.AGENDAITEMNUM ).Equals.Value
						.Column( amaieventorder.Columns.SEQNUM ).Equals.Value
					.Where.Column(amaieventorder.Columns.AMAIEVENTORDERNUM).InQuery( _getEventOrderIdForMotion );

			//	Update motion's event order sequence
			_updateMotionSequenceQuery =
				Meldanix.Data.Update<amaieventorder>
					.Set
					.Column( amaieventorder.Columns.SEQNUM ).Equals.Value
					.Where.Column(amaieventorder.Columns.AMAIEVENTORDERNUM).InQuery( _getEventOrderIdForMotion );

			//	Sets a motion's mover
			_setMoverOnMotionQuery =
				Meldanix.Data.Update<ammotion>
					.Set
					.Column( ammotion.Columns.AMMOVEDBY ).Equals.Value
					.Where.Column(ammotion.Columns.MOTIONNUM).In.Values;
						
			//	Clears a motion's mover and seconder
			_clearMoverAndSeconderOnMotion =
				Meldanix.Data.Update<ammotion>
					.Set
					.Column( ammotion.Columns.AMMOVEDBY ).Equals.ConstantValue( 0 )
						.Column( ammotion.Columns.AMSECONDEDBY ).Equals.ConstantValue( 0 )
					.Where.Column(ammotion.Columns.MOTIONNUM).In.Values;
						
			//	Sets a motion's seconder
			_setSeconderOnMotionQuery =
				Meldanix.Data.Update<ammotion>
					.Set
					.Column( ammotion.Columns.AMSECONDEDBY ).Equals.Value
					.Where.Column(ammotion.Columns.MOTIONNUM).In.Values;
						
			//	Clears a motion's seconder
			_clearSeconderOnMotion =
				Meldanix.Data.Update<ammotion>
					.Set
					.Column( ammotion.Columns.AMSECONDEDBY ).Equals.ConstantValue( 0 )
					.Where.Column(ammotion.Columns.MOTIONNUM).In.Values;
						
			//	Queries event order ids for a collection of motions
			_getMotionEventOrderIdsQuery =
				Select
					.Columns( ammotion.Columns.AMAIEVENTORDERNUM )
					.From<ammotion>()
					.Where.Column(ammotion.Columns.MOTIONNUM).In.Values;

			//	Queries event order ids for the votes of a collection of motions
			_getMotionVoteEventOrderIdsQuery =
				Select
					.Columns( ammotionvote.Columns.AMAIEVENTORDERNUM )
					.From<ammotionvote>()
					.Where.Column(ammotionvote.Columns.AMMOTIONNUM).In.Values;

			//	Deletes a console motion
			_deleteMotionQuery =
				Meldanix.Data.Delete<ammotion>
					.Where.Column(ammotion.Columns.MOTIONNUM).In.Values;

			//	Deletes a motion votes
			_deleteMotionVotesQuery =
				Meldanix.Data.Delete<amvote>
					.Where.Column(amvote.Columns.MOTIONNUM).In.Values;

			//	Deletes a motion's event order
			_deleteMotionEventOrderQuery =
				Meldanix.Data.Delete<amaieventorder>
					.Where.Column(amaieventorder.Columns.AMAIEVENTORDERNUM).InQuery( _getMotionEventOrderIdsQuery );

			//	Queries motion series by a list of motion ids
			_getMotionSeriesNumQuery =

				Select
					.Distinct
					.Columns( ammotion.Columns.AMMOTIONSERIESNUM )
					.From<ammotion>()
					.Where.Column(ammotion.Columns.MOTIONNUM).In.Values;

			//	Gets motion series by motion series list
			_getRemainingMotionSeriesQuery =
				Select
					.Distinct
					.Columns( ammotion.Columns.AMMOTIONSERIESNUM )
					.From<ammotion>()
					.Where.Column(ammotion.Columns.AMMOTIONSERIESNUM).In.Values;

			//	Deletes a motion series for a list of motion series ids
			_deleteMotionSeriesQuery =

				Meldanix.Data.Delete<ammotionseries>
					.Where.Column(ammotionseries.Columns.AMMOTIONSERIESNUM).In.Values;

			//	Updates a motion's results
			_updateMotionResultQuery =

				Meldanix.Data.Update<ammotion>
					.Set
					.Column( ammotion.Columns.AMVOTETYPE ).Equals.Value
						.Column( ammotion.Columns.AMMTNRSLTTYPENUM ).Equals.Value
					.Where.Column(ammotion.Columns.MOTIONNUM).In.Values;

			//	Update Query
			_updateMotionVoteQuery =
				Meldanix.Data.Update<ammotionvote>
					.Set
					.Column( ammotionvote.Columns.AMEVENTTIME ).Equals.Value
					.Where.Column(ammotionvote.Columns.AMMOTIONNUM).Equals.Value
						.And.Column(ammotionvote.Columns.AMAIEVENTORDERNUM).Equals.Value;
			
			//	Queries event order id for motion vote
			_getEventOrderIdForMotionVote =
				Select
					.Columns( ammotionvote.Columns.AMAIEVENTORDERNUM )
					.From<ammotionvote>()
					.Where.Column(ammotionvote.Columns.AMMOTIONNUM).Equals.Value;

			//	Update Query
			_updateMotionVoteEventOrderQuery =
				Meldanix.Data.Update<amaieventorder>
					.Set
					.Column(amaieventorder.Columns.SEQNUM).Equals.Value
						.Where.Column(amaieventorder.Columns.AMAIEVENTORDERNUM).InQuery( _getEventOrderIdForMotionVote );
			
			// Deletes the ammotionvote rows for the listed motions.
			// _deleteMotionVoteEventOrderQuery gets its amaieventorder ids by selecting
			// AMAIEVENTORDERNUM from ammotionvote through _getMotionVoteEventOrderIdsQuery, so it
			// must run first with the same motion list. Otherwise that subquery finds no rows and
			// the votes' event order entries are left behind. The key column here is AMMOTIONNUM,
			// not the MOTIONNUM name used by ammotion and amvote, but both take the same motion
			// ids.
			_deleteMotionVoteQuery =
				Meldanix.Data.Delete<ammotionvote>
					.Where.Column(ammotionvote.Columns.AMMOTIONNUM).In.Values;

			// Deletes the amvote rows for the listed motions, filtering on amvote.MOTIONNUM.
			// Unlike the ammotionvote cleanup, it reads no other table, so it can run before or
			// after the motion, motion vote and event order deletes without changing which rows it
			// removes. For motions 300 and 301, every amvote row carrying either id is deleted. An
			// empty list leaves no ids to match, so nothing is deleted.
			_deleteVoteItemsQuery =
				Meldanix.Data.Delete<amvote>
					.Where.Column(amvote.Columns.MOTIONNUM).In.Values;

			//	Queries Result Type - Motion
			_getMotionResultTypeIdQuery =
				Select
					.From<ammotionrslttype>()
					.Where.Column(ammotionrslttype.Columns.AMMOTIONSTATUS).Equals.ConstantValue( 1 );

			//	Updates the result type of motions
			_updateMotionResultsQuery =
				Meldanix.Data.Update<ammotion>
					.Set
						.Column( ammotion.Columns.AMMTNRSLTTYPENUM ).Equals.Value
					.Where.Column(ammotion.Columns.MOTIONNUM).In.Values;

			//	Deletes a motion vote's event order
			_deleteMotionVoteEventOrderQuery =
				Meldanix.Data.Delete<amaieventorder>
					.Where.Column(amaieventorder.Columns.AMAIEVENTORDERNUM).InQuery( _getMotionVoteEventOrderIdsQuery );

			//	Updates the result a vote
			_updateMinutesVoteQuery =

				Meldanix.Data.Update<amvote>
					.Set
					.Column( amvote.Columns.AMVOTECHOICE ).Equals.Value
						.Column( amvote.Columns.AMVOTETYPENUM ).Equals.Value
					.Where.Column(amvote.Columns.AMVOTENUM).Equals.Value;

			//	Deletes a vote
			_deleteMinutesVoteQuery =

				Meldanix.Data.Delete<amvote>
					.Where.Column(amvote.Columns.AMVOTENUM).Equals.Value;
					
			//	Updates minutes
			_updateMinuteQuery =

				Meldanix.Data.Update<amminute>
					.Set
					.Column( amminute.Columns.AMMINUTE ).Equals.Value
					.Column( amminute.Columns.AGENDAITEMNUM ).Equals.Value
					.Column( amminute.Columns.AMEVENTTIME ).Equals.Value
					.Column( amminute.Columns.AMMINUTETYPE ).Equals.Value
					.Column(amminute.Columns.FLAGS ).Equals.Value
					.Where.Column(amminute.Columns.AMMINUTENUM).Equals.Value;

			//	Updates minutes text
			_updateMinuteTextQuery =

				Meldanix.Data.Update<amminute>
					.Set
					.Column( amminute.Columns.AMMINUTE ).Equals.Value
					.Where.Column(amminute.Columns.AMMINUTENUM).Equals.Value;

			//	Updates minutes type
			_updateMinuteTypeQuery =

				Meldanix.Data.Update<amminute>
					.Set
					.Column( amminute.Columns.AMMINUTETYPE ).Equals.Value
					.Where.Column(amminute.Columns.AMMINUTENUM).Equals.Value;

			//	Updates minutes time
			_updateMinuteEventTimeQuery =

				Meldanix.Data.Update<amminute>
					.Set
					.Column( amminute.Columns.AMEVENTTIME ).Equals.Value
					.Where.Column(amminute.Columns.AMMINUTENUM).Equals.Value;
			
			//	Updates Parent Id
			_updateMinuteParentQuery =

				Meldanix.Data.Update<amminute>
					.Set
					.Column( amminute.Columns.AGENDAITEMNUM ).Equals.Value
					.Where.Column(amminute.Columns.AMMINUTENUM).Equals.Value;
			
			//	Queries event order id for minute
			_getEventOrderIdForMinute =
				Select
					.Columns( amminute.Columns.AMAIEVENTORDERNUM )
					.From<amminute>()
					.Where.Column(amminute.Columns.AMMINUTENUM).Equals.Value;

			//	Update Query
			_updateMinuteEventOrderQuery =
				Meldanix.Data.Update<amaieventorder>
					.Set
						.Column(amaieventorder.Columns.AGENDAITEMNUM).Equals.Value
						.Column(amaieventorder.Columns.SEQNUM).Equals.Value
					.Where.Column(amaieventorder.Columns.AMAIEVENTORDERNUM).InQuery( _getEventOrderIdForMinute );

			//	Update Query
			_updateMinuteSequenceQuery =
				Meldanix.Data.Update<amaieventorder>
					.Set
					.Column( amaieventorder.Columns.SEQNUM ).Equals.Value
					.Where.Column(amaieventorder.Columns.AMAIEVENTORDERNUM).InQuery( _getEventOrderIdForMinute );

			//	Delete Minute
			_deleteMinuteQuery =

				Meldanix.Data.Delete<amminute>
					.Where.Column(amminute.Columns.AMMINUTENUM).Equals.Value;
			
			//	Queries event order ids for a collection of minutes
			_getMinutesEventOrderIdsQuery =
				Select
					.Columns( amminute.Columns.AMAIEVENTORDERNUM )
					.From<amminute>()
					.Where.Column(amminute.Columns.AMMINUTENUM).In.Values;

			//	Deletes a minutes event order
			_deleteMinutesEventOrderQuery =
				Meldanix.Data.Delete<amaieventorder>
					.Where.Column(amaieventorder.Columns.AMAIEVENTORDERNUM).InQuery( _getMinutesEventOrderIdsQuery );

			//	Deletes a minutes
			_deleteMinutesQuery =

				Meldanix.Data.Delete<amminute>
					.Where.Column(amminute.Columns.AMMINUTENUM).In.Values;

			// Points an existing ufforminstance row at a different form, form revision and item
			// type. The row is matched on UFINSTANCETYPE and UFOBJECTNUM, and both are
			// caller-supplied `.Value` slots. _deleteItemFormLinkQuery and
			// _agendaItemFormLinksByOutlineIDQuery instead fix the instance type as a constant 1,
			// so this update reaches whatever instance type the caller passes. In the links query
			// UFOBJECTNUM is joined to AGENDAITEMNUM, so type 1 with object 42 targets the link
			// for agenda item 42. If no row matches, nothing is created.
			_updateItemFormLinkQuery =

				Meldanix.Data.Update<ufforminstance>
					.Set
					.Column( ufforminstance.Columns.UFFORMNUM ).Equals.Value
						.Column( ufforminstance.Columns.FORMREVNUM ).Equals.Value
						.Column( ufforminstance.Columns.UFITEMTYPE ).Equals.Value
					.Where.Column(ufforminstance.Columns.UFINSTANCETYPE).Equals.Value
						.And.Column(ufforminstance.Columns.UFOBJECTNUM).Equals.Value;

			//	Deletes an agenda item form link
			_deleteItemFormLinkQuery =
				Meldanix.Data.Delete<ufforminstance>
					.Where.Column(ufforminstance.Columns.UFINSTANCETYPE).Equals.ConstantValue( 1 )
						.And.Column(ufforminstance.Columns.UFOBJECTNUM).Equals.Value;

			//	Updates agenda section
			_updateAgendSectionQuery = 
				Meldanix.Data.Update<amagendasection>
					.Set
						.Column( amagendasection.Columns.AGENDASECTIONNAME ).Equals.Value
						.Column( amagendasection.Columns.PARENTSECNUM ).Equals.Value
						.Column( amagendasection.Columns.SEQNUM ).Equals.Value
						.Column( amagendasection.Columns.AMNUMBER ).Equals.Value
						.Column( amagendasection.Columns.AMSTARTTIME ).Equals.Value
					.Where.Column(amagendasection.Columns.AGENDASECTIONNUM).Equals.Value;

			// Increments LIVEINSTANCE inside the database with `ThisColumn.Plus.ConstantValue(1)`,
			// giving SET LIVEINSTANCE = LIVEINSTANCE + 1. Because the database computes the new
			// value from the stored one, the caller does not read the counter first. It applies to
			// every ammtgxmpmedia row of the given meeting: two rows holding 3 and 5 become 4 and
			// 6. Under standard SQL, a NULL counter stays NULL, since NULL + 1 is NULL.
			_updateLiveInstanceQuery =
				Meldanix.Data.Update<ammtgxmpmedia>
					.Set
					.Column( ammtgxmpmedia.Columns.LIVEINSTANCE ).Equals.ThisColumn.Plus.ConstantValue( 1 )
					.Where.Column(ammtgxmpmedia.Columns.AMMEETINGNUM).Equals.Value;

			// Uses the same in-database increment as the live counter, but on VODINSTANCE, and
			// matches on MPMEDIANUM instead of AMMEETINGNUM. Every ammtgxmpmedia row carrying that
			// media number is bumped, whichever meeting it belongs to. A counter at 0 becomes 1. A
			// media number with no rows changes nothing, and no row is inserted.
			_updateVODInstanceQuery =
				Meldanix.Data.Update<ammtgxmpmedia>
					.Set
					.Column( ammtgxmpmedia.Columns.VODINSTANCE ).Equals.ThisColumn.Plus.ConstantValue( 1 )
					.Where.Column(ammtgxmpmedia.Columns.MPMEDIANUM).Equals.Value;
        }
        
        #endregion //	Static Query Definitions
    }
}
