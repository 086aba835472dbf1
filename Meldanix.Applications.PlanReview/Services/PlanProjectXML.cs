/*
 * Builds an XML description of one plan project for output as text. Either constructor runs
 * LoadFromProject, which records the session and project ID and creates the root Project element
 * with its attributes and an optional SiteAddress child. LoadProjectComments, LoadProjectDetails
 * and LoadReviewCycleInformation each append their own section under that root, reading the stored
 * session and ID. ToString serializes whatever has been appended so far. Calling a load method
 * twice appends a second copy of its section.
 */
using System.Collections.Generic;
using System.Xml;
using System.IO;

using Meldanix.Applications.PlanReview.Data;
using Meldanix.Core;

namespace Meldanix.Applications.PlanReview.Services
{
  /// <summary>
  /// Support methods for PlanProjectInfo which generate XML output for a project.
  /// </summary>
  public class PlanProjectXML
  {
    #region ExternalPackDetailTags

    /// <summary>External system pack detail tags</summary>
    public enum ProjectDetailTag : long
    {
      /// <summary>Project Type tag</summary>
      ProjectType = 1,
      /// <summary>Project site address tag</summary>
      WorkAddress = 2,
      /// <summary>Project owner tag</summary>
      ProjectOwner = 3,
      /// <summary>Project contractor address tag</summary>
      ContractorAddress = 4,
      /// <summary>Project contractor home phone</summary>
      ContractorHomePhone = 5,
      /// <summary>Project contractor mobile phone</summary>
      ContractorMobilePhone = 6,
      /// <summary>Plan project parcel identifier</summary>
      ParcelIdentifier = 7,
      /// <summary>Plan project parcel lot</summary>
      ParcelLot = 8,
      /// <summary>Plan project parcel book</summary>
      ParcelBook = 9,
      /// <summary>Plan project parcel page</summary>
      ParcelPage = 10,
      /// <summary>Plan project parcel area</summary>
      ParcelArea = 11
    }
    #endregion

    #region ExternalUserAddressType

    /// <summary>Address type of user information</summary>
    public enum UserAddressType : long
    {
      /// <summary>Home address</summary>
      Home = 1,
      /// <summary>Work address</summary>
      Work = 2
    }
    #endregion


    /// <summary>
    /// Maps each of the eleven ProjectDetailTag values to a string identical to the member's name.
    /// </summary>
    private static Dictionary<ProjectDetailTag, string> _projectDetailTagName = new Dictionary<ProjectDetailTag, string>()
    {
      { ProjectDetailTag.ProjectType, "ProjectType" },
      { ProjectDetailTag.WorkAddress, "WorkAddress" },
      { ProjectDetailTag.ProjectOwner, "ProjectOwner" },
      { ProjectDetailTag.ContractorAddress, "ContractorAddress" },
      { ProjectDetailTag.ContractorHomePhone, "ContractorHomePhone" },
      { ProjectDetailTag.ContractorMobilePhone, "ContractorMobilePhone" },
      { ProjectDetailTag.ParcelIdentifier, "ParcelIdentifier" },
      { ProjectDetailTag.ParcelLot, "ParcelLot" },
      { ProjectDetailTag.ParcelBook, "ParcelBook" },
      { ProjectDetailTag.ParcelPage, "ParcelPage" },
      { ProjectDetailTag.ParcelArea, "ParcelArea" },
    };
    /// <summary>
    /// Maps both UserAddressType values to their member names.
    /// </summary>
    public static Dictionary<UserAddressType, string> _userAddressTypeName = new Dictionary<UserAddressType, string>()
    {
      {UserAddressType.Home, "Home"},
      {UserAddressType.Work, "Work" }
    };

    /// <summary>
    /// The single document that every method appends to. With a null resolver, the document will
    /// not fetch external entities or DTDs.
    /// </summary>
    private XmlDocument _xml = new XmlDocument() { XmlResolver = null };
    /// <summary>
    /// Set by LoadFromProject and reused by every load method to open data access objects and
    /// caches.
    /// </summary>
    private Session _session;
    /// <summary>
    /// The project whose comments, locations, parties and cycles the load methods query.
    /// </summary>
    private long _projectID;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="session">OnBase session object</param>
    /// <param name="project">Plan project</param>
    public PlanProjectXML(Session session, PlanProject project)
    {
      // The root element must exist before any load method runs, because each one appends to
      // DocumentElement.
      LoadFromProject(session, project);
    }
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="session">OnBase session object</param>
    /// <param name="projectID">Plan project identifier</param>
    public PlanProjectXML(Session session, long projectID)
    {
      // Looks up the project by ID and then follows the same path as the other constructor.
      // LoadFromProject dereferences the project, so the lookup has to return one.
      Meldanix.Applications.PlanReview.Data.PlanProjectDataAccess pda = new PlanProjectDataAccess(session);
      Meldanix.Applications.PlanReview.Data.PlanProject project = pda.GetProject(projectID);
      LoadFromProject(session, project);
    }

