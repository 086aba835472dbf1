/*
 * Reads, counts and replaces the links between one user and institutions in userxinstitution,
 * using static prepared queries on fresh data operations.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Data
{
    internal class InstitutionDataAccess : DataAccessBase, IInstitutionDataAccess
    {
        private Session _session;
        private string _dataSourceName;

        public InstitutionDataAccess(string dataSourceName)
            : base(dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        public InstitutionDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
            _dataSourceName = session.DataSourceName;
        }

        public InstitutionList GetInstitutionsForUser(long userID)
        {
            // Returns the institutions whose INSTITUTION value appears among the user's link rows
            // through a subquery, so duplicate links do not repeat an institution.
            return _getInstitutionsForUserQuery.ExecuteListAs<InstitutionList>(NewDataOperation(), userID);
        }

        public long GetInstitutionsForUserCount(long userID)
        {
            // Counts link rows, not distinct institutions, with SQL COUNT; reading .Value assumes
            // the count is present in the result.
            return _getInstitutionsForUserQueryCount.Execute(NewDataOperation(), userID)
                .GetSqlCount(userxinstitution.Columns.USERNUM).Value;
        }

        public void UpdateInstitutionsForUser(InstitutionList institutions, long userID)
        {
            // Deletes the existing links and inserts the new set inside one transaction scope, and
            // Commit is reached only after every insert succeeds. An empty list leaves the user
            // with no links, and an institution listed twice is inserted twice.
            using (var ts = ObtainTransactionScope())
            {
                _deleteUserXInstitution.Execute(NewDataOperation(), userID);

                foreach (Institution inst in institutions)
                {
                    var userToInst = new userxinstitution();
                    userToInst.institutionnum = inst.ID;
                    userToInst.usernum = userID;
                    userToInst.flags = 0;
                    this.NewDataOperation().Insert(userToInst);
                }
                ts.Commit();
            }
        }

        #region Prepared Queries

        private static IQuery _getInstitutionsForUserQuery =
            Select
                .From<institutions>()
                .Where.Column(institutions.Columns.INSTITUTION).InQuery(
                    Select.Columns(userxinstitution.Columns.INSTITUTIONNUM)
                    .From<userxinstitution>()
                    .Where.Column(userxinstitution.Columns.USERNUM).Equals.Value.EndQuery
                )
            .EndQuery;

        private static IQuery _getInstitutionsForUserQueryCount =
            Select.Columns(userxinstitution.Columns.USERNUM.SQLCountOf())
                .From<userxinstitution>()
                .Where.Column(userxinstitution.Columns.USERNUM).Equals.Value
            .EndQuery;

        private static IModifierQuery<userxinstitution> _deleteUserXInstitution =
            Meldanix.Data.Delete<userxinstitution>.Where.Column(userxinstitution.Columns.USERNUM).Equals.Value.EndQuery;
        #endregion Prepared Queries
    }
}
