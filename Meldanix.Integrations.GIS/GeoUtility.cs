namespace Meldanix.Integrations.GIS
{
    using Meldanix.Integrations.GIS.Services;
    using Meldanix.Keywords;
    using Meldanix.Logging;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using Keyword = Meldanix.Common.Core.Keywords.Keyword;
    using LogLevel = Microsoft.Extensions.Logging.LogLevel;

    /// <summary>
    /// The main class that support all GIS functionality
    /// supporting the integration.
    /// </summary>
    public static class GeoUtility
    {
        /// <summary>
        /// This is a TEMP development class that will be updated to share base methods for
        /// geocoded document types.
        /// </summary>
        /// <param name="document">A valid OnBase Document</param>
        /// <param name="simpleCoordinate">The coordiante</param>
        public static bool SetCoordinatesOnDocument(Core.Document document, Meldanix.GIS.Common.Models.SimpleCoordinate simpleCoordinate)
        {
            bool isSetCoordinates = false;

            if (document != null)
            {
                Core.Session session = document.Session;
            }

            return isSetCoordinates;
        }

        /// <summary>
        /// This is a development method that will be update to SHARE code.
        /// Currently split since integration passes in extents and this webservice uses shared code.
        /// </summary>
        /// <param name="queryParams">See list of GeocodedQueryParams.</param>
        /// <param name="session">A valid session.</param>
        /// <param name="mapPointCount">
        /// Note, this may not equal the document count since the query does not
        /// support DocId inclusions securely; hence the need to preform the query on the server.
        /// </param>
        /// <returns>Service documents geocoded.</returns>
        public static List<Meldanix.GIS.Common.Models.ServiceDocument> GetGeocodedDocumentsForDocType(
            Meldanix.GIS.Common.Models.Configuration.GeocodeDocumentTypeParameters queryParams,
            Core.Session session, out long mapPointCount)
        {
            //Variables
            List<Meldanix.GIS.Common.Models.ServiceDocument> serviceDocsList = new List<Meldanix.GIS.Common.Models.ServiceDocument>();
            Dictionary<long, List<Core.GeoLocation>> mapPointsByDocId = new Dictionary<long, List<Core.GeoLocation>>();
            List<long> docTypeIds = new List<long>();
            docTypeIds.Add(queryParams.DocumentTypeId); //include sub doc types
            GIS.Models.IQuery4326Extent queryExtent = GeocoderServiceProviderFactory.CreateQuery4326Extent(queryParams.EsriGeometryJSON, session, GeocoderServiceProviderFactory.GeocoderApiType.Esri);
            mapPointCount = 0;

            //Validation
            if (queryParams.DocumentIdExlusions == null)
                queryParams.DocumentIdExlusions = new List<long>();

            if (IsValidateGeocodeDocumentTypeId(session, queryParams.DocumentTypeId))
            {
                // A where clause that names a keyword field makes the query go through the
                // document-query branch further down, because the IsReturnIdsOnly shortcut below
                // cannot apply keyword filters.
                bool isWhereClauseOverrideForDateQueryUsed = StringUtils.IsNotNullOrEmpty(queryParams.WhereClause) && StringUtils.Contains(queryParams.WhereClause, _KEYWORD_FIELDNAME_PREFIX, StringComparison.OrdinalIgnoreCase);
                bool isUseDateRangeForQuery = false;
                if (queryParams.ToDate.HasValue && queryParams.FromDate.HasValue &&
                        !(queryParams.FromDate == DateTime.MinValue && queryParams.ToDate == DateTime.MaxValue)) //dates not provided
                {
                    // Any supplied pair of dates other than the MinValue/MaxValue pair turns on
                    // the date filter here, as long as FromDate is not later than ToDate.
                    if (queryParams.ToDate.Value >= queryParams.FromDate.Value)
                    {
                        isWhereClauseOverrideForDateQueryUsed = true;
                        isUseDateRangeForQuery = true;
                    }
                }

                if (queryParams.IsGetCountOnly) //only get count
                {
                    // A count-only request returns no documents. The count covers the whole
                    // document type; it ignores geometry, dates and keywords.
                    mapPointCount = Core.GeoLocation.GetGeoLocationCountByDocumentType(session.DataSourceName, queryParams.DocumentTypeId);

                    TraceLogWriter.Write(LogLevel.Trace, "GIS query for count only.");
                }
                else if (queryParams.RecordCount > 0 || //Note: Document Count Limitation reach, RC can only get geocoded but get by 2k page.
                         (queryParams.IsReturnIdsOnly && !isWhereClauseOverrideForDateQueryUsed)) //Faster, long doc ids only and nothing else needed.
                {
                    TraceLogWriter.Write(LogLevel.Trace, "GIS query by Document Type Id only.");

                    // Ids-only requests ignore the caller's offset and take up to
                    // _MAXDOCUMENTS_FAIL_OVER (2000) coordinate rows from the start. Other
                    // requests page with RecordOffset and RecordCount.
                    long recordOffset = queryParams.IsReturnIdsOnly ? 0 : queryParams.RecordOffset;
                    long recordCount = queryParams.IsReturnIdsOnly ? _MAXDOCUMENTS_FAIL_OVER : queryParams.RecordCount;

                    //get geolocation points
                    foreach (Core.GeoLocation geoLoc in Core.GeoLocation.GetAllGeoLocationsForDocumentTypeId(
                        session.DataSourceName, queryParams.DocumentTypeId, recordOffset, recordCount))
                    {
                        //add point to a list by doc id
                        if (!mapPointsByDocId.ContainsKey(geoLoc.DocumentID))
                        {
                            List<Core.GeoLocation> docLocations = new List<Core.GeoLocation>();
                            docLocations.Add(geoLoc);
                            mapPointsByDocId.Add(geoLoc.DocumentID, docLocations);
                        }
                        else
                        {
                            mapPointsByDocId[geoLoc.DocumentID].Add(geoLoc);
                        }

                        // This counts coordinate rows, not documents. For example, 3 documents
                        // with 2 points each give mapPointCount 6 but only 3 service documents.
                        mapPointCount++; //track individual coordinates count (Note: this may be greater than the document count)
                    }

                    //apply to docs
                    if (queryParams.IsReturnIdsOnly)
                    {
                        foreach (long key in mapPointsByDocId.Keys)
                        {
                            serviceDocsList.Add(new Meldanix.GIS.Common.Models.ServiceDocument() { Id = key });
                        }
                    }
                    else
                    {
                        foreach (long key in mapPointsByDocId.Keys)
                        {
                            AddDocToServiceDocumentList(Core.Document.FromID(session, key), serviceDocsList,
                                false, queryParams.IsReturnGeometry, mapPointsByDocId[key], queryParams.EsriOutWKID);
                        }
                    }
                }
                else if ((queryExtent.HasValidGeometry || queryParams.DocumentIdList.Count > 0) || isWhereClauseOverrideForDateQueryUsed)
                {
                    Core.GeoLocationList geoLocations = null;
                    // isFilter is true only when no document id list was given. In that case each
                    // point must also pass the exact geometry test, because the range query only
                    // bounds a rectangle.
                    bool isFilter = queryParams.DocumentIdList == null || queryParams.DocumentIdList.Count == 0;

                    //add guard to protect from no data set if a filter is used and no points.
                    bool isAlwaysUseQuery = false;
                    bool isPreventAccidentalReturnOfPointsAllowedByLimitedFilter = false;

                    //Note: Must query on geometry first, no generic way to ensure sub doc types are used otherwise.
                    if (queryExtent.HasValidGeometry)
                    {
                        // The range query takes the document type id, so the geometry is applied
                        // first and the results stay within the type. The later document query
                        // checks that the user has rights to each document.
                        geoLocations = Core.GeoLocation.GetGeoLocationsFromCoordinateRangeAndDocType(
                            session.DataSourceName, queryExtent.MinX, queryExtent.MinY, queryExtent.MaxX, queryExtent.MaxY, queryParams.DocumentTypeId);
                    }
                    else if (queryParams.DocumentIdList.Count > 0)
                    {
                        // A document id list skips the bounding box entirely. Its points are kept
                        // without the geometry test, because isFilter is false.
                        geoLocations = Core.GeoLocation.GetGeoLocationFromDocIDs(session.DataSourceName, queryParams.DocumentIdList);
                    }
                    else //keywords or date only, get all and post query
                    {
                        // With no geometry and no id list there are no points to seed the query.
                        // The document query then runs on type, dates and keywords alone, and
                        // documents found this way have no preloaded coordinates.
                        geoLocations = new Core.GeoLocationList();
                        // The flag makes documents found without a matching point get a null
                        // coordinate list later. AddGeolocationsToServiceDocument then loads their
                        // stored coordinates, instead of getting an empty list.
                        isPreventAccidentalReturnOfPointsAllowedByLimitedFilter = true;
                        if (isWhereClauseOverrideForDateQueryUsed)
                            isAlwaysUseQuery = true; //must always query
                    }

                    //check all points returned from geolocation custom query or geometry query to ensure valid coordinates.
                    if (Logger.MinimumLevel == LogLevel.Trace)
                    {
                        string queryConstraintType = queryExtent.HasValidGeometry ? "Geometry" : "Doc Id List";
                        if (isAlwaysUseQuery)
                        {
                            queryConstraintType = "Keywords or Document Date Only";
                        }

                        TraceLogWriter.Write(LogLevel.Trace, "GIS query by '{0}'.", new object[] { queryConstraintType });
                    }

                    foreach (Core.GeoLocation geoLoc in geoLocations)
                    {
                        //using this filter protects from finding points outside geomtry if none were found inside it.
                        if (!isFilter || queryExtent.IsMapPointInGeometry(geoLoc))
                        {
                            //add point to a list by doc id
                            if (!mapPointsByDocId.ContainsKey(geoLoc.DocumentID))
                            {
                                List<Core.GeoLocation> docLocations = new List<Core.GeoLocation>();
                                docLocations.Add(geoLoc);
                                mapPointsByDocId.Add(geoLoc.DocumentID, docLocations);
                            }
                            else
                            {
                                mapPointsByDocId[geoLoc.DocumentID].Add(geoLoc);
                            }

                            mapPointCount++;//track individual coordinates count (Note: this may be greater than the document count)
                        }
                    }

                    // If a geometry or id list matched no points and there is no keyword or date
                    // override, the method returns an empty list instead of querying the whole
                    // document type.
                    if (mapPointsByDocId.Count > 0 || isAlwaysUseQuery) //if points exist or query should always be executed
                    {
                        bool isDocQuery = false;
                        Core.DocumentQuery docQuery = new Core.DocumentQuery(session); //must use document query to allow for doc date constraint among other things.
                        Core.DocumentType docType = Core.DocumentType.FromID(session, queryParams.DocumentTypeId); //document type
                        // With no point ids to restrict on, the query falls back to the whole
                        // document type. The guard at the execute step then requires a date or
                        // keyword constraint before it runs.
                        if (mapPointsByDocId.Keys.Count == 0) //if none found just use the document type id.
                        {
                            docQuery.AddDocumentType(queryParams.DocumentTypeId);
                        }
                        else //can use doc ids to query docs with rights.
                        {
                            isDocQuery = true;
                            // Adding the ids to the document query means only documents the
                            // session can retrieve come back. The raw coordinate tables give no
                            // such check.
                            foreach (long key in mapPointsByDocId.Keys) //get docs user needs rights too.
                            {
                                docQuery.AddID(key);
                            }
                        }
                        if (isUseDateRangeForQuery) //has document date constraints to apply
                        {
                            docQuery.AddDateRange(queryParams.FromDate.Value, queryParams.ToDate.Value);
                            isDocQuery = true;
                        }
                        // MaxResults is capped at _MAXDOCUMENTS_FAIL_OVER. For example, 5000
                        // becomes 2000 and 150 stays 150. A value of zero or less sets no limit.
                        if (queryParams.MaxResults > 0)
                        {
                            int maxResults = queryParams.MaxResults <= _MAXDOCUMENTS_FAIL_OVER ? (int)queryParams.MaxResults : _MAXDOCUMENTS_FAIL_OVER;
                            docQuery.SetMaxResults(maxResults);
                        }

                        {
                            bool isUseWhereClause = false;
                            // "1=1" is the match-all clause sent by Esri clients and carries no
                            // constraint, so it is treated like an empty clause.
                            if (StringUtils.IsNotNullOrEmpty(queryParams.WhereClause) && !queryParams.WhereClause.Equals("1=1"))
                            {
                                // Only AND-joined clauses can be mapped onto keyword constraints.
                                // Any OR makes the whole where clause be dropped, not partly
                                // applied.
                                if (StringUtils.Contains(queryParams.WhereClause, " OR ", StringComparison.OrdinalIgnoreCase))
                                {
                                    TraceLogWriter.Write("OR connectors not supported. Keyword constraints ignored.");
                                }
                                else
                                {
                                    isUseWhereClause = true; //AND operations can be peformed.
                                }
                            }

                            if (isUseWhereClause)
                            {
                                TraceLogWriter.Write(LogLevel.Trace, "GIS where clause {0}", new object[] { queryParams.WhereClause });

                                // The clause is split on " AND " into single-keyword parts after
                                // doubled parentheses are collapsed. For example, "((KT_12 = 'A'))
                                // AND (KT_7 > 5)" becomes "(KT_12 = 'A')" and "(KT_7 > 5)". The
                                // '~' used as the split marker would also split a value that
                                // contains '~'.
                                foreach (string whereKeyClause in queryParams.WhereClause.Replace("((", "(").Replace("))", ")").Replace(" AND ", "~").Split('~'))
                                {
                                    try
                                    {
                                        long keyId = GetKeywordIdFromKeyClause(whereKeyClause.Trim());
                                        // Parts without a KT_ field name yield id 0 and are
                                        // skipped. For example, FID and 1=1 parts add no
                                        // constraint.
                                        if (keyId > 0)
                                        {
                                            Meldanix.Common.Core.Keywords.KeywordType keyType = Meldanix.Common.Core.Keywords.KeywordType.FromID(session.DataSourceName, keyId);
                                            KeywordOperator op = GetKeywordOperatorFromWhereClause(keyType, whereKeyClause.Trim());
                                            string val = GetKeywordValueFromWhereClause(session.DataSourceName, keyType, whereKeyClause.Trim(), op);
                                            if (StringUtils.IsNotNullOrEmpty(val))
                                            {
                                                bool isIncludeKeyword = true;
                                                Keyword keyword = Meldanix.Common.Core.Keywords.KeywordType.CreateKeyword(session, keyType);
                                                if (keyType.InformationOnly)
                                                {
                                                    isIncludeKeyword = false;
                                                    TraceLogWriter.Write("GIS Keyword {0}({1}) ignored, it is marked as information only.", new object[] { keyType.Name, keyId });
                                                }
                                                // A keyword type not assigned to this document type
                                                // is skipped without a log entry, because it could
                                                // never match.
                                                if (docType.KeywordTypes.Find(keyType.ID) == null) //verify keyword is relevant
                                                {
                                                    isIncludeKeyword = false;
                                                }

                                                if (isIncludeKeyword)
                                                {
                                                    if (keyType.DataType == KeywordDataType.Date || keyType.DataType == KeywordDataType.DateTime)
                                                    {
                                                        // If the date text does not parse, TryParse sets
                                                        // dDate to DateTime.MinValue, not to the
                                                        // BelviZaEmptyTime value it was given first.
                                                        DateTime dDate = BelviZaEmptyTime.Value;
                                                        DateTime.TryParse(val, out dDate);
                                                        keyword.SetValue(dDate);
                                                    }
                                                    else
                                                    {
                                                        // The value goes in as a normalized string rather
                                                        // than raw query text, so user input cannot become
                                                        // query syntax.
                                                        keyword.SetNormalizedString(val); //need to prevent WC passing.
                                                    }

                                                    docQuery.AddKeyword(keyword, op, KeywordRelation.And);
                                                    isDocQuery = true;
                                                    TraceLogWriter.Write("GIS keyword constraint applied - KeyType:'{0}({1})' Value:'{2}' Operator:{3}",
                                                        new object[] { keyType.Name, keyId, val, op });
                                                    TraceLogWriter.Write(LogLevel.Trace, "GIS where constraint: {0}", new object[] { whereKeyClause });
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                                        ErrorViewerWriter.WriteMessage("Keyword where '{0}' clause ignored.", new object[] { whereKeyClause });
                                    }
                                }
                            }

                            {
                                List<long> addedDocIds = new List<long>();

                                // In keyword/date-only mode the query runs only if a date or
                                // keyword constraint was actually applied. This stops a full
                                // document-type scan when every clause was dropped.
                                if (!isAlwaysUseQuery || isDocQuery) //protect from no constraints applied. Integration said a geometry is always applied.
                                {
                                    using (Core.DocumentResults docs = docQuery.Execute())
                                    {
                                        foreach (Core.Document doc in docs) //docs user has rights to
                                        {
                                            // addedDocIds removes repeats in the query results.
                                            // DocumentIdExlusions leaves out ids the caller
                                            // already has. Contains on a list is linear, so large
                                            // result sets cost quadratic time.
                                            if (!addedDocIds.Contains(doc.ID) && !queryParams.DocumentIdExlusions.Contains(doc.ID)) //guard against extras being added and exlude doc ids if not
                                            {
                                                // The override gives read-only view rights only for
                                                // reloading the document. The document query has
                                                // already confirmed the user's rights to it.
                                                using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>() { DocumentPrivilege.ViewDocumentReadOnly, DocumentPrivilege.ViewPagesReadOnly }))
                                                {
                                                    Core.Document epDoc = Core.Document.FromID(session, doc.ID);
                                                    // The reloaded document must have exactly the
                                                    // requested type. Documents of sub types that the
                                                    // query returned are dropped here.
                                                    if (epDoc != null && epDoc.DocumentTypeID == queryParams.DocumentTypeId)
                                                    {
                                                        List<Core.GeoLocation> docGeoLocations = mapPointsByDocId.ContainsKey(doc.ID) ?
                                                            mapPointsByDocId[doc.ID] : new List<Core.GeoLocation>();

                                                        if (isPreventAccidentalReturnOfPointsAllowedByLimitedFilter && docGeoLocations.Count == 0)
                                                        {
                                                            docGeoLocations = null;
                                                        }
                                                        AddDocToServiceDocumentList(doc, serviceDocsList, queryParams.IsIncludeKeywords,
                                                            queryParams.IsReturnGeometry, docGeoLocations, queryParams.EsriOutWKID);
                                                    }
                                                }

                                                addedDocIds.Add(doc.ID);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    ErrorViewerWriter.WriteMessage("Unconstrained queries on the document type were prevented. You need a geometry, objectId list, or keywords to apply. Query aborted.");
                                }
                            }
                        }
                    } //point count > 0
                }
                else //simple test, get all by doc type id. Query can have doc limit issues, also all points added are within geometry.
                {
                    foreach (Core.GeoLocation geoLoc in Core.GeoLocation.GetAllGeoLocationsForDocumentTypeId(
                        session.DataSourceName, queryParams.DocumentTypeId, 0, _MAXDOCUMENTS_FAIL_OVER))
                    {
                        //add point to a list by doc id
                        if (!mapPointsByDocId.ContainsKey(geoLoc.DocumentID))
                        {
                            List<Core.GeoLocation> docLocations = new List<Core.GeoLocation>();
                            docLocations.Add(geoLoc);
                            mapPointsByDocId.Add(geoLoc.DocumentID, docLocations);
                        }
                        else
                        {
                            mapPointsByDocId[geoLoc.DocumentID].Add(geoLoc);
                        }

                        mapPointCount++; //track individual coordinates count (Note: this may be greater than the document count)
                    }

                    foreach (long docId in mapPointsByDocId.Keys)
                    {
                        AddDocToServiceDocumentList(Core.Document.FromID(session, docId), serviceDocsList,
                            true, queryParams.IsReturnGeometry, mapPointsByDocId[docId], queryParams.EsriOutWKID);
                    }
                }

            } //valid doc type

            return serviceDocsList;
        }

        /// <summary>
        /// This is a development method that will be update to SHARE code.
        /// Currently split since integration passes in extents and this webservice uses shared code.
        /// </summary>
        /// <param name="queryParams">See list of parameters.</param>
        /// <param name="session">A valid session.</param>
        /// <returns>Workview objects geocoded.</returns>
        public static Common.Core.GIS.GeocodedWorkViewObjectList GetGeocodedWorkviewObjectsForClassType(
            Meldanix.GIS.Common.Models.Configuration.GeocodeClassParameters queryParams,
            Core.Session session)
        {
            Common.Core.GIS.GeocodedWorkViewObjectList geocodedObjects = new Common.Core.GIS.GeocodedWorkViewObjectList();

            //Validation
            Common.Core.GIS.GeocodeWorkViewConfig classContstraints = GisConfigModule.GetWorkviewGeolocationClass(session, queryParams.ClassId);
            List<long> addedObjIds = new List<long>();
            if (classContstraints != null && classContstraints.AttributeIds != null && classContstraints.AttributeIds.Count > 0)
            {
                GIS.Models.IQuery4326Extent queryExtent =
                    GeocoderServiceProviderFactory.CreateQuery4326Extent(queryParams.EsriGeometryJSON, session, GeocoderServiceProviderFactory.GeocoderApiType.Esri);

                // Count-only requests may go on without a valid geometry. Object queries without
                // one are refused so the whole class is never returned.
                if (!queryExtent.HasValidGeometry && !queryParams.IsGetCountOnly)
                {
                    ErrorViewerWriter.WriteMessage("Proper geometry constraint required to query workview coordinates. Query aborted.");
                }
                else
                {
                    foreach (Core.GIS.Data.GeolocationWorkview geoLoc in Core.GIS.Data.GeolocationWorkview.GetGeoLocationsFromCoordinateRange(
                        session.DataSourceName, queryExtent.MinX, queryExtent.MinY, queryExtent.MaxX, queryExtent.MaxY, queryParams.ClassId))
                    {
                        // An object can have several coordinate rows. Only the first row per
                        // ObjectID is converted, and ConvertCommon is expected to gather that
                        // object's coordinates.
                        if (!addedObjIds.Contains(geoLoc.ObjectID))
                        {
                            addedObjIds.Add(geoLoc.ObjectID);
                            Common.Core.GIS.GeocodedWorkViewObject wvObjGeoLocations = geoLoc.ConvertCommon(session);
                            if (wvObjGeoLocations != null)
                            {
                                // Stored coordinates are in WKID 4326, so they are projected only
                                // when a different output reference is asked for.
                                if (queryParams.EsriOutWKID != 4326)
                                {
                                    // The coordinates are copied before Clear, because the loop
                                    // must read the originals while it refills the same list.
                                    List<Meldanix.GIS.Common.Models.Geocoding.GeoCoordinate> from4326Coordinates = new List<Meldanix.GIS.Common.Models.Geocoding.GeoCoordinate>(wvObjGeoLocations.Coordinates);
                                    wvObjGeoLocations.Coordinates.Clear();
                                    foreach (Meldanix.GIS.Common.Models.Geocoding.GeoCoordinate from4326Coordinate in from4326Coordinates)
                                    {
                                        Meldanix.GIS.Common.Models.Geocoding.GeoCoordinate out4326Coordinate = EsriGeocoderServiceUtility.ConvertFrom4326WKID(from4326Coordinate, queryParams.EsriOutWKID);
                                        wvObjGeoLocations.Coordinates.Add(out4326Coordinate);
                                    }
                                }

                                wvObjGeoLocations.AutoName = classContstraints.DisplayName;

                                geocodedObjects.Add(wvObjGeoLocations);
                            }
                        }
                    }
                }
            }
            else
            {
                ErrorViewerWriter.WriteMessage("Class id '{0}' is not geolocation enabled.", queryParams.ClassId);
            }

            return geocodedObjects;
        }

        /// <summary>
        /// A Test Method to check for address components.
        /// v3.1.8.187
        /// </summary>
        /// <param name="doc">A valid OnBase Document</param>
        public static List<string> GetGeoSingleInstanceAddressForDocument(Core.Document doc)
        {
            Common.Core.Keywords.KeywordTypeList geoLocationKeywordTypes = null;
            // doc must not be null, because doc.ID is read before any check.
            long docId = doc.ID;

            Core.DocumentType docType = Core.DocumentType.FromID(doc.Session, doc.DocumentTypeID);
            if (!docType.GeoLocationEnabled)
            {
                ErrorViewerWriter.WriteMessage("Document id {0} is not part of a geolocation enabled document type.", docId);
            }
            else
            {
                geoLocationKeywordTypes = docType.GeoLocationKeywordTypes;
            }

            List<string> addressValues = new List<string>();

            if (geoLocationKeywordTypes != null && geoLocationKeywordTypes.Count > 0)
            {
                foreach (Meldanix.Common.Core.Keywords.KeywordType kt in geoLocationKeywordTypes)
                {
                    IEnumerable<Keyword> addrUnits = doc.GetKeywordsOfType(kt);
                    if (addrUnits != null && addrUnits.Count() > 0)
                    {
                        // Only the first value of each address keyword type is used. Any further
                        // values on the document are ignored.
                        Core.IKeywordValue keywordValue = addrUnits.First().Value;
                        addressValues.Add(keywordValue.GetNormalizedString());
                    }
                    else
                    {
                        TraceLogWriter.Write("Missing geolocation keyword type '{1}' value on document id '{0}'.", new object[] { docId, kt.ID });
                    }
                }
            }

            return addressValues;
        }

        /// <summary>
        /// Gets all of the documents that are valid for being geocoded.
        /// </summary>
        /// <param name="session">A valid session.</param>
        /// <param name="documentIdList">List of document ids.</param>
        /// <param name="geocoderToken">Valid geocoder token.</param>
        /// <param name="requiresToken">OUT - True of token required issue encountered.</param>
        /// <param name="failedDocIds">OUT list of docIds not geocoded</param>
        /// <param name="nonGeoDocIdsList">OUT list of not geocode enabled docIds</param>
        /// <returns>List of Documents that are valid to be geocoded.</returns>
        public static List<Meldanix.GIS.Common.Models.Geocoding.GeocodedDocument> GetDocumentsGeocoded(
            Core.Session session, List<long> documentIdList, string geocoderToken,
            out bool requiresToken, out List<long> failedDocIds, out List<long> nonGeoDocIdsList)
        {
            List<Meldanix.GIS.Common.Models.Geocoding.GeocodedDocument> geoDocuments = new List<Meldanix.GIS.Common.Models.Geocoding.GeocodedDocument>();
            requiresToken = false;
            failedDocIds = new List<long>();

            //geocode all values
            List<long> successfulDocIdsList = new List<long>();
            nonGeoDocIdsList = new List<long>();

            TraceLogWriter.Write(LogLevel.Trace, "Getting coordinates for {0} documents.", new object[] { documentIdList.Count });

            //track all valid successful addresses for single instance documents
            foreach (long documentId in documentIdList)
            {
                Core.Document doc = Core.Document.FromID(session, documentId);
                if (doc != null)
                {
                    //add non geolocation enabled doc to the failed docs id list
                    if (!doc.DocumentType.GeoLocationEnabled)
                    {
                        ErrorViewerWriter.Write(-1, string.Format("Document Id '{0}' is not part of a GeoLocationEnabled DocumentType and will be ignored.", documentId), LogLevel.Error);

                        nonGeoDocIdsList.Add(documentId);
                    }
                    else
                    {
                        Core.GeoLocationList geoLocList = doc.GeoLocations;
                        bool isRegeocodeable = true;
                        // Documents that already have coordinates are put in the result before any
                        // geocoding. A new lookup later replaces this entry's points with the stored
                        // and lookup-only ones.
                        if (geoLocList != null && geoLocList.Count > 0)
                        {
                            AddGeoCodeDocumentToList(doc, geoDocuments);

                            /* Documents that already hold address geocoded coordinates are not geocoded again,
                             * keyword geocoded coordinates are removed and looked up again.
                             */
                            if (geoLocList.Where(g => g.Source == Core.GeoLocation.LocationSource.GEOPROVIDERADDRESS).Any())
                            {
                                //do nothing, never replace address geocoded mapping
                                isRegeocodeable = false;
                            }
                            if (isRegeocodeable)
                            {
                                if (geoLocList.Where(g => g.Source == Core.GeoLocation.LocationSource.GEOPROVIDERKEYWORD).Any())
                                {
                                    // Old keyword-geocoded points are deleted before the new
                                    // lookup, so repeated calls do not pile up duplicate points.
                                    Core.GeoLocation.RemoveGeoLocationsbyDocIdAndSource(session.DataSourceName, doc.ID, Core.GeoLocation.LocationSource.GEOPROVIDERKEYWORD);
                                }
                            }
                        }

                        if (isRegeocodeable)
                        {
                            successfulDocIdsList.Add(documentId);
                        }
                    }
                }
                else
                {
                    failedDocIds.Add(documentId);
                    ErrorViewerWriter.Write(-1, string.Format("Access to Document Id '{0}' denied or invalid.", documentId), LogLevel.Error);
                }
            }

            //process the documents
            if (successfulDocIdsList.Count() > 0)
            {
                //seperate document ids by DocType; An is possible solution to process every 1000 per DocType
                Dictionary<long, HashSet<long>> docsByDocType = new Dictionary<long, HashSet<long>>();
                foreach (long id in successfulDocIdsList)
                {
                    // Each document is fetched again here only to group it by type, so every
                    // document type can use its own geocoder settings.
                    long docTypeId = Core.Document.FromID(session, id).DocumentTypeID;
                    if (!docsByDocType.ContainsKey(docTypeId))
                    {
                        docsByDocType.Add(docTypeId, new HashSet<long>() { id });
                    }
                    else
                    {
                        docsByDocType[docTypeId].Add(id);
                    }
                }

                //begin processing processing each doc type separately
                foreach (long docTypeId in docsByDocType.Keys)
                {
                    //get properties
                    GIS.Models.IGeocoderProperties geoCodeProps = GetGeoCodeProperties(session, docTypeId);

                    Core.DocumentType docType = Core.DocumentType.FromID(session, docTypeId);
                    if (docType.GeoLocationKeywordTypes != null && docType.GeoLocationKeywordTypes.Count > 0)
                    {
                        //get the proper geocoder using the properties
                        IGeocoderService geocoder = GetServiceGeocoder(geoCodeProps, session, geocoderToken);

                        //begin geocoding process
                        if (geocoder != null)
                        {
                            //geocoding process can proceed
                            if (!geoCodeProps.IsBatch) //Single Line Geocoding
                            {
                                foreach (long docId in docsByDocType[docTypeId])
                                {
                                    Core.Document doc = Core.Document.FromID(session, docId);
                                    GIS.Models.ObjectGeolocations gcResponse = GeocodeDocument(doc, geoCodeProps, geocoder, geocoderToken);
                                    // A missing token stops geocoding for the rest of this
                                    // document type only. The caller sees requiresToken and can
                                    // retry with a token.
                                    if (!gcResponse.TaskChecks[GeocodeCheck.Token])
                                    {
                                        requiresToken = true;
                                        break;
                                    }
                                    else if (!gcResponse.TaskChecks[GeocodeCheck.Coordinates])
                                    {
                                        failedDocIds.Add(docId);
                                        ErrorViewerWriter.WriteMessage($"Failed to find coordinates for docId '{docId}'.");
                                    }
                                    else
                                    {
                                        // Points marked IsIgnoreGeolocationStorage are not saved
                                        // by GeocodeDocument. They are passed here so the result
                                        // still holds them.
                                        List<Core.GeoLocation> geoLocationLookupOnly = new List<Core.GeoLocation>();
                                        if (gcResponse.GeolocationList != null)
                                        {
                                            foreach (Core.GeoLocation gl in gcResponse.GeolocationList)
                                            {
                                                if (gl.IsIgnoreGeolocationStorage)
                                                {
                                                    geoLocationLookupOnly.Add(gl);
                                                }
                                            }
                                        }
                                        AddGeoCodeDocumentToList(doc, geoDocuments, geoLocationLookupOnly);
                                    }
                                }
                            }
                            else //Batch Geocoding
                            {
                                // The batch path gets every successful id, not just this type's
                                // ids, and it always throws an ApplicationException.
                                BatchGeocodeAllDocuments(geocoder, geoCodeProps, string.Empty,
                                    successfulDocIdsList, failedDocIds); // method not implemented
                            }
                        }
                    }
                    else
                    {
                        TraceLogWriter.Write("Geolocation geocoder lookup ignored for document type '{0}' since no geolocation keyword types are assigned.", new object[] { docTypeId });
                    }
                }
            }

            return geoDocuments;
        }

        /// <summary>
        /// Does the work for Single Document Geocoding.
        /// </summary>
        /// <param name="doc">A <see cref="Core.Document"/>.</param>
        /// <param name="geoProps">Thegeo <see cref="GIS.Models.IGeocoderProperties"/> to use with  geocoding.</param>
        /// <param name="geocoder">Tthe <see cref="IGeocoderService"/> to use to do the geocoding.</param>
        /// <param name="esriToken">Default is string.Empty.</param>
        /// <returns><see cref="GIS.Models.ObjectGeolocations"/>.</returns>
        internal static GIS.Models.ObjectGeolocations GeocodeDocument(Core.Document doc, GIS.Models.IGeocoderProperties geoProps, IGeocoderService geocoder, string esriToken)
        {
            GIS.Models.ObjectGeolocations gcResponse = new GIS.Models.ObjectGeolocations();
            bool lookedUpCoordinates = false;
            int totalCoordinatesFound = 0;
            bool requiresEsriToken = false;

            // A null geoProps or geocoder makes the method resolve one from the document's type,
            // so the method can be called on its own.
            if (geoProps == null)
            {
                geoProps = GetGeoCodeProperties(doc.Session, doc.DocumentTypeID);
            }

            if (geocoder == null)
            {
                geocoder = GetServiceGeocoder(geoProps, doc.Session, esriToken);
                if (geocoder == null)
                {
                    requiresEsriToken = true;
                    ErrorViewerWriter.Write(-1, "Failed to create the Esri geocoder.  A token may be required or there was a runtime issue.", LogLevel.Error);
                }
            }

            List<Dictionary<string, string>> addresses = GetDocumentAddressForGecoderService(doc, geoProps);

            // The token check is true unless the geocoder had to be created here and creation
            // failed. Callers index TaskChecks[Token] directly, so this entry must always be
            // added.
            gcResponse.TaskChecks.Add(GeocodeCheck.Token, !requiresEsriToken);

            if (geocoder != null)
            {
                if (addresses.Count == 0)
                {
                    ErrorViewerWriter.WriteMessage("No addresses found. Geocoding aborted!");
                }

                foreach (Dictionary<string, string> address in addresses)
                {
                    int geoLocCountByAddress = 0;

                    //60 seconds wait required due to https encryption key obtained; 
                    //otherwise exception: "No PublishServiceInfo found for...URL or Id: 'https://geocode.arcgis.com/arcgis/rest/services/World/GeocodeServer'"
                    IReadOnlyList<IGeocodeServiceResult> results = null;
                    var task = geocoder.GeocodeAsync(address, geoProps);
                    // The wait is bounded by the factory timeout. If the task is still running,
                    // reading Result below blocks until the task finishes, and a faulted task
                    // throws.
                    task.Wait(GeocoderServiceProviderFactory.WaitTimeForArcGisRuntimeGeocoder);
                    if (task.Status != System.Threading.Tasks.TaskStatus.RanToCompletion)
                    {
                        ErrorViewerWriter.WriteMessage($"Geocoder task did not complete and has status '{task.Status}'");
                    }
                    results = task.Result; //Note: this may fail, no error check for eclosing doc.

                    TraceLogWriter.Write(LogLevel.Trace, "Geocode service '{0}' coordinate match count '{1}'. Note: Score may negate adding the coordinate results.", new object[] { geoProps.ServiceUrl, results.Count });
                    if (results.Count > 0)
                    {
                        foreach (IGeocodeServiceResult result in results)
                        {
                            // Results scoring below MinimumScoreMatch are dropped, but the loop
                            // still checks the match cap after them.
                            if (result.Score >= geoProps.MinimumScoreMatch)
                            {
                                IMapPoint mapPoint = result.DisplayLocation;

                                Core.GeoLocation geoLoc = new Core.GeoLocation();
                                geoLoc.IsIgnoreGeolocationStorage = result.IsIgnoreGeolocationStorage;

                                if (Logger.MinimumLevel == LogLevel.Trace)
                                {
                                    StringBuilder addressUsed = new StringBuilder();
                                    foreach (KeyValuePair<string, string> add in address)
                                    {
                                        addressUsed.AppendFormat("{0}:{1},", add.Key, add.Value);
                                    }

                                    TraceLogWriter.Write(LogLevel.Trace, "Coordinates: '{0} , {1}' added for address '{2}'.", new object[] { mapPoint.X, mapPoint.Y, addressUsed.ToString() });
                                }

                                // DisplayLocation X is stored as longitude and Y as latitude.
                                geoLoc.Longitude = System.Convert.ToDecimal(mapPoint.X);
                                geoLoc.Latitude = System.Convert.ToDecimal(mapPoint.Y);
                                geoLoc.Source = result.IsFromKeyword ? Core.GeoLocation.LocationSource.GEOPROVIDERKEYWORD
                                                                                        : Core.GeoLocation.LocationSource.GEOPROVIDERADDRESS;
                                geoLoc.Timestamp = DateTime.Now;
                                // The match score is stored in HorizontalAccuracy, truncated to a
                                // whole number.
                                geoLoc.HorizontalAccuracy = System.Convert.ToInt64(result.Score);

                                if (mapPoint.HasZ)
                                {
                                    geoLoc.Altitude = System.Convert.ToInt64(mapPoint.Z);
                                }

                                gcResponse.GeolocationList.Add(geoLoc);
                                geoLocCountByAddress++;
                                totalCoordinatesFound++;
                            }
                            else
                            {
                                TraceLogWriter.Write(LogLevel.Trace, "Geocode service '{0}' coordinate score '{1}' too low on document id {2}. Coordinates ignored.", new object[] { geoProps.ServiceUrl, result.Score, doc.ID });
                            }

                            // The cap counts only accepted matches for each address. A
                            // MaximumNumberOfMatches of zero or less never equals a positive
                            // count, so that setting means no limit.
                            if (geoLocCountByAddress == geoProps.MaximumNumberOfMatches)
                            {
                                break; //max match reached.
                            }
                        }
                    }
                }

                if (totalCoordinatesFound > 0)
                {
                    lookedUpCoordinates = true;
                }

                // The Coordinates check is added only when a geocoder existed. Without one,
                // callers that index TaskChecks[Coordinates] directly would throw
                // KeyNotFoundException.
                gcResponse.TaskChecks.Add(GeocodeCheck.Coordinates, lookedUpCoordinates);
            }

            //save the found coordinates that are not marked to be ignored.
            if (gcResponse.TaskChecks.ContainsKey(GeocodeCheck.Coordinates) && gcResponse.TaskChecks[GeocodeCheck.Coordinates])
            {
                int ignoredGeocodedMappingCount = gcResponse.GeolocationList.Where(gl => gl.IsIgnoreGeolocationStorage).Count();
                if (ignoredGeocodedMappingCount > 0)
                {
                    TraceLogWriter.Write(LogLevel.Trace, "Geocode service '" + geoProps.ServiceUrl + "' set to ignore storing coordinates for one or more of the coordinates found.");
                }

                // If every found point is lookup-only, nothing is saved. Otherwise only the points
                // without the ignore flag are saved, each tied to this document.
                if (ignoredGeocodedMappingCount == 0 || ignoredGeocodedMappingCount != gcResponse.GeolocationList.Count)
                {
                    foreach (Core.GeoLocation gl in gcResponse.GeolocationList)
                    {
                        if (!gl.IsIgnoreGeolocationStorage)
                        {
                            gl.DocumentID = doc.ID;
                            Core.GeoLocation.Save(doc.Session.DataSourceName, gl); //FYI: return void
                        }
                    }
                }
            }

            return gcResponse;
        }

        /// <summary>
        /// Gets all Docs with Geolocation Data!
        ///
        /// Showl move to CO SHARED code once ArcGIS Runtime is separated.
        /// </summary>
        /// <param name="session">OnBase session.</param>
        /// <param name="docIds">DocId list.</param>
        /// <param name="outWKID">Spatial result referece.</param>
        /// <param name="isGetCoords">Get geo coordinates if true.</param>
        /// <returns>Service output formated results.</returns>
        public static List<Meldanix.GIS.Common.Models.ServiceDocument> GetGeolocationDocumentsById(Core.Session session, List<long> docIds, long outWKID, bool isGetCoords)
        {
            List<Meldanix.GIS.Common.Models.ServiceDocument> docs = new List<Meldanix.GIS.Common.Models.ServiceDocument>();

            foreach (long id in docIds)
            {
                Core.Document doc = Core.Document.FromID(session, id);
                if (doc != null)
                {
                    Meldanix.GIS.Common.Models.ServiceDocument gisDoc = DocumentUtility.GetDocument(session, doc.ID, true);
                    // Callers expect a non-null keyword list even when the document has no
                    // keywords, so an empty one is created.
                    if (gisDoc.keywords == null)
                    {
                        gisDoc.keywords = new Meldanix.GIS.Common.Models.ServiceDocumentKeywords();
                        gisDoc.keywords.KeywordList = new Meldanix.GIS.Common.Models.ServiceKeywordList();
                    }

                    if (isGetCoords)
                    {
                        AddGeolocationsToServiceDocument(session, gisDoc, outWKID);
                    }

                    docs.Add(gisDoc);
                }
                else
                {
                    ErrorViewerWriter.WriteMessage("Invalid document id {0} or access denied", new object[] { id });
                }
            }

            return docs;
        }

        #region codeconfigmgmt

        /// <summary>
        /// Get all base geocode configuration data for this integration, v4.0.2
        /// </summary>
        /// <param name="session">A valid session.</param>
        /// <returns>All geocomute dataobjects.</returns>
        public static Common.Core.GIS.GISConfigGroupObjectList GetGisConfigData(Core.Session session)
        {
            return GisConfigModule.GetGisConfigDataDB(session);
        }

        /// <summary>
        /// Saves the integration configuration to the DB, v4.0.2
        /// FYI - uses batch write method for reduce round trip time between RC and CondOvr.
        /// </summary>
        /// <param name="session">A valide session</param>
        /// <param name="allGisConfigData">Any valid object from a retrieved save.</param>
        /// <returns>True if success.</returns>
        public static bool SaveGisConfigDataDB(Core.Session session, Common.Core.GIS.GISConfigGroupObjectList allGisConfigData)
        {
            /* sample code do not enable, used for local development team troubleshooting, may be used to get sample if needed.
             */
            if (System.Web.Configuration.WebConfigurationManager.AppSettings["ExportGIS"] != null)
            {
                bool isExportGIS = false;
                // The check above reads WebConfigurationManager and the parse reads
                // ConfigurationManager. In a web app both normally read the same appSettings. Only
                // a value that parses as true writes GIS.xml to the application root.
                Boolean.TryParse(System.Configuration.ConfigurationManager.AppSettings["ExportGIS"], out isExportGIS);

                if (isExportGIS)
                {
                    string outputText = Common.Core.GIS.XmlSerializationServiceObjects<Common.Core.GIS.GISConfigGroupObjectList>.Serialize(allGisConfigData);
                   
                    string path = System.Web.HttpRuntime.AppDomainAppPath + "GIS.xml";

                    using (System.IO.StringReader stringReader = new System.IO.StringReader(outputText))
                    {
                        XmlReaderSettings settings = new XmlReaderSettings();
                        // DTDs are ignored while the serialized text is read back into an
                        // XmlDocument. The XML is parsed again only to write it out to the file.
                        settings.DtdProcessing = DtdProcessing.Ignore; /* See link for alt approach; non dtd server solution. http://msdn.microsoft.com/en-CA/library/system.xml.xmlreadersettings.dtdprocessing(v=vs.110).aspx */
                        using (XmlReader reader = XmlReader.Create(stringReader, settings))
                        {
                            XmlDocument doc = new XmlDocument();
                            doc.Load(reader);
                            doc.Save(path);
                        }
                    }
                }
            }

            return GisConfigModule.SaveGisConfigDataDB(session, allGisConfigData);
        }

        /// <summary>
        /// Get the GeoCode java service for configruation, v4.0.2
        /// </summary>
        /// <param name="session">A valid session.</param>
        /// <param name="groupId">Primary group id</param>
        /// <returns>DataObject of GeoService and Service Config.</returns>
        public static Meldanix.GIS.Common.Models.Configuration.GeoCodingService GetGeocodingServiceConfig(Core.Session session, long groupId)
        {
            return GisConfigModule.GetGeoCodingServiceByGroup(session, groupId);
        }

        /// <summary>
        /// Get the Configured Layers for a Group, v4.0.2
        /// </summary>
        /// <param name="session">A valid session.</param>
        /// <param name="groupId">Group id</param>
        /// <returns>List of configured layers.</returns>
        public static List<Meldanix.GIS.Common.Models.FeatureBasedAccess.ConfiguredLayer> GetConfiguredLayersByGroupId(Core.Session session, long groupId)
        {
            return GisConfigModule.GetConfiguredLayersByGroup(session, groupId);
        }

        #endregion

        /// <summary>
        /// This method needs updated to share code with GetDocumentsGeocoded.
        /// </summary>
        /// <param name="session">A valid session.</param>
        /// <param name="classId">The work class id.</param>
        /// <param name="objectId">The object id.</param>
        /// <param name="attributes">Key is attributeid, value is attribute value for user to perform geocoding with.</param>
        [Obsolete("This method needs updated to share code with GetDocumentsGeocoded.")]
        public static bool GeocodeWorkviewObject(Core.Session session, long classId, long objectId, Dictionary<long, string> attributes)
        {
            bool isGeocosted = false;

            if (IsWorkviewClassGeolocationEnabled(session, classId))
            {
                Common.Core.GIS.GeocodeWorkViewConfig geoWorkConfig = GisConfigModule.GetWorkviewGeolocationClass(session, classId);
                string invalidObjAttributeMsg = string.Format("Workview item with classId: '{0}' and objectId '{1}' has an invalid attributes and geocoding will be ignored.", classId, objectId);
                // Extra attributes are allowed. Every configured attribute id must be present,
                // which the exact count check below confirms.
                if (attributes.Count >= geoWorkConfig.AttributeIds.Count)
                {
                    List<string> attribValues = new List<string>();
                    foreach (long attId in geoWorkConfig.AttributeIds)
                    {
                        if (attributes.ContainsKey(attId))
                        {
                            attribValues.Add(attributes[attId]);
                        }
                    }

                    if (attribValues.Count == geoWorkConfig.AttributeIds.Count)
                    {
                        if (Core.GIS.Data.GeolocationWorkview.GetGeolocationsForWorkviewObject(session.DataSourceName, classId, objectId).Count > 0)
                        {
                            // Only address-sourced coordinates are removed before the new lookup.
                            // Coordinates from other sources stay.
                            Core.GIS.Data.GeolocationWorkview.RemoveGeolocationsbyWVObjectAndSource(session.DataSourceName, classId, objectId, Core.GeoLocation.LocationSource.GEOPROVIDERADDRESS);
                        }

                        //get geocode model for class properties
                        GIS.Models.GeocoderProperties geoProps = GetGeoCodeProperties(session, 0);

                        Dictionary<string, string> addressDic = new Dictionary<string, string>();
                        // Attribute values are paired with address lookup keys by position, so the
                        // configured order must match the key order. If there are fewer values
                        // than keys, the index goes out of range.
                        int count = 0; //must be synced
                        foreach (string key in geoProps.AddressLookupKeys)
                        {
                            addressDic.Add(key, attribValues[count]);
                            count++;
                        }

                        List<Dictionary<string, string>> addresses = new List<Dictionary<string, string>>();
                        addresses.Add(addressDic); //process the loop now
                    }
                    else
                    {
                        TraceLogWriter.Write(invalidObjAttributeMsg);
                    }
                }
                else
                {
                    TraceLogWriter.Write(invalidObjAttributeMsg);
                }
            }

            return isGeocosted;
        }

        /// <summary>
        /// Get all Geolocations for the workview object.
        /// </summary>
        /// <param name="session">A valid session</param>
        /// <param name="classId">The work class.</param>
        /// <param name="objectId">The work object.</param>
        /// <returns>Workview Object with coordinates.</returns>
        public static Common.Core.GIS.GeocodedWorkViewObject GetWorkviewGeolocations(Core.Session session, long classId, long objectId)
        {
            Core.GIS.Data.GeolocationWorkview wvDataObj = new Core.GIS.Data.GeolocationWorkview();
            wvDataObj.ClassID = classId;
            wvDataObj.ObjectID = objectId;
            wvDataObj.IsMultipleGeolocations = true;

            return wvDataObj.ConvertCommon(session); //save data obj could return list
        }

        /// <summary>
        /// Checks for class being Geo Enabled.
        /// </summary>
        /// <param name="session">Ans valid sesison.</param>
        /// <param name="classId">Class id.</param>
        /// <returns>True if valid.</returns>
        public static bool IsWorkviewClassGeolocationEnabled(Core.Session session, long classId)
        {
            bool isGeolocationEnabled = false;
            var geoWorkViewConfig = GetWorkviewClassGeolocationConfig(session, classId);
            if (geoWorkViewConfig != null)
            {
                if (geoWorkViewConfig.ClassId > 0)
                {
                    isGeolocationEnabled = true;
                }
            }
            return isGeolocationEnabled;
        }

        /// <summary>
        /// To support workview objects.
        /// Touch UNWTB
        /// </summary>
        /// <param name="session">Valid session.</param>
        /// <param name="workviewGeolocationConfig">DataObject.</param>
        public static bool SetWorkviewClassGeolocationConfig(Core.Session session, Common.Core.GIS.GeocodeWorkViewConfig workviewGeolocationConfig)
        {
            bool isSetData = false;

            bool isAdmin = Core.User.AccessPermissionsWithOverrides(session, ClientPrivilege.SCRIPT_ADMIN);
            if (!isAdmin)
            {
                // If the user lacks SCRIPT_ADMIN, WorkviewConfiguration is tried next. Either one allows
                // writing the class config.
                isAdmin = Core.User.AccessPermissionsWithOverrides(session, ClientPrivilege.WorkviewConfiguration); //Configuration Admin Category Privilege
            }
            if (isAdmin) //write access on UNWTB
            {
                GisConfigModule.SetWorkviewGeolocationClass(session, workviewGeolocationConfig);
                isSetData = true;
            }

            return isSetData;
        }

        /// <summary>
        /// To support workview objects.
        /// </summary>
        /// <param name="session">Valid session.</param>
        /// <param name="classId">DataObject.</param>
        public static Common.Core.GIS.GeocodeWorkViewConfig GetWorkviewClassGeolocationConfig(Core.Session session, long classId)
        {
            return GisConfigModule.GetWorkviewGeolocationClass(session, classId);
        }

        /// <summary>
        /// Clears the cached geocoder properties.
        /// </summary>
        public static void ClearCache()
        {
            // Clearing the cache makes the next GetGeoCodeProperties call reload geocoder settings
            // from the database for every data source.
            _geocoderPropertiesByDataSource.Clear();
        }

        #region BatchGeocodingPlaceholder

        /// <summary>
        /// Will perform geocoding on batch preferable provider.
        /// </summary>
        /// <param name="geocoder">Valid return geocoder.</param>
        /// <param name="geoCoderProps">Valid GeocoderProps.</param>
        /// <param name="esriToken">Esri Token.</param>
        /// <param name="docIds">Documents to enerate AddressLoookup.</param>
        /// <param name="failedDocIds">List of docIds not geocoded.</param>
        /// <returns>Task check results.</returns>
        private static Dictionary<GeocodeCheck, bool> BatchGeocodeAllDocuments(IGeocoderService geocoder, GIS.Models.IGeocoderProperties geoCoderProps,
            string esriToken, List<long> docIds, List<long> failedDocIds)
        {
            Dictionary<GeocodeCheck, bool> gcResponse = new Dictionary<GeocodeCheck, bool>();

            //This is sample code to show how to perform a batch request, this needs to be updated to support batching by Document Type which has it's own geocoding config, perhaps other optimizations are found as well.
            List<Dictionary<string, string>> addressLookups = new List<Dictionary<string, string>>();

            geocoder.GeocodeBatchAsync(addressLookups, geoCoderProps);

            gcResponse.Add(GeocodeCheck.Coordinates, false);
            gcResponse.Add(GeocodeCheck.Token, false);

            if (!gcResponse[GeocodeCheck.Coordinates])
            {
                throw new System.ApplicationException("Batch geocoding documents is not supported at this time.");
            }

            return gcResponse;
        }

        #endregion

        #region utility

        private static IGeocoderService GetServiceGeocoder(GIS.Models.IGeocoderProperties geoProps, Core.Session session, string geocoderToken)
        {
            return GeocoderServiceProviderFactory.CreateGeocoderService(geoProps, session, geocoderToken);
        }

        private static KeywordOperator GetKeywordOperatorFromWhereClause(Meldanix.Common.Core.Keywords.KeywordType kt, string keyClause)
        {
            // The operator is the text between the first and last space. For example, "KT_12 >= 5"
            // gives ">=" and "KT_12 IS NULL" gives "IS NULL". For a quoted value the operator ends
            // at the last space before the first quote, so spaces inside the quotes are ignored.
            int startIndex = keyClause.IndexOf(" ");
            int endIndex = keyClause.Contains("'") ? keyClause.Substring(0, keyClause.IndexOf("'")).LastIndexOf(" ") : keyClause.LastIndexOf(" ");
            int opLen = endIndex - startIndex;

            string strOp = keyClause.Substring(startIndex, opLen).Trim();
            if (keyClause.TrimEnd(')').TrimEnd().EndsWith(" IS NULL", StringComparison.OrdinalIgnoreCase))
            {
                strOp = "IS NULL";
            }

            KeywordOperator opr = KeywordOperator.Equal;
            switch (strOp.ToUpper())
            {
                case "=":
                    opr = KeywordOperator.Equal;
                    break;
                case ">":
                    opr = KeywordOperator.GreaterThan;
                    break;
                case ">=":
                    opr = KeywordOperator.GreaterThanOrEqual;
                    break;
                case "LIKE":
                    // LIKE on alphanumeric keyword types is mapped to Equal. The '*' wildcards
                    // kept in the value then act as the keyword query's own wildcard match.
                    if (kt.IsAlphanumericKind)
                    {
                        opr = KeywordOperator.Equal;
                    }
                    else
                    {
                        opr = KeywordOperator.IsLike;
                    }
                    break;
                case "<":
                    opr = KeywordOperator.LessThan;
                    break;
                case "<=":
                    opr = KeywordOperator.LessThanOrEqual;
                    break;
                case "<>":
                    opr = KeywordOperator.DoesNotEqual;
                    break;
                case "IS NULL":
                    opr = KeywordOperator.IsNull;
                    break;
                case "IN":
                    opr = KeywordOperator.IdentifiedBy;
                    break;
                case "NOT IN":
                    opr = KeywordOperator.NotIdentifiedBy;
                    break;
                default:
                    TraceLogWriter.Write("GIS where operator '{0}' has no match found. Defaulting to 'KeywordOperator.Equal'.", new object[] { strOp.ToUpper() });
                    opr = KeywordOperator.Equal;
                    break;
            }

            return opr;
        }

        private static string GetKeywordValueFromWhereClause(string dataSourceName, Meldanix.Common.Core.Keywords.KeywordType keyType, string keyClause, KeywordOperator keyOp)
        {
            int startIndex = 0;
            
            //pick last space index where new search value starts
            if (keyClause.Contains("'"))
            {
                // When the value is quoted, the value is taken to start after the last space
                // before the first quote, so spaces inside the quotes are kept. For example, "KT_3
                // = 'Main St'" gives "Main St".
                startIndex = keyClause.Substring(0, keyClause.IndexOf("'")).LastIndexOf(" ");
            }
            else
            {
                startIndex = keyClause.LastIndexOf(" ");
            }
            
            // A trailing ")" is excluded from the value. For example, "KT_7 > 5)" gives "5".
            int opLen = (keyClause.EndsWith(")") ? keyClause.LastIndexOf(")") - 1 : keyClause.Length - 1) - startIndex;

            string val = keyClause.Substring(startIndex + 1, opLen); // +1 to remove space
            val = val.Replace("'", "");

            // SQL '%' is turned into '*'. Edge wildcards that system settings forbid are removed
            // here, because they are not rejected later.
            val = val.Replace("%","*").Trim();
            if (val.Contains("*") && keyOp != KeywordOperator.IsLike) //allow begins with since Esri uses * for wildcard
            {
                Core.SystemProperties sysConfig = Core.SystemProperties.GetSystemProperties(dataSourceName);
                bool isSuffixWildcard = sysConfig.PreventTrailingWildcardsInKeywordQueries;
                bool isPrefixWildcard = sysConfig.PreventLeadingWildcardsInKeywordQueries;

                bool isPrefix = false;
                bool isSuffix = false;
                // The non-short-circuit '&' has the same result as '&&' here, because both
                // operands are plain bools.
                if (val.StartsWith("*") & isPrefixWildcard)
                {
                    val = val.Remove(0, 1);
                    isPrefix = true;
                }
                if (val.EndsWith("*") & isSuffixWildcard)
                {
                    val = val.Remove(val.Length - 1, 1);
                    isSuffix = true;
                }

                if (isPrefix && isSuffix)
                {
                    TraceLogWriter.Write("All wildcards ignored for '{0}' due to system settings.", new object[] { keyType.Name });
                }
            }

            return val;
        }

        private static long GetKeywordIdFromKeyClause(string keyClause)
        {
            long keyId = 0;
            if (StringUtils.Contains(keyClause, _KEYWORD_FIELDNAME_PREFIX, StringComparison.OrdinalIgnoreCase))
            {
                // A clause in parentheses has its "(KT_" and every ")" removed. The digits before
                // the first space are taken as the keyword type id. For example, "(KT_42 = 'x')"
                // gives 42. If there is no space, Substring throws and the caller logs it and
                // skips the clause.
                string keyIdVal = keyClause.Contains("(") ? keyClause.Replace("(KT_", "").Replace(")", "").Trim() : keyClause.Replace(_KEYWORD_FIELDNAME_PREFIX, "").Trim();
                long.TryParse(keyIdVal.Substring(0, keyIdVal.IndexOf(" ")), out keyId); //assumes keyword field name is the keyword id
            }
            else if (!(StringUtils.Contains(keyClause, "FID", StringComparison.OrdinalIgnoreCase) //esri code
            || StringUtils.Contains(keyClause, "1=1", StringComparison.OrdinalIgnoreCase)))
            {
                TraceLogWriter.Write("Set IsUseKeywordNameAsFieldName=false in OnBaseFeatureLayers.config to support keyword constraints.");
            }

            return keyId;
        }

        private static bool IsPreventKeywordWildCardIssues(Core.Session session, string value, out string wildCardQueryRestrictionTypeMessage)
        {
            value = value.Trim();
            Core.SystemProperties sysConfig = Core.SystemProperties.GetSystemProperties(session.DataSourceName);
            bool isSuffixWildcard = sysConfig.PreventTrailingWildcardsInKeywordQueries;
            bool isPrefixWildcard = sysConfig.PreventLeadingWildcardsInKeywordQueries;

            wildCardQueryRestrictionTypeMessage = string.Empty;

            bool isWildcardFound = false;
            if (isPrefixWildcard & isSuffixWildcard)
            {
                wildCardQueryRestrictionTypeMessage = Localization.Strings.GetString("STR_RC_VALCANTHAVE_WILDCARDS");
                isWildcardFound = (value.Contains("*") || value.Contains("?")); //contains any type of wildcard
            }
            else if (isPrefixWildcard)
            {
                wildCardQueryRestrictionTypeMessage = Localization.Strings.GetString("STR_RC_VALCANTHAVE_LEADINGWILDCRDS");
                isWildcardFound = (value.StartsWith("*") || value.StartsWith("?")); //contains any type of wildcard
            }
            else if (isSuffixWildcard)
            {
                wildCardQueryRestrictionTypeMessage = Localization.Strings.GetString("STR_RC_VALCANTHAVE_TRAILINGWILDCARD");
                // This early assignment is overwritten just below, so a lone "*" or "?" still
                // counts as a trailing wildcard.
                if (string.Compare(value, "*") == 0 || string.Compare(value, "?") == 0)
                {
                    isWildcardFound = (false);
                }
                isWildcardFound = (value.EndsWith("*") || value.EndsWith("?")); //trailing wildcard only
            }

            return isWildcardFound;
        }

        private static bool ShouldKeywordBeCheckedForWildCardErrors(Meldanix.Common.Core.Keywords.KeywordType keywordType, Keyword keyword, KeywordOperator op)
        {
            if (keywordType.InformationOnly || !IsAlphaNumeric(keyword) || op == KeywordOperator.IsLike)
            {
                return false;
            }

            return true; //Alpahnumberic field
        }

        private static bool IsAlphaNumeric(Keyword keyword)
        {
            return keyword.DataType == KeywordDataType.AlphaNumeric ||
                keyword.DataType == KeywordDataType.MultiLine ||
                keyword.DataType == KeywordDataType.Money ||
                keyword.DataType == KeywordDataType.Float;
        }

        private static void AddDocToServiceDocumentList(Core.Document doc, List<Meldanix.GIS.Common.Models.ServiceDocument> servDocList, bool isAddkeywords,
            bool isAddCoordinates, List<Core.GeoLocation> docGeolocations, long outWKID)
        {
            if (doc != null)
            {
                Meldanix.GIS.Common.Models.ServiceDocument servDoc = null;
                if (isAddkeywords)
                {
                    servDoc = DocumentUtility.GetDocument(doc.Session, doc.ID, true);
                }
                else
                {
                    // This lightweight document omits the keyword lookup that GetDocument does,
                    // which keeps large id-only or paged requests cheap.
                    servDoc = new Meldanix.GIS.Common.Models.ServiceDocument(doc.ID, doc.NameLocalized, string.Empty, 0, doc.DocumentDate, string.Empty, doc.DocumentTypeID);
                }
                if (servDoc.keywords == null)
                {
                    servDoc.keywords = new Meldanix.GIS.Common.Models.ServiceDocumentKeywords();
                    servDoc.keywords.KeywordList = new Meldanix.GIS.Common.Models.ServiceKeywordList();
                }
                if (isAddCoordinates)
                {
                    // A null docGeolocations makes AddGeolocationsToServiceDocument load the
                    // stored coordinates instead of using an override.
                    AddGeolocationsToServiceDocument(doc.Session, servDoc, outWKID, docGeolocations);
                }
                servDocList.Add(servDoc);
            }
        }

        /// <summary>
        /// Converts a <see cref="Core.GeoLocation"/> coordinate to <see cref="Meldanix.GIS.Common.Models.Geocoding.GeoCoordinate"/>.
        /// </summary>
        /// <param name="geoLoc">A <see cref="Core.GeoLocation"/></param>
        /// <returns><see cref="Meldanix.GIS.Common.Models.Geocoding.GeoCoordinate"/>.</returns>
        private static Meldanix.GIS.Common.Models.Geocoding.GeoCoordinate ConvertToGeoCoordinate(Core.GeoLocation geoLoc)
        {
            Meldanix.GIS.Common.Models.Geocoding.GeoCoordinate coordinate = new Meldanix.GIS.Common.Models.Geocoding.GeoCoordinate();
            // Missing values become 0, except VerticalAccuracy, which becomes 10000 to mark it as
            // unknown. Speed is always 0 because it is not stored.
            coordinate.Latitude = decimal.ToDouble(geoLoc.Latitude ?? 0);
            coordinate.Longitude = decimal.ToDouble(geoLoc.Longitude ?? 0);
            coordinate.HorizontalAccuracy = decimal.ToDouble(geoLoc.HorizontalAccuracy ?? 0);
            coordinate.Altitude = decimal.ToDouble(geoLoc.Altitude ?? 0);
            coordinate.VerticalAccuracy = decimal.ToDouble(geoLoc.VerticalAccuracy ?? 10000);
            coordinate.Speed = 0;
            coordinate.Course = decimal.ToDouble(geoLoc.Bearing ?? 0);
            return coordinate;
        }

        /// <summary>
        /// Created GeocoderProperties for a valid OnBase session and Document Id.
        /// </summary>
        /// <param name="session">A valid <see cref="Core.Session"/>.</param>
        /// <param name="documentTypeId">A valid <see cref="Core.DocumentType"/>.</param>
        /// <returns>Win if not null.</returns>
        private static GIS.Models.GeocoderProperties GetGeoCodeProperties(Core.Session session, long documentTypeId)
        {
            string datasourceName = session.DataSourceName;

            // Geocoder settings are cached once per data source name. Changes in the database are
            // not seen until ClearCache runs.
            if (!_geocoderPropertiesByDataSource.ContainsKey(datasourceName)) //cache database config
            {
                Meldanix.GIS.Common.Models.Configuration.GeoCodingService serviceGeoCoder = GetGeocodingServiceConfig(session, 0);
                List<GIS.Models.GeocoderProperties> geoProps = new List<GIS.Models.GeocoderProperties>();

                //integration should not use LocatorService due to unknown performance characteristics of using indivudual service urls.
                if (serviceGeoCoder.serviceConfig != null &&
                        serviceGeoCoder.serviceConfig.GeolocationConfigList != null &&
                            serviceGeoCoder.serviceConfig.GeolocationConfigList.Count > 0)
                {
                    foreach (Meldanix.GIS.Common.Models.Configuration.GeolocationConfig geoConfig in serviceGeoCoder.serviceConfig.GeolocationConfigList)
                    {
                        GIS.Models.GeocoderProperties props =
                            new GIS.Models.GeocoderProperties(geoConfig, session);
                        GeocoderServiceProviderFactory.ApplyGeocoderAddressFormatProperties(props, session);
                        geoProps.Add(props);
                    }
                }
                else
                {
                    GIS.Models.GeocoderProperties props = 
                        new GIS.Models.GeocoderProperties((serviceGeoCoder.serviceConfig != null ? 
                            serviceGeoCoder.serviceConfig.GetDefaultGeocoder(false) : null), session);
                    GeocoderServiceProviderFactory.ApplyGeocoderAddressFormatProperties(props, session);
                    geoProps.Add(props);
                }


                // Two threads can both build the list. The lock with the second check means only
                // the first list is stored, and the other is dropped.
                lock (_LockCacheObj)
                {
                    if (!_geocoderPropertiesByDataSource.ContainsKey(datasourceName)) //sync the cache
                    {
                        _geocoderPropertiesByDataSource.TryAdd(datasourceName, geoProps);
                    }
                }
            }

            // A geocoder assigned to the document type wins, then the default one. If neither
            // exists, the result is null and callers that read its members will throw.
            GIS.Models.GeocoderProperties properties = _geocoderPropertiesByDataSource[datasourceName].Where(
                geoProp => geoProp.DocumentTypesIdList.Contains(documentTypeId)).FirstOrDefault();

            if (properties == null) //get the default geocoder if not set.
            {
                properties = _geocoderPropertiesByDataSource[datasourceName].Where(geoProp => geoProp.IsDefaultGeocoder).FirstOrDefault();
            }

            return properties;
        }

        /// <summary>
        /// Get the primary group a user belongs too.
        /// </summary>
        /// <param name="session">Active session.</param>
        /// <returns>Group id.</returns>
        private static long GetUserPrimaryGroupId(Core.Session session)
        {
            long primaryGroupId = session.User.PrimaryUserGroupID; //this should reflect the group the user is assigned to
            // Negative group ids mean no group and are treated as 0. A user with no primary group
            // but exactly one group gets that group.
            if (primaryGroupId < 0) //outside of config tool all values are -1/0. Note 0 is always used for no group
            {
                primaryGroupId = 0;
            }

            if (primaryGroupId == 0 && session.User.GetUserGroups().Count == 1) //if only one use it.
            {
                primaryGroupId = session.User.GetUserGroups().First().ID;
            }

            return primaryGroupId;
        }

        /// <summary>
        /// This method uses exif if available and excludes device locations if exif overrides
        /// the device locations. Requires changes from integtion to support.
        /// </summary>
        /// <param name="session">A valid session.</param>
        /// <param name="documentTypeId">Valid document type id.</param>
        /// <param name="geoLocations">The document coordinates.</param>
        /// <param name="isExifOverrideDeviceLocationConfig">OUT - True if the document type is set to let EXIF override device locations.</param>
        /// <returns>True if constraints should exclude any device lcoations.</returns>
        private static bool IsUseExifAndIgnoreDeviceLocationWhenAvailable(Core.Session session, long documentTypeId, IEnumerable<Core.GeoLocation> geoLocations, out bool isExifOverrideDeviceLocationConfig)
        {
            bool isExifOverrideDeviceLocation = false;
            isExifOverrideDeviceLocationConfig = false;
            Meldanix.GIS.Common.Models.Geocoding.GeolocationDocType currentDocGeoConfig = GetGeocoderForDocumentType(session, documentTypeId);
            if (currentDocGeoConfig != null)
            {
                isExifOverrideDeviceLocationConfig = currentDocGeoConfig.IsExifOverrideDeviceLocation;
            }
            if (isExifOverrideDeviceLocationConfig)
            {
                /* Device locations are only excluded when the document type is set to let EXIF
                 * override them and the document holds both device and EXIF coordinates.
                 */
                if (geoLocations != null &&
                    geoLocations.Count() > 1 && //No x or y by default.
                    geoLocations.Where(gl => gl.Source == Core.GeoLocation.LocationSource.DEVICE).Any() &&
                    geoLocations.Where(gl => gl.Source == Core.GeoLocation.LocationSource.GEOPROVIDEREXIF).Any())
                {
                    isExifOverrideDeviceLocation = true;

                    TraceLogWriter.Write(LogLevel.Trace,
                        string.Format("Excluding any existing device locations on the document due to GIS settings on document type id '{0}'.", documentTypeId));
                }
            }

            return isExifOverrideDeviceLocation;
        }

        private static void AddGeoCodeDocumentToList(Core.Document doc, List<Meldanix.GIS.Common.Models.Geocoding.GeocodedDocument> geoDocs,
            List<Core.GeoLocation> geoLocationsLookupOnly = null)
        {
            Meldanix.GIS.Common.Models.Geocoding.GeocodedDocument geoDoc = new Meldanix.GIS.Common.Models.Geocoding.GeocodedDocument();
            geoDoc.DocId = doc.ID;
            geoDoc.AutoName = doc.NameLocalized;
            geoDoc.QueryDate = System.DateTime.Now;
            geoDoc.ObjectDate = doc.DocumentDate;

            //filter geolocation for (device VS. EXIF); not sure where to do it since many methods need it.
            Core.GeoLocationList geoLocList = doc.GeoLocations;
            bool isExifOverrideDeviceLocationConfig;
            bool isExcludeDeviceLocations = IsUseExifAndIgnoreDeviceLocationWhenAvailable(doc.Session, doc.DocumentTypeID, geoLocList, out isExifOverrideDeviceLocationConfig);

            // doc.GeoLocations must not be null here, because it is enumerated without a check.
            foreach (Core.GeoLocation geoLocation in geoLocList)
            {
                //allow devices locations for existing points due to RC indexing process
                if (geoLocation.Source == Core.GeoLocation.LocationSource.DEVICE
                    && isExcludeDeviceLocations)
                {
                    continue;
                }

                geoDoc.Coordinates.Add(ConvertToGeoCoordinate(geoLocation));
            }

            //add the coordinates that were looked up but not stored.
            if (geoLocationsLookupOnly != null && geoLocationsLookupOnly.Count > 0)
            {
                foreach (Core.GeoLocation geoLoc in geoLocationsLookupOnly)
                {
                    geoDoc.Coordinates.Add(ConvertToGeoCoordinate(geoLoc));
                }
            }

            //resolve addresses if found
            Meldanix.GIS.Common.Models.Geocoding.GeocodedDocument existingGeoDoc = geoDocs.Where(d => d.Id == doc.ID).FirstOrDefault();
            if (existingGeoDoc != null)
            {
                existingGeoDoc.Coordinates.Clear();
                foreach (Meldanix.GIS.Common.Models.Geocoding.GeoCoordinate coord in geoDoc.Coordinates)
                {
                    existingGeoDoc.Coordinates.Add(coord);
                }
            }
            else
            {
                geoDocs.Add(geoDoc);
            }
        }

        private static Meldanix.GIS.Common.Models.Geocoding.GeolocationDocType GetGeocoderForDocumentType(Core.Session session, long documentTypeId)
        {
            Meldanix.GIS.Common.Models.Geocoding.GeolocationDocType currentDocGeoConfig = null;
            Meldanix.GIS.Common.Models.Configuration.GeoCodingService geoSserviceConfig = GetGeocodingServiceConfig(session, 0);
            if (geoSserviceConfig.serviceConfig != null)
            {
                Meldanix.GIS.Common.Models.Configuration.GeolocationConfig geoConfig = geoSserviceConfig.serviceConfig.GetGeocoderForDocumentType(
                    documentTypeId);
                if (geoConfig.GeolocationDocumentTypeList != null &&
                    geoConfig.GeolocationDocumentTypeList.Count > 0)
                {
                    //if not found default is used.
                    currentDocGeoConfig = geoConfig.GeolocationDocumentTypeList.Where(dtGeo => dtGeo.DocTypeId == documentTypeId).FirstOrDefault();
                }
            }
            return currentDocGeoConfig;
        }
        
        /// <summary>
        /// Gets the address records for the geocoder service to be used.
        /// </summary>
        /// <param name="doc"><see cref="Core.Document"/>.</param>
        /// <param name="geoCoderProps"><see cref="GIS.Models.IGeocoderProperties"/>.</param>
        /// <returns><see cref="List{T}"/> where T is a dictionary of KeyValue pair.</returns>
        private static List<Dictionary<string, string>> GetDocumentAddressForGecoderService(Core.Document doc, GIS.Models.IGeocoderProperties geoCoderProps)
        {
            var addressLookups = new List<Dictionary<string, string>>();
            Core.DocumentType docType = Core.DocumentType.FromID(doc.Session, doc.DocumentTypeID);
            Common.Core.Keywords.KeywordTypeList addrKeywordTypes = docType.GeoLocationKeywordTypes;

            if (addrKeywordTypes == null)
            {
                ErrorViewerWriter.WriteMessage("Document Type '{0}' is not assigned address keyword types for geocoding.", docType.Name);
                return addressLookups;
            }

            //verify configuration is correct
            if (addrKeywordTypes.Count != geoCoderProps.AddressLookupKeys.Count)
            {
                ErrorViewerWriter.WriteMessage("Invalid geocode configuration for document type '{0}'. Address keyword type assignment count '{1}' does not match geocoder address format type '{2}' with count '{3}'",
                    new object[] { docType.NameLocalized, addrKeywordTypes.Count, geoCoderProps.AddressFormat, geoCoderProps.AddressLookupKeys.Count });
            }

            // For these formats only the first address keyword type is read. Each distinct value
            // becomes its own one-field lookup, so several addresses can be geocoded.
            if (geoCoderProps.AddressFormat == Meldanix.GIS.Common.Models.Configuration.GeocoderFormatType.MULTIPLEFIELDS ||
                geoCoderProps.AddressFormat == Meldanix.GIS.Common.Models.Configuration.GeocoderFormatType.SUBADDRESSAPPROACH)
            {
                if (addrKeywordTypes.Count > 0)
                {
                    string key = geoCoderProps.AddressLookupKeys.First();
                    var codableAddresses = doc.GetKeywordsOfType(addrKeywordTypes.First<Meldanix.Common.Core.Keywords.KeywordType>());
                    List<string> keyValues = new List<string>();
                    foreach (Keyword addrUnit in codableAddresses)
                    {
                        if (!keyValues.Contains(addrUnit.Value.GetNormalizedString()))
                        {
                            keyValues.Add(addrUnit.Value.GetNormalizedString());

                            Dictionary<string, string> addresses = new Dictionary<string, string>();
                            addresses.Add(key, addrUnit.Value.GetNormalizedString());
                            addressLookups.Add(addresses);
                        }
                    }
                }
            }
            else
            {
                IEnumerable<Keyword> geoLocKeywordList = doc.GetKeywordsOfType(addrKeywordTypes);

                if (geoLocKeywordList.Count() != geoCoderProps.AddressLookupKeys.Count)
                {
                    TraceLogWriter.Write("Document ID '{0}' does not have '{1}' address keywords for geocoding. Unexpected results may occur.", new object[] { doc.ID, geoCoderProps.AddressLookupKeys.Count });
                }

                Queue<Keyword> docKeywords = GeolocationOrderedAddress(geoLocKeywordList, addrKeywordTypes);

                string[] keys = geoCoderProps.AddressLookupKeys.ToArray();
                int count = 0;

                Dictionary<string, string> addresses = new Dictionary<string, string>();
                foreach (Keyword docKw in docKeywords)
                {
                    addresses.Add(keys[count], docKw.Value.GetNormalizedString());
                    count++;
                    // Pairing stops when the keys run out. Missing keywords shift later values
                    // onto earlier keys, because the queue has no gaps.
                    if (count == keys.Length) { break; }
                }

                if (addresses.Count > 0) { addressLookups.Add(addresses); }
            }



            return addressLookups;
        }

        /// <summary>
        /// Adds the document coordinates to the service document, projected to the requested spatial reference.
        /// </summary>
        /// <param name="session">A valid session.</param>
        /// <param name="doc">The service document.</param>
        /// <param name="outWKID">Spatial result referece.</param>
        /// <param name="documentCoordinateOverride">Coordinates to use instead of the stored document coordinates.</param>
        private static void AddGeolocationsToServiceDocument(Core.Session session, Meldanix.GIS.Common.Models.ServiceDocument doc, long outWKID, IEnumerable<Core.GeoLocation> documentCoordinateOverride = null)
        {
            bool isUseOverride = documentCoordinateOverride != null;
            
            IEnumerable<Core.GeoLocation> docGeolocations = isUseOverride ?
                documentCoordinateOverride :
                Core.GeoLocation.GetGeoLocationFromDocID(session.DataSourceName, doc.Id);

            doc.Coordinates = new List<Meldanix.GIS.Common.Models.SimpleCoordinate>();
            bool isExifOverrideDeviceLocationConfig;
            bool ignoreDeviceLocations = IsUseExifAndIgnoreDeviceLocationWhenAvailable(session, doc.DocumentTypeId, docGeolocations, out isExifOverrideDeviceLocationConfig);
            // Override points can be a subset, such as points in a geometry. The EXIF-over-device
            // decision is therefore made again from all stored points so results do not depend on
            // the filter.
            if (isExifOverrideDeviceLocationConfig && isUseOverride)
            {
                IEnumerable<Core.GeoLocation> unfilteredGeolocations = Core.GeoLocation.GetGeoLocationFromDocID(session.DataSourceName, doc.Id);
                ignoreDeviceLocations = IsUseExifAndIgnoreDeviceLocationWhenAvailable(session, doc.DocumentTypeId, unfilteredGeolocations, out isExifOverrideDeviceLocationConfig);
            }

            if (docGeolocations != null) //open points to add.
            {
                foreach (Core.GeoLocation geoLoc in docGeolocations)
                {
                    if (geoLoc.Source == Core.GeoLocation.LocationSource.DEVICE
                        && ignoreDeviceLocations)
                    {
                        continue;
                    }
                    
                    // Stored points are WKID 4326, and any other output reference gets each point
                    // projected one at a time.
                    if (outWKID != 4326) //rewrite each point and create a projected geometry
                    {
                        GIS.Models.GeoLocationProjected projGeoLoc = EsriGeocoderServiceUtility.ConvertFrom4326WKID(geoLoc, outWKID);
                        doc.Coordinates.Add(
                            new Meldanix.GIS.Common.Models.SimpleCoordinate()
                            {
                                Latitude = projGeoLoc.LatitudeProjected,
                                Longitude = projGeoLoc.LongitudeProjected,
                                Altitude = projGeoLoc.Altitude ?? 0,
                                spatialReference = outWKID
                            }
                        );
                    }
                    else
                    {
                        doc.Coordinates.Add(
                            new Meldanix.GIS.Common.Models.SimpleCoordinate()
                        {
                            Latitude = decimal.ToDouble(geoLoc.Latitude ?? 0),
                            Longitude = decimal.ToDouble(geoLoc.Longitude ?? 0),
                            Altitude = geoLoc.Altitude ?? 0,
                            spatialReference=4326
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Sorts the document keywords be a relative ordered sequence.
        /// </summary>
        /// <param name="addressKeys"><see cref="Keyword"/>.</param>
        /// <param name="addressKTs"><see cref="Common.Core.Keywords.KeywordTypeList"/>.</param>
        /// <returns><see cref="Queue{T}"/> where T is <see cref="Keyword"/>.</returns>
        private static Queue<Keyword> GeolocationOrderedAddress(IEnumerable<Keyword> addressKeys, Common.Core.Keywords.KeywordTypeList addressKTs)
        {
            Queue<Keyword> keywordQueue = new Queue<Keyword>();

            string msg = @"Missing geolocation keyword type id '{0}' value.";
            foreach (Meldanix.Common.Core.Keywords.KeywordType addrKT in addressKTs)
            {
                // For each address keyword type in configured order, only the document's first
                // value is taken, so the queue follows the configured order.
                Keyword kw = addressKeys.Where(kt => kt.KeywordType.ID == addrKT.ID).FirstOrDefault();
                if (kw != null)
                {
                    keywordQueue.Enqueue(kw);
                }
                else
                {
                    TraceLogWriter.Write(msg, new object[] { addrKT.ID });
                }
            }

            return keywordQueue;
        }

        /// <summary>
        /// Check for DocTypeId is Valid.
        /// </summary>
        /// <param name="session">Session.</param>
        /// <param name="documentTypeId">ID.</param>
        /// <returns>True if valid.</returns>
        private static bool IsValidateGeocodeDocumentTypeId(Core.Session session, long documentTypeId)
        {
            bool isValid = false;
            Core.DocumentType docType = Core.DocumentType.FromID(session, documentTypeId);
            if (docType != null)
            {
                if (!docType.GeoLocationEnabled)
                {
                    ErrorViewerWriter.WriteMessage("Document type id '{0}' is not geoloaction enabled.", new object[] { documentTypeId });
                }
                else
                {
                    isValid = true;
                }
            }
            else
            {
                ErrorViewerWriter.WriteMessage("Invalid document type id '{0}' for layer or access denied.", new object[] { documentTypeId });
            }

            return isValid;
        }

        #endregion

        #region rt7_private_fields

        /// <summary>
        /// Contains Esri Runtime Client ID.
        /// NO-LONGER USED by GeoUtility, only by Installation.
        /// </summary>
        public static readonly string ESRI_ARCGIS_RUNTIME_CLIENTID = @"YOUR_ARCGIS_RUNTIME_CLIENT_ID";

        /// <summary>
        /// Caches geocoder properties.
        /// </summary>
        private static ConcurrentDictionary<string, List<GIS.Models.GeocoderProperties>> _geocoderPropertiesByDataSource =
            new ConcurrentDictionary<string, List<GIS.Models.GeocoderProperties>>();

        /// <summary>
        /// Locks cache object update.
        /// </summary>
        private static object _LockCacheObj = new object();

        #endregion

        #region private_constants

        /// <summary>
        /// Document can not exceed attribute count limitation.
        /// </summary>
        private const int _MAXDOCUMENTS_FAIL_OVER = 2000;

        /// <summary>
        /// This as long been used for all field names.
        /// </summary>
        private const string _KEYWORD_FIELDNAME_PREFIX = @"KT_";

        #endregion

        /// <summary>
        /// The checks reported by a geocoding task.
        /// </summary>
        public enum GeocodeCheck : int
        {
            Coordinates = 1,
            /// <summary>
            /// Token is true when no token problem occurred, and Coordinates is true when at least
            /// one match passed the score.
            /// </summary>
            Token = 2,
        }
    }
}
