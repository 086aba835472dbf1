/*
 * Lets composition scripts read and set placeholder values across the requested template and the
 * fragments it pulls in from other templates. The constructor indexes fragment placeholders by
 * their source template's ID and name, and builds the ServiceScriptingContext from the request's
 * document, object and XML. GetField and SetFieldData use the main placeholder list when the
 * template matches the requested one, and the indexed fragments otherwise.
 */
using Meldanix.Common.Core.DocumentComposition;
using Meldanix.DocumentComposition.Core.Composer;
using Meldanix.DocumentComposition.Core.Modules;
using Meldanix.Unity.Scripts.Engine;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Meldanix.DocumentComposition.Scripting;

namespace Meldanix.DocumentComposition.Core.Scripting
{
	[ComVisible(true)]
	public class TemplateScripter : ITemplateScripter
	{
		private ServiceScriptingContext _ssc;
		private ISession _session;
		private DocumentRequestInfo _requestInfo;
		private PlaceholderDataList _placeholders;
		/// <summary>
		/// Caches templates by ID, so getTemplateName fetches each template at most once.
		/// </summary>
		private Dictionary<long, TemplateInfo> templates = new Dictionary<long, TemplateInfo>();
		/// <summary>
		/// Both dictionaries hold the same List for a template, so a fragment added through one is
		/// seen through the other. Names compare case-insensitively.
		/// </summary>
		private Dictionary<string, List<Fragment>> _nameToFragment = new Dictionary<string, List<Fragment>>(StringComparer.OrdinalIgnoreCase);
		private Dictionary<long, List<Fragment>> _idToFragment = new Dictionary<long, List<Meldanix.DocumentComposition.Core.Composer.Fragment>>();

		public object ServiceScriptingContext => _ssc;

		internal TemplateScripter(DocumentRequestInfo requestInfo, PlaceholderDataList placeholders, ISession session)
		{
			this._session = session;
			this._requestInfo = requestInfo;
			this._placeholders = placeholders;

			foreach (PlaceholderData ph in placeholders)
			{
				FragmentPlaceholderData frph = ph as FragmentPlaceholderData;
				// Fragments flagged IsSameTemplate are left out of both indexes.
				if (frph != null && !frph.IsSameTemplate)
				{
					Fragment fragment = frph.Value as Fragment;
					if (fragment != null)
					{
						string fragTemplateName = this.getTemplateName(frph.FullFragmentID.TemplateID);
						List<Fragment> fragList;
						// The name entry is added only with a template ID's first fragment, and
						// Dictionary.Add throws if two IDs resolve to names that are equal
						// ignoring case.
						if (!this._idToFragment.TryGetValue(frph.FullFragmentID.TemplateID, out fragList))
						{
							fragList = new List<Fragment>();
							this._idToFragment.Add(frph.FullFragmentID.TemplateID, fragList);
							this._nameToFragment.Add(fragTemplateName, fragList);
						}
						fragList.Add(fragment);
					}
				}
			}

			_ssc = new ServiceScriptingContext(session.ID);
			// Only positive IDs build contexts; zero or below means there is no source.
			if (requestInfo.DocID > 0)
			{
				_ssc.SourceDocument= new DocumentContext(requestInfo.DocID, session);
			}
			if (requestInfo.ObjectID > 0)
			{
				_ssc.SourceObject = new ObjectContext(requestInfo.ObjectID, session);
			}
			if (!StringUtils.IsNullOrEmpty(requestInfo.Xml))
			{
				_ssc.SourceXml = requestInfo.Xml;
			}
		}

		public FieldScripter GetField(string template, string field)
		{
			// Here the template name matches ignoring case but the field name must match exactly,
			// and the first match wins. SetFieldData instead matches fields ignoring case and sets
			// every match.
			if (string.Compare(template, _requestInfo.TemplateInfo.Name, true) == 0)
			{
				foreach (PlaceholderData ph in _placeholders)
				{
					if (ph.Name == field)
					{
						return new FieldScripter(ph);
					}
				}
			}
			else
			{
				List<Fragment> fraList;
				if (this._nameToFragment.TryGetValue(template, out fraList))
				{
					foreach (Fragment frag in fraList)
					{
						foreach (PlaceholderData ph in frag.PlaceholderDataList)
						{
							if (ph.Name == field)
							{
								return new FieldScripter(ph);
							}
						}
					}
				}
			}
			// Returns null when the template is unknown or no placeholder has that name.
			return null;
		}

		public void SetFieldData(string template, string field, string val)
		{
			if (string.Compare(template, _requestInfo.TemplateInfo.Name, true) == 0)
			{
				setPlaceholderValue(field, val, _placeholders);
			}
			else
			{
				List<Fragment> fraList;
				if (this._nameToFragment.TryGetValue(template, out fraList))
				{
					foreach (Fragment frag in fraList)
					{
						PlaceholderDataList phdl = frag.PlaceholderDataList;
						setPlaceholderValue(field, val, phdl);
					}
				}
			}
		}

		public void SetFieldData(long templateID, string field, string val)
		{
			// Example: if the requested template's ID is 10, SetFieldData(10, ...) sets the main
			// placeholders and SetFieldData(7, ...) sets every fragment indexed under template 7.
			// An unknown ID does nothing.
			if (templateID == _requestInfo.TemplateInfo.ID)
			{
				setPlaceholderValue(field, val, _placeholders);
			}
			else
			{
				List<Fragment> fraList;
				if (this._idToFragment.TryGetValue(templateID, out fraList))
				{
					foreach (Fragment frag in fraList)
					{
						PlaceholderDataList phdl = frag.PlaceholderDataList;
						setPlaceholderValue(field, val, phdl);
					}
				}

			}
		}

		private static void setPlaceholderValue(string placeholderName, string val, PlaceholderDataList placeholders)
		{
			foreach (PlaceholderData ph in placeholders)
			{
				if (string.Compare(ph.Name, placeholderName, true) == 0
					&& ph.PlaceholderContents == Shared.PlaceholderContents.Value)
				{
					ph.Value = val;
				}
			}
		}

		private string getTemplateName(long templateID)
		{
			// The Module is disposed after each lookup, cache hits included.
			using (Modules.Module module = new Modules.Module(_session))
			{
				TemplateInfo templateInfo;
				if (!this.templates.TryGetValue(templateID, out templateInfo))
				{
					templateInfo = module.GetTemplate(templateID).ToTemplateInfo();
					this.templates.Add(templateID, templateInfo);
				}
				return templateInfo.Name;
			}
		}
	}
}
