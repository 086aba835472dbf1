using Schema = FenteLor;
using System;
using System.Timers;
using System.Collections.Generic;
using System.Configuration;
using Meldanix.Data.Legacy;
using Meldanix.Core;
using Meldanix.Common;
using Meldanix.Types;
using Meldanix.Configuration.Repository;
using Meldanix.Data;
using Meldanix.Logging;

namespace Meldanix.Integrations.Server
{
	#region EISGatewayWebService class

	///<summary>
	///Internal object used to represent a custom web service definition in the Integration Server.
	///</summary>
	public class EISGatewayWebService : DataObjectContainer<Schema.eisgwwebservice>, IDataIndexed
	{
		/// <summary>
		/// The ID of the web service record.
		/// </summary>
		public long ID
		{
			get
			{ return dataObject.eiswebservicenum; }
		}
		/// <summary>
		/// The name of the web service definition.
		/// </summary>
		public string Name
		{
			get
			{ return dataObject.webservicename; }
		}
		/// <summary>
		/// The WSDL service name to be used.
		/// </summary>
		public string WsdlServiceName
		{
			get
			{ return dataObject.wsdlservicename; }
		}
		/// <summary>
		/// The virtual directory name to be used when accessing this web service.
		/// </summary>
		public string VirtualDirectoryName
		{
			get
			{ return dataObject.virtualdirname; }
		}
		/// <summary>
		/// The security level of the web service. This is based on the flags that are set.
		/// </summary>
		public SecurityLevel SecurityLevel
		{
			get
			{
				// Flags are tested from strongest to weakest and the first match wins, so a record
				// with both session flags and the encrypted password flag reports Highest. The
				// encrypted password flag without any session flag gives None.
				SecurityLevel result = SecurityLevel.None;
				if (FlagUtility.IsFlagSet(dataObject.flags, Meldanix.Configuration.Repository.WebServiceFlags.ApplicationSessionSet)
						&& FlagUtility.IsFlagSet(dataObject.flags, Meldanix.Configuration.Repository.WebServiceFlags.EncryptedPasswordSet))
				{
					result = SecurityLevel.Highest;
				}
				else if (FlagUtility.IsFlagSet(dataObject.flags, Meldanix.Configuration.Repository.WebServiceFlags.ServiceSessionSet)
						&& FlagUtility.IsFlagSet(dataObject.flags, Meldanix.Configuration.Repository.WebServiceFlags.EncryptedPasswordSet))
				{
					result = SecurityLevel.Medium;
				}
				else if (FlagUtility.IsFlagSet(dataObject.flags, Meldanix.Configuration.Repository.WebServiceFlags.ApplicationSessionSet))
				{
					result = SecurityLevel.MediumLow;
				}
				else if (FlagUtility.IsFlagSet(dataObject.flags, Meldanix.Configuration.Repository.WebServiceFlags.ServiceSessionSet))
				{
					result = SecurityLevel.Lowest;
				}
				return result;
			}
		}
		/// <summary>
		/// True if SOAP 1.1 endpoints will be configured.
		/// </summary>
		public bool IsSOAP11Set
		{
			get
			{ return FlagUtility.IsFlagSet(dataObject.flags, Meldanix.Configuration.Repository.WebServiceFlags.SOAP11Set); }
		}
		/// <summary>
		/// True if SOAP 1.2 endpoints will be configured.
		/// </summary>
		public bool IsSOAP12Set
		{
			get
			{ return FlagUtility.IsFlagSet(dataObject.flags, Meldanix.Configuration.Repository.WebServiceFlags.SOAP12Set); }
		}
		/// <summary>
		/// True if REST (web/HTTP GET) endpoints will be configured.
		/// </summary>
		public bool IsRESTEndpointSet
		{
			get
			{ return FlagUtility.IsFlagSet(dataObject.flags, Meldanix.Configuration.Repository.WebServiceFlags.RESTEndpointSet); }
		}
		/// <summary>
		/// The unique identifier of the project to which the web service belongs.
		/// </summary>
		public long ProjectNum
		{
			get
			{ return dataObject.webserviceprojnum; }
		}
		/// <summary>
		/// Stays null until SetOperations is called; nothing in this class fills it.
		/// </summary>
		private EISGatewayOperationList _Operations;
		/// <summary>
		/// A list of Custom Operations that belong to this web service.
		/// </summary>
		public EISGatewayOperationList Operations
		{
			get
			{ return _Operations; }
		}

