using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Data;
using System;
using System.Linq;

namespace Meldanix.Core
{
    #region RetrieveTransactionProcess Class 
   /// <summary>
   /// Collects the debit and credit slips that belong to one transaction by walking document IDs
   /// around a source document, first upward through higher IDs and then downward through lower
   /// IDs.
   /// </summary>
   public class RetrieveTransactionProcess
   {
      #region Enum Section
      /// <summary>
      /// TraverseDown walks IDs upward from the source in ascending order, and TraverseUp walks IDs
      /// below the source in descending order. The field of this type starts at its default,
      /// TraverseDown.
      /// </summary>
      public enum TransactionDirection : long
      {
         TraverseDown,
         TraverseUp
      }
      /// <summary>
      /// Tells DoBruteForceMethod whether to fetch the next batch of IDs or to stop.
      /// </summary>
      public enum ProcessStatus : long
      {
         GetDocumentsFromDatabase,
         AllDone
      }
      /// <summary>
      /// Break ends the scan of the current batch, Continue skips to the next document, and
      /// MovingOn means the document passed the preliminary check.
      /// </summary>
      public enum LoopStatus : long
      {
         Break,
         Continue,
         MovingOn
      }
      #endregion

      #region Declaration Section
      private Session session;
      private Document document;
      private DocumentList RetrievedDocuments;

      //Properties
      private string TraceNumber { get; set; }
      private Int64 CurrentItemNum { get; set; }
      private Int64 OriginalItemNum { get; set; }
      private DateTime OriginalDate { get; set; }
      private DateTime CurrentDate { get; set; }
      private Int64 MaxItemNum { get; set; }
      private TransactionDirection RetrieveTransactionDirection;
      private ProcessStatus ProcessingStatus;
      private Keyword InstitutionKey { get; set; }
      private bool CreditFound { get; set; }
      private bool DebitFound { get; set; }
      private bool CreditsFirst { get; set; }
      private bool UniqueDepositSlip { get; set; }
      private bool DisableDateChecking { get; set; }
      #endregion

      


      #region Constructors
      public RetrieveTransactionProcess(Session _session, Document _Document, bool _CreditsFirst, bool _UniqueDepositSlip, bool _DisableDateChecking)
      {
         session = _session;
         document = _Document;
         this.CreditsFirst = _CreditsFirst;
         this.UniqueDepositSlip = _UniqueDepositSlip;
         this.DisableDateChecking = _DisableDateChecking;
         RetrievedDocuments = new DocumentList();
      }
      #endregion

      #region DoBruteForceMethod
      /// <summary>
      /// Keeps fetching batches until FindRelatedDocuments reports AllDone. The upward pass stops
      /// on a boundary document or when it passes MaxItemNum. The downward pass stops on a boundary
      /// document or on an empty batch. The result keeps ID order, because upward finds are
      /// appended and downward finds are inserted at the front.
      /// </summary>
      public DocumentList DoBruteForceMethod(Document sourceDocument)
      {
         //Get values from the source document
         TraceNumber = sourceDocument.DocumentTraceNumber;
         CurrentItemNum = sourceDocument.ID;
         OriginalItemNum = sourceDocument.ID;
         OriginalDate = sourceDocument.DocumentDate;
         // The flags and dates are reset on every call. RetrieveTransactionDirection and the
         // RetrievedDocuments list are not reset, so a second call on the same instance continues
         // from where the previous one left off.
         CurrentDate = DateTime.MinValue;
         CreditFound = false;
         DebitFound = false;

         //Need to see if there is a credit included along with the debit
         DocumentDataAccess docAccess = new DocumentDataAccess(session);
         MaxItemNum = docAccess.GetMaxNumKey();
         // The first batch starts at the source ID itself, so the source document can be added to
         // the results by its own type checks.
         DocumentList transactionDocuments = RetrieveDocumentsFromDatabase();

         //This is the out-most loop (the main control)
         bool keepLooping = true;
         while (keepLooping)
         {
            FindRelatedDocuments(sourceDocument, transactionDocuments);

            switch (ProcessingStatus)
            {
               case ProcessStatus.GetDocumentsFromDatabase:
                  transactionDocuments = RetrieveDocumentsFromDatabase();
                  break;
               case ProcessStatus.AllDone:
                  keepLooping = false;
                  break;
            }
         }
         return RetrievedDocuments;
      }
      #endregion

