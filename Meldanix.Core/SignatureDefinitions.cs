using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Signatures;
using Meldanix.Data.Legacy;
using FenteLor;
using System;
using System.Collections.Generic;

namespace Meldanix.Core
{
	/// <summary>
	/// This Object class represents the association between a signature type and document type in OnBase.
	/// You can define a one to many relationship between your document type and signature type.
	/// </summary>
	public class SignatureDefinitions : DataObjectContainer<signaturedefinition>, ISignatureDefinition
   {
      private string _dataSourceName;

      /// <summary>
      /// One loader is shared by all instances. Together with the cache key, it gives each data
      /// source one dictionary, keyed by document type ID.
      /// </summary>
      private static DatasourceLoader<Dictionary<long, SignatureDefinitionList>> signatureDefinitionLoader = new DatasourceLoader<Dictionary<long, SignatureDefinitionList>>(loadSignatureDefinitions);

		/// <summary>
		/// Not implemented
		/// </summary>
		///<exclude/>
      [Obsolete("Do not use", true)]
		public SignatureDefinitions()
		{
		}
		
		/// <summary>
		/// Constructs SignatureDefinitions from a datasource name.
		/// </summary>
		/// <param name="dataSourceName">Datasource name.</param>
      public SignatureDefinitions(string dataSourceName)
      {
         _dataSourceName = dataSourceName;
      }

		/// <summary>
		/// Loads the Dictionary of SigantureDefinitionList by datasource using the SigantureDefinitionList AccessWorker.
		/// </summary>
		/// <param name="datasourceName">The datasource name to generate the Dictionary for</param>
		/// <returns>Dictionary of Signature Definition Lists</returns>
		private static Dictionary<long, SignatureDefinitionList> loadSignatureDefinitions(string datasourceName)
		{
         SignatureDefinitionList sigList = SignatureDataAccessRegistry.Instance.GetService().Create(datasourceName).GetAllSignatureDefinitions();
			Dictionary<long, SignatureDefinitionList> returnDictionary = new Dictionary<long, SignatureDefinitionList>();
			SignatureDefinitionList tempList = null;
			foreach (SignatureDefinitions sigDef in sigList)
			{
				if (!returnDictionary.TryGetValue(sigDef.DocumentTypeID,out tempList))
				{
					tempList = new SignatureDefinitionList();
					returnDictionary.Add(sigDef.DocumentTypeID,tempList);
				}
				tempList.Add(sigDef);
			}

			return returnDictionary;
		}

		/// <summary>
		/// Gets the dictionary of Signature definition lists by datasource name.  This is a static dictionary for
		/// the entire system and should be used when you need a large amount of document types and not the update
		/// SerurityContext.  This will help with performance.
		/// </summary>
		/// <param name="dataSourceName">The data source name to use</param>
		/// <returns></returns>
		public static Dictionary<long, SignatureDefinitionList> GetSignatureDefinitions(string dataSourceName)
		{
			// Results come from the shared cache, so changes made after loading are not seen. Use
			// GetUpdatedSignatureDefinitions for current data.
			return CoreUtility.GetDatasourceCollection<Dictionary<long, SignatureDefinitionList>>(dataSourceName, signatureDefinitionLoader, CacheKey.SignatureDefinitionList);
		}

		/// <summary>
		/// Finds and returns the SignatureDefinitionList corresponding with the given document type ID, if such
		/// an Signature Definition list exists within the System.  (This will only use a snapshot taken at the
		/// beginning of the API and will be outdated if the Signature Definitions are changed while the
		/// API is running)
		/// </summary>
		/// <param name="dataSourceName">Datasource name</param>
		/// <param name="documentTypeID">The ID of the document type whose associated index definitions are to be returned</param>
		/// <returns></returns>
		public static SignatureDefinitionList GetSignatureDefinitionsForDocumentType(string dataSourceName, long documentTypeID)
		{
			SignatureDefinitionList retVal;
			if (GetSignatureDefinitions(dataSourceName).TryGetValue(documentTypeID, out retVal))
			{
				return retVal;
			}
			else
			{
				// An unknown document type yields a new empty list rather than null. Callers may
				// modify it without affecting the cache.
				return new SignatureDefinitionList();
			}
		}

