/*
 * Serializes an application update and adds one element per class, in Classes order, holding the
 * class's item ID and its X and Y positions converted to 64-bit integers. Class data is awaited
 * one class at a time, and the finished list is attached under ClassPositions.
 */
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Types;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
	internal class UpdateApplicationCommand : UpdateCommandBase<WVApplication>
	{
		public UpdateApplicationCommand(WVApplication application)
			: base(RepositoryCommandType.WorkViewUpdateApplication, application, serializeCreatedItemDataObjects: true)
		{
		}

		protected override async Task SerializeOverrideAsync(RepositoryCommandData command, WVApplication app, CancellationToken cancellation)
		{
			ElementList elementList = new ElementList("ClassPos");
			foreach (WVClass @class in app.Classes)
			{
				WVApplication.ClassData classData = await app.GetClassDataAsync(@class);
				Element classPosition = new Element
				{
					["ID"] = @class.ID.GetItemIDAsPropertyValue(),
					["X"] = Convert.ToInt64(classData.XPos),
					["Y"] = Convert.ToInt64(classData.YPos)
				};
				elementList.AddFast(classPosition);
			}
			Element classPositions = new Element("ClassPos")
			{
				["List"] = elementList
			};
			command.AddElement("ClassPositions", classPositions);
		}
	}
}