      #region RetrieveDocumentsFromDatabase
      /// <summary>
      /// Returns up to 100 documents per call. The upward pass advances CurrentItemNum by 100, and
      /// the downward pass moves OriginalItemNum back by 100. Because the window does not depend on
      /// what was found, a batch can come back empty while IDs further away still exist.
      /// </summary>
      private DocumentList RetrieveDocumentsFromDatabase()
      {
         DocumentList returnDocumentList = null;
         // Once the upward window has passed the highest ID, the pass switches to walking
         // downward.
         if ((CurrentItemNum > MaxItemNum) && (RetrieveTransactionDirection == TransactionDirection.TraverseDown))
         {
            RetrieveTransactionDirection = TransactionDirection.TraverseUp;
         }

         if (RetrieveTransactionDirection == TransactionDirection.TraverseDown)
         {
            DocumentQuery docQuery = new DocumentQuery(session);
            Int64 maxRange;
            if ((CurrentItemNum + 100) > MaxItemNum)
            {
               maxRange = MaxItemNum + 1;
            }
            else
            {
               maxRange = (CurrentItemNum + 100);
            }
            // When CurrentItemNum equals MaxItemNum, the range is widened by one so the query
            // below, which subtracts one, still includes that last ID. For example, with Current
            // 500 and Max 500, the query range becomes 500 to 500.
            if (CurrentItemNum == maxRange)
            {
               maxRange = maxRange + 1;
            }

            // The upper bound is exclusive in effect. For example, with Current 200 and Max 1000,
            // IDs 200 to 299 are queried.
            docQuery.AddIDRange(CurrentItemNum, (maxRange - 1));
            docQuery.AddSortAttribute(DisplayItemAttribute.DocumentId, DisplayItemOrder.Ascending);

            using (DocumentResults candidateResults = docQuery.Execute())
            {
               returnDocumentList = candidateResults.MoveNext(100);
            }
            CurrentItemNum = CurrentItemNum + 100;
         }
         else
         {
            DocumentQuery docQuery = new DocumentQuery(session);
            Int64 minRange;
            // The lower bound is clamped at 0. For example, with Original 50, IDs 0 to 49 are
            // queried. With Original 250, IDs 150 to 249 are queried.
            if ((OriginalItemNum - 100) < 0)
            {
               minRange = 0;
            }
            else
            {
               minRange = OriginalItemNum - 100;
            }
            docQuery.AddIDRange(minRange, (OriginalItemNum - 1));
            docQuery.AddSortAttribute(DisplayItemAttribute.DocumentId, DisplayItemOrder.Descending);

            using (DocumentResults candidateResults = docQuery.Execute())
            {
               returnDocumentList = candidateResults.MoveNext(100);
            }
            OriginalItemNum = OriginalItemNum - 100;
         }

         return returnDocumentList;
      }
      #endregion

      #region FindRelatedDocuments
      /// <summary>
      /// Sets GetDocumentsFromDatabase up front, so a batch that finishes without a Break causes
      /// the next batch to be fetched. An empty batch ends the whole process.
      /// </summary>
      private void FindRelatedDocuments(Document SourceDocument, DocumentList transactionDocuments)
      {
         ProcessingStatus = ProcessStatus.GetDocumentsFromDatabase;
         if (!(transactionDocuments.HasItems()))
         {
            ProcessingStatus = ProcessStatus.AllDone;
            return;
         }
         //We need to examine each one of the documents in the list to see if it is 
         //related to the source document
         foreach (Document RelatedDocument in transactionDocuments)
         {

            //We need to do this because of the fact that the documents that come back are 
            //not known.  They could be offsets, images, or etc. We need to get the document 
            //so we can find out
            Document RetrievedDocument = Document.FromID(session, RelatedDocument.ID);

            //Check for a few things before we start counting 
            LoopStatus loopResult = DoPreliminaryRelatednessCheck(SourceDocument, RetrievedDocument);
            switch (loopResult)
            {
               case LoopStatus.Break:
                  return;
               case LoopStatus.Continue:
                  continue;
            }
            //This is where we do all of the decision making to count the number of documents, 
            //so we can find out when to stop 
            if (RetrieveTransactionDirection == TransactionDirection.TraverseDown)
            {
               loopResult = SearchForDocumentsAboveSourceDocument(SourceDocument, RetrievedDocument);
               switch (loopResult)
               {
                  case LoopStatus.Break:
                     return;
               }
            }
            else
            {
               loopResult = SearchForDocumentsBelowSourceDocument(SourceDocument, RetrievedDocument);
               switch (loopResult)
               {
                  case LoopStatus.Break:
                     return;
               }
            }
         }
      }
      #endregion

