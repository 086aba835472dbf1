/*
 * Reads and writes digital-signature records through the data source named at construction. These
 * records are signature definitions, their image locations on pages, signature instances on
 * document revisions, signature types, users' stored signatures, per-document-type signature
 * files, signature pad settings and certificate thumbprint filters. Most reads run static prebuilt
 * queries whose Value placeholders are filled, in Where order, from the arguments after the data
 * operation, and each call opens a fresh data operation. Writes build a row object and then insert
 * it, update it by key, or try an update first and insert when no row changed. The multi-step
 * deletes and the relinking of a location run inside a transaction scope and report success as a
 * bool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

using Meldanix.Data;
using Meldanix.Types;
using Meldanix.Common.Core.Signatures;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Common;
using FenteLor;

namespace Meldanix.Core.Signatures
{
	/// <summary>
	/// This class is use to store/retrieve digital signature information.
	/// </summary>
	public class SignatureDataAccess : DataAccessBase, ISignatureDataAccess, ISignatureProvider
	{
		/// <summary>
		/// Finds one signature instance by document, revision, file type and signature definition;
		/// the four placeholders take their values in that order, which is the order
		/// GetSignatureInstance passes them.
		/// </summary>
		static readonly IQuery SignatureInstanceQuery = Select.From<signatureinstance>()
			.Where.Column(signatureinstance.Columns.ITEMNUM).Equals.Value
			.And.Column(signatureinstance.Columns.DOCREVNUM).Equals.Value
			.And.Column(signatureinstance.Columns.FILETYPENUM).Equals.Value
			.And.Column(signatureinstance.Columns.SIGDEFNUM).Equals.Value
		.EndQuery;

		/// <summary>
		/// Same filter without the definition, so it returns every instance on one revision and
		/// file type of a document.
		/// </summary>
		static readonly IQuery SignatureInstancesByDocumentQuery = Select.From<signatureinstance>()
			.Where.Column(signatureinstance.Columns.ITEMNUM).Equals.Value
			.And.Column(signatureinstance.Columns.DOCREVNUM).Equals.Value
			.And.Column(signatureinstance.Columns.FILETYPENUM).Equals.Value
		.EndQuery;

		/// <summary>
		/// Distinct document types of definitions joined to form fields; the IsNot.Null filter on
		/// the joined form number drops definitions with no matching field, so only types of
		/// definitions used by a form field come back.
		/// </summary>
		static readonly IQuery DocumentTypesUsedByUnityFormSignaturesQuery = Select
			.Distinct
			.Columns(signaturedefinition.Columns.ITEMTYPENUM)
			.From<signaturedefinition>().LeftOuterJoin<uffield>()
			.On.Column(signaturedefinition.Columns.SIGDEFNUM).Equals.Column(uffield.Columns.SIGDEFNUM)
			.Where.Column(uffield.Columns.UFFORMNUM).IsNot.Null
		.EndQuery;

		/// <summary>
		/// Creates a new instance of the <see cref="SignatureDataAccess"/> class.
		/// </summary>
		/// <param name="dataSourceName">The data source name to connect to.</param>
		public SignatureDataAccess( string dataSourceName ) : base( dataSourceName ) { }

		#region ISignatureDataAccess Members

		/// <summary>
		/// Gets a <see cref="Meldanix.Common.Core.Signatures.SignatureInstance"/> from the datasource.
		/// </summary>
		/// <param name="docid">The Document ID.</param>
		/// <param name="docrevnum">The Document Revision Number.</param>
		/// <param name="filetypenum">The file type</param>
		/// <param name="sigdefnum">The signature definition ID.</param>
		/// <returns>The <see cref="Meldanix.Common.Core.Signatures.SignatureInstance"/>.</returns>
		/// <exception cref="DataException">Thrown when the data cannot be loaded.</exception>
		public SignatureInstance GetSignatureInstance(Int64 docid, Int64 docrevnum, Int64 filetypenum, Int64 sigdefnum)
		{
			// Arguments fill the four placeholders of SignatureInstanceQuery in Where order.
			return SignatureInstanceQuery.ExecuteAs<SignatureInstance>( NewDataOperation(), docid, docrevnum, filetypenum, sigdefnum );
		}

		/// <summary>
		/// Stores a signature instance to the datasource.
		/// </summary>
		/// <param name="_docid">The itemnum of the document being signed.</param>
		/// <param name="_docrevnum">The rev of the document being signed.</param>
		/// <param name="_filetypenum">The filetypenum of the page being signed</param>
		/// <param name="_signatureTypeNum">The signature type.</param>
		/// <param name="_signatureDefFlags">The signature definition flags.</param>
		/// <param name="_hash">The hash of the signature instance.</param>
		/// <param name="_hashType">The zero based index of the hash type.</param>
		/// <param name="_verifyconfig">The zero based index of the verification config file used.</param>
		/// <param name="_signatureDefNum">The signature definition number.</param>
		/// <exception cref="DataException">Thrown when the data cannot be stored.</exception>
		public void StoreSignatureInstance( Session session, Int64 _docid, Int64 _docrevnum, Int64 _filetypenum, Int64 _signatureTypeNum, Int64 _signatureDefFlags, string _hash, Int64 _hashType, string _verifyconfig, Int64 _signatureDefNum )
		{
			// Every column but the sign date and the user comes straight from the arguments.
			signatureinstance si = new signatureinstance();
			si.itemnum = _docid;
			si.docrevnum = _docrevnum;
			si.filetypenum = _filetypenum;
			si.signaturetypenum = _signatureTypeNum;
			si.sigdefflags = _signatureDefFlags;
			si.sighash = _hash;
			si.hashtype = _hashType;
			si.verifyconfig = _verifyconfig;
			si.sigdefnum = _signatureDefNum;
			// The sign date comes from the data source's clock for the session's data source, not
			// from this machine's clock.
			si.sigdate = Meldanix.Core.DataSource.GetDataSourceTime( session.DataSourceName );
			si.usernum = session.User.ID;

			this.Insert<signatureinstance>( si );
		}

		/// <summary>
		/// Stores the signature file name for a document type, updating the existing row for that
		/// type or inserting one when there is none.
		/// </summary>
		public void StoreSignatureFileDesc( Session session, Int64 _doctypenum, string _filename, Int64 _flags )
		{
			sigfiledesc sfd = new sigfiledesc();
			sfd.itemtypenum = _doctypenum;
			sfd.assocsigfile = _filename;
			sfd.sigfileflags = _flags;

			WhereClause wc = new WhereClause();
			wc.Add( sigfiledesc.Columns.ITEMTYPENUM, sfd.itemtypenum );

			// The update writes only ASSOCSIGFILE, so an existing row keeps its sigfileflags; a
			// row count of zero means the type has no row yet, and the full row, flags included,
			// is inserted.
			if ( this.NewDataOperation().Update<sigfiledesc>( sfd, wc, sigfiledesc.Columns.ASSOCSIGFILE ) == 0 )
			{
				this.Insert<sigfiledesc>( sfd );
			}
		}

		/// <summary>
		/// Inserts a new definition whose location number is fixed at 0 and returns the row object
		/// as the insert left it.
		/// </summary>
		public signaturedefinition StoreSignatureDef( Session session, Int64 _doctypenum, Int64 _flags, Int64 _hashtype, Int64 _signaturetype, string _name, string _text )
		{
			signaturedefinition sd = new signaturedefinition();
			sd.itemtypenum = _doctypenum;
			sd.flags = _flags;
			sd.hashtype = _hashtype;
			sd.signaturetypenum = _signaturetype;
			sd.sigdefinitionname = _name;
			sd.sigtext = _text;
			sd.siglocationnum = 0;

			this.Insert<signaturedefinition>( sd );

			return sd;
		}

		/// <summary>
		/// Returns true whatever number of rows the delete removed, including none.
		/// </summary>
		public bool DeleteImageSignatureLocation( Session session, Int64 _siglocnum )
		{
			_removeSignatureLocationImage.Execute( NewDataOperation(), _siglocnum );
			return true;
		}

		/// <summary>
		/// Removes every image location of the definition; returns true regardless of the row
		/// count.
		/// </summary>
		public bool DeleteImageSignatureLocationByDef( Session session, Int64 _sigdefnum )
		{
			_removeSignatureLocationImageByDef.Execute( NewDataOperation(), _sigdefnum );
			return true;
		}

		/// <summary>
		/// Removes only the definition row, not its locations; returns true regardless of the row
		/// count.
		/// </summary>
		public bool DeleteSignatureDefinition( Session session, Int64 _sigdefnum )
		{
			_removeSignatureDefinition.Execute( NewDataOperation(), _sigdefnum );
			return true;
		}

		/// <summary>
		/// Deletes a definition together with all its image locations. Ids of zero or below return
		/// false without touching data.
		/// </summary>
		public bool DeleteSignatureDefinitionAndRelatedLocations( Session session, Int64 _sigdefnum )
		{
			bool bSuccess = false;

			if ( _sigdefnum > 0 )
			{
				WhereClause wc = new WhereClause();
				wc.Add( FenteLor.signaturelocationimg.Columns.SIGDEFNUM, _sigdefnum, Connector.And );

				// The count chooses the path: with locations, both deletes run in one transaction;
				// without any, only the definition delete runs.
				long lCount = this.NewDataOperation().SelectCount<FenteLor.signaturelocationimg>( wc );

				if ( lCount > 0 )
				{
					using ( TransactionScope _trans = this.ObtainTransactionScope() )
					{
						// Locations are deleted before the definition they point to.
						long locRemoved = _removeSignatureLocationImageByDef.Execute( NewDataOperation(), _sigdefnum );
						// Success needs at least one location removed and exactly one definition
						// row removed; for example, definition 12 with 3 locations gives
						// locRemoved 3 and a definition count of 1, so the result is true.
						if ( locRemoved > 0 && 
							 _removeSignatureDefinition.Execute( NewDataOperation(), _sigdefnum ) == 1 )
						{
							bSuccess = true;
						}
						else
						{
							_trans.Rollback();
						}

						_trans.Commit();
					}
				}
				else
				{
					// Without locations, the result is true only when exactly one definition row
					// was deleted.
					bSuccess = _removeSignatureDefinition.Execute( NewDataOperation(), _sigdefnum ) == 1;
				}
			}

			return bSuccess;
		}

		/// <summary>
		/// Inserts a rectangle given by top, left, bottom and right on one page for a definition,
		/// stores regionunits as given, and returns the new row object.
		/// </summary>
		public signaturelocationimg StoreSignatureLocation( Session session, Int64 _sigdefnum, Int64 _sigtop, Int64 _sigleft, Int64 _sigbottom, Int64 _sigright, Int64 _pagenum, Int64 _regionunits )
		{
			signaturelocationimg sli = new signaturelocationimg();

			sli.sigdefnum = _sigdefnum;
			sli.signaturetop = _sigtop;
			sli.signatureleft = _sigleft;
			sli.signaturebottom = _sigbottom;
			sli.signatureright = _sigright;
			sli.itempagenum = _pagenum;
			sli.regionunits = _regionunits;

			this.Insert<signaturelocationimg>( sli );
			return sli;
		}

		/// <summary>
		/// Overwrites the location row whose sigimglocationnum matches _siglocnum. The returned
		/// object is the one built here, not a read-back, and the affected row count is not
		/// checked.
		/// </summary>
		public signaturelocationimg UpdateSignatureLocation( Session session, Int64 _siglocnum, Int64 _sigdefnum, Int64 _sigtop, Int64 _sigleft, Int64 _sigbottom,
			Int64 _sigright, Int64 _pagenum, Int64 _regionunits )
		{
			signaturelocationimg sli = new signaturelocationimg();

			sli.sigimglocationnum = _siglocnum;
			sli.sigdefnum = _sigdefnum;
			sli.signaturetop = _sigtop;
			sli.signatureleft = _sigleft;
			sli.signatureright = _sigright;
			sli.signaturebottom = _sigbottom;
			sli.itempagenum = _pagenum;
			sli.regionunits = _regionunits;

			WhereClause wc = new WhereClause();
			wc.Add( signaturelocationimg.Columns.SIGIMGLOCATIONNUM, sli.sigimglocationnum );

			this.NewDataOperation().Update<signaturelocationimg>( sli, wc );

			return sli;
		}

		/// <summary>
		/// Moves a location to definition _sigdefnum and, when that leaves the location's previous
		/// definition with no locations, deletes that definition in the same transaction. sli is
		/// always reselected from the data source after the transaction, so it reflects what was
		/// stored, or null if nothing matched.
		/// </summary>
		public bool UpdateSignatureLocationAndLinkNewDef( Session session, SignatureImageLocations sigLocImg, Int64 _sigdefnum, Int64 _sigtop, Int64 _sigleft, Int64 _sigbottom,
			Int64 _sigright, Int64 _pagenum, Int64 _regionunits, out FenteLor.signaturelocationimg sli )
		{
			bool bSuccess = false;
			// Only when the definition changes can the old definition be left without locations.
			bool bCheckIfDefToDelExists = sigLocImg.SignatureDefinitionID != _sigdefnum;

			sli = null;

			FenteLor.signaturelocationimg sliTemp = new FenteLor.signaturelocationimg();

			WhereClause wcToSelect = new WhereClause();
			wcToSelect.Add( FenteLor.signaturelocationimg.Columns.SIGIMGLOCATIONNUM, sigLocImg.SignatureLocationNum );

			using ( TransactionScope _trans = this.ObtainTransactionScope() )
			{
				sliTemp.sigimglocationnum = sigLocImg.SignatureLocationNum;
				sliTemp.sigdefnum = _sigdefnum;
				sliTemp.signaturetop = _sigtop;
				sliTemp.signatureleft = _sigleft;
				sliTemp.signatureright = _sigright;
				sliTemp.signaturebottom = _sigbottom;
				sliTemp.itempagenum = _pagenum;
				sliTemp.regionunits = _regionunits;

				// If no row matched the location number, bSuccess stays false and no definition is
				// removed.
				if ( this.NewDataOperation().Update<signaturelocationimg>( sliTemp, wcToSelect ) > 0 )
				{
					WhereClause wcToCheckCount = new WhereClause();
					wcToCheckCount.Add( FenteLor.signaturelocationimg.Columns.SIGDEFNUM, sigLocImg.SignatureDefinitionID );
					// The count runs after the update, so it sees the moved location gone; for
					// example, moving location 7 from definition 3 to 5 when 7 was 3's only
					// location gives 0, and definition 3 is deleted.
					if ( bCheckIfDefToDelExists && this.NewDataOperation().SelectCount<signaturelocationimg>( wcToCheckCount ) == 0 ) //check if signature definition has any locations
					{
						// Only a delete of exactly one definition row counts as success.
						if ( _removeSignatureDefinition.Execute( NewDataOperation(), sigLocImg.SignatureDefinitionID ) == 1 )
						{
							bSuccess = true;
						}
						else
						{
							_trans.Rollback();
						}
					}
					else
					{
						// Reached when the definition did not change or the old definition still
						// has locations.
						bSuccess = true;
					}
				}

				_trans.Commit();
			}

			// Reads the location back by its number using the same where clause as the update.
			sli = this.NewDataOperation().Select<signaturelocationimg>( wcToSelect );

			return bSuccess;
		}

		/// <summary>
		/// Writes only the five columns listed in _signatureDefinitionColumns, so the stored
		/// document type and location number stay unchanged; returns true when at least one row was
		/// updated.
		/// </summary>
		public bool UpdateSignatureDefinition( Session sesion, Int64 _sigdefnum, Int64 _signatureTypenum, string _sigdefname, Int64 _flags, string _sigtext, Int64 _hashtype )
		{
			signaturedefinition sd = new signaturedefinition();

			sd.sigdefnum = _sigdefnum;
			sd.signaturetypenum = _signatureTypenum;
			sd.sigdefinitionname = _sigdefname;
			sd.flags = _flags;
			sd.sigtext = _sigtext;
			sd.hashtype = _hashtype;

			WhereClause wc = new WhereClause();
			wc.Add( FenteLor.signaturedefinition.Columns.SIGDEFNUM, sd.sigdefnum );

			return this.NewDataOperation().Update<signaturedefinition>( sd, wc, _signatureDefinitionColumns ) > 0;
		}

		public storedusersignatures GetStoredSignature( Session session, Int64 _signaturetype, Int64 _usernum )
		{
			// Arguments go in placeholder order: signature type, then user number.
			return _getstoredsignature.Execute<storedusersignatures>( NewDataOperation(), _signaturetype, _usernum );
		}

		public IList<storedusersignatures> GetStoredSignatures( Session session, Int64 _usernum )
		{
			// Returns every stored signature of one user, of any type.
			return _getstoredsignatures.ExecuteList<storedusersignatures>( NewDataOperation(), _usernum );
		}

		/// <summary>
		/// Returns raw signatureinstance rows for one document revision and file type, unlike
		/// GetSignatureInstance, which maps to SignatureInstance.
		/// </summary>
		public IEnumerable<signatureinstance> GetSignatureInstancesByDocumentForSync( Int64 docid, Int64 docrevnum, Int64 filetypenum )
		{
			return SignatureInstancesByDocumentQuery.ExecuteList<signatureinstance>( NewDataOperation(), docid, docrevnum, filetypenum );
		}

		/// <summary>
		/// Reads each distinct row as a signaturedefinition to take its item type; since the query
		/// is DISTINCT, each document type appears once.
		/// </summary>
		public IList<long> GetDocumentTypesUsedByUnityFormSignatures()
		{
			IList<long> docTypes = new List<long>();
			foreach ( AggregateDataObject row in DocumentTypesUsedByUnityFormSignaturesQuery.ExecuteList( NewDataOperation() ) )
			{
				signaturedefinition sd = row.GetDataObject<signaturedefinition>( null );
				docTypes.Add( sd.itemtypenum );
			}

			return docTypes;
		}

		/// <summary>
		/// Definitions of one document type, ordered by name.
		/// </summary>
		static readonly IQuery _getSignatureDefinition = Select.From<signaturedefinition>()
				.Where.Column(signaturedefinition.Columns.ITEMTYPENUM).Equals.Value
				.OrderAscendingBy.Column(signaturedefinition.Columns.SIGDEFINITIONNAME)
			.EndQuery;
		/// <summary>
		/// One definition by its number.
		/// </summary>
		static IQuery GetSignatureDefinitionByIDQuery = Select.From<signaturedefinition>()
			.Where.Column( signaturedefinition.Columns.SIGDEFNUM ).Equals.Value
			.EndQuery;
		/// <summary>
		/// All definitions, grouped by document type through the ordering.
		/// </summary>
		static readonly IQuery _getSignatureDefinitions = Select.From<signaturedefinition>()
				.OrderAscendingBy.Column(signaturedefinition.Columns.ITEMTYPENUM)
			.EndQuery;

		static readonly IQuery _getOldSignatureLocations = Select.From<siglocations>()
				.OrderAscendingBy.Column(siglocations.Columns.SIGLOCATIONNUM)
			.EndQuery;
		/// <summary>
		/// All image locations ordered by page, then by top edge, so they come out top to bottom
		/// page by page.
		/// </summary>
		static readonly IQuery _getSignatureLocations = Select.From<signaturelocationimg>()
				.OrderAscendingBy.Column(signaturelocationimg.Columns.ITEMPAGENUM)
				.OrderAscendingBy.Column(signaturelocationimg.Columns.SIGNATURETOP)
			.EndQuery;
		/// <summary>
		/// The same page-then-top ordering, limited to one definition.
		/// </summary>
		static readonly IQuery _getSignatureLocationImage = Select.From<signaturelocationimg>()
			.Where.Column(signaturelocationimg.Columns.SIGDEFNUM).Equals.Value
				.OrderAscendingBy.Column(signaturelocationimg.Columns.ITEMPAGENUM)
				.OrderAscendingBy.Column(signaturelocationimg.Columns.SIGNATURETOP)
			.EndQuery;
		static IQuery GetSignatureLocationImgByIDQuery = Select.From<signaturelocationimg>()
			.Where.Column( signaturelocationimg.Columns.SIGIMGLOCATIONNUM ).Equals.Value
			.EndQuery;
		/// <summary>
		/// Locations of one definition, ordered by location number instead of position.
		/// </summary>
		static readonly IQuery _getSignatureLocationImageOrdered = Select.From<signaturelocationimg>()
			.Where.Column(signaturelocationimg.Columns.SIGDEFNUM).Equals.Value
				.OrderAscendingBy.Column(signaturelocationimg.Columns.SIGIMGLOCATIONNUM)
			.EndQuery;
		static readonly IQuery _getSignatureFiles = Select.From<sigfiledesc>()
				.OrderAscendingBy.Column(sigfiledesc.Columns.ITEMTYPENUM)
			.EndQuery;
		/// <summary>
		/// Signature file rows of one document type.
		/// </summary>
		static readonly IQuery _getSignatureFilesForItemType = Select.From<sigfiledesc>()
			.Where.Column(sigfiledesc.Columns.ITEMTYPENUM).Equals.Value
				.OrderAscendingBy.Column(sigfiledesc.Columns.ITEMTYPENUM)
			.EndQuery;

		/// <summary>
		/// Deletes one image location by its number.
		/// </summary>
		static readonly IModifierQuery<signaturelocationimg> _removeSignatureLocationImage = Meldanix.Data.Delete<signaturelocationimg>
			.Where.Column(signaturelocationimg.Columns.SIGIMGLOCATIONNUM).Equals.Value
			.EndQuery;
		/// <summary>
		/// Takes two placeholders in order: location number, then sequence number.
		/// </summary>
		static readonly IModifierQuery<siglocations> _removeOldSignatureLocation = Meldanix.Data.Delete<siglocations>
			.Where.Column(siglocations.Columns.SIGLOCATIONNUM).Equals.Value.And.Column(siglocations.Columns.SEQNUM).Equals.Value
			.EndQuery;
		static readonly IModifierQuery<siglocations> _removeOldSignatureLocations = Meldanix.Data.Delete<siglocations>
			.Where.Column(siglocations.Columns.SIGLOCATIONNUM).Equals.Value
			.EndQuery;
		static readonly IModifierQuery<sigdefinition> _removeOldSignatureDefinition = Meldanix.Data.Delete<sigdefinition>
			.Where.Column(sigdefinition.Columns.SIGLOCATIONNUM).Equals.Value
			.EndQuery;
		/// <summary>
		/// Deletes every image location of one definition and returns the row count used by the
		/// transactional deletes.
		/// </summary>
		static readonly IModifierQuery<signaturelocationimg> _removeSignatureLocationImageByDef = Meldanix.Data.Delete<signaturelocationimg>
			.Where.Column(signaturelocationimg.Columns.SIGDEFNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Deletes one definition by number; callers treat a count of exactly 1 as success.
		/// </summary>
		static readonly IModifierQuery<signaturedefinition> _removeSignatureDefinition = Meldanix.Data.Delete<signaturedefinition>
			.Where.Column(signaturedefinition.Columns.SIGDEFNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Placeholders in order are document, revision, file type and definition, which is how
		/// DeleteSignatureInstance passes them.
		/// </summary>
		static readonly IModifierQuery<signatureinstance> _removeSignatureInstance = Meldanix.Data.Delete<signatureinstance>
			.Where.Column(signatureinstance.Columns.ITEMNUM).Equals.Value
			.And.Column(signatureinstance.Columns.DOCREVNUM).Equals.Value
			.And.Column(signatureinstance.Columns.FILETYPENUM).Equals.Value
			.And.Column(signatureinstance.Columns.SIGDEFNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Removes every stored user signature of one type; DeleteSignatureType runs it before
		/// deleting the type itself.
		/// </summary>
		static readonly IModifierQuery<storedusersignatures> _delStoredsignatures = Meldanix.Data.Delete<storedusersignatures>
			.Where.Column(storedusersignatures.Columns.SIGNATURETYPENUM).Equals.Value
			.EndQuery;

		static readonly IModifierQuery<signaturetype> _delSignaturetype = Meldanix.Data.Delete<signaturetype>
			.Where.Column(signaturetype.Columns.SIGNATURETYPENUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Column list that limits what UpdateSignatureDefinition writes.
		/// </summary>
		static readonly string[] _signatureDefinitionColumns = new string[]
		{
			signaturedefinition.Columns.SIGNATURETYPENUM,
			signaturedefinition.Columns.SIGDEFINITIONNAME,
			signaturedefinition.Columns.FLAGS,
			signaturedefinition.Columns.SIGTEXT,
			signaturedefinition.Columns.HASHTYPE
		};

		/// <param name="doctypenum"></param>
		public SignatureDefinitionList GetSignatureDefinitionList( Int64 doctypenum )
		{
			// Definitions of one document type, mapped to a SignatureDefinitionList in name order.
			return _getSignatureDefinition.ExecuteListAs<SignatureDefinitionList>( NewDataOperation(), doctypenum);
		}

		public SignatureDefinitionList GetAllSignatureDefinitions()
		{
			// Every definition, ordered by document type.
			return _getSignatureDefinitions.ExecuteListAs<SignatureDefinitionList>( NewDataOperation() );
		}

		public IList<signaturelocationimg> GetSignatureLocationsImage( Int64 sigdefnum )
		{
			// Raw location rows of one definition, in page-then-top order.
			return _getSignatureLocationImage.ExecuteList<signaturelocationimg>( NewDataOperation(), sigdefnum );
		}

		public SignatureImageLocationsList GetSignatureLocationsImageList( Int64 sigdefnum )
		{
			// The same rows as GetSignatureLocationsImage, mapped to a
			// SignatureImageLocationsList.
			return _getSignatureLocationImage.ExecuteListAs<SignatureImageLocationsList>( NewDataOperation(), sigdefnum );
		}

		public Meldanix.Core.Signatures.SignatureImageLocations GetSignatureLocationImgByID( Int64 sigimglocationnum )
		{
			// One location by its number, mapped to SignatureImageLocations.
			return GetSignatureLocationImgByIDQuery.ExecuteAs<Meldanix.Core.Signatures.SignatureImageLocations>( NewDataOperation(), sigimglocationnum );
		}

		/// <summary>
		/// Counts the image locations of one definition; zero means the definition has none.
		/// </summary>
		public long GetLocationCountForSigDefinition( long sigdefnum )
		{
			WhereClause wc = new WhereClause();
			wc.Add( signaturelocationimg.Columns.SIGDEFNUM, sigdefnum, Connector.And );
			return this.NewDataOperation().SelectCount<signaturelocationimg>( wc );
		}

		public SignatureDefinition GetSignatureDefinitionByID( Int64 sigdefnum )
		{
			// One definition by its number, mapped to SignatureDefinition.
			return GetSignatureDefinitionByIDQuery.ExecuteAs<SignatureDefinition>( NewDataOperation(), sigdefnum );
		}

		/// <summary>
		/// Explicit ISignatureProvider implementation that returns the same object as the public
		/// overload, typed as ISignatureDefinition2.
		/// </summary>
		ISignatureDefinition2 ISignatureProvider.GetSignatureDefinitionByID( long sigdefnum )
		{
			return this.GetSignatureDefinitionByID( sigdefnum );
		}

		public bool Insert( SignatureInstance instance )
		{
			// Returns the bool result of the insert.
			return this.NewDataOperation().Insert<SignatureInstance>( instance );
		}

		public void DeleteSignatureInstance( SignatureInstance instance )
		{
			// Identifies the instance by its document, revision, file type cast to long, and the
			// ID of its definition; instance.SignatureDefinition is dereferenced and must be set.
			_removeSignatureInstance.Execute( this.NewDataOperation(), instance.SignedDocumentID, instance.SignedDocumentRevisionNumber, (long)instance.SignedDocumentFileType, instance.SignatureDefinition.ID );
		}

		public Meldanix.Core.Signatures.SignatureImageLocationsList GetAllSignatureImageLocations()
		{
			// Every image location across all definitions, in page-then-top order.
			return _getSignatureLocations.ExecuteListAs<SignatureImageLocationsList>( NewDataOperation() );
		}

		public Meldanix.Core.Signatures.SignatureFileDescList GetAllSignatureFiles()
		{
			// Every signature file row, ordered by document type.
			return _getSignatureFiles.ExecuteListAs<SignatureFileDescList>( NewDataOperation() );
		}

		public Meldanix.Core.Signatures.SignatureFileDesc GetSignatureFileForItemType( Int64 itemtype )
		{
			// When several rows exist for the type, only the first is returned; when none exist,
			// the result is null.
			SignatureFileDescList sfdl = _getSignatureFilesForItemType.ExecuteListAs<SignatureFileDescList>( NewDataOperation(), itemtype );
			if ( sfdl.Count > 0 )
			{
				return sfdl[ 0 ];
			}

			return null;
		}

		/// <summary>
		/// Inserts a definition with only its type and name set (hash type and location number 0)
		/// and returns the sigdefnum the object holds after the insert.
		/// </summary>
		public long StoreSignatureDefinition( Int64 doctypenum, string signaturename )
		{
			signaturedefinition newSig = new signaturedefinition();

			newSig.itemtypenum = doctypenum;
			newSig.hashtype = 0;
			newSig.sigdefinitionname = signaturename;
			newSig.siglocationnum = 0;

			this.NewDataOperation().Insert<signaturedefinition>( newSig );

			return newSig.sigdefnum;
		}

		/// <summary>
		/// All signature types, ordered by name.
		/// </summary>
		static readonly IQuery _getSignaturetypes = Select.From<signaturetype>()
				.OrderAscendingBy.Column(signaturetype.Columns.SIGTYPENAME)
			.EndQuery;

		public IList<signaturetype> GetSignatureTypes()
		{
			return _getSignaturetypes.ExecuteList<signaturetype>( NewDataOperation() );
		}

		/// <summary>
		/// Inserts a type with the given name and flags and returns the object that was passed to
		/// the insert.
		/// </summary>
		public signaturetype InsertSignatureType( string name, long flags )
		{
			FenteLor.signaturetype sigType = new signaturetype();

			sigType.sigtypename = name;
			sigType.flags = flags;

			this.NewDataOperation().Insert<signaturetype>( sigType );

			return sigType;
		}

		/// <summary>
		/// Overwrites the type row by its number and returns the object built here without checking
		/// the row count.
		/// </summary>
		public signaturetype UpdateSignatureType( long sigtypenum, string name, long flags )
		{
			FenteLor.signaturetype sigType = new signaturetype();

			sigType.signaturetypenum = sigtypenum;
			sigType.sigtypename = name;
			sigType.flags = flags;

			WhereClause wc = new WhereClause();
			wc.Add( signaturetype.Columns.SIGNATURETYPENUM, sigType.signaturetypenum );

			this.NewDataOperation().Update<signaturetype>( sigType, wc );

			return sigType;
		}

		static readonly IQuery _getstoredsignature = Select.From<storedusersignatures>()
			.Where.Column(storedusersignatures.Columns.SIGNATURETYPENUM).Equals.Value
				  .And.Column(storedusersignatures.Columns.USERNUM).Equals.Value
			.EndQuery;

		static readonly IQuery _getstoredsignatures = Select.From<storedusersignatures>()
			.Where.Column(storedusersignatures.Columns.USERNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Deletes a signature type and all stored user signatures of that type. Type numbers of 2
		/// or below are never deleted and return false.
		/// </summary>
		public bool DeleteSignatureType( long sigtypenum )
		{
			bool bSuccess = false;

			if ( sigtypenum > 2 )
			{
				WhereClause wc = new WhereClause();
				wc.Add( storedusersignatures.Columns.SIGNATURETYPENUM, sigtypenum, Connector.And );

				// The count chooses the path and is compared with the number of rows actually
				// deleted.
				long lSigCount = this.NewDataOperation().SelectCount<storedusersignatures>( wc );

				if ( lSigCount > 0 )
				{
					using ( TransactionScope _trans = this.ObtainTransactionScope() )
					{
						long removedStoredSigs = _delStoredsignatures.Execute( NewDataOperation(), sigtypenum );
						// Success needs the removed count to equal the count read before and
						// exactly one type row removed; for example, 4 counted, 4 removed and 1
						// type deleted gives true, and any mismatch rolls back.
						if ( removedStoredSigs == lSigCount && 
							 _delSignaturetype.Execute( NewDataOperation(), sigtypenum ) == 1 )
						{
							bSuccess = true;
						}
						else
						{
							_trans.Rollback();
						}

						_trans.Commit();
					}
				}
				else
				{
					// Without stored signatures, the result is true only when exactly one type row
					// was deleted.
					bSuccess = _delSignaturetype.Execute( NewDataOperation(), sigtypenum ) == 1 ? true : false;
				}
			}

			return bSuccess;
		}

		/// <summary>
		/// Stores which document holds a user's signature of one type, keyed on user and type; the
		/// update writes only ITEMNUM.
		/// </summary>
		public void UpdateOrInsertUserSignature( Session session, Int64 docid, Int64 sigtypenum, Int64 usernum )
		{
			Int64 temp = usernum;
			// A negative usernum stands for the session's own user, so -1 stores under
			// session.User.ID; zero is kept as given.
			if ( usernum < 0 )
			{
				temp = session.User.ID;
			}

			storedusersignatures lSignature = new storedusersignatures();
			lSignature.itemnum = docid;
			lSignature.signaturetypenum = sigtypenum;
			lSignature.usernum = temp;

			WhereClause wc = new WhereClause();
			wc.Add( storedusersignatures.Columns.USERNUM, temp, Connector.And );
			wc.Add( storedusersignatures.Columns.SIGNATURETYPENUM, sigtypenum, Connector.And );

			//if update updates 0 rows, insert below.
			if ( this.NewDataOperation().Update<storedusersignatures>( lSignature, wc, storedusersignatures.Columns.ITEMNUM ) == 0 )
			{
				this.Insert<storedusersignatures>( lSignature );
			}
		}

		/// <param name="sigtypenum"></param>
		/// <param name="usernum"></param>
		public bool DeleteUserSignature( Int64 sigtypenum, Int64 usernum )
		{
			// Nothing is deleted for user numbers of zero or below, which return false; otherwise
			// the method returns the Delete call's bool.
			if ( usernum > 0 )
			{
				WhereClause wc = new WhereClause();
				wc.Add( storedusersignatures.Columns.USERNUM, usernum, Connector.Or );
				wc.Add( storedusersignatures.Columns.SIGNATURETYPENUM, sigtypenum, Connector.And );
				return this.NewDataOperation().Delete<storedusersignatures>( wc );
			}

			return false;
		}

		public GlobalSigpadSettings GetGlobalSigpadSettings()
		{
			// Reads the settings row. When there is none, defaults of line weight 1 and flags 0
			// are used for this result only and are not stored.
			FenteLor.globalsigpadsettings gs = this.NewDataOperation().Select<globalsigpadsettings>();
			if ( gs == null )
			{
				gs = new globalsigpadsettings();
				gs.siglineweight = 1;
				gs.flags = 0;
			}

			return new GlobalSigpadSettings( this.DataSourceName, gs );
		}
		#endregion

		#region Thumbprint filters

		/// <summary>
		/// Collects the thumbprint certificate filters that apply to the session user: first those
		/// of the user's groups, then the system filters of the user's institution. Duplicates
		/// across the two sources are kept.
		/// </summary>
		public List<string> GetFilterThumbprintValues( Session session )
		{
			// Only filters whose certificatefiltertype is 1 are returned.
			const long THUMB_TYPE = 1;
			List<string> list = new List<string>();
			WhereClause wc = new WhereClause();
			Meldanix.Core.UserGroupList ugl = session.User.GetUserGroups();
			// Each group adds an OR term. A user with no groups gets no group filters.
			foreach ( Meldanix.Core.UserGroup ug in ugl )
			{
				wc.Add( usergroupcertfilter.Columns.USERGROUPNUM, ug.ID, Meldanix.Data.Connector.Or );
			}
			// With no groups the select is skipped and an empty list is used, so only system
			// filters can contribute.
			DataObjectList<FenteLor.usergroupcertfilter> _usergroupcertFilters = ugl.Count == 0 ? new DataObjectList<usergroupcertfilter>() : this.NewDataOperation().SelectList<DataObjectList<usergroupcertfilter>>( wc );

			foreach ( usergroupcertfilter ucertfilt in _usergroupcertFilters )
			{
				if ( ucertfilt.certificatefiltertype == THUMB_TYPE )
				{
					list.Add( ucertfilt.certificatefilter );
				}
			}

			// System filters are matched on the user's InstitutionID.
			IList<FenteLor.systemcertificatefilter> _system_certificateFilters = _getsystemfilters.ExecuteList<systemcertificatefilter>( this.NewDataOperation(), session.User.InstitutionID );
			foreach ( systemcertificatefilter usert in _system_certificateFilters )
			{
				if ( usert.certificatefiltertype == THUMB_TYPE )
				{
					list.Add( usert.certificatefilter );
				}
			}
			return list;
		}

		/// <summary>
		/// The single placeholder takes the institution.
		/// </summary>
		static readonly IQuery _getsystemfilters = Select.From<systemcertificatefilter>()
			.Where.Column(systemcertificatefilter.Columns.INSTITUTION).Equals.Value
			.EndQuery;

		#endregion

		/// <summary>
		/// Inserts a definition row the caller built and returns the Insert result.
		/// </summary>
		public bool Insert( signaturedefinition signatureDefinition )
		{
			return this.NewDataOperation().Insert<signaturedefinition>( signatureDefinition );
		}
	}
}
