/*
 * Builds the XML agenda document for a meeting and assembles the meeting's PDF packet, with
 * helpers for renumbering agenda items and choosing a PDF converter. getAgendaDocumentXml loads
 * the meeting and writes an Agenda root holding a MeetingDetail block with names, time, location,
 * organization and members with their attendance. It then passes the top-level sections to
 * addSections, which recurses through child sections and calls CreateAgendaItemXml for each
 * section's items. generatePacket builds a tree from the same sections and items and puts the
 * rendered agenda stream first when one is given. It then adds supporting documents for each root
 * node, applies deferred text overlays once and saves the result into a temporary file stream. All
 * of these methods read through the shared _session and ObData.
 */
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Utility;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Core.Applications.AgendaMinutes.MeetingTree;
using Meldanix.Entity;
using Meldanix.Localization;
using Meldanix.PDF;
using Meldanix.Rendering.Convertors;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using AgendaItem = Meldanix.Core.Applications.AgendaMinutes.Data.AgendaItem;
using AgendaOutlineSection = Meldanix.Applications.AgendaMinutes.Common.Model.AgendaOutlineSection;
using Meeting = Meldanix.Core.Applications.AgendaMinutes.Data.Meeting;
using RollCall = Meldanix.Core.Applications.AgendaMinutes.Data.RollCall;

namespace Meldanix.Core.Applications.AgendaMinutes.Services
{
  public partial class Module
  {
    #region private methods helpers

    /// <summary>
    /// Numbers agenda items depth first: this section's items come first, then each child section
    /// in order, and the method returns the next unused number. With continuous numbering the
    /// counter carries across sections. Without it, every call restarts at 1, child sections
    /// included. Example, continuous from 1: section A has two items and a child B has one, so A's
    /// items get 1 and 2, B's item gets 3, and 4 is returned. Non-continuous: A gets 1 and 2, and B
    /// restarts at 1.
    /// </summary>
    private int ProcessAgendaItemNumbers(AgendaOutlineSection section, EntityType aiType, AgendaNumberScheme option,
      bool isContinuousNumbering, int currentNumber)
    {
      currentNumber = isContinuousNumbering ? currentNumber : 1;
      foreach (var ai in section.AgendaItems)
      {
        // The integer counter becomes a display string through the chosen scheme, so the stored
        // Number is text and not the raw count.
        ai.Number = OutlineNumbering.GetOutlineNumberFromScheme(currentNumber, option);
        currentNumber = currentNumber + 1;
        // Each item is saved as soon as it is numbered, so a failure partway leaves earlier items
        // already saved with their new numbers.
        aiType.CreateItem(_session, ai.BackingElement, false).Save();
      }

      foreach (var childSection in section.Sections)
      {
        // The value a child returns becomes the start for the next sibling, which keeps the
        // sequence unbroken across nested sections when numbering is continuous.
        currentNumber = ProcessAgendaItemNumbers(childSection, aiType, option, isContinuousNumbering, currentNumber);
      }

      return currentNumber;
    }

    /// <summary>
    /// Tries the converter registered for the PDF file type first. If there is none, it falls back
    /// to the file type mapped from the template's save path extension. It can return null when
    /// neither lookup yields a converter.
    /// </summary>
    private IConverter GetPdfConverter(MeetingDocumentTemplate template)
    {
      var pdfDefinition = FileType.FromID(_session.DataSourceName, Meldanix.FileTypes.Adobepdf);

      var converter = ConverterFactory.GetConverter(pdfDefinition.DisplayType, pdfDefinition.FileTypeID);

      // check by extension
      if (converter is null)
      {
        // Path.GetExtension keeps the leading dot, and that value is used unchanged as the key
        // into the extension mapping.
        var ext = Path.GetExtension(template.SaveFilePath);
        if (FileTypeMappingUtility.GetBaseExtensionToFileTypeMimeTypeMappings()
          .TryGetValue(ext, out var fileType))
        {
          // The fallback replaces pdfDefinition, so the second converter lookup uses the mapped
          // type's display type and ID.
          pdfDefinition = FileType.FromID(_session.DataSourceName, fileType.FileTypeID);
          converter = ConverterFactory.GetConverter(pdfDefinition.DisplayType, pdfDefinition.FileTypeID);
        }
      }

      return converter;
    }

