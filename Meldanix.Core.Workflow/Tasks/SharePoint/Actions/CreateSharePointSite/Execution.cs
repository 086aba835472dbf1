/*
 * Workflow action that creates a SharePoint subsite from a document's keywords. Execute first
 * checks that all thirteen SPS system keyword types exist, then that the document carries the
 * seven it reads unconditionally. It takes URL, title, template, language and permission settings
 * from those keywords, and registers the parent web as a managed site if it is not yet known. The
 * document's non-system keywords become site properties, and the nested Config class supplies
 * admin credentials, name and email from the task XML. The subsite is created only if it does not
 * exist yet, and LastExecutionStatus stays Failed unless creation completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Applications.Sharepoint.Services;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Data;
using Meldanix.Core.Workflow.Common;
using Meldanix.Entity;
using Meldanix.Keywords;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Workflow.Tasks.SharePoint.Actions.CreateSharePointSite
{
    using Module = Meldanix.Applications.Sharepoint.Services.Module;
  class Execution : ExecutionBase<Configuration.SharePoint.Actions.CreateSharePointSite.Configuration, IWorkItem>
  {
    private readonly ITaskExecutionUtils _taskExecutionUtils;

    public Execution(ITaskExecutionUtils taskExecutionUtils)
    {
      Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
      _taskExecutionUtils = taskExecutionUtils;
    }

    public override ExecutionResult Execute(Meldanix.ISession sessionIn, Meldanix.Workflow.IWorkItem item, Meldanix.Workflow.IQueue queue, Configuration.SharePoint.Actions.CreateSharePointSite.Configuration configuration, Meldanix.Workflow.Tasks.ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
      Guard.VerifyArgumentNotNull(item, "item");
      Guard.VerifyArgumentNotNull(configuration, "configuration");
      Guard.VerifyArgumentNotNull(args, "args");

      var session = (Session)(ISession)sessionIn;
      // The work item is fetched as an IDocument and cast to the concrete Document, whose keyword
      // accessors are used below.
      var doc = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
      ExecutionResult result = ExecutionResult.None;

      // initialize LastExecutionStatus Returned by NWA
      args.LastExecutionStatus = LastExecutionStatus.Failed;

      //alert the user that the required keyword types do not exist "create SPS ... keyword yada yada yada."
      Dictionary<SystemKeywordTypes, KeywordType> SysKTs;
      // hasRequiredKeywordTypes fills SysKTs only with the types it finds. The method must stop
      // here if any type is missing, because every later lookup indexes SysKTs directly and would
      // throw KeyNotFoundException.
      if (!hasRequiredKeywordTypes(session, args.WorkflowTrace, out SysKTs))
      {
        // Fail if required KeywordTypes dont exist
        throw new System.ApplicationException("The required system keyword types have not created yet.");
      }

      KeywordTypeList requiredKTs = getRequiredKeywordTypesForDocument(SysKTs);
      // Only keywords of the system types are loaded, keyed by keyword type ID. ToDictionary
      // throws if the document holds two keywords of the same type.
      var keywordDic = doc.GetKeywordsOfType(requiredKTs).ToDictionary(p => p.KeywordType.ID);

      //Alert User that System Keyword fields do not exist
      if (!hasRequiredKeywords(keywordDic, SysKTs))
      {
        throw new System.ApplicationException("The Document does not have the required keywords for SharePoint Site Creation.");
      }

      Module spsModule = new Module(session);
      // The SPS web that the subsite is created under is identified by the value of the site URL keyword.
      string ctxID = keywordDic[SysKTs[SystemKeywordTypes.OnBaseSPSSiteURL].ID].RawValue.ToString();
      // GetWeb is given the raw site URL value. If no web is known for it, that URL is added as a
      // managed site and looked up again by the returned ID, and a second null aborts the action.
      SpsWeb spsWeb = (SpsWeb)spsModule.GetWeb(ctxID);
      if (spsWeb == null)
      {
        //create parent and then subsite under it
        long spsId = spsModule.AddManagedSite(ctxID);
        spsWeb = (SpsWeb)spsModule.GetWeb(spsId);
        if (spsWeb == null) //add Managed Site failed
          throw new System.ApplicationException("The web '" + ctxID + "' could not be created.");
      }

      // build up the SPS parameter
      CreateSubSiteParams subSiteParams = new CreateSubSiteParams();

      // The information for the web to create
      subSiteParams.Description = keywordDic[SysKTs[SystemKeywordTypes.OnBaseSPSDescription].ID].RawValue.ToString();
      // Convert.ToInt64 turns the raw LCID value into a number, for example '1033' becomes 1033,
      // and throws if the value is not numeric.
      subSiteParams.LCID = Convert.ToInt64(keywordDic[SysKTs[SystemKeywordTypes.OnBaseSPSLCID].ID].RawValue);
      subSiteParams.Url = keywordDic[SysKTs[SystemKeywordTypes.OnBaseSPSSubsiteURL].ID].RawValue.ToString();
      subSiteParams.Title = keywordDic[SysKTs[SystemKeywordTypes.OnBaseSPSTitle].ID].RawValue.ToString();
      subSiteParams.WebTemplate = keywordDic[SysKTs[SystemKeywordTypes.OnBaseSPSTemplateName].ID].RawValue.ToString();

      // determine if the web is to be part of a new permission tree or to inherit from its parent
      var useUniquePermissionsKeyword = keywordDic[SysKTs[SystemKeywordTypes.OnBaseSPSUseUniquePermissions].ID];
      // Unique permissions are switched on only for the text YES in any letter case; any other
      // value, including empty, leaves the parameter's default.
      if (useUniquePermissionsKeyword != null)
      {
        string useUniquePermissions = useUniquePermissionsKeyword.RawValue.ToString();
        if (!string.IsNullOrEmpty(useUniquePermissions) && useUniquePermissions.Equals("YES", StringComparison.InvariantCultureIgnoreCase))
        {
          subSiteParams.UseUniquePermissions = true;
        }
      }

      // Get the keywords for the default SharePoint security groups
      if (keywordDic.ContainsKey(SysKTs[SystemKeywordTypes.OnBaseSPSOwnersGroup].ID))
      {
        // Group and role names are optional because hasRequiredKeywords does not check them. Each
        // one is read only when the document has a keyword of that type; otherwise it is left
        // unset.
        subSiteParams.OwnersGroupName = keywordDic[SysKTs[SystemKeywordTypes.OnBaseSPSOwnersGroup].ID].RawValue.ToString();
      }
      if (keywordDic.ContainsKey(SysKTs[SystemKeywordTypes.OnBaseSPSMembersGroup].ID))
      {
        subSiteParams.MembersGroupName = keywordDic[SysKTs[SystemKeywordTypes.OnBaseSPSMembersGroup].ID].RawValue.ToString();
      }
      if (keywordDic.ContainsKey(SysKTs[SystemKeywordTypes.OnBaseSPSVistorsGroup].ID))
      {
        subSiteParams.VistorsGroupName = keywordDic[SysKTs[SystemKeywordTypes.OnBaseSPSVistorsGroup].ID].RawValue.ToString();
      }

      // Get the keywords for the default SharePoint role names
      if (keywordDic.ContainsKey(SysKTs[SystemKeywordTypes.OnBaseSPSOwnerRoleName].ID))
      {
        subSiteParams.OwnersRoleName = keywordDic[SysKTs[SystemKeywordTypes.OnBaseSPSOwnerRoleName].ID].RawValue.ToString();
      }
      if (keywordDic.ContainsKey(SysKTs[SystemKeywordTypes.OnBaseSPSMemberRoleName].ID))
      {
        subSiteParams.MembersRoleName = keywordDic[SysKTs[SystemKeywordTypes.OnBaseSPSMemberRoleName].ID].RawValue.ToString();
      }
      if (keywordDic.ContainsKey(SysKTs[SystemKeywordTypes.OnBaseSPSVisitorRoleName].ID))
      {
        subSiteParams.VistorsRoleName = keywordDic[SysKTs[SystemKeywordTypes.OnBaseSPSVisitorRoleName].ID].RawValue.ToString();
      }

      // Loop through the keywords of the document and include any site columns that are non-system keyword types
      foreach (Meldanix.Common.Core.Keywords.Keyword kw in doc.KeywordRecords.Keywords)
      {
        // GetSystemKeywordTypes is called for each keyword, and any keyword whose type is not
        // among the system types becomes a site property.
        if (!(KeywordType.GetSystemKeywordTypes(session.DataSourceName).ContainsKey(kw.KeywordType.ID)))
        {
          // Each property is appended as name, '||||', raw value, '!!!!'. For example, Client=Acme
          // and Region=East give 'Client||||Acme!!!!Region||||East!!!!'.
          subSiteParams.SiteProperties +=  kw.KeywordType.Name + "||||" + kw.RawValue.ToString() + "!!!!";
        }
      }
      // Cutting the last four characters removes the final '!!!!' terminator, so the example
      // becomes 'Client||||Acme!!!!Region||||East'. An empty or unset value is left alone.
      if (!string.IsNullOrEmpty(subSiteParams.SiteProperties))
        subSiteParams.SiteProperties = subSiteParams.SiteProperties.Substring(0, subSiteParams.SiteProperties.Length - 4);

      // These inforation will be used to add the user as an admin on the subsite and
      // allow the SPS process to crawl the web
      // Retrieve admin account credentials, owner and email from configuration
      var config = new Config(this, configuration);
      // Constructing Config parses and checks the task XML, so blank admin details throw before
      // anything is sent to SharePoint.
      subSiteParams.Credentials = config.AuthenticationCredentials;
      subSiteParams.OwnerEmail = config.AdminEmail;
      subSiteParams.OwnerName = config.AdminName;

      // Get Document ID & SPS ID for crawl
      subSiteParams.DocumentId = doc.ID;
      subSiteParams.SpsWebID = spsWeb.ID;
      // SiteURL is the same keyword value used to find the parent web, and it also prefixes the
      // subsite path in the already-exists message.
      subSiteParams.SiteURL = ctxID;

      // Workflow doesn't support UPS yet, so user will have to set the custom crawl property themselves afterward via admincenter
      subSiteParams.PortalUrl = string.Empty;
      subSiteParams.PortalName = string.Empty;

      // The existence check runs after every parameter is set because it takes the same parameter
      // object. The error names the site as SiteURL/Url, so 'team' and 'proj' give 'team/proj'.
      if (spsModule.SiteExists(subSiteParams))
      {
        throw new ApplicationException("The SharePoint site '" + subSiteParams.SiteURL + "/" + subSiteParams.Url + "' already exists.");
      }

      spsModule.CreateSubSite(subSiteParams);

      // Return Variables
      args.LastExecutionStatus = LastExecutionStatus.Succeeded;
      // On success the result is still None. Every failure above leaves the method by exception,
      // with LastExecutionStatus still Failed.
      return result;
    }

    /// <summary>
    /// Looks up each of the thirteen SPS system keyword types for the session's data source and
    /// adds the ones found to a new sysKTs. The display names of missing types are collected into a
    /// comma-separated list that goes to the workflow trace. Each type is a distinct key, so the
    /// Add calls cannot collide. The method returns false if any type was missing.
    /// </summary>
    private bool hasRequiredKeywordTypes(Session session, IWorkflowTrace trace, out Dictionary<SystemKeywordTypes, KeywordType> sysKTs)
    {
      StringBuilder requiredKTsForDoc = new StringBuilder(64);
      sysKTs = new Dictionary<SystemKeywordTypes, KeywordType>();

      KeywordType keywordType;

      keywordType = KeywordType.GetSystemKeywordType(session.DataSourceName, SystemKeywordTypes.OnBaseSPSDescription);
      if (keywordType == null)
        appendRequiredKeywordType("SPS Site Description", requiredKTsForDoc);
      else
        sysKTs.Add(SystemKeywordTypes.OnBaseSPSDescription, keywordType);

      keywordType = KeywordType.GetSystemKeywordType(session.DataSourceName, SystemKeywordTypes.OnBaseSPSLCID);
      if (keywordType == null)
        appendRequiredKeywordType("SPS Site LCID", requiredKTsForDoc);
      else
        sysKTs.Add(SystemKeywordTypes.OnBaseSPSLCID, keywordType);


      keywordType = KeywordType.GetSystemKeywordType(session.DataSourceName, SystemKeywordTypes.OnBaseSPSSubsiteURL);
      if (keywordType == null)
        appendRequiredKeywordType("SPS Subsite URL", requiredKTsForDoc);
      else
        sysKTs.Add(SystemKeywordTypes.OnBaseSPSSubsiteURL, keywordType);


      keywordType = KeywordType.GetSystemKeywordType(session.DataSourceName, SystemKeywordTypes.OnBaseSPSTitle);
      if (keywordType == null)
        appendRequiredKeywordType("SPS Site Title", requiredKTsForDoc);
      else
        sysKTs.Add(SystemKeywordTypes.OnBaseSPSTitle, keywordType);


      keywordType = KeywordType.GetSystemKeywordType(session.DataSourceName, SystemKeywordTypes.OnBaseSPSTemplateName);
      if (keywordType == null)
        appendRequiredKeywordType("SPS Site Template", requiredKTsForDoc);
      else
        sysKTs.Add(SystemKeywordTypes.OnBaseSPSTemplateName, keywordType);


      keywordType = KeywordType.GetSystemKeywordType(session.DataSourceName, SystemKeywordTypes.OnBaseSPSSiteURL);
      if (keywordType == null)
        appendRequiredKeywordType("SPS Site URL", requiredKTsForDoc);
      else
        sysKTs.Add(SystemKeywordTypes.OnBaseSPSSiteURL, keywordType);


      keywordType = KeywordType.GetSystemKeywordType(session.DataSourceName, SystemKeywordTypes.OnBaseSPSMembersGroup);
      if (keywordType == null)
        appendRequiredKeywordType("SPS Members Group", requiredKTsForDoc);
      else
        sysKTs.Add(SystemKeywordTypes.OnBaseSPSMembersGroup, keywordType);


      keywordType = KeywordType.GetSystemKeywordType(session.DataSourceName, SystemKeywordTypes.OnBaseSPSOwnersGroup);
      if (keywordType == null)
        appendRequiredKeywordType("SPS Owners Group", requiredKTsForDoc);
      else
        sysKTs.Add(SystemKeywordTypes.OnBaseSPSOwnersGroup, keywordType);


      keywordType = KeywordType.GetSystemKeywordType(session.DataSourceName, SystemKeywordTypes.OnBaseSPSVistorsGroup);
      if (keywordType == null)
        appendRequiredKeywordType("SPS Vistors Group", requiredKTsForDoc);
      else
        sysKTs.Add(SystemKeywordTypes.OnBaseSPSVistorsGroup, keywordType);


      keywordType = KeywordType.GetSystemKeywordType(session.DataSourceName, SystemKeywordTypes.OnBaseSPSOwnerRoleName);
      if (keywordType == null)
        appendRequiredKeywordType("SPS Owner Role Name", requiredKTsForDoc);
      else
        sysKTs.Add(SystemKeywordTypes.OnBaseSPSOwnerRoleName, keywordType);


      keywordType = KeywordType.GetSystemKeywordType(session.DataSourceName, SystemKeywordTypes.OnBaseSPSMemberRoleName);
      if (keywordType == null)
        appendRequiredKeywordType("SPS Member Role Name", requiredKTsForDoc);
      else
        sysKTs.Add(SystemKeywordTypes.OnBaseSPSMemberRoleName, keywordType);


      keywordType = KeywordType.GetSystemKeywordType(session.DataSourceName, SystemKeywordTypes.OnBaseSPSVisitorRoleName);
      if (keywordType == null)
        appendRequiredKeywordType("SPS Visitor Role Name", requiredKTsForDoc);
      else
        sysKTs.Add(SystemKeywordTypes.OnBaseSPSVisitorRoleName, keywordType);


      keywordType = KeywordType.GetSystemKeywordType(session.DataSourceName, SystemKeywordTypes.OnBaseSPSUseUniquePermissions);
      if (keywordType == null)
        appendRequiredKeywordType("SPS Use Unique Permissions", requiredKTsForDoc);
      else
        sysKTs.Add(SystemKeywordTypes.OnBaseSPSUseUniquePermissions, keywordType);

      bool hasRequiredKTs = true;
      // A non-empty list is the only failure signal; for example, missing LCID and Title types
      // give 'SPS Site LCID, SPS Site Title'.
      if (requiredKTsForDoc.Length > 0)
      {
        trace.Write("Required system keyword types not created: {0}", requiredKTsForDoc.ToString());
        hasRequiredKTs = false;
      }
      return hasRequiredKTs;
    }

    /// <summary>
    /// Copies the found types into a KeywordTypeList, the form that GetKeywordsOfType takes in
    /// Execute.
    /// </summary>
    private KeywordTypeList getRequiredKeywordTypesForDocument(Dictionary<SystemKeywordTypes, KeywordType> sysKTs)
    {
      KeywordTypeList requiredKTs = new KeywordTypeList();
      foreach (KeywordType keyType in sysKTs.Values)
        requiredKTs.Add(keyType);

      return requiredKTs;
    }

    /// <summary>
    /// Requires the seven keywords that Execute reads without a ContainsKey check: description,
    /// LCID, template, title, site URL, subsite URL and the unique-permissions flag. Group and role
    /// keywords may be absent.
    /// </summary>
    private bool hasRequiredKeywords(Dictionary<long, Keyword> keywordDic, Dictionary<SystemKeywordTypes, KeywordType> sysKTs)
    {
      bool hasRequiredKeywords = true;
      if (!keywordDic.ContainsKey(sysKTs[SystemKeywordTypes.OnBaseSPSDescription].ID) ||
        !keywordDic.ContainsKey(sysKTs[SystemKeywordTypes.OnBaseSPSLCID].ID) ||
        !keywordDic.ContainsKey(sysKTs[SystemKeywordTypes.OnBaseSPSTemplateName].ID) ||
        !keywordDic.ContainsKey(sysKTs[SystemKeywordTypes.OnBaseSPSTitle].ID) ||
        !keywordDic.ContainsKey(sysKTs[SystemKeywordTypes.OnBaseSPSSiteURL].ID) ||
        !keywordDic.ContainsKey(sysKTs[SystemKeywordTypes.OnBaseSPSSubsiteURL].ID) ||
        !keywordDic.ContainsKey(sysKTs[SystemKeywordTypes.OnBaseSPSUseUniquePermissions].ID))
      {
        hasRequiredKeywords = false;
      }
      return hasRequiredKeywords;
    }

    /// <summary>
    /// Prefixes ', ' to every name except the first, building lists like 'A, B, C'.
    /// </summary>
    private void appendRequiredKeywordType(string keywordTypeName, StringBuilder strKeyTypes)
    {
      if (strKeyTypes.Length > 0)
        strKeyTypes.Append(", ");
      strKeyTypes.AppendFormat("{0}", keywordTypeName);
    }

    /// <summary>
    /// Parses the task's XML configuration once and exposes the admin identity used for the new
    /// subsite. Construction fails on empty XML, on the wrong action type, or on any blank admin
    /// field.
    /// </summary>
    private class Config
    {
      private Execution _action;
      private System.Xml.XmlDocument _xmlDoc;
      private System.Net.NetworkCredential _authCredentials;
      private string _adminName;
      private string _adminUserName;
      private string _adminPassword;
      private string _adminDomain;
      private string _adminEmail;

      public Config(Execution action, Configuration.SharePoint.Actions.CreateSharePointSite.Configuration configuration)
      {
        if (String.IsNullOrWhiteSpace(configuration.TaskConfiguration.Xml))
        {
          throw new Meldanix.Workflow.Tasks.TaskTypeConfigurationException("The Workflow action is not correctly configured.");
        }
        _action = action;
        _xmlDoc = new System.Xml.XmlDocument();
        // Clearing XmlResolver keeps the document from resolving external resources while the XML
        // loads.
        _xmlDoc.XmlResolver = null;
        Meldanix.SecureXmlDocument.SecureLoadXml(_xmlDoc, configuration.TaskConfiguration.Xml);

        // The type attribute on the root Config element must equal the value this action expects;
        // otherwise the XML belongs to a different action type and is rejected.
        if (Convert.ToInt64(_xmlDoc.SelectSingleNode("/Config").Attributes["type"].Value) != 177)
          throw new Meldanix.Workflow.Tasks.TaskTypeConfigurationException("The Configuration XML is for an incorrect action type.  Aborting Workflow Action.");

        System.Xml.XmlNode adminNode = _xmlDoc.SelectSingleNode("/Config/AdminInfo");
        _adminUserName = adminNode.Attributes["username"].Value;
        // The password attribute is passed through EncryptionUtility.FromBase64String before use;
        // the other admin attributes are taken as written.
        _adminPassword = Meldanix.Core.Workflow.Common.EncryptionUtility.FromBase64String(adminNode.Attributes["password"].Value);
        _adminDomain = adminNode.Attributes["domain"].Value;
        _adminEmail = adminNode.Attributes["email"].Value;
        _adminName = adminNode.Attributes["name"].Value;

        // All five admin fields must be non-empty, and the credential is built from user name,
        // password and domain only after this check passes.
        if (_adminUserName == string.Empty || _adminPassword == string.Empty || _adminDomain == string.Empty || _adminEmail == string.Empty || _adminName == string.Empty)
          throw new System.ApplicationException("The workflow action is not properly configured. Admin User Name, Admin Name, Admin Password, Admin Domain and Admin Email are required for this Workflow action.");

        _authCredentials = new System.Net.NetworkCredential(_adminUserName, _adminPassword, _adminDomain);
      }

      public string AdminName
      {
        get { return _adminName; }
      }

      public string AdminEmail
      {
        get { return _adminEmail; }
      }

      public System.Net.NetworkCredential AuthenticationCredentials
      {
        get { return _authCredentials; }
      }

    }
  }
}
