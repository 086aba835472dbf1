using Meldanix.Core.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Meldanix.Core.Unity
{
	/// <summary>
	/// Represents a collection of data access methods for accessing the Unity Template database
	/// tables via the <see cref="DatabaseContext"/>.
	/// </summary>
	internal class TemplateDataAccess
	{
		private readonly DatabaseContext _databaseContext;
		private string dataSourceName;
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="TemplateDataAccess"/> class.
		/// </summary>
		/// <param name="session">The session to use for the data source and permission context.</param>
		/// <exception cref="ArgumentNullException"><paramref name="session"/> is null.</exception>
		public TemplateDataAccess(Session session)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			this.dataSourceName = session.DataSourceName;
			_databaseContext = new DatabaseContext(this.dataSourceName);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TemplateDataAccess"/> class.
		/// </summary>
		/// <param name="dbContext">The database context to use for requests and data source context.</param>
		/// <exception cref="ArgumentNullException"><paramref name="dbContext"/> is null.</exception>
		public TemplateDataAccess(DatabaseContext dbContext)
		{
			if (dbContext == null)
			{
				throw new ArgumentNullException("dbContext");
			}

			this.dataSourceName = dbContext.DataSourceName;
			_databaseContext = dbContext;
		}
		#endregion

		/// <summary>
		/// Returns a template using the ID.
		/// </summary>
		/// <param name="id">The ID that identifies the template.</param>
		/// <returns>The associated template, or null, if the ID could not be resolved.</returns>
		public TemplateInfo GetTemplate(long id)
		{
			TemplateInfo template = GetTemplateInfoById(id);
			if (template != null)
			{
				IQuery query = Select
					.From<unitytemplatedata>()
					.Where.Column(unitytemplatedata.Columns.UNITYTEMPLATENUM).Equals.Value
					.OrderAscendingBy.Column(unitytemplatedata.Columns.SEQNUM)
					.EndQuery;

				var templateFragments = _databaseContext.Execute(query, id);
				IList<TemplateData> templates = new List<TemplateData>();
				foreach (var item in templateFragments)
				{
					unitytemplatedata dataObject = item?.GetDataObject<unitytemplatedata>();
					if (dataObject != null)
					{
						templates.Add(new TemplateData(dataObject));
					}
				}

				StringBuilder codeBuilder = new StringBuilder(templates.Sum(s => s.SourceFragment.Length));

				for (int i = 0; i < templates.Count; i++)
				{
					TemplateData fragment = templates[i];

					codeBuilder.Append(fragment.SourceFragment);
				}

				template.Code = codeBuilder.ToString();
			}

			return template;
		}

		/// <summary>
		/// Sets a template value.
		/// </summary>
		/// <param name="template">The template value to set; nothing is stored if null.</param>
		public void SetTemplate(TemplateInfo template)
		{
			if (template == null)
			{
				return;
			}

			TemplateInfo existingTemplateInfo = GetTemplateInfoById(template.ID);

			using (DatabaseTransaction transaction = _databaseContext.BeginTransaction())
			{
				if (existingTemplateInfo != null)
				{
					_databaseContext.Delete(existingTemplateInfo.DataObject);
				}

				_databaseContext.Insert(template.DataObject);

				transaction.Commit();
			}

			//Insert Template(Code) data
			IList<unitytemplatedata> templates = new List<unitytemplatedata>();
			long seqNum = 0;

			int nMaxFragmentLength = Meldanix.Common.OnBaseUtility.CastToInt32(TableDefinitionManager
										.GetTableDefinition<unitytemplatedata>()
										.GetColumnDefinition(unitytemplatedata.Columns.UNTIYTEMPLATETEXT)
										.ColumnLength);

			foreach (var item in DataUtility.SplitLargeString(dataSourceName, template.Code, nMaxFragmentLength))
			{
				templates.Add(new unitytemplatedata
				{
					unitytemplatenum = template.ID,
					seqnum = seqNum++,
					untiytemplatetext = item
				});
			}

			IModifierQuery query = Delete<unitytemplatedata>
				.Where.Column(unitytemplatedata.Columns.UNITYTEMPLATENUM).Equals.Value
				.EndQuery;

			_databaseContext.Execute(query, template.ID);

			foreach (var item in templates)
			{
				using (DatabaseTransaction transaction = _databaseContext.BeginTransaction())
				{
					_databaseContext.Insert(item);

					transaction.Commit();
				}
			}
		}

		private TemplateInfo GetTemplateInfoById(long id)
		{
			IQuery query = Select
				.From<unitytemplateinfo>()
				.Where
				.Column(unitytemplateinfo.Columns.UNITYTEMPLATENUM).Equals.Value
				.EndQuery;

			var item = _databaseContext.Execute(query, id)?.SingleOrDefault();

			if (item != null)
			{
				return new TemplateInfo(item?.GetDataObject<unitytemplateinfo>());
			}

			return null;
		}
	}
}