    private XmlDocument getAgendaDocumentXml(long meetingId, OutlineType outlineType)
    {
      var tr = TypeRepository.GetRepository(_session.DataSourceName);
      // The meeting wrapper is built from the "item" child element of the loaded entity's element
      // form.
      var meeting = new Meeting(tr.GetItem(_session, "ammeeting", meetingId).ToElement()["item"] as Element);
      var meetingTypeName = tr.GetItem(_session, "ammeetingtype", meeting.MeetingTypeID)
        .GetStringValue("ammeetingtypename");

      var agendaDocumentXml = new XmlDocument();
      var xDeclaration = agendaDocumentXml.CreateXmlDeclaration("1.0", null, null);
      var agendaNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "Agenda", "");
      agendaDocumentXml.AppendChild(agendaNode);
      // The declaration is inserted before the root after the root is appended, so it ends up as
      // the document's first node.
      agendaDocumentXml.InsertBefore(xDeclaration, agendaNode);

      var meetingDetailNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "MeetingDetail", "");
      agendaNode.AppendChild(meetingDetailNode);

      var meetingTypeIdAttribute = agendaDocumentXml.CreateAttribute("MeetingTypeID");
      meetingTypeIdAttribute.Value = meeting.MeetingTypeID.ToString();
      meetingDetailNode.Attributes.Append(meetingTypeIdAttribute);

      var meetingIdAttribute = agendaDocumentXml.CreateAttribute("MeetingID");
      meetingIdAttribute.Value = meetingId.ToString();
      meetingDetailNode.Attributes.Append(meetingIdAttribute);

