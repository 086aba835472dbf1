/*
 * Builds the set of MIME types, each carrying its file extensions, from two whole-table reads.
 * Both tables are read and wrapped in lists first. Each mime type row is then paired in memory
 * with the extension rows whose ihemimetypenum equals its own, and the pair is wrapped in an
 * IHEMimeType.
 */
using System;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.IHE.Data
{
	sealed internal class IHEMimeTypeDataAccess : IMimeTypeDataAccess
	{
		private static readonly IQuery _getAllFileExtensions = Select.From<ihemimetypexfileext>().EndQuery;
		private static readonly IQuery _getAllMimeTypes = Select.From<ihemimetype>().EndQuery;
		private readonly DatabaseContext _databaseContext;


		internal IHEMimeTypeDataAccess(DatabaseContext context)
		{
			this._databaseContext = context;
		}


		public IEnumerable<IMimeType> GetAllMimetypes()
		{
			var mimeTypes = this._databaseContext.Execute(IHEMimeTypeDataAccess._getAllMimeTypes);
			var xFileExts = this._databaseContext.Execute(IHEMimeTypeDataAccess._getAllFileExtensions);

			// Both results become lists up front, so the extension rows are mapped once instead of
			// on every pass the Where below makes over them.
			var mimeTypeDataObjs = new List<ihemimetype>(mimeTypes.Select(ado => ado.GetDataObject<ihemimetype>()));
			var xFileExtDataObjs = new List<ihemimetypexfileext>(xFileExts.Select(ado => ado.GetDataObject<ihemimetypexfileext>()));

			ICollection<IMimeType> itemsOut = new Collection<IMimeType>();
			foreach (var mimeType in mimeTypeDataObjs)
			{
				// This is a linear scan of all extensions for each mime type. A mime type with no
				// match gets an empty list, and an extension whose number matches no mime type is
				// left out of the output.
				var xFiles = xFileExtDataObjs.Where(f => f.ihemimetypenum == mimeType.ihemimetypenum);
				itemsOut.Add(new IHEMimeType(mimeType, new List<IHEMimeTypeXFileExtension>(xFiles.Select(e => new IHEMimeTypeXFileExtension(e)))));
			}
			// The output keeps the order in which the mime type rows came back.
			return itemsOut;
		}
	}
}