      #region DoPreliminaryRelatednessCheck
      /// <summary>
      /// Type 2 acts as a boundary. Going upward it turns the search downward, and going downward
      /// it finishes the search. Other documents are skipped when their institution differs from
      /// InstitutionKey, when their trace number is "0" or empty, or, unless date checking is
      /// disabled, when their calendar date differs from the source's date.
      /// </summary>
      private LoopStatus DoPreliminaryRelatednessCheck(Document SourceDocument, Document RelatedDocument)
      {
         LoopStatus status = LoopStatus.MovingOn;
         //If we know the current document is a payment, we can actually break out of the
         //loop because we have came upon a new payment coupon
         if (RelatedDocument.DocumentTypeID == 2)
         {
            if (RetrieveTransactionDirection == TransactionDirection.TraverseDown)
            {
               ProcessingStatus = ProcessStatus.GetDocumentsFromDatabase;
               RetrieveTransactionDirection = TransactionDirection.TraverseUp;
               status = LoopStatus.Break;
            }
            else if (RetrieveTransactionDirection == TransactionDirection.TraverseUp)
            {
               ProcessingStatus = ProcessStatus.AllDone;
               status = LoopStatus.Break;
            }
         }
         else
         {
            //Is there an institution key involved, if so, match those document up first since this is 
            // the most reliable method to pairing up payment coupons
            if (InstitutionKey != null)
            {
               if (InstitutionKey.GetNormalizedString().IsNotNullOrEmpty())
               {
                  // The key's normalized string must parse as a number, or Convert.ToInt64 throws.
                  if (!RelatedDocument.Institution.Equals(Convert.ToInt64(InstitutionKey.GetNormalizedString())))
                  {
                     return LoopStatus.Continue;
                  }
               }
            }

            //If there is no trace number, go on to the next document
            if ((RelatedDocument.DocumentTraceNumber.Equals("0")) || (RelatedDocument.DocumentTraceNumber.Equals("")))
            {
               status = LoopStatus.Continue;
            }
            else
            {
               //Unless date checking is disabled
               if (!DisableDateChecking)
               {
                  //Only count items that have the same date
                  CurrentDate = RelatedDocument.DocumentDate;
                  if (!OriginalDate.Date.Equals(CurrentDate.Date))
                  {
                     status = LoopStatus.Continue;
                  }
               }
            }
         }
         return status;
      }
      #endregion