      var meetingNameNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "MeetingName", "");
      meetingDetailNode.AppendChild(meetingNameNode);
      // Free-text values such as names are wrapped in CDATA so markup characters pass through
      // unescaped. Values set through InnerText are escaped by the XML library instead.
      XmlCDataSection cdata = agendaDocumentXml.CreateCDataSection(meeting.Name);
      meetingNameNode.AppendChild(cdata);

      var meetingTypeNameNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "MeetingTypeName", "");
      meetingDetailNode.AppendChild(meetingTypeNameNode);
      cdata = agendaDocumentXml.CreateCDataSection(meetingTypeName);
      meetingTypeNameNode.AppendChild(cdata);

      var meetingTimeNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "MeetingTime", "");
      meetingDetailNode.AppendChild(meetingTimeNode);
      // "t" and "d" are the short time and short date formats of the current culture, so the
      // output text varies with the thread's culture.
      meetingTimeNode.InnerText = meeting.Time.ToString("t");

      var meetingDateNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "MeetingDate", "");
      meetingDetailNode.AppendChild(meetingDateNode);
      meetingDateNode.InnerText = meeting.Time.ToString("d");

      var meetingLocationNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "MeetingLocation", "");
      meetingDetailNode.AppendChild(meetingLocationNode);
      meetingLocationNode.InnerText = meeting.Location;

      var organization = agendaDocumentXml.CreateNode(XmlNodeType.Element, "Organization", "");
      meetingDetailNode.AppendChild(organization);
      var organizationName = agendaDocumentXml.CreateNode(XmlNodeType.Element, "OrganizationName", "");
      organization.AppendChild(organizationName);
      cdata = agendaDocumentXml.CreateCDataSection(meeting.Organization);
      organizationName.AppendChild(cdata);

      var rollCallList =
        RollCall.GetMeetingRollCallList(_session, meeting.ID, outlineType);
      var attendanceStatusTypeList = AttendanceStatusType.GetAttendanceStatusTypeList(_session);

      // get the roll call items if there is one
      RollCallWithItems rollCall = null;
      // Only the first roll call is used; any others for the meeting are ignored.
      if ((rollCallList != null) && (rollCallList.Count > 0))
      {
        // get the one an only roll call..
        rollCall = rollCallList.First();
      }

      // The same member collection is later passed to addSections so motions can be written
      // against these members.
      var members = GetMeetingMembers(meetingId, meeting.MeetingTypeID);

      var membersNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "Members", "");
      meetingDetailNode.AppendChild(membersNode);
      foreach (var meetingMember in members)
      {
        var memberNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "Member", "");
        membersNode.AppendChild(memberNode);

        var votingAttribute = agendaDocumentXml.CreateAttribute("Voting");
        memberNode.Attributes.Append(votingAttribute);
        // Gives the lowercase strings "true" or "false".
        votingAttribute.Value = meetingMember.HasVotingRights.ToString().ToLower();

        var titleNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "Title", "");
        memberNode.AppendChild(titleNode);
        cdata = agendaDocumentXml.CreateCDataSection(meetingMember.Title);
        titleNode.AppendChild(cdata);

        var firstNameNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "FirstName", "");
        memberNode.AppendChild(firstNameNode);
        firstNameNode.InnerText = meetingMember.FirstName;

        var middleNameNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "MiddleName", "");
        memberNode.AppendChild(middleNameNode);
        middleNameNode.InnerText = meetingMember.MiddleName;

        var lastNameNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "LastName", "");
        memberNode.AppendChild(lastNameNode);
        lastNameNode.InnerText = meetingMember.LastName;

        var roleNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "Role", "");
        memberNode.AppendChild(roleNode);
        roleNode.InnerText = meetingMember.RoleName;

        var attendanceNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "Attendance", "");
        memberNode.AppendChild(attendanceNode);
        // Attendance defaults to the value on the member link record and is replaced only when the
        // roll call has an entry for this member.
        var attendanceStatusType = meetingMember.Attendance.ToString();
        if (rollCall != null)
        {
          // retrieve a RollCallItem, if present
          var rollCallItemForCurrentMember =
            rollCall.RollCallItems.FirstOrDefault(i => i.MemberID == meetingMember.MemberId);

          if (rollCallItemForCurrentMember != null)
          {
            // The roll call stores an attendance type ID, which is mapped to an AttendanceStatus
            // through the status type list before it is written as text.
            attendanceStatusType = getAttendanceStatusType(attendanceStatusTypeList,
              rollCallItemForCurrentMember.AttendanceTypeID).ToString();
          }
        }

        attendanceNode.InnerText = attendanceStatusType;
      }

      var agendaSectionList = Meeting.GetAgendaSectionList(_session, meeting.ID, outlineType);
      // An empty result from the database triggers the fallback to sections held by ObData.
      if (agendaSectionList.Count() == 0)
      {
        // our temporary agenda sections are not saved to the database.  If that's what we have, get those instead
        agendaSectionList = ObData.GetAgendaSections(meeting.ID);
      }

      var agendaItemList = Meeting.GetAgendaItemList(_session, meeting.ID, outlineType);

      // A ParentID of 0 marks a top-level section; deeper levels are found by addSections.
      var childSections = agendaSectionList.Where(section => section.ParentID == 0);

      addSections(agendaDocumentXml, agendaNode, childSections, agendaSectionList, agendaItemList, members);

      return agendaDocumentXml;
    }

    /// <summary>
    /// Maps an attendance type ID to a status. If the list has a row with that ID, the row's
    /// AttendanceStatus value is cast to the enum. Otherwise the ID itself is cast. The Present
    /// default is overwritten in both branches. Example: when no row has ID 7, the result is
    /// (AttendanceStatus)7, whether or not that is a named member.
    /// </summary>
    private AttendanceStatus getAttendanceStatusType(
      AttendanceStatusTypeList attendanceStatusTypeList,
      long attendanceTypeID)
    {
      var type = AttendanceStatus.Present;

      var attendanceStatusTypeRow = attendanceStatusTypeList.Find(a => a.ID == attendanceTypeID);
      if (attendanceStatusTypeRow != null)
      {
        type = (AttendanceStatus)attendanceStatusTypeRow.AttendanceStatus;
      }
      else
      {
        type = (AttendanceStatus)attendanceTypeID;
      }

      return type;
    }

    /// <summary>
    /// Caller owns the returned stream. Exceptions from PDF handling are appended to pdfExceptions
    /// rather than ending the build here.
    /// </summary>
    private Stream generatePacket(GeneratePacketOptions options, Stream agendaDocStream,
      List<string> pdfExceptions)
    {
      AgendaSectionList agendaSectionList =
        Meeting.GetAgendaSectionList(_session, options.MeetingId, options.PacketOutlineType);
      AgendaItemList agendaItemList =
        Meeting.GetAgendaItemList(_session, options.MeetingId, options.PacketOutlineType);

      // The section and item lists for the packet's outline type are turned into a tree whose root
      // nodes drive the order of supporting documents.
      var tree = new Tree(agendaSectionList, agendaItemList);

      var supportingDocumentList =
        GetSupportingDocumentsFromMeetingTree(tree, true, options.PacketTemplate.IncludeConfidential);

      Meeting meeting = ObData.GetMeeting(options.MeetingId);
      // The library is disposed when the using block ends, after the packet has been saved and
      // closed, even though the stream is returned from inside the block.
      using (PDFLibrary.GetPDFLibrary()) // handle disposing the library
      {
        Packet meetingPacket = new Packet(Packet.PacketFlags.Recalculate);

        // With no agenda stream the packet holds only supporting documents.
        if (agendaDocStream != null)
        {
          PacketFragment agendaFragment = new PacketFragment();
          PDFStreamPacketItem pdfStreamPacketItem = new PDFStreamPacketItem(agendaDocStream, false);

          if (options.PacketTemplate.IncludeBookmarks)
          {
            // The bookmark text is a localized string looked up by key.
            pdfStreamPacketItem.Bookmark = Strings.GetString("STR_RC_AGENDA");
          }

          // Text overlays for the agenda pages are registered here. Like those added for
          // supporting documents, they are applied by the single deferred call below.
          AddAgendaDocumentOverlays(pdfStreamPacketItem, meeting, options.PacketTemplate.SelectedTextOverlays);

          agendaFragment.Add(pdfStreamPacketItem);
          meetingPacket.AddPacketFragment(agendaFragment);
        }

        foreach (var tn in tree.RootNodes)
        {
          AddSupportingDocumentsToPacket(meeting, tn, supportingDocumentList, meetingPacket, options,
            options.PacketTemplate.SelectedTextOverlays, pdfExceptions);
        }

        // This is an expensive call (all pages generated and saved as images), only do once
        meetingPacket.ApplyDeferredTextOverlays(pdfExceptions);

        // DeleteOnClose ties the temp file's lifetime to the returned stream: it is removed when
        // the caller disposes it. FileShare.Read lets other readers open it meanwhile.
        var ms = new FileStream(TempFileStorage.GetFullTempFileName(ExtensionString.pdf),
          FileMode.Create, FileAccess.ReadWrite, FileShare.Read, 4096, FileOptions.DeleteOnClose);

        meetingPacket.Save(ms);
        // The packet is closed after saving, while the file stream stays open and is handed to the
        // caller.
        meetingPacket.Close();
        return ms;
      }
    }

    /// <summary>
    /// add the section.  This will do a recursive call to itself to add child sections
    /// </summary>
    private void addSections(XmlDocument agendaDocumentXml, XmlNode sectionNode,
      IEnumerable<AgendaSection> childSections,
      AgendaSectionList agendaSectionList, AgendaItemList agendaItemList,
      LinkMeetingToMemberCollection members)
    {
      // For each section, writes a Section element in a fixed order: session attribute, name,
      // minutes from its cover item, number, section fields, the cover item's motions, its items,
      // and then its child sections through recursion.
      foreach (var child in childSections)
      {
        var isClosedSession = child.IsClosedSession;

        var childSectionNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "Section", "");
        sectionNode.AppendChild(childSectionNode);

        var childSectionSessionAttribute = agendaDocumentXml.CreateAttribute("session");
        childSectionNode.Attributes.Append(childSectionSessionAttribute);
        // The attribute is "closed" for closed-session sections and "open" for all others.
        childSectionSessionAttribute.Value = (isClosedSession ? "closed" : "open");

        var sectionNameNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "SectionName", "");
        childSectionNode.AppendChild(sectionNameNode);
        var cdata = agendaDocumentXml.CreateCDataSection(child.Name);
        sectionNameNode.AppendChild(cdata);

        // get the 'cover letter' agenda item for this section
        var agendaItem = getSectionAgendaItem(child.ID, agendaItemList);
        // The cover item's ID, together with the section's own Minutes value, is what
        // getItemMinutes receives to produce the section minutes.
        var sectionMinutesNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "SectionMinutes", "");
        childSectionNode.AppendChild(sectionMinutesNode);
        cdata = agendaDocumentXml.CreateCDataSection(getItemMinutes(agendaItem.ID, child.Minutes));
        sectionMinutesNode.AppendChild(cdata);

        var sectionNumberNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "SectionNumber", "");
        childSectionNode.AppendChild(sectionNumberNode);
        sectionNumberNode.InnerText = child.Number;

        var sectionFieldCollectionNode =
          agendaDocumentXml.CreateNode(XmlNodeType.Element, "SectionFieldCollection", "");
        childSectionNode.AppendChild(sectionFieldCollectionNode);

        // get section texts
        var sectionText_query = CreateQuery("AM - Section Text", "amsectiontext");
        sectionText_query.AddConstraint("agendasectionnum", child.ID);
        var sectionTextCollection = new SectionTextCollection(sectionText_query.Execute().ToElementList());
        foreach (var st in sectionTextCollection)
        {
          var itemFieldNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "SectionField", "");
          sectionFieldCollectionNode.AppendChild(itemFieldNode);

          var itemFieldTypeIDAttribute = agendaDocumentXml.CreateAttribute("SectionFieldTypeID");
          itemFieldNode.Attributes.Append(itemFieldTypeIDAttribute);
          // The field's type ID and its own record ID go into attributes; the description and
          // value are CDATA children.
          itemFieldTypeIDAttribute.Value = st.TextTypeId.ToString();

          var itemFieldIDAttribute = agendaDocumentXml.CreateAttribute("SectionFieldID");
          itemFieldNode.Attributes.Append(itemFieldIDAttribute);
          itemFieldIDAttribute.Value = st.Id.ToString();

          var sectionFieldTypeNameNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "SectionFieldTypeName", "");
          itemFieldNode.AppendChild(sectionFieldTypeNameNode);
          cdata = agendaDocumentXml.CreateCDataSection(st.Description);
          sectionFieldTypeNameNode.AppendChild(cdata);

          var sectionFieldValueNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "SectionFieldValue", "");
          itemFieldNode.AppendChild(sectionFieldValueNode);
          cdata = agendaDocumentXml.CreateCDataSection(st.Value);
          sectionFieldValueNode.AppendChild(cdata);
        }

        // Motions for the section are read from its cover item and written directly under the
        // Section element.
        getItemMotions(agendaDocumentXml, members, agendaItem, childSectionNode);

        // The Items element is written only when the meeting has any agenda items at all. A
        // section without items then still gets an empty Items element.
        if ((agendaItemList != null) && (agendaItemList.Count > 0))
        {
          var agendaItems = getAgendaItems(child.ID, agendaItemList);

          var ItemsNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "Items", "");
          childSectionNode.AppendChild(ItemsNode);

          CreateAgendaItemXml(agendaDocumentXml, members, agendaItems, ItemsNode);
        }

        // Each level filters the full section list for children of this section, so the whole list
        // is passed down unchanged.
        var childSections1 = agendaSectionList.Where(section => section.ParentID == child.ID);
        addSections(agendaDocumentXml, childSectionNode, childSections1, agendaSectionList, agendaItemList, members);
      }
    }

    /// <summary>
    /// Single-item overload: wraps the item in a one-element list and reuses the list version.
    /// </summary>
    private void CreateAgendaItemXml(XmlDocument agendaDocumentXml,
      LinkMeetingToMemberCollection members, AgendaItem agendaItem,
      XmlNode ItemsNode)
    {
      var list = new List<AgendaItem>(1);
      list.Add(agendaItem);

      CreateAgendaItemXml(agendaDocumentXml, members, list, ItemsNode);
    }

    private void CreateAgendaItemXml(XmlDocument agendaDocumentXml, LinkMeetingToMemberCollection members,
      IEnumerable<AgendaItem> agendaItems, XmlNode ItemsNode)
    {
      // Each item gets an Item element holding its ID, title, type, label, minutes, number,
      // supporting-document count, one ItemField per text and its motions.
      foreach (var agendaItem in agendaItems)
      {
        // Texts are fetched once and used both to resolve the title and to write the ItemField
        // elements.
        var agendaTextList = ObData.GetAgendaTextList(agendaItem.ID);
        var itemNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "Item", "");
        ItemsNode.AppendChild(itemNode);

        var itemIDAttribute = agendaDocumentXml.CreateAttribute("ItemID", "");
        itemNode.Attributes.Append(itemIDAttribute);
        itemIDAttribute.Value = agendaItem.ID.ToString();

        var itemTitleNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "ItemTitle", "");
        itemNode.AppendChild(itemTitleNode);
        var cdata = agendaDocumentXml.CreateCDataSection(getDefaultTitle(agendaTextList, agendaItem));
        itemTitleNode.AppendChild(cdata);

        var itemTypeNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "ItemType", "");
        itemNode.AppendChild(itemTypeNode);
        cdata = agendaDocumentXml.CreateCDataSection(agendaItem.AgendaItemTypeName);

        itemTypeNode.AppendChild(cdata);

        var itemLabelNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "ItemLabel", "");
        itemNode.AppendChild(itemLabelNode);
        // ItemLabel is always written as an empty CDATA section.
        cdata = agendaDocumentXml.CreateCDataSection(string.Empty);
        itemLabelNode.AppendChild(cdata);

        var itemMinutesNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "ItemMinutes", "");
        itemNode.AppendChild(itemMinutesNode);
        cdata = agendaDocumentXml.CreateCDataSection(getItemMinutes(agendaItem.ID, agendaItem.Minutes));
        itemMinutesNode.AppendChild(cdata);

        // The item ID appears both as the ItemID attribute and as the ItemID child element.
        var itemIDNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "ItemID", "");
        itemNode.AppendChild(itemIDNode);
        itemIDNode.InnerText = agendaItem.ID.ToString();

        var itemNumberNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "ItemNumber", "");
        itemNode.AppendChild(itemNumberNode);
        itemNumberNode.InnerText = agendaItem.Number;

        var docs = SupportingDocumentList.GetForAtendaItem(_session,
          agendaItem.ID,
          false,
          true,
          agendaItem.IsBackedByUnityForm);

        var itemDocCountNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "ItemDocumentCount", "");
        itemNode.AppendChild(itemDocCountNode);
        // Only the number of supporting documents is written, not the documents themselves.
        itemDocCountNode.InnerText = docs.Count.ToString();

        foreach (var at in agendaTextList)
        {
          var itemFieldNode = agendaDocumentXml.CreateNode(XmlNodeType.Element, "ItemField", "");
          itemNode.AppendChild(itemFieldNode);

          // Each text's type ID and description become attributes, and its text becomes the
          // element's CDATA content.
          var itemFieldTypeIDAttribute = agendaDocumentXml.CreateAttribute("typeid");
          itemFieldNode.Attributes.Append(itemFieldTypeIDAttribute);
          itemFieldTypeIDAttribute.Value = at.TextTypeID.ToString();

          var itemFieldTypeNameAttribute = agendaDocumentXml.CreateAttribute("name");
          itemFieldNode.Attributes.Append(itemFieldTypeNameAttribute);
          itemFieldTypeNameAttribute.Value = at.Description;

          cdata = agendaDocumentXml.CreateCDataSection(at.Text);
          itemFieldNode.AppendChild(cdata);
        }

        getItemMotions(agendaDocumentXml, members, agendaItem, itemNode);
      }
    }

    /// <summary>
    /// Resolves the title shown for an item. It starts with the item's Title and uses the text of
    /// the item type's designated title field instead when that type number is positive and the
    /// item has a text of that type. Example: designated type 5 with texts of types 3 and 5 gives
    /// the type 5 text; with no type 5 text, Title is kept.
    /// </summary>
    private string getDefaultTitle(AgendaTextList agendaTextList, AgendaItem agendaItem)
    {
      // initialize the value with the EF title
      var titleText = agendaItem.Title;

      // now override the value if the item type has a 'title' field
      var textTypeNumForTitle = ObData.GetDesignatedTitleFieldTextTypeNum(agendaItem.AgendaItemTypeID);
      if (textTypeNumForTitle > 0)
      {
        // If several texts share the designated type, the first one in the list wins.
        var item = agendaTextList.FirstOrDefault(i => i.TextTypeID == textTypeNumForTitle);
        if (item != null)
        {
          titleText = item.Text;
        }
      }

      return titleText;
    }

    #endregion
  }
}