    /// <summary>XML based representation of a plan project</summary>
    public override string ToString()
    {
      // The output reflects only the sections loaded before this call.
      using (StringWriter sw = new StringWriter())
      {
        _xml.Save(sw);
        return sw.ToString();
      }
    }
    /// <summary>
    /// Adds the project comments to the projects XML document
    /// </summary>
    public void LoadProjectComments()
    {
      // Supplies display names for the author and resolver user IDs below.
      CachedUserInfoProvider cache = CachedUserInfoProvider.GetCachedUserInfo(_session.DataSourceName);

      PlanReviewDataAccess pa = new PlanReviewDataAccess(_session);
      PlanCommentDataAccess cda = new PlanCommentDataAccess(_session);

      // The cycles are passed to both comment queries, which tie each comment to its review cycle.
      PlanReviewCycleList cycles = pa.GetProjectReviewCycles(_projectID);

      // Document comments come first, then project comments, and the output keeps this order.
      List<CommentDetails> comments = cda.GetDocumentCommentsForProjectID(_projectID, cycles);
      comments.AddRange(cda.GetProjectCommentsForProjectID(_projectID, cycles));

      // The Comments element is appended before the loop, so it appears even when there are no
      // comments or every comment is internal.
      XmlElement xmlComments = _xml.CreateElement("Comments");
      _xml.DocumentElement.AppendChild(xmlComments);

      // Iterate through comments and add comment elements to comments element
      foreach (CommentDetails cd in comments)
      {
        // Internal-only comments are left out of the output entirely.
        if (cd.Comment.IsInternalOnly)
          continue; // Skip internal comments
        XmlElement xmlComment = _xml.CreateElement("Comment");
        AppendTextNode(xmlComment, "Status", cd.Comment.Status.ToString());
        AppendTextNode(xmlComment, "StatusText", cd.Comment.StatusText);
        AppendTextNode(xmlComment, "Department", cd.Department.Name);
        AppendTextNode(xmlComment, "UserName", cache.Find(cd.Comment.UserID).DisplayName);
        AppendTextNode(xmlComment, "CommentID", cda.RenderCommentID(cd.Comment, cd.Department));
        AppendTextNode(xmlComment, "Date", cd.UserComment.TextDate.ToShortDateString());

        // Only document comments carry a discipline, sheet and page. A missing discipline or sheet
        // type becomes an empty element instead of being omitted.
        if (cd is DocumentCommentDetails)
        {
          // Document based comments
          DocumentCommentDetails dcd = cd as DocumentCommentDetails;
          AppendTextNode(xmlComment, "Discipline", dcd.Discipline != null ? dcd.Discipline.Name : string.Empty);
          AppendTextNode(xmlComment, "SheetType", dcd.SheetType != null ? dcd.SheetType.Name : string.Empty);
          // Both a null and an empty identifier produce empty text.
          AppendTextNode(xmlComment, "SheetName", dcd.Document.ExternalIdentifier != null && dcd.Document.ExternalIdentifier != string.Empty ? dcd.Document.ExternalIdentifier : string.Empty);
          AppendTextNode(xmlComment, "PageNumber", cd.UserComment.PageNumber.ToString());
          // IsDoc lets readers tell the two kinds apart without checking for the document-only
          // elements.
          xmlComment.SetAttribute("IsDoc","1" );
        }
        else
        { // Project based comments
          xmlComment.SetAttribute("IsDoc", "0");
        }

        // Comment text
        AppendTextNode(xmlComment, "Text", cd.UserComment.Text);
        // ReviewCycle is passed straight through as text, with no conversion.
        AppendTextNode(xmlComment, "ReviewCycleNumber", cd.ReviewCycle);

        // A resolver ID above zero marks the comment as resolved. The resolved comment's date,
        // author and text are read only in that case.
        if (cd.Comment.ResolvedUserID > 0)
        { // Resolution
          AppendTextNode(xmlComment, "ResolutionDate", cd.ResolvedComment.TextDate.ToShortDateString());
          AppendTextNode(xmlComment, "ResolutionUserName", cache.Find(cd.Comment.ResolvedUserID).DisplayName);
          AppendTextNode(xmlComment, "ResolutionText", cd.ResolvedComment.Text);
          if (cd is DocumentCommentDetails)
          {  // Document based comments
            // The resolution page number is written only for document comments, which matches the
            // PageNumber rule above.
            AppendTextNode(xmlComment, "ResolutionPageNumber", cd.ResolvedComment.PageNumber.ToString());
          }
        }
        // Add comment to comments collection
        xmlComments.AppendChild(xmlComment);
      }
    }
    /// <summary>
    /// Appends location, parties to project XML
    /// </summary>
    public void LoadProjectDetails()
    {
      // Only parcel locations produce Location elements. Other IPlanLocation kinds are skipped,
      // which can leave Locations empty.
      XmlElement xmlLocations = _xml.CreateElement("Locations");
      _xml.DocumentElement.AppendChild(xmlLocations);

      PlanReviewDataAccess pa = new PlanReviewDataAccess(_session);
      foreach (IPlanLocation pl in pa.GetLocationsForProjectID(_projectID))
      { // Iterate and create location information
        if (pl is PlanParcelLocation)
        {
          PlanParcelLocation ppl = pl as PlanParcelLocation;
          XmlElement xmlParcel = _xml.CreateElement("Location");
          AppendTextNode(xmlParcel, "Type", "Parcel");
          AppendTextNode(xmlParcel, "Ident", ppl.Identifier);
          xmlLocations.AppendChild(xmlParcel);
        }
      }

      // Add Parties
      XmlElement xmlParties = _xml.CreateElement("Parties");
      _xml.DocumentElement.AppendChild(xmlParties);

      // GetPartyInfoList combines the related parties with the cached roles to produce the role,
      // company and person text for each party.
      List<IPlanParty> parties = PlanProject.GetRelatedParties(_session, _projectID);
      PlanRoleList roles = PlanRoleList.GetCachedList(_session.DataSourceName);

      // Add an element for each party
      foreach (ProjectInfoParty pi in ProjectInfoParty.GetPartyInfoList(parties, roles))
      {
        XmlElement xmlParty = _xml.CreateElement("Party");
        // The role is written both as an attribute and as a child element, so readers can use
        // either.
        xmlParty.SetAttribute("Role", pi.RoleName);
        AppendTextNode(xmlParty, "Role", pi.RoleName);
        AppendTextNode(xmlParty, "CompanyName", pi.CompanyName);
        AppendTextNode(xmlParty, "PersonName", pi.PersonName);
        if (pi.CompanyInfo.Count > 0)
        { // Add any formatted company information
          // Formatted lines become numbered elements starting at 1. For example, three company
          // lines produce Company1, Company2 and Company3.
          int x = 1;
          foreach (string s in pi.CompanyInfo)
          {
            AppendTextNode(xmlParty, "Company" + x.ToString(), s);
            x++;
          }
        }

        if (pi.PersonInfo.Count > 0)
        { // Add any formatted person information
          int x = 1;
          foreach (string s in pi.PersonInfo)
          {
            AppendTextNode(xmlParty, "Person" + x.ToString(), s);
            x++;
          }
        }
        xmlParties.AppendChild(xmlParty);
      }
    }
    /// <summary>
    /// Appends plan review cycle information to XML
    /// </summary>
    public void LoadReviewCycleInformation()
    {
      XmlElement xmlReviewCycles = _xml.CreateElement("ReviewCycles");
      _xml.DocumentElement.AppendChild(xmlReviewCycles);

      PlanReviewDataAccess pa = new PlanReviewDataAccess(_session);
      PlanReviewCycleList cycles = pa.GetProjectReviewCycles(_projectID);

      // The cycle number is the 1-based position in the list returned by GetProjectReviewCycles,
      // not a value stored on the cycle. The third cycle in the list is numbered 3.
      int cycleNumber = 1;
      foreach (PlanReviewCycle rc in cycles)
      {
        XmlElement xmlReviewCycle = _xml.CreateElement("ReviewCycle");
        AppendTextNode(xmlReviewCycle, "Number", cycleNumber.ToString());
        AppendTextNode(xmlReviewCycle, "Status", rc.StatusString);
        // This uses the full DateTime.ToString, which includes the time, unlike the short-date
        // formatting used for comments and the project start date.
        AppendTextNode(xmlReviewCycle, "StartDate", rc.StartDate.ToString());
        // Dates that IsBelviZaNull reports as empty become empty text rather than a formatted
        // placeholder date.
        AppendTextNode(xmlReviewCycle, "EndDate", BelviZaEmptyTime.IsBelviZaNull(rc.EndDate) ? string.Empty : rc.EndDate.ToString());
        AppendTextNode(xmlReviewCycle, "DueDate", BelviZaEmptyTime.IsBelviZaNull(rc.DueDate) ? string.Empty : rc.DueDate.ToString());
        AppendTextNode(xmlReviewCycle, "ReviewerDueDate", BelviZaEmptyTime.IsBelviZaNull(rc.ReviewerDueDate) ? string.Empty : rc.ReviewerDueDate.ToString());
        xmlReviewCycles.AppendChild(xmlReviewCycle);
        cycleNumber++;
      }
    }