      #region SearchForDocumentsAboveSourceDocument
      /// <summary>
      /// Upward pass. Each Break flips the direction to TraverseUp, so the next batch is taken
      /// below the source. Documents that are neither debit nor credit are left out of the results
      /// but do not stop the scan.
      /// </summary>
      private LoopStatus SearchForDocumentsAboveSourceDocument(Document SourceDocument, Document RelatedDocument)
      {
         LoopStatus loopResult = LoopStatus.Continue;
         //If the source document is a debit document
         if (ThisIsADebitDocumentType(SourceDocument))
         {
            if (CreditsFirst)
            {
               if (ThisIsADebitDocumentType(RelatedDocument))
               {
                  RetrievedDocuments.Add(RelatedDocument);
               }
               else if (ThisIsACreditDocumentType(RelatedDocument))
               {
                  //Once the check is reached, we don't need to look for anymore documents above
                  //that ends the signature cycle so we can move on to the next check.
                  ProcessingStatus = ProcessStatus.GetDocumentsFromDatabase;
                  RetrieveTransactionDirection = TransactionDirection.TraverseUp;
                  loopResult = LoopStatus.Break;
               }
            }
            else
            {
               //If it is a debit, check to see if there has been a credit, then we should break
               if (ThisIsADebitDocumentType(RelatedDocument))
               {
                  if (CreditFound)
                  {
                     ProcessingStatus = ProcessStatus.GetDocumentsFromDatabase;
                     RetrieveTransactionDirection = TransactionDirection.TraverseUp;
                     loopResult = LoopStatus.Break;
                  }
                  else
                  {
                     RetrievedDocuments.Add(RelatedDocument);
                  }
               }
                  //Otherwise it should be a credit, make sure that there is only one credit
               else if (ThisIsACreditDocumentType(RelatedDocument))
               {
                  // When UniqueDepositSlip is set, a second credit marks the start of the next
                  // transaction.
                  if (CreditFound && UniqueDepositSlip)
                  {
                     ProcessingStatus = ProcessStatus.GetDocumentsFromDatabase;
                     RetrieveTransactionDirection = TransactionDirection.TraverseUp;
                     loopResult = LoopStatus.Break;
                  }
                  else
                  {
                     //Add it to the result set
                     RetrievedDocuments.Add(RelatedDocument);
                     CreditFound = true;
                  }
               }
            }

         }
            //Otherwise it is a credit document
         else if (ThisIsACreditDocumentType(SourceDocument))
         {
            //Since it is the credit, get out of the debit found code
            CreditFound = true;

            if (CreditsFirst)
            {
               //Go down looking for a matching debit, when we find the debit, we can break out of the loop
               if (ThisIsADebitDocumentType(RelatedDocument))
               {
                  RetrievedDocuments.Add(RelatedDocument);
                  DebitFound = true;
               }
               else if (ThisIsACreditDocumentType(RelatedDocument))
               {

                  if (DebitFound)
                  {
                     ProcessingStatus = ProcessStatus.GetDocumentsFromDatabase;
                     RetrieveTransactionDirection = TransactionDirection.TraverseUp;
                     loopResult = LoopStatus.Break;
                  }
                  else if (UniqueDepositSlip && (SourceDocument.ID != RelatedDocument.ID))
                  {
                     ProcessingStatus = ProcessStatus.GetDocumentsFromDatabase;
                     RetrieveTransactionDirection = TransactionDirection.TraverseUp;
                     loopResult = LoopStatus.Break;
                  }
                  else
                  {
                     RetrievedDocuments.Add(RelatedDocument);
                  }
               }
            }
            else
            {
               if (ThisIsADebitDocumentType(RelatedDocument))
               {
                  ProcessingStatus = ProcessStatus.GetDocumentsFromDatabase;
                  RetrieveTransactionDirection = TransactionDirection.TraverseUp;
                  loopResult = LoopStatus.Break;
               }
               else if (ThisIsACreditDocumentType(RelatedDocument))
               {
                  if (CreditFound && UniqueDepositSlip && (SourceDocument.ID != RelatedDocument.ID))
                  {
                     ProcessingStatus = ProcessStatus.GetDocumentsFromDatabase;
                     RetrieveTransactionDirection = TransactionDirection.TraverseUp;
                     loopResult = LoopStatus.Break;
                  }
                  else
                  {
                     RetrievedDocuments.Add(RelatedDocument);
                  }
               }
            }
         }
         return loopResult;
      }
      #endregion

