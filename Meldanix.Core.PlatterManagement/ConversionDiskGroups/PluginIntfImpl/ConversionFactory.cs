/*
 * Chooses between worker-process and in-process variants of file access and conversion logic,
 * based on the UseWorkerProcess setting, and obtains them from the logic provider.
 */
using Meldanix;
using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.Keywords;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.ThirdPartyConversionFramework;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using Meldanix.ThirdPartyConversionFramework.Implementations;
using Meldanix.Types;
using System.Linq;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.PluginIntfImpl
{
	/// <summary>
	/// Creates conversion and file access logic handlers.
	/// </summary>
	public class ConversionFactory
	{
		private TPCFLogicProvider _factoryImpl;
		private TPCFSettings _settings;

		internal ConversionFactory(TPCFLogicProvider factoryImpl, TPCFSettings settings)
		{
			_factoryImpl = factoryImpl;
			_settings = settings;
		}

		internal ITPCFFileAccessLogic GetFileAccessLogic(long diskGroupNum, long documentID, ITempDataManager tempDataManager,
			ITPCFLogger fileAccessPluginLogger)
		{
			if (_settings.UseWorkerProcess)
			{
				return _factoryImpl.GetWorkerFileAccessLogic(diskGroupNum, documentID, tempDataManager, fileAccessPluginLogger);
			}
			else
			{
				return _factoryImpl.GetLocalFileAccessLogic(diskGroupNum, documentID, tempDataManager, fileAccessPluginLogger);
			}
		}

		/// <summary>
		/// Only worker-based file access logic is replaced: it is rebuilt through
		/// GetFileAccessLogic, which consults UseWorkerProcess again, while any other logic is
		/// returned as is.
		/// </summary>
		internal virtual ITPCFFileAccessLogic RefreshFileAccessLogicIfNeeded(ITPCFFileAccessLogic fileAccessLogic, long diskGroupNum, long documentID,
			ITempDataManager tempDataManager, ITPCFLogger pluginLogger)
		{
			if (fileAccessLogic is WorkerFileAccessLogic)
			{
				return GetFileAccessLogic(diskGroupNum, documentID, tempDataManager, pluginLogger);
			}
			else
			{
				return fileAccessLogic;
			}
		}

		internal ITPCFConversionLogic GetConversionLogic(Session session, long diskGroupNum, long documentID, ITempDataManager tempDataManager,
			ITPCFLogger pluginLogger)
		{
			if (_settings.UseWorkerProcess)
			{
				// In worker mode the disk group and document IDs are not passed. Instead the
				// worker receives these two callbacks, which load a document by ID through the
				// captured session. One returns the normalized strings of the document's keywords
				// of the given type, and the other returns all of its notes.
				OnBaseKeywordDataForDocumentProvider getKeywordDataForDocument = (docID, keywordID) =>
				{
					// The session is used each time a callback runs, so it must stay usable for as
					// long as the returned conversion logic may call back.
					Document doc = Meldanix.Core.Document.FromID(session, docID);
					KeywordType keywordType = KeywordType.FromID(session.DataSourceName, keywordID);
					return doc.GetKeywordsOfType(keywordType).Select(kw => kw.NormalizedString).ToList();
				};

				OnBaseNoteDataProvider getNotesForDocument = docID =>
				{
					Document doc = Meldanix.Core.Document.FromID(session, docID);
					return NoteDataFactory.GetAllNotes(doc);
				};

				ITPCFConversionLogic conversionLogic =
					_factoryImpl.GetWorkerConversionLogic(getKeywordDataForDocument, getNotesForDocument, tempDataManager, pluginLogger);
				return conversionLogic;
			}
			else
			{
				ITPCFConversionLogic conversionLogic =
					_factoryImpl.GetLocalConversionLogic(diskGroupNum, documentID, tempDataManager, pluginLogger);
				return conversionLogic;
			}
		}
	}
}