    #region Implementation
    /// <summary>
    /// Stores the session and project ID for the later load methods, creates the root element and
    /// fills it with attributes from the project and from plan review data access.
    /// </summary>
    private void LoadFromProject(Session session, PlanProject project)
    {
      // Filled by the out parameter of GetProjectReviewCycleStatus.
      long reviewCycle = 0;
      _session = session;
      _projectID = project.ID;

      // Start with basic plan project properties
      XmlElement xmlProject = _xml.CreateElement("Project");
      xmlProject.SetAttribute("ID", project.ID.ToString());
      // Appending the element to the document makes it the DocumentElement that every load method
      // builds on.
      _xml.AppendChild(xmlProject);

      // Retrieve some additional information
      PlanReviewDataAccess pa = new PlanReviewDataAccess(_session);

      xmlProject.SetAttribute("Name", project.Name);
      xmlProject.SetAttribute("Identifier", project.Identifier);
      xmlProject.SetAttribute("Status", project.StatusText);
      // This call returns the cycle status and also supplies, through reviewCycle, the cycle
      // number written on the next line.
      xmlProject.SetAttribute("ReviewCycleStatus", pa.GetProjectReviewCycleStatus(project.ID, out reviewCycle).ToString());
      xmlProject.SetAttribute("ReviewCycleNumber", reviewCycle.ToString());
      xmlProject.SetAttribute("StartDate", project.Date.ToShortDateString());
      // The review type is stored on the project as a key, so its name is looked up before it is
      // written.
      EPlanReviewType reviewType = EPlanReviewType.GetReviewType(session, project.ReviewType);
      xmlProject.SetAttribute("ReviewType", reviewType.Name);

      PlanAddress projectSiteAddress = pa.GetSiteAddressForProject(project.ID);

      // When no site address is found, no SiteAddress element is written, rather than an empty
      // one.
      if (projectSiteAddress != null)
      {
        // Add site address
        XmlElement xmlSiteAddress = _xml.CreateElement("SiteAddress");
        AppendTextNode(xmlSiteAddress, "AddressNumber", projectSiteAddress.AddressNumber);
        AppendTextNode(xmlSiteAddress, "Address1", projectSiteAddress.Address1);
        AppendTextNode(xmlSiteAddress, "Address2", projectSiteAddress.Address2);
        AppendTextNode(xmlSiteAddress, "City", projectSiteAddress.City);
        AppendTextNode(xmlSiteAddress, "State", projectSiteAddress.State);
        AppendTextNode(xmlSiteAddress, "ZipCode", projectSiteAddress.ZipCode);
        AppendTextNode(xmlSiteAddress, "Country", projectSiteAddress.Country);
        xmlProject.AppendChild(xmlSiteAddress);
      }
    }
    /// <summary>
    /// Creates a child element named after the field and sets its InnerText, which escapes markup
    /// characters so the text cannot add elements.
    /// </summary>
    private void AppendTextNode(XmlElement node, string name, string text)
    {
      XmlElement xmlNode = _xml.CreateElement(name);
      xmlNode.InnerText = text;
      node.AppendChild(xmlNode);
    }

    #endregion
  }
}
