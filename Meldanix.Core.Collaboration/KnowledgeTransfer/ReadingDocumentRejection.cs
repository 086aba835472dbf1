/*
 * Holds one user's rejection of a document revision as a row keyed by document, revision and user
 * number, and writes it back through DataAccess.
 */
using System;

using Meldanix.Data.Legacy;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    /// <summary>
    /// Represents a reading document rejection for a user
    /// </summary>
    internal class ReadingDocumentRejection : CoreDataObjectContainerSessionBased<FenteLor.rgdocxuserext>
    {
        public ReadingDocumentRejection()
        {
            // Session starts null; Save later hands whatever Session holds at that point to
            // DataAccess.
            Session = null;
        }

        ///<summary>
        /// Item Number
        /// </summary>
        public Int64 OnbaseDocumentID { get { return dataObject.itemnum; } set { dataObject.itemnum = value; } }

        ///<summary>
        /// Document Revision Number
        /// </summary>
        public Int64 DocumentRevision { get { return dataObject.docrevnum; } set { dataObject.docrevnum = value; } }

        ///<summary>
        /// OnBase user number
        /// </summary>
        public Int64 UserID { get { return dataObject.usernum; } set { dataObject.usernum = value; } }

        ///<summary>
        /// The user's rejection reason
        /// </summary>
        public string RejectReason
        {
            get { return dataObject.rejectreason; }
            set
            {
                // Text longer than the REJECTREASON column length is cut to fit; with a limit of
                // 10, "abcdefghi jk" becomes "abcdefghi " and then "abcdefghi".
                var column = Meldanix.Data.TableDefinitionManager.GetTableDefinition<FenteLor.rgdocxuserext>(false).GetColumnDefinition(FenteLor.rgdocxuserext.Columns.REJECTREASON);
                var max = column.ColumnLength;
                string x = value;
                // Text within the limit is stored as given, trailing spaces included.
                if (x.Length > max)
                {
                    x = value.Substring(0, Convert.ToInt32(max));
                    // An empty array makes TrimEnd strip the trailing white space left exposed by
                    // the cut.
                    x = x.TrimEnd(Array.Empty<char>());
                }
                dataObject.rejectreason = x;
            }
        }

        internal void Save()
        {
            DataAccess data = new DataAccess(Session);
            // IsNew on the underlying row picks insert for a fresh record and update otherwise.
            if (!dataObject.IsNew)
                data.Update<ReadingDocumentRejection>(this);
            else
                data.Insert<ReadingDocumentRejection>(this);
        }
    }
}
