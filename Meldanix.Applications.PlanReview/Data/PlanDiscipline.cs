using Meldanix.Core;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types.Emit;

namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    /// Discipline row wrapper, addressable by ID and by name.
    /// </summary>
    [ElementClass]
    public class PlanDiscipline : CoreDataObjectContainerDataSourceBased<eplandiscipline>, IDataIndexedById, IDataIndexedByName
    {
        #region Constructors

        public PlanDiscipline ()
        {
        }

        public PlanDiscipline (eplandiscipline discipline)
        {
            this.dataObject = discipline;
        }

        #endregion
        #region Properties

        [ElementField]
        public long ID
        {
            get
            {
                return dataObject.epdisciplinenum;
            }
            set
            {
                dataObject.epdisciplinenum = value;
            }
        }

        [ElementField]
        public string Name
        {
            get
            {
                return dataObject.disciplinename;
            }
            set
            {
                dataObject.disciplinename = value;
            }
        }

        [ElementField]
        public long Flags
        {
            get
            {
                return dataObject.flags;
            }
            set
            {
                dataObject.flags = value;
            }
        }

        [ElementField]
        public string Tag
        {
            get
            {
                return dataObject.epdisciplinetag;
            }
            set
            {
                dataObject.epdisciplinetag = value;
            }
        }

        /// <summary>
        /// Not backed by the data object, so it is not persisted.
        /// </summary>
        [ElementField]
        public long Count { get; set; }

        #endregion

        // This method is not a standard paradigm in OnBase. It does not get a collection from the session; rather it pulls the collection from the datasource
        // although it does cache it in the session. The reason for this is that discipline information really is global to OnBase, not user-specific, and
        // so to maintain a single instance of the discipline list it is safer to keep it in the session than in the user settings or a custom task pane item.
        // Please DO NOT follow this as a patern for caching collections in sessions.
        public static PlanDisciplineList GetAllDisciplinesList(string datasourcename)
        {
            return CoreUtility.GetDatasourceCollection<PlanDisciplineList>(datasourcename,
                _allDisciplinesLoader,
                CacheKey.PlanDisciplineList);
        }

        private static PlanDisciplineList loadAllDisciplines(string datasourcename)
        {
            PlanReviewDataAccess pda = new PlanReviewDataAccess(datasourcename);
            return pda.GetAllDisciplineList();
        }

        // This is the all disciplines list, having one entry for each existing discipline
        //     rather than only those disciplines which auto-set for a given session.
        public static PlanDisciplineList GetSessionDisciplineList(Session session)
            => CoreUtility.GetSessionCollection<PlanDisciplineList>(
                session,
                _sessionDisciplinesLoader,
                CacheKey.PlanDisciplineList);

        private static PlanDisciplineList loadSessionDisciplines(Session session)
        {
            PlanReviewDataAccess pda = new PlanReviewDataAccess(session.DataSourceName);
            return pda.GetDisciplineListForSession(session, GetAllDisciplinesList(session.DataSourceName));
        }

        /// <summary>
        /// Lookups go to the session list, not the datasource-wide one.
        /// </summary>
        public static PlanDiscipline GetDisciplineByIDFromCachedList(Session session, long disciplineID)
            => GetSessionDisciplineList(session).Find(disciplineID);

        /// <summary>
        /// The name match ignores case. When several disciplines match, the first one in list order
        /// is returned.
        /// </summary>
        public static PlanDiscipline GetDisciplineByNameFromCachedList(Session session, string name)
            => GetSessionDisciplineList(session).Find(d => string.Compare(d.Name, name, true) == 0);

        #region Static Variables

        /// <summary>
        /// One loader is shared across every datasource.
        /// </summary>
        private static DatasourceLoader<PlanDisciplineList> _allDisciplinesLoader =
            new DatasourceLoader<PlanDisciplineList>(loadAllDisciplines);

        /// <summary>
        /// One loader is shared across every session.
        /// </summary>
        private static SessionLoader<PlanDisciplineList> _sessionDisciplinesLoader =
            new SessionLoader<PlanDisciplineList>(loadSessionDisciplines);

        #endregion
    }

    [ElementClass]
    public class PlanDisciplineList : DataObjectList<PlanDiscipline> { }
}