      /// <summary>
      /// Reloads the SignatureDefinitions associated with the given DataSource.
      /// </summary>
      /// <param name="session">Session</param>
      /// <returns></returns>
		public static Dictionary<long, SignatureDefinitionList> GetUpdatedSignatureDefinitions(Session session)
		{
			SignatureDefinitionList sigList = new SignatureDefinitionList();
			sigList = SignatureDataAccessRegistry.Instance.GetService().Create(session.DataSourceName).GetAllSignatureDefinitions();

			Dictionary<long, SignatureDefinitionList> returnDictionary = new Dictionary<long, SignatureDefinitionList>();

			// need to remove document types that do not exist....
			foreach (SignatureDefinitions sigDef in sigList)
			{
				if (DocumentType.FromID(session, sigDef.DocumentTypeID) != null)
				{
					SignatureDefinitionList tempList = null;
					if (!returnDictionary.TryGetValue(sigDef.DocumentTypeID, out tempList))
					{
						tempList = new SignatureDefinitionList();
						returnDictionary.Add(sigDef.DocumentTypeID, tempList);
					}
					tempList.Add(sigDef);
				}
			}
			return returnDictionary;
		}
		
      /// <summary>
      /// Gets the updated Signature Definitions for the given datasource.
      /// </summary>
      /// <param name="dataSourceName">Datasource</param>
      /// <param name="documentTypeID">Specified Document Type ID</param>
      /// <returns></returns>
		public static SignatureDefinitionList GetUpdatedSignatureDefinitionsForDocumentType(string dataSourceName, long documentTypeID)
      {
         SignatureDefinitionList sigList = new SignatureDefinitionList();
         sigList = SignatureDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetSignatureDefinitionList(documentTypeID);
			return sigList;
		}

      /// <summary>
      /// The locations that apply for signing for this definition
      /// </summary>
      /// <param name="dataSourceName">Datasource name to get the items for</param>
      /// <returns></returns>
      public SignatureImageLocationsList GetLocationsForSignatureDefinition(string dataSourceName)
      {
         return SignatureImageLocations.GetSignatureLocationsForSignatureDef(dataSourceName, SignatureDefinitionID);
      }

      #region ISignatureDefinition Members

      /// <summary>
      /// The ID of the SignatureDefinitions
      /// </summary>
      public Int64 SignatureDefinitionID
      {
         get { return dataObject.sigdefnum; }
      }

      /// <summary>
      /// ID of the document type
      /// </summary>
      public Int64 DocumentTypeID
      {
         get { return dataObject.itemtypenum; }
      }

      /// <summary>
      /// Signature definition flags that apply for signing
      /// </summary>
      public Int64 SignatureDefinitionFlags
      {
         get { return dataObject.flags; }
      }

		/// <summary>
		/// Signature definition flags mapped to the legacy OldSignatureOptions values
		/// </summary>
		public Int64 OldSignatureDefinitionFlags
		{
			get
			{
				Int64 oldFlags = 0x00;
				var flags = dataObject.flags;
				// Each new option maps to a flag in the old layout. Any other bits in flags are
				// not carried over, and 0 results when none of the four are set.
				if (FlagUtility.IsFlagSet<SignatureOptions>(flags, SignatureOptions.UseLargeSignatureBox))
				{
					oldFlags = FlagUtility.SetFlag<OldSignatureOptions>(oldFlags, OldSignatureOptions.UseGreyscale, true);
				}

				if (FlagUtility.IsFlagSet<SignatureOptions>(flags, SignatureOptions.AllPagesMustBeSigned))
				{
					oldFlags = FlagUtility.SetFlag<OldSignatureOptions>(oldFlags, OldSignatureOptions.ModifyAllPages, true);
				}

				if (FlagUtility.IsFlagSet<SignatureOptions>(flags, SignatureOptions.OneSignatureSignsAllPages))
				{
					oldFlags = FlagUtility.SetFlag<OldSignatureOptions>(oldFlags, OldSignatureOptions.OneSignatureSetsAllPages, true);
				}

				if (FlagUtility.IsFlagSet<SignatureOptions>(flags, SignatureOptions.SetHasBeSigned))
				{
					oldFlags = FlagUtility.SetFlag<OldSignatureOptions>(oldFlags, OldSignatureOptions.SetHasBeSigned, true);
				}

				return oldFlags;
			}
		}

      /// <summary>
      /// Hash type of the signature definition
      /// </summary>
      public Int64 HashType
      {
         get { return dataObject.hashtype; }
      }

      /// <summary>
      /// Type of signature
      /// </summary>
      public Int64 SignatureType
      {
         get { return dataObject.signaturetypenum; }
      }

      /// <summary>
      /// The name of the SignatureDefinition
      /// </summary>
      public string SignatureDefinitionName
      {
         get { return dataObject.sigdefinitionname; }
      }

      /// <summary>
      /// Gets the text of the signature for the SignatureDefinition
      /// </summary>
      public string SignatureText
      {
         get { return dataObject.sigtext; }
      }
      #endregion
	}
}
