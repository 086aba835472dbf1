using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Core.Healthcare;
using Meldanix.Core.Healthcare.SearchFields;
using Meldanix.Localization;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Meldanix.Core.MedicalRecords.HealthcareFormManager
{
    internal class HealthcareFormManagerViewModel : IDisposable
    {
        internal static readonly string CacheKey = "HealthcareFormManagerViewModelCacheKey";

        #region Fields
        private HealthcareFormManagerChart _chart;
        private CategoryList _categories = new CategoryList();
        private FormSetList _formSets = new FormSetList();
        private readonly Session _session;
        private HashSet<Packet> _packets = new HashSet<Packet>();
        private Dictionary<long, HashSet<Packet>> _packetsByCategoryID = new Dictionary<long, HashSet<Packet>>();
        private bool _isDisposed;
        #endregion

        internal HealthcareFormManagerViewModel(Session session)
        {
            _session = session;
            ChartSearchViewModel = new ChartSearchViewModel(_session);
            PreviewFormDocuments = new PreviewFormDocumentCollection();
            PacketOptions = PacketOptions.GetPacketOptions(_session.DataSourceName);
            loadPacketsAndCategories();
        }

        #region Properties

        internal HealthcareFormManagerChart Chart
        {
            get { return _chart; }
        }

        internal ChartSearchViewModel ChartSearchViewModel { get; set; }

        internal CategoryList Categories
        {
            get { return _categories; }
            set { _categories = value; }
        }
        
        internal FormSetList FormSets
        {
            get { return _formSets; }
            private set { _formSets = value; }
        }

        /// <summary>
        /// Gets the current list of packets, filtered by the 
        /// selected category. If "All" is selected, this list will
        /// be all of the packets that the user currently has access too.
        /// </summary>
        internal HashSet<Packet> Packets
        {
            get { return _packets; }
        }

        internal PatientViewModel PatientViewModel { get; private set; }

        internal PreviewFormDocumentCollection PreviewFormDocuments { get; private set; }

        internal PacketOptions PacketOptions { get; private set; }
        #endregion
        /// <summary>
        /// Order matters: the form set's preview documents are deleted first, then the set is
        /// cancelled and unlinked, and only then is the view refreshed so the preview list no
        /// longer shows them.
        /// </summary>
        internal void CancelFormSet(long formSetID)
        {
            PreviewFormDocumentQuery query = new PreviewFormDocumentQuery(_session, _chart.MasterPatientIndexNumber);
            foreach (Meldanix.Core.Document document in query.GetDocumentsIgnoreSecurity())
            {
                // Every preview document must carry a form set display item; First throws if one
                // is missing, which stops the cancel before the database is touched.
                long documentFormSetID = Convert.ToInt64(document.DisplayItems.First(i => i.TokenValue == Meldanix.DisplayItemAttribute.FormSet).Value, CultureInfo.InvariantCulture);
                if (formSetID == documentFormSetID)
                {
                    // The delete privilege override only lasts for this using block, so it ends as
                    // soon as each matching document is deleted.
                    using (_session.Security.OverrideDocumentTypePrivilegeChecks(Meldanix.DocumentPrivilege.Delete))
                    {
                        document.Delete();
                    }
                }
            }

            FormSet.CancelFormSet(_session.DataSourceName, formSetID);
            //Remove from database.
            FormSet.RemoveDocumentsFromFormSet(_session.DataSourceName, formSetID);
            RefreshFormsAndDocuments();
        }

        /// <summary>
        /// Requires a chart to be loaded through RefreshViewModel first, since _chart and
        /// PatientViewModel are used without null checks.
        /// </summary>
        internal void CreateFormSet(
            long departmentID,
            long packetID,
            long localeID,
            bool isPatientLevel,
            IEnumerable<long> formIDs)
        {
            // A patient level set stores no chart number and a chart ID of 0, so it is tied only
            // to the patient index number.
            FormSet formSet = new FormSet
            {
                ChartIDNumber = isPatientLevel ? null : _chart.ChartIDNumber,
                ChartID = isPatientLevel ? 0 : _chart.ID,
                DepartmentID = departmentID,
                FormIDs = formIDs,
                LocaleID = localeID,
                MasterPatientIndexNumber = _chart.MasterPatientIndexNumber,
                PacketID = packetID,
                PatientDateOfBirth = PatientViewModel.DateOfBirth,
                PatientName = FormSet.FormatPatientName(PatientViewModel.FirstName, PatientViewModel.LastName),
                CreatedBy = Meldanix.Common.Core.HealthcareFormManager.PrfPendingSetApplication.HFMFormManager
            };
            formSet.CreateFormSet(_session);
            RefreshFormsAndDocuments();
        }

        public void RefreshFormsAndDocuments()
        {
            FormSets = FormSet.GetPendingAndInProgressFormSetsForPatient(_session.DataSourceName, _chart.MasterPatientIndexNumber);
            loadPreviewFormDocuments();
        }

        /// <summary>
        /// Runs only when a chart number or patient index number is given; a chart alpha number on
        /// its own is ignored. Returns true only when the search finds exactly one chart, and that
        /// chart is then loaded.
        /// </summary>
        internal bool PerformInitialSearch(string chartIDNumber, string chartAANumber, string masterPatientIndexNumber)
        {
            bool performedSearch = false;
            if (StringUtils.IsNotNullOrEmpty(chartIDNumber) || StringUtils.IsNotNullOrEmpty(masterPatientIndexNumber))
            {
                List<Meldanix.Core.Healthcare.QueryFields.QueryFieldBase> searchFields = new List<Meldanix.Core.Healthcare.QueryFields.QueryFieldBase>();
                if (StringUtils.IsNotNullOrEmpty(chartIDNumber))
                {
                    searchFields.Add(new ChartNumberSearchField(_session.DataSourceName, chartIDNumber) { FieldNum = 10 });
                    if (StringUtils.IsNotNullOrEmpty(chartAANumber))
                    {
                        searchFields.Add(new AlphaNumericSearchField(_session.DataSourceName, chartAANumber) { FieldNum = 169 });
                    }
                }
                if (StringUtils.IsNotNullOrEmpty(masterPatientIndexNumber))
                {
                    searchFields.Add(new AlphaNumericSearchField(_session.DataSourceName, masterPatientIndexNumber) { FieldNum = 1 });
                }
                ChartSearchViewModel.ExecuteSearch(searchFields);
                var results = ChartSearchViewModel.GetSearchResults();
                if (results.Count == 1)
                {
                    performedSearch = true;
                    RefreshViewModel(results.First().ID);
                }
            }
            return performedSearch;
        }

        /// <summary>
        /// The patient view model is looked up by the chart's numeric patient index, while form
        /// sets and documents use the patient index number string.
        /// </summary>
        internal void RefreshViewModel(long chartID)
        {
            _chart = HealthcareFormManagerChart.GetChart(_session.DataSourceName, chartID);
            PatientViewModel = PatientViewModel.GetPatientViewModel(_session, _chart.MasterPatientIndex);
            RefreshFormsAndDocuments();
        }

        private void loadPacketsAndCategories()
        {
            //packets is a list of all packets that the user has access to, indexed by category.
            PacketList packets = Packet.GetAuthorizedCategoriesAndPackets(_session.DataSourceName, _session.User.ID);
            CategoryList categories = new CategoryList(); //list of all categories the user has access to.

            //Now, create categories that have packets - not all categories have packets - we don't want them in the categories list then.
            //The packet list gives us all packets and the categories they have.
            //We flesh out the category list that the user has access to from the packets that we know they have access to.
            foreach (Packet packet in packets)
            {
                foreach (Category category in packet.CategoryList)
                {
                    if (!categories.ContainsID(category.ID))
                    {
                        categories.Add(category);
                    }
                }
            }
            
            //Now assign all of the packets to their categories.
            //If a packet doesn't have a category, that shouldn't be possible, so we won't worry about it.
            foreach (Category category in categories)
            {
                // Disabled packets are left out of each category, but they still make their
                // categories show up in the list built above.
                IEnumerable<Packet> packetsInCategory = packets.Where(packet => packet.CategoryList.ContainsID(category.ID) && packet.Enabled);

                HashSet<Packet> packetsForThisCategory;
                if (!_packetsByCategoryID.TryGetValue(category.ID, out packetsForThisCategory))
                {
                    packetsForThisCategory = new HashSet<Packet>();
                    _packetsByCategoryID.Add(category.ID, packetsForThisCategory);
                }

                packetsForThisCategory.AddRange(packetsInCategory);
            }

            //The "virtual packet and category" will be the 1st item in the categories list.
            //It will store all of the individual packets in the "All" packet for viewing.
            Category allCategory = new Category
                {
                    ID = _packetsByCategoryID.Keys.DefaultIfEmpty(0).Min() - 1,
                    Name = Strings.GetString("STR_RC_ALL")
                };
           
            // Sorting happens before the insert so that "All" stays first.
            categories.SortByName();
            categories.Insert(0, allCategory); 
            Categories = categories;

            //For this virtual packet, we need to make a new one that has everything for its "category list" because
            //of a UI quirk that is an artifact of having to show all of the categories at once, we don't show packets
            //this way.
            Packet allPacket = new Packet
            {
                Name = Strings.GetString("STR_RC_ALL"),
                ID = 2,
                CategoryList = new CategoryList()
            };

            // The "All" set starts with the virtual packet and then holds every enabled packet,
            // whatever its category.
            HashSet<Packet> packetsForPacketAllCategory = new HashSet<Packet>();
            packetsForPacketAllCategory.Add(allPacket);
            packetsForPacketAllCategory.AddRange(packets.Where(packet => packet.Enabled));

            _packetsByCategoryID.Add(allCategory.ID, packetsForPacketAllCategory);

            // Categories always holds at least the "All" entry at this point, so the default
            // selection is "All".
            if (Categories.HasItems())
            {
                SetPackets(allCategory.ID);
            }
        }

        private void loadPreviewFormDocuments()
        {
            PreviewFormDocuments.Clear();
            // With no chart loaded, the preview list is just left empty.
            if (_chart == null) return;
            PreviewFormDocumentQuery query = new PreviewFormDocumentQuery(_session, _chart.MasterPatientIndexNumber);
            foreach (Meldanix.Core.Document document in query.GetDocumentsIgnoreSecurity())
            {
                // Unlike CancelFormSet, this parse uses the current culture.
                long formSetID = Convert.ToInt64(document.DisplayItems.First(i => i.TokenValue == Meldanix.DisplayItemAttribute.FormSet).Value);
                PreviewFormDocuments.Add(new PreviewFormDocument(document, formSetID));
                // For each document listed, a view privilege override key is registered with the
                // session.
                _session.Security.AddKeyToSecurityMapList(_session.Security.OverrideDocumentPrivilegeChecks(document.ID, Meldanix.DocumentPrivilege.View));
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for a category ID that was not loaded in
        /// loadPacketsAndCategories.
        /// </summary>
        internal void SetPackets(long categoryID)
        {
            _packets = _packetsByCategoryID[categoryID];
        }
        #region Dispose

        public void Dispose()
        {
            dispose(true);
            GC.SuppressFinalize(this);
        }

        private void dispose(bool isDisposing)
		{
			if (_isDisposed)
			{
				return;
			}
			// Any exception from disposing the chart search view model is swallowed, so that
			// Dispose never throws.
			if (isDisposing)
			{
				try
				{
					this.ChartSearchViewModel.Dispose();
				}
				catch 
				{
				}
			}
			_isDisposed = true;
		}
		#endregion
    }
}
