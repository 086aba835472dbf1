/*
 * Stores per-user screen positions of keyword types for a queue and item type. Each position is
 * tied to a link record keyed by user, queue, item type and context type. Every static method
 * creates a data-access service for the data source, finds or creates the link, then reads, saves,
 * updates or removes position rows by the link's number. Save, update and remove use the
 * classic-client context, while GetContext checks the document-imaging one. The list overloads of
 * update and remove repeat the single-item call per entry, so each entry reopens data access and
 * looks the link up again.
 */
using Meldanix.Core.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core
{
    public class KeywordScanPosition : DataObjectContainer<userxsqxitmtypkwpos>, IDatasourceState, IDataIndexedById
    {
        /// <summary>
        /// Backs DataSourceName for IDatasourceState.
        /// </summary>
        private string _datasourceName;

        #region properties
        /// <summary>
        /// Plain auto property, not mapped to the data object like the other properties.
        /// </summary>
        public long ID { get; set; }

        /// <summary>
        /// Number of the link record this position belongs to.
        /// </summary>
        public long PositionLinkID
        {
            get { return dataObject.userxsqxitmtypnum; }
            set { dataObject.userxsqxitmtypnum = value; }
        }

        public long KeyTypeNum
        {
            get { return dataObject.keytypenum; }
            set { dataObject.keytypenum = value; }
        }

        public long HorizontalPosition
        {
            get { return dataObject.xpos; }
            set { dataObject.xpos = value; }
        }

        public long VerticalPosition
        {
            get { return dataObject.ypos; }
            set { dataObject.ypos = value; }
        }

        public string DataSourceName
        {
            get { return _datasourceName; }
            set { _datasourceName = value; }
        }
        #endregion

        public static long GetContext(string datasourceName, long userNum, long queueNum, long itemTypeNum)
        {
            userxsqxitmtyp userXsqxitmtyp =
                Data.KeywordScanPositionDataAccessRegistry.Instance.GetService().Create(datasourceName).
                GetKeywordScanPositionLink(userNum, queueNum, itemTypeNum, (long)ClientScanPositionType.DOCUMENT_IMAGING);
            
            // Gives the document-imaging context value only when a link is found and carries that
            // context; a missing link or any other context gives 0.
            if (userXsqxitmtyp != null && userXsqxitmtyp.contexttype == (long)ClientScanPositionType.DOCUMENT_IMAGING)
                return userXsqxitmtyp.contexttype;
            else
                return 0;
        }

        public static KeywordScanPositionList GetKeywordScanPositions(string datasourceName, long userNum, long queueNum, long itemTypeNum)
        {
            // Each result row is an aggregate; only its position part is copied into a new
            // KeywordScanPosition.
            IEnumerable<AggregateDataObject> keywordPositions =
                Data.KeywordScanPositionDataAccessRegistry.Instance.GetService().Create(datasourceName).GetKeywordScanPositions(userNum, queueNum, itemTypeNum);
            
            KeywordScanPositionList keywordScanPositions = new KeywordScanPositionList();

            foreach (AggregateDataObject agaDO in keywordPositions)
            {
                // The mapping copies link number, keyword type and both coordinates; ID is left
                // unset.
                KeywordScanPosition keywordScanPosition = agaDO.As<userxsqxitmtypkwpos, KeywordScanPosition>(
                    (a,k) =>
                    {
                        userxsqxitmtypkwpos kv = a.GetDataObject<userxsqxitmtypkwpos> ();
                        k.PositionLinkID = kv.userxsqxitmtypnum;
                        k.KeyTypeNum = kv.keytypenum;
                        k.HorizontalPosition = kv.xpos;
                        k.VerticalPosition = kv.ypos;
                    });
                keywordScanPositions.Add(keywordScanPosition);
            }
            return keywordScanPositions;
        }


        public static void SaveKeywordScanPositions(string datasourceName, long userNum, long queueNum, long itemTypeNum,
                                                   KeywordScanPositionList positionList)
        {
            IKeywordScanPositionDataAccess dataAccess = KeywordScanPositionDataAccessRegistry.Instance.GetService().Create(datasourceName);

            // A new link is built and saved without first looking one up; its number is read back
            // from this same object after saving, so the code relies on
            // SaveKeywordScanPositionLink filling userxsqxitmtypnum.
            userxsqxitmtyp PositionLink = new userxsqxitmtyp
            {
                usernum = userNum,
                queuenum = queueNum,
                itemtypenum = itemTypeNum,
                contexttype = (long) ClientScanPositionType.CLASSIC_CLIENT
            };
            dataAccess.SaveKeywordScanPositionLink(PositionLink);

            foreach (KeywordScanPosition keywordScanPosition in positionList)
            {
                // Every position in the list is pointed at the newly saved link before being
                // saved.
                keywordScanPosition.PositionLinkID = PositionLink.userxsqxitmtypnum;
                dataAccess.SaveKeywordScanPosition(keywordScanPosition);
            }
        }

        public static void UpdateKeywordScanPosition(string datasourceName, long userNum, long queueNum, long itemTypeNum,
                                                     long keyTypeNum, long hPos, long vPos)
        {
            IKeywordScanPositionDataAccess dataAccess = Data.KeywordScanPositionDataAccessRegistry.Instance.GetService().Create(datasourceName);
            // Reuses an existing classic-client link and creates one only when none is found.
            userxsqxitmtyp PositionLink = dataAccess.GetKeywordScanPositionLink(userNum, queueNum, itemTypeNum,
                                                      (long) ClientScanPositionType.CLASSIC_CLIENT);
            if (PositionLink == null)
            {
                PositionLink = new userxsqxitmtyp
                    {
                        usernum = userNum,
                        queuenum = queueNum,
                        itemtypenum = itemTypeNum,
                        contexttype = (long)ClientScanPositionType.CLASSIC_CLIENT
                    };
                dataAccess.SaveKeywordScanPositionLink(PositionLink);
            }

            // A new position object is built on each call; whether it replaces an existing row for
            // the same keyword type is left to SaveKeywordScanPosition.
            KeywordScanPosition keywordScanPosition = new KeywordScanPosition
                {
                    PositionLinkID = PositionLink.userxsqxitmtypnum,
                    KeyTypeNum = keyTypeNum,
                    HorizontalPosition = hPos,
                    VerticalPosition = vPos
                };

            dataAccess.SaveKeywordScanPosition(keywordScanPosition);
        }

        public static void UpdateKeywordScanPosition(string datasourceName, long userNum, long queueNum, long itemTypeNum,
                                                     KeywordScanPositionList positionList)
        {
            // Each entry does its own link lookup and save, so a list of 5 positions means 5
            // lookups.
            foreach (KeywordScanPosition keywordScanPosition in positionList)
            {
                UpdateKeywordScanPosition(datasourceName, userNum, queueNum, itemTypeNum, keywordScanPosition.KeyTypeNum,
                                          keywordScanPosition.HorizontalPosition, keywordScanPosition.VerticalPosition);
            }
        }

        public static void RemoveKeywordScanPosition(string datasourceName, long userNum, long queueNum, long itemTypeNum, long keyTypeNum)
        {
            IKeywordScanPositionDataAccess dataAccess = Data.KeywordScanPositionDataAccessRegistry.Instance.GetService().Create(datasourceName);
            userxsqxitmtyp PositionLink = dataAccess.GetKeywordScanPositionLink(userNum, queueNum, itemTypeNum,
                                                      (long) ClientScanPositionType.CLASSIC_CLIENT);
            // A missing link is created and saved before removal, so the removal always has a link
            // number to pass.
            if (PositionLink == null)
            {
                PositionLink = new userxsqxitmtyp
                    {
                        usernum = userNum,
                        queuenum = queueNum,
                        itemtypenum = itemTypeNum,
                    };
                dataAccess.SaveKeywordScanPositionLink(PositionLink);
            }
            
            dataAccess.RemoveKeywordScanPosition(PositionLink.userxsqxitmtypnum, keyTypeNum);
        }

        /// <summary>
        /// Only KeyTypeNum of each entry is used; the coordinates play no part in removal.
        /// </summary>
        public static void RemoveKeywordScanPosition(string datasourceName, long userNum, long queueNum, long itemTypeNum, KeywordScanPositionList positionList)
        {
            foreach (KeywordScanPosition keywordScanPosition in positionList)
            {
                RemoveKeywordScanPosition(datasourceName, userNum, queueNum, itemTypeNum, keywordScanPosition.KeyTypeNum);
            }
        }
    }
}
