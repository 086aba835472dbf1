/*
 * Computes, reads, compares and stores a SHA-256 hash of a rendition's file content, kept as a
 * Base64 string per document, revision and rendition. The two-argument StoreDocumentHash streams
 * the file through GenerateDocumentHash and passes the result to the three-argument overload,
 * which writes it while holding a lock on the rendition. The CheckDocumentHash overloads read the
 * stored value back through GetDocumentHash and compare it as an exact, case-sensitive string, so
 * a hash matches only if it was produced in the same Base64 form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Meldanix.Common;
using Meldanix.Core.Data;
using Meldanix.Core.PlatterManagement;
using Meldanix.Core.ReportCapture.Handlers;

namespace Meldanix.Core.ReportCapture
{
	public static class HashingUtility
	{
		public static string GenerateDocumentHash(Session session, Rendition rendition)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(rendition, "rendition");
			string base64Hash = null;
			// Only the first page's file is hashed, so other pages of a multi-page rendition do
			// not affect the result.
			DocumentPage documentPageFromRendition = rendition.Pages[0];
			// The using block disposes the retrieval stream once the hash is computed, also when
			// hashing throws.
			using (Stream documentStream = Factory.GetRetrieval(session).GetFileStream(documentPageFromRendition))
			{
				byte[] hash = Meldanix.Common.Core.Utility.HashingUtility.HashToSHA256(documentStream);
				base64Hash = StringUtils.ConvertToBase64String(hash);
			}

			return base64Hash;
		}

		public static string GetDocumentHash(Session session, Rendition rendition)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(rendition, "rendition");

			string hash32 = DocumentHashingDataAccessRegistry.Instance.GetService().Create(session).GetHash(rendition.DocumentID, rendition.RevisionID, rendition.ID);

			return hash32;
		}

		public static bool CheckDocumentHash(Session session, Rendition rendition, string hash)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(rendition, "rendition");
			Guard.StringIsNotNullOrWhitespace(hash, "hash");

			bool isHashEqual = false;
			string hash32 = GetDocumentHash(session, rendition);
			isHashEqual = hash32.Equals(hash);

			return isHashEqual;
		}

		public static bool CheckDocumentHash(Session session, Rendition rendition, List<string> hashValues)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(rendition, "rendition");
			Guard.VerifyArgumentNotNull(hashValues, "hashValues");

			if (!hashValues.HasItems())
			{
				throw new ArgumentException("List of hash values must have at least one item.", "hashValues");
			}

			string hash32 = GetDocumentHash(session, rendition);
			// Returns on the first exact match, so list order and duplicates do not change the
			// result; an empty list is rejected above rather than returning false.
			foreach (string hashValue in hashValues)
			{
				if (hash32.Equals(hashValue))
				{
					return true;
				}
			}

			return false;
		}

		public static void StoreDocumentHash(Session session, Rendition rendition)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(rendition, "rendition");

			string hash = GenerateDocumentHash(session, rendition);
			StoreDocumentHash(session, rendition, hash);
		}

		public static void StoreDocumentHash(Session session, Rendition rendition, string hash)
		{
			Meldanix.Common.Core.Diagnostics.TraceWrapper.WriteEnter();
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(rendition, "rendition");
			Guard.StringIsNotNullOrWhitespace(hash, "hash");

			LockManager lockMgr = new LockManager(session);
			LockableItem lockItem = null;
			try
			{
				long itemNum = rendition.DocumentID;
				long revisionNum = rendition.RevisionID;
				long fileTypeNum = rendition.ID;
				// The timestamp comes from the data source's clock, not the local machine's.
				DateTime systemDate = DataSource.GetDataSourceTime(session.DataSourceName);
				long userNum = session.User.ID;
				// The insert or update runs only while the lock is held; if the lock cannot be
				// taken, nothing is written and a general Exception is raised instead.
				if (lockMgr.TryLock(new LockableItem(session, rendition), out lockItem))
				{
					DocumentHashingDataAccessRegistry.Instance.GetService().Create(session).InsertOrUpdateHash(itemNum, revisionNum, fileTypeNum, userNum, systemDate, hash);
				}
				else
				{
					throw new Exception(String.Format("Failed to obtain database lock on Rendition. ItemNum: {0}, RevNum: {1}, FileTypeID: {2}", itemNum, revisionNum, fileTypeNum));
				}
			}
			finally
			{
				// Unlock is attempted only when TryLock handed back an item that still reports
				// Locked, so a failed lock attempt leads to no unlock call, while a failure in the
				// insert still releases a held lock.
				if (lockItem != null && lockItem.LockStatus == Common.Core.LockStatus.Locked)
				{
					lockMgr.TryUnlock(lockItem);
				}
			}
			Meldanix.Common.Core.Diagnostics.TraceWrapper.WriteExit();
		}
	}
}
