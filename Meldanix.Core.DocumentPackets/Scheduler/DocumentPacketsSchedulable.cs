/*
 * Works through the queue of waiting document packet jobs one at a time. For each job it takes a
 * lock and marks the job in progress. It then builds page data and keyword records from the job's
 * stored rows and generates the packet, either ad hoc or from a template. A successful job gets a
 * history record and is deleted, a failed one is marked Error, and a cancelled one goes back to
 * Waiting. OnCancel signals the token source that Execute creates for its run.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Core.Scheduler.Interfaces;
using System.Linq;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
namespace Meldanix.Core.DocumentPackets.Scheduler
{
	/// <summary>
	/// Represents a RC Scheduled Document Packet job
	/// </summary>
	public class DocumentPacketsSchedulable : ISchedulable
	{
		/// <summary>
		/// Shared between Execute and OnCancel so that a cancel request reaches the running loop
		/// and the generation calls.
		/// </summary>
		private System.Threading.CancellationTokenSource? _cts;

		/// <summary>
		/// Execute the Document Packets scheduled task.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="progress"></param>
		/// <returns></returns>
		public long Execute(Session session, IProgress<ExecuteTaskProgressInfo>? progress)
		{
			var jobquantity = 0L;
			// The using statement disposes the source when Execute returns, but the field still
			// refers to it.
			using var cts = _cts = new System.Threading.CancellationTokenSource();
			DocumentPacketJob? job;
			while ((job = DocumentPacketJob.GetNextWaitingJob(session)) != null)
			{
				// Cancellation is checked before the fetched job is locked, so that job stays
				// untouched in the queue.
				if (_cts.IsCancellationRequested)
				{
					WasCancelled = true;
					break;
				}

				// If the job cannot be locked, it is skipped and the loop asks for the next
				// waiting job.
				if (!job.TryLock(session))
				{
					continue;
				}

				job.SetJobStatus(session, JobStatus.InProgress);
				var hasError = false;
				long generatedDocumentId = 0;
				try
				{
					// Select is deferred, so the item query runs again each time pagedata is
					// enumerated.
					var pagedata = DocumentPacketJobItem.GetItemsForJob(session, job.JobNum)
						.Select(item => new PageDataCollection(item.ItemNum, item.FileTypeNum, item.PageRange, item.IsTableOfContents()));

					var keywords = DocumentPacketJobKeyword.GetKeywordsForJob(session, job.JobNum);
					var keywordrecords = CreateKeywordList(session, keywords, job.ArchiveItemTypeNum);
					var docDate = job.DocumentDate;
					var templatenum = job.TemplateNum;
					var primaryItemNum = job.PrimaryItemNum;
					DocPacket? document = null;
					// Template number 1 selects the ad hoc path, which uses neither the template
					// nor the primary item.
					if (job.TemplateNum == 1)
					{
						document = Utility.GenerateAdHocPacket(session, pagedata.ToList(), job.ArchiveItemTypeNum, keywordrecords, docDate, _cts.Token);
					}
					else
					{
						// An empty item list is passed as null rather than as an empty list.
						document = Utility.GeneratePacket(session, templatenum, primaryItemNum, pagedata.HasItems() ? pagedata.ToList() : null, keywordrecords, docDate, job.ArchiveItemTypeNum, string.Empty, _cts.Token);
					}

					// A missing packet or packet document gives ID 0, which counts as an error.
					generatedDocumentId = document?.PacketDocument?.ID ?? 0;
					hasError = generatedDocumentId <= 0;
				}
				catch (OperationCanceledException) when (cts.IsCancellationRequested)
				{
					WasCancelled = true;
				}
				catch (Exception e)
				{
					ErrorViewerWriter.Write(e, true);
					hasError = true;
				}

				if (WasCancelled)
				{
					job.SetJobStatus(session, JobStatus.Waiting);
				}
				else if (hasError)
				{
					job.SetJobStatus(session, JobStatus.Error);
				}
				else
				{
					// The history uses the data source time and the document's localized name, or
					// an empty name if the document is not found.
					var history = new DocumentPacketHistory(job.JobNum, generatedDocumentId, Document.FromID(session, generatedDocumentId)?.NameLocalized ?? string.Empty, job.UserNum, DataSource.GetDataSourceTime(session.DataSourceName), 1, 0, string.Empty);
					history.Persist(session);
					job.DeleteJobAndRelatedItems(session);
				}

				job.ReleaseLock(session);
				// The count includes jobs that ended in error or were cancelled.
				jobquantity++;
			}

			return jobquantity;
		}

		/// <summary>
		/// Gets a value indicating whether the job was cancelled. 
		/// </summary>
		public bool WasCancelled { get; private set; }

		/// <summary>
		/// Handles the cancellation.
		/// </summary>
		public void OnCancel()
		{
			_cts!.Cancel();
		}

		/// <summary>
		/// Creates a list of keyword records.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="keywords"></param>
		/// <param name="archiveDocTypeID"></param>
		/// <returns></returns>
		private KeywordRecordList CreateKeywordList(Session session, IEnumerable<DocumentPacketJobKeyword> keywords, long archiveDocTypeID)
		{
			// This exception is caught by Execute's general handler, so the job is marked Error.
			var doctype = DocumentType.FromID(session, archiveDocTypeID);
			if (doctype is null)
			{
				throw new InvalidOperationException($"Invalid archive document type {archiveDocTypeID}");
			}

			KeywordList keywordlist = new KeywordList();
			foreach (var keyword in keywords)
			{
				var keyType = KeywordType.FromID(session.DataSourceName, keyword.KeyTypeNum);
				var kw = KeywordType.CreateKeyword(session, keyType);
				// Values are stored in normalized form, with dates already reformatted by
				// DocumentPacketJobKeyword, so they are set back the same way.
				kw.SetNormalizedString(keyword.Value);
				if (kw.DataType == Keywords.KeywordDataType.Currency)
				{
					// Currency keywords take their format from the keyword type's currency format
					// ID.
					kw.CurrencyFormat = (Meldanix.Common.Core.CurrencyFormat)session.CurrencyFormatProvider.GetCurrencyFormatByID(keyType.CurrencyFormatID);
				}

				keywordlist.Add(kw);
			}

			return KeywordRecord.CreateRecordListFromKeywordListFillRecordsWithBlankKeywords(session, doctype, keywordlist);
		}
	}
}
