/*
 * Serializes a class update and always sends whether its ODBC password changed. For local or
 * linked external classes it also attaches the data object of every attribute returned by
 * GetAttributesAsync, in that order; other classes send no attribute data.
 */
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using FenteLor;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
	public class UpdateClassCommand : UpdateCommandBase<WVClass>
	{
		public UpdateClassCommand(WVClass wvClass)
			: base(RepositoryCommandType.WorkViewUpdateClassCommand, wvClass, serializeCreatedItemDataObjects: true)
		{
		}

		protected override async Task SerializeOverrideAsync(RepositoryCommandData command, WVClass cls, CancellationToken cancellation)
		{
			command.SetProperty("ODBCPasswordChanged", cls.ODBCPasswordChanged);
			if (cls.IsLocalOrLinkedExternal)
			{
				IEnumerable<rmattribute> source = (await cls.GetAttributesAsync(CancellationToken.None)).Select((WVAttribute x) => x.dataObject);
				command.AddDataObjects(source, "");
			}
		}
	}
}
