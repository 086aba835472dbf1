/*
 * Keeps a list of repository records, with lookups by name, by ID, by position and by document
 * type ID. The document type lookup goes through a Hashtable held in a static field, so every
 * instance shares it. The table is rebuilt from the database's repositories whenever its size
 * differs from this list's Count. Setting Dirty to true empties the table, which forces a rebuild
 * on the next lookup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;

namespace Meldanix.SAPIntegration.Common.Data
{
    public class RepositoryInfoList
    {
        private List<RepositoryInfo> repositoryInfoList;
        private static Hashtable _repositoriesHash = new Hashtable();
        /// <summary>
        /// Only the Dirty setter clears the shared table; this starting value of true does not.
        /// </summary>
        private bool _dirty = true;

        public RepositoryInfoList()
        {
            this.repositoryInfoList = new List<RepositoryInfo>();
        }

        public RepositoryInfoList(List<RepositoryInfo> list)
        {
            this.repositoryInfoList = list;
        }

        public List<RepositoryInfo> getsapRepositoryInfoList()
        {
            return repositoryInfoList;
        }

        public bool Dirty
        {
            get { return _dirty; }
            set
            {
                _dirty = value;
                if (_dirty)
                {
                    _repositoriesHash.Clear();
                }
            }
        }

        public long Count
        {
            get
            {
                return repositoryInfoList.Count;
            }
        }

        private Hashtable GetRepositoriesDocTypeIDHash()
        {
            var dataAccess = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
            // The cache is judged valid by size alone. If the table holds as many entries as this
            // list, for example 3 and 3, it is returned as it is. After Dirty is set to true it
            // holds 0, so the next call rebuilds it.
            if (this.Count == _repositoriesHash.Count)
            {
                return _repositoriesHash;
            }

            lock (_repositoriesHash)
            {
                if (this.Count != _repositoriesHash.Count)
                {
                    var repoInfoList = dataAccess.GetRepositories();
                    try
                    {
                        // Hashtable.Add throws on a repeated key, so two repositories that share a
                        // document type end up in the catch below. Any failure while building the
                        // table is reported with the duplicate message.
                        _repositoriesHash = repoInfoList.GenerateHash("DocumentTypeId");
                    }
                    catch
                    {
                        throw new Exception("Duplicate document types detected. Documents types must correspond to unique repositories.");
                    }
                }
            }
            return _repositoriesHash;
        }

        public RepositoryInfo GetRepositoryByDoctypeID(long DocTypeID)
        {
            // Returns null when no repository has that document type ID.
            return (RepositoryInfo) GetRepositoriesDocTypeIDHash()[DocTypeID];
        }

        public Hashtable GenerateHash(string strLookup)
        {

            if (strLookup == "" || strLookup == null)
            {
                strLookup = "ID";
            }

            Hashtable retHash = new Hashtable();
            for (int i = 0; i < this.Count; i++)
            {
                var repInfo = repositoryInfoList[i];
                // Reads the named public property by reflection, so strLookup must match a
                // property name exactly. A name with no such property fails when its getter is
                // looked up.
                var key = repInfo.GetType().GetProperty(strLookup).GetGetMethod(false).Invoke(repInfo, null);
                retHash.Add(key, repInfo);
            }

            return retHash;
        }

        public RepositoryInfo Find(string key)
        {
            foreach (RepositoryInfo item in repositoryInfoList)
            {
                string name = item.Name;
                // Names are compared upper-cased, so the match ignores case, and the first match
                // wins.
                if (name.ToUpper().Equals(key.ToUpper()))
                {
                    return item;
                }
            }

            return null;
        }

        public RepositoryInfo Find(long repositoryId)
        {
            foreach (RepositoryInfo item in repositoryInfoList)
            {
                var id = item.ID;
                if (id == repositoryId)
                {
                    return item;
                }
            }

            return null;
        }

        public void Add(RepositoryInfo repositoryInfo)
        {
            this.repositoryInfoList.Add(repositoryInfo);
        }

        public RepositoryInfo getRepositorybyIndex(int index)
        {
            return (RepositoryInfo)repositoryInfoList[index];
        }
    }
}