		/// <summary>
		/// Internal method to populate operations list for this web service, called by List class.
		/// </summary>
		/// <param name="webServiceOperations">List of Custom Operations to associate to this instance.</param>
		internal void SetOperations(EISGatewayOperationList webServiceOperations)
		{
			// Replaces any earlier list rather than merging, and keeps the given list by
			// reference.
			_Operations = webServiceOperations;
		}
	}
	#endregion

	#region EISGatewayWebServiceList class

	///<summary>
	///Internal object used to represent a custom web service definition in the Integration Server.
	///</summary>
	public class EISGatewayWebServiceList : DataObjectList<EISGatewayWebService>
	{
	}
	#endregion

	#region EISGatewayWebServiceXOperation class

	///<summary>
	///Internal object used to represent the association between a custom web service definition and a custom gateway operation.
	///</summary>
	internal class EISGatewayWebServiceXOperation : DataObjectContainer<Schema.eisgwwebsvcxoperation>
	{
		/// <summary>
		/// The unique identifier of the custom web service definition record.
		/// </summary>
		public long WebServiceNum
		{
			get
			{ return dataObject.eiswebservicenum; }
		}
		/// <summary>
		/// The unique identifier of the custom operation.
		/// </summary>
		public long OperationNum
		{
			get
			{ return dataObject.eisgwoperationnum; }
		}
	}
	#endregion

	#region EISGatewayWebServiceXOperationList class

	///<summary>
	///Internal object used to represent the association between a custom web service definition and a custom gateway operation.
	///</summary>
	internal class EISGatewayWebServiceXOperationList : DataObjectList<EISGatewayWebServiceXOperation>
	{
	}
	#endregion
    

    
    
    #region message schema classes

    /// <summary>
    /// KeysetProcess class
    /// </summary>
    public class KeysetProcess : DataObjectContainer<Schema.keysetprocess>
    {
        /// <summary>
        /// transport specific key delimiter
        /// </summary>
        public string KeyDelimiter
        {
            get { return dataObject.keydelimiter; }
        }

        /// <summary>
        /// transport specific key separator
        /// </summary>
        public string KeySeparator
        {
            get { return dataObject.keyseparator; }
        }

        /// <summary>
        /// parse file unique identifier
        /// </summary>
        public long ParseFileNum
        {
            get { return dataObject.parsefilenum; }
        }
    }
    #endregion

    #region KeysetProcessList class

    internal class KeysetProcessList : DataObjectList<KeysetProcess>
    {
    }
    #endregion

    #region MessageSchema class
    
    /// <summary>
    /// MessageSchema class
    /// </summary>
    public class MessageSchema
    {
        #region Public Static Methods

        /// <summary>
        /// GetMessageTypeForSubscription method
        /// </summary>
        public static MessageType GetMessageTypeForSubscription(Session session, long docTypeID)
        {
            // A new data access object is built on each call, bound to the session's data source
            // name.
            var da = new Meldanix.Integrations.Server.DataAccess(session.DataSourceName);
            return da.GetMessageTypeForSubscription(docTypeID);
        }
        #endregion
    }

    #endregion

    #region MessageSegment class

    /// <summary>
    /// MessageSegment class
    /// </summary>
    public class MessageSegment : DataObjectContainer<Schema.messagesegmenttype>, IDataIndexedById
    {
        /// <summary>
        /// MessageID property
        /// </summary>
        public long MessageID
        {
            get { return dataObject.messagetypenum; }
        }

        /// <summary>
        /// ID property
        /// </summary>
        public long ID
        {
            get { return dataObject.segmenttype; }
        }

        /// <summary>
        /// GetSegmentDefinition method
        /// </summary>
        public string GetSegmentDefinition(Session session)
        {
            // Callers get an empty string, not null, when no stored definition exists.
            string returnDefinition = string.Empty;
            Meldanix.Integrations.Server.DataAccess da = new Meldanix.Integrations.Server.DataAccess(session.DataSourceName);
            System.IO.Stream def = da.GetSegmentDefinition(MessageID, ID);
            if (def != null)
            {
                System.IO.BinaryReader br = new System.IO.BinaryReader(def);
                // The whole stream is read in one call and returned as Base64 text. Length is cast
                // to int, so the stream must report its length and that length must fit in an int.
                returnDefinition = StringUtils.ConvertToBase64String(br.ReadBytes((int)def.Length));
            }
            return returnDefinition;
        }
    }
    #endregion
    
    #region MessageSegmentList class

    /// <summary>
    /// MessageSegmentList class
    /// </summary>
    public class MessageSegmentList : DataObjectList<MessageSegment>
    {
    }

    #endregion
    
    #region MessageType class