      #region SearchForDocumentsBelowSourceDocument
      /// <summary>
      /// Downward pass. Matches are inserted at index 0 so the final list stays in ascending ID
      /// order. Every Break here sets AllDone.
      /// </summary>
      private LoopStatus SearchForDocumentsBelowSourceDocument(Document SourceDocument, Document RelatedDocument)
      {
         // This must be set or compiler may complain that the variable may not have been assigned when called on return
         LoopStatus loopResult = LoopStatus.Continue;
         //If the source document is a debit document
         if (ThisIsADebitDocumentType(SourceDocument))
         {
            if (CreditsFirst)
            {
               if (ThisIsADebitDocumentType(RelatedDocument))
               {
                  //If we already found the credit, get out before we add this document.
                  if (CreditFound)
                  {
                     ProcessingStatus = ProcessStatus.AllDone;
                     loopResult = LoopStatus.Break;
                  }
                  else
                  {
                     RetrievedDocuments.Insert(0, RelatedDocument);
                  }
               }
               else if (ThisIsACreditDocumentType(RelatedDocument))
               {
                  if (CreditFound && UniqueDepositSlip)
                  {
                     ProcessingStatus = ProcessStatus.AllDone;
                     loopResult = LoopStatus.Break;
                  }
                  else
                  {
                     RetrievedDocuments.Insert(0, RelatedDocument);
                     CreditFound = true;
                  }
               }
            }
            else
            {
               //If it is a debit in the next fold away, add it to the debit count
               //Otherwise, get out since the fold only contains a credit document
               if (ThisIsADebitDocumentType(RelatedDocument))
               {
                  RetrievedDocuments.Insert(0, RelatedDocument);
               }
               else if (ThisIsACreditDocumentType(RelatedDocument))
               {
                  ProcessingStatus = ProcessStatus.AllDone;
                  loopResult = LoopStatus.Break;
               }
            }
         }
            //Otherwise it is a credit document
         else if (ThisIsACreditDocumentType(SourceDocument))
         {
            // Because this is set just before the check, CreditFound is always true when the check
            // runs. Under UniqueDepositSlip, the first credit below the source therefore ends the
            // search.
            CreditFound = true;
            if (CreditsFirst)
            {
               if (ThisIsADebitDocumentType(RelatedDocument))
               {
                  ProcessingStatus = ProcessStatus.AllDone;
                  loopResult = LoopStatus.Break;
               }
               else if (ThisIsACreditDocumentType(RelatedDocument))
               {
                  if (CreditFound && UniqueDepositSlip)
                  {
                     ProcessingStatus = ProcessStatus.AllDone;
                     loopResult = LoopStatus.Break;
                  }
                  else
                  {
                     RetrievedDocuments.Insert(0, RelatedDocument);
                  }
               }
            }
            else
            {
               if (ThisIsADebitDocumentType(RelatedDocument))
               {
                  RetrievedDocuments.Insert(0, RelatedDocument);
                  DebitFound = true;
               }
               else if (ThisIsACreditDocumentType(RelatedDocument))
               {
                  if (DebitFound)
                  {
                     ProcessingStatus = ProcessStatus.AllDone;
                     loopResult = LoopStatus.Break;
                  }
                  else
                  {
                     RetrievedDocuments.Insert(0, RelatedDocument);
                  }
               }
            }
         }
         return loopResult;
      }
      #endregion

      #region Helper Functions
      #region ThisIsADebitDocumentType
      /// <summary>
      /// Debit types are listed explicitly. Codes 10 to 22 and every code not listed return false.
      /// </summary>
      private bool ThisIsADebitDocumentType(Document document)
      {
         switch (document.DocumentTypeID)
         {
            case 10: //Sales
            case 12: //Rental / Leasing Debit
            case 14: //New Account Debit  
            case 16: //Equity line Debit
            case 18: //Secured Loan Tran
            case 20: //Revolving Credit Debit
            case 22: //Consumer Loan Debit    
               return false;
            case 28: //Payment Book Installment Debit
            case 29: //Payment Book Installment Credit
            case 32: //Transfer From 
               return true;
            case 33: //Transfer To    
            case 41: //EE Charge
            case 44: //Post Concept Type
            case 46: //EE Mailer     
            case 48: //EE Request for collection      
            case 49: //EE Transaction Slip       
               return true;
            default:
               return false;
         }
      }
      #endregion
      #region ThisIsACreditDocumentType
      /// <summary>
      /// Credit types are listed explicitly. Codes 11 to 23 and every code not listed return false.
      /// A type can be in neither set, and then it is never collected.
      /// </summary>
      private bool ThisIsACreditDocumentType(Document document)
      {
         switch (document.DocumentTypeID)
         {
            case 11: //Sales Credit
            case 13: //Rental / Leasing Credit
            case 15: //New Account Credit
            case 17: //Equity line Credit
            case 19: //Secured Loan credit
            case 21: //Revolving Credit Credit
            case 23: //Consumer Loan Credit
               return false;
            case 35: //ROLLOVER
               return true;
            case 36:
            case 37: //REVOLVING ACCT
            case 38:
            case 39: //DIVIDEND CHECK
            case 43:
            case 45:
               return true;
            default:
               return false;
         }
      }
      #endregion
      #endregion
   }
   #endregion
}
