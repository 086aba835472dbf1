/*
 * Collects what an export should contain: whole tables, single object identifiers grouped by table
 * name, map-only identifiers, exclusions and loose files on disk. Two sets fixed at creation mark
 * identifiers forced to map-only or to full reference, and they decide the IsMapOnly flag each
 * identifier gets when ExportIdentifiers is built. CreateFromExisting starts a new definition
 * seeded with the current export list as existing identifiers, so NewlyAdded later yields only
 * what was added after that point. A table cannot be both added and excluded, and whichever of
 * AddTable or ExcludeTable is called second enforces this.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared.Export {
    public sealed class ExportDefinition {
        /// <summary>
        /// The constructor replaces these initial sets with the caller's sets as given, and
        /// CreateFromExisting passes the same set instances to the copy, so both definitions share
        /// them.
        /// </summary>
        private readonly HashSet<ObjectIdentifier> _forceMapOnly = new HashSet<ObjectIdentifier>();
        private readonly HashSet<ObjectIdentifier> _forceFullReference = new HashSet<ObjectIdentifier>();

        private HashSet<string> _addedTables = new HashSet<string>();
        private HashSet<string> _excludedTables = new HashSet<string>();
        private List<string> _looseFiles = new List<string>();

        private HashSet<ExportObjectIdentifier> _existingIdentifiers = new HashSet<ExportObjectIdentifier>();
        /// <summary>
        /// Keyed by ObjectIdentifier.TableName, with each value holding the identifiers for that
        /// table; the per-table sets are created on first use.
        /// </summary>
        private StringDictionaryCI<HashSet<ObjectIdentifier>> _addedIdentifiers = new StringDictionaryCI<HashSet<ObjectIdentifier>>();
        private StringDictionaryCI<HashSet<ObjectIdentifier>> _excludedIdentifiers = new StringDictionaryCI<HashSet<ObjectIdentifier>>();
        private StringDictionaryCI<HashSet<ObjectIdentifier>> _addedMapOnlyIdentifiers = new StringDictionaryCI<HashSet<ObjectIdentifier>>();

        private ExportDefinition(HashSet<ObjectIdentifier> forcedMapOnly, HashSet<ObjectIdentifier> forcedFull) {
            this._forceMapOnly = forcedMapOnly;
            this._forceFullReference = forcedFull;
        }

        /// <summary>
        /// Copies the full ExportIdentifiers result into the new definition's existing set, along
        /// with exclusions, tables and loose files. The added and map-only maps start empty, so
        /// their entries live on only inside the existing set.
        /// </summary>
        public ExportDefinition CreateFromExisting() {
            var temp = new ExportDefinition(this._forceMapOnly, this._forceFullReference);

            temp._existingIdentifiers.AddRange(this.ExportIdentifiers);
            temp._excludedIdentifiers.AddRange(this._excludedIdentifiers);
            temp._addedTables.AddRange(this._addedTables);
            temp._excludedTables.AddRange(this._excludedTables);
            temp._looseFiles.AddRange(this._looseFiles);

            return temp;
        }

        public static ExportDefinition CreateNew(IEnumerable<ObjectIdentifier> forcedMapOnly, IEnumerable<ObjectIdentifier> forcedFullReference) {
            var result = new ExportDefinition(forcedMapOnly.ToHashSet(), forcedFullReference.ToHashSet());

            return result;
        }

        /// <summary>
        /// Adding the same identifier twice keeps a single entry, because each per-table bucket is
        /// a HashSet.
        /// </summary>
        public void AddObject(ObjectIdentifier id) {
            if(!_addedIdentifiers.ContainsKey(id.TableName)) {
                _addedIdentifiers.Add(id.TableName, new HashSet<ObjectIdentifier>());
            }
            _addedIdentifiers[id.TableName].Add(id);
        }

        public void AddMapOnlyObject(ObjectIdentifier id) {
            if(!_addedMapOnlyIdentifiers.ContainsKey(id.TableName)) {
                _addedMapOnlyIdentifiers.Add(id.TableName, new HashSet<ObjectIdentifier>());
            }
            _addedMapOnlyIdentifiers[id.TableName].Add(id);
        }

        public void ExcludeObject(ObjectIdentifier id) {
            if(!_excludedIdentifiers.ContainsKey(id.TableName)) {
                _excludedIdentifiers.Add(id.TableName, new HashSet<ObjectIdentifier>());
            }
            _excludedIdentifiers[id.TableName].Add(id);
        }

        public void AddTable(string tableName) {
            // Trimming happens before both the empty check and storage, so " Orders " and "Orders"
            // are one entry, and an all-whitespace name throws.
            tableName = tableName.Trim();
            if(tableName.Length < 1) {
                throw new ArgumentException("You specified an invalid table name (empty string) for export.");
            }
            if(this._excludedTables.Contains(tableName)) { // Don't allow both include and exclud... That makes no sense...
                throw new ArgumentException(string.Format("You have already excluded '{0}'. You cannot add and exclude the same table", tableName));
            }
            this._addedTables.Add(tableName);
        }

        public void ExcludeTable(string tableName) {
            tableName = tableName.Trim();
            if(tableName.Length < 1) {
                throw new ArgumentException("You specified an invalid table name (empty string) for excluding.");
            }
            if(this._addedTables.Contains(tableName)) { // Don't allow both include and exclud... That makes no sense...
                throw new ArgumentException(string.Format("You have already added '{0}'. You cannot add and exclude the same table", tableName));
            }
            this._excludedTables.Add(tableName);
        }

        public void AddLooseFile(string filePath) {
            // A path that does not exist at call time is dropped without error, and a path already
            // listed is not added a second time.
            if(System.IO.File.Exists(filePath)) {
                if(!this._looseFiles.Contains(filePath)) {
                    this._looseFiles.Add(filePath);
                }
            }
        }

        public bool HasTypesToExport {
            get { return this.HasTablesToExport || this.HasObjectsToExport; }
        }

        /// <summary>
        /// Yields table names in three passes: explicitly added tables first, then tables of added
        /// identifiers not yet listed, then tables known only from map-only or existing
        /// identifiers. The Union removes duplicates within the last pass. Excluded tables are not
        /// filtered out here.
        /// </summary>
        public IEnumerable<string> TypesToExport {
            get {
                foreach(string tName in this._addedTables) { // Always Include all added tables
                    yield return tName;
                }
                foreach(string tName in this._addedIdentifiers.Keys) {
                    if(!_addedTables.Contains(tName)) {
                        yield return tName;
                    }
                }
                foreach(string tName in this._addedMapOnlyIdentifiers.Keys.Union(_existingIdentifiers.Select(i => i.Identifier.TableName))) {
                    if(!this._addedTables.Contains(tName) && !this._addedIdentifiers.ContainsKey(tName)) {
                        yield return tName;
                    }
                }
            }
        }

        public bool HasTablesToExport { get { return this._addedTables.Count > 0; } }
        public IEnumerable<string> TablesToExport {
            get {
                foreach(string tName in this._addedTables) { // Always Include all added tables
                    yield return tName;
                }
            }
        }

        public bool HasLooseFilesToExport { get { return this._looseFiles.Count > 0; } }
        public IReadOnlyCollection<string> LooseFilesToExport { get { return this._looseFiles; } }


        /// <summary>
        /// Used to determine if we have any objects to export
        /// </summary>
        public bool HasObjectsToExport {
            // Loose files count as objects, so a definition holding only loose files still reports
            // HasObjectsToExport and therefore HasTypesToExport.
            get { return this._addedIdentifiers.Any() || this.LooseFilesToExport.Any() || _addedMapOnlyIdentifiers.Any() || _existingIdentifiers.Any(); }
        }

        public IEnumerable<ExportObjectIdentifier> ExportIdentifiers {
            get {
                IEnumerable<ExportObjectIdentifier> tables = this._addedTables.Select(t => new ExportObjectIdentifier(new ObjectIdentifier(t)));
                // Added objects become full references unless they are in the forced map-only set.
                // Map-only objects on the next line stay map-only unless they are in the forced
                // full-reference set.
                IEnumerable<ExportObjectIdentifier> toExport = this._addedIdentifiers.Values.SelectMany(p => p).Select(i => new ExportObjectIdentifier(i, this._forceMapOnly.Contains(i)));
                IEnumerable<ExportObjectIdentifier> forcedMapOnlyIds = this._addedMapOnlyIdentifiers.Values.SelectMany(p => p).Select(i => new ExportObjectIdentifier(i, !this._forceFullReference.Contains(i)));
                // Distinct uses ExportObjectIdentifier equality, which includes IsMapOnly. The
                // same ObjectIdentifier can therefore appear twice, once map-only and once full,
                // for example when it was given to both AddObject and AddMapOnlyObject.
                return tables.Concat(toExport).Concat(forcedMapOnlyIds).Concat(this._existingIdentifiers).Distinct();
            }
        }

        public IEnumerable<ExportObjectIdentifier> NewlyAdded {
            // Except uses the same flag-sensitive equality, so an existing identifier that returns
            // with a different map-only flag counts as newly added.
            get { return this.ExportIdentifiers.Except(this._existingIdentifiers); }
        }

        public bool IsForcedMapOnly(ObjectIdentifier id) {
            return this._forceMapOnly.Contains(id);
        }

        public bool IsForcedFullReference(ObjectIdentifier id) {
            return this._forceFullReference.Contains(id);
        }

        public bool IsTableExcluded(string table) {
            return this._excludedTables.Contains(table);
        }

        public IEnumerable<ObjectIdentifier> ExcludedIdentifiers {
            get { return this._excludedIdentifiers.Values.SelectMany(h => h); }
        }

        /// <summary>
        /// Looks in the added objects under the table name first, then in the existing set. The
        /// existing lookup builds a non-map-only wrapper, so an existing identifier stored as
        /// map-only does not match, and map-only additions are never consulted.
        /// </summary>
        public bool ContainsItem(string tableName, string columnName, string columnValue) {
            bool result = false;
            if(this._addedIdentifiers.TryGetValue(tableName, out var addedIds) && addedIds.Contains(new ObjectIdentifier(tableName, columnName, columnValue))) {
                result = true;
            } else if(this._existingIdentifiers.Contains(new ExportObjectIdentifier(new ObjectIdentifier(tableName, columnName, columnValue)))) {
                result = true;
            }
            return result;
        }
    }
}