    /// <summary>
    /// MessageType class
    /// </summary>
    public class MessageType : DataObjectContainer<Schema.messagetype>
    {
        /// <summary>
        /// MessageTypeID property
        /// </summary>
        public long MessageTypeID
        {
            get { return dataObject.messagetypenum; }
        }

        /// <summary>
        /// MessageTypeName property
        /// </summary>
        public string MessageTypeName
        {
            get { return dataObject.messagename; }
        }

        /// <summary>
        /// GetMessageSegments method
        /// </summary>
        public MessageSegmentList GetMessageSegments(Session session)
        {
            Meldanix.Integrations.Server.DataAccess da = new Meldanix.Integrations.Server.DataAccess(session.DataSourceName);
            return da.GetMessageSegments(MessageTypeID);
        }
    }
    #endregion
    
    #region MessageTypeList class

    /// <summary>
    /// MessageTypeList class
    /// </summary>
    public class MessageTypeList : DataObjectList<MessageType>
    {
    }
    #endregion

    #region ParseFile class
    /// <summary>
    /// Class which represents the data attributes of a custom parse file
    /// </summary>
    public class ParseFile : DataObjectContainer<Schema.parsefiledesc>
    {

        /// <summary>
        /// Directory name where the parse file resides
        /// </summary>
        private string DirectoryName
        {
            get { return dataObject.defdirname; }
        }

        /// <summary>
        /// Parse file name
        /// </summary>
        public string FileName
        {
            get { return dataObject.deffilename; }
        }

        /// <summary>
        /// The unique ID of the parse file
        /// </summary>
        public long ParseFileNum
        {
            get { return dataObject.parsefilenum; }
        }

        /// <summary>
        /// Full path to the parse file
        /// </summary>
        public string FilePath
        {
            get
            {
                string fileName = dataObject.deffilename;
                // A wildcard name is replaced with a freshly generated name on every read, so two
                // reads of FilePath on the same object return different paths.
                if (fileName.Contains("*"))
                {
                    fileName = GenerateFilepath(fileName);
                }
                string directoryName = dataObject.defdirname;

                // A backslash is added only when missing, so the result always has exactly one
                // separator before the file name. A null directory or file name throws here.
                if (!directoryName.EndsWith("\\"))
                {
                    directoryName += "\\";
                }

                return directoryName + fileName;
            }
        }//FilePath

        /// <summary>
        /// Generates random file path based on given file name with wildcard (*) 
        /// </summary>
        /// <param name="filename">Filename eg : *.xml</param>
        /// <returns>random file path</returns>
        private string GenerateFilepath(string filename)
        {
            string extension = "";
            // Example: "*.xml" splits into ["*", "xml"] and the extension is "xml". A name with no
            // dot gives one part, which is taken as the extension, so "*" alone becomes just
            // "txt".
            string[] filenameSplit = filename.Split('.');
            int splitLength = filenameSplit.Length;
            extension = filenameSplit[splitLength - 1];

            // Example: "report.*" keeps "report" and gets the extension "txt".
            if (extension.Contains("*"))
            {
                extension = extension.Replace("*", "txt");
            }
            System.Text.StringBuilder randomFileName = new System.Text.StringBuilder(splitLength * 16);
            System.DateTime datetimeNow = System.DateTime.Now;
            System.Text.StringBuilder dateTimeNowString = new System.Text.StringBuilder();
            // The first part's stamp is the local time to milliseconds, a dash, then a GUID.
            dateTimeNowString.Append(datetimeNow.ToString("yyyyMMddHHmmss.fff-"));
            //append the guid that we generate to it.
            dateTimeNowString.Append(System.Guid.NewGuid().ToString());
            for (int index = 0; index < splitLength - 1; index++)
            {
                // Every asterisk in the first part gets the same time-and-GUID stamp. Each later
                // part gets its own new GUID, so "*.*.xml" becomes "<time>-<guid1>.<guid2>.xml".
                if (index == 0)
                {
                    string fileNameSplit = filenameSplit[index].Replace("*", dateTimeNowString.ToString());
                    randomFileName.AppendFormat("{0}.", fileNameSplit);
                }
                else
                {
                    string wildCard = filenameSplit[index].Replace("*", System.Guid.NewGuid().ToString());
                    randomFileName.AppendFormat("{0}.", wildCard);
                }
            }
            randomFileName.Append(extension);
            return randomFileName.ToString();
        }//GenerateFilepath

    }
    #endregion
    
    #region ParseFileList class

    /// <summary>
    /// ParseFileList class
    /// </summary>
    public class ParseFileList : DataObjectList<ParseFile>
    {
    }
    #endregion

}
