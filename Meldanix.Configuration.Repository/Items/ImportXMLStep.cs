/*
 * Manages an import step's XML mappings, which are kept in the shared Settings.Configurations list
 * and picked out from it by type each time they are read. Adding or removing a mapping edits that
 * shared list and then raises a Mappings change notice so bindings read the list again. The remove
 * command hands off to the step passed as its parameter, which removes the currently selected
 * mapping.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Meldanix.Common;

namespace Meldanix.Configuration.Repository.Items
{
    public class RemoveImportXMLMappingCommand : ICommand
    {
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // Any other parameter, including null, is ignored without error.
            if (parameter is ImportXMLStep)
            {
                ((ImportXMLStep)parameter).RemoveSelectedMapping();
            }
        }

        public event System.EventHandler CanExecuteChanged = delegate
        { };
    }

    public class ImportXMLStep : StatusStep
    {
        private ObservableCollection<ImportXMLConfiguration> _mappings =
            new ObservableCollection<ImportXMLConfiguration>();
        private ImportXMLConfiguration _selectedMapping;

        public ImportXMLStep(StatusStep baseStep) : base(baseStep)
        {
            // Links the base step back to this wrapper.
            baseStep.SpecificStep = this;
        }

        public ObservableCollection<ImportXMLConfiguration> Mappings
        {
            get
            {
                // Filters the shared configuration list on every read, so the result reflects the
                // latest add or remove.
                var withType = Settings.Configurations.Where(match => match is ImportXMLConfiguration)?.Cast<ImportXMLConfiguration>();
                
                if (withType != null)
                {
                    return withType.ToObservableCollection();
                }

                return new ObservableCollection<ImportXMLConfiguration>();
            }
        }

        public ImportXMLConfiguration SelectedMapping
        {
            get { return _selectedMapping; }
            set { _selectedMapping = value; }
        }

        public bool IsUpdateExistingDocumentSet
        {
            // Inverse of ImportPolling: a polling mapping reads false. With no selection this
            // reports true and the setter does nothing.
            get { return SelectedMapping == null || !SelectedMapping.ImportPolling; }
            set { if (SelectedMapping != null) SelectedMapping.ImportPolling = !value; }
        }

        public bool IsAddXMLRenditionSet { get; set; }
        public bool IsAddFileWithSameNameSet { get; set; }
        public bool IsAddFileFromNodeValueSet { get; set; }

        public ICommand RemoveImportXMLMappingCommand
        {
            // Each read returns a new instance, which keeps no state.
            get { return new RemoveImportXMLMappingCommand(); }
        }

        public void AddMapping(ImportXMLConfiguration newConfig)
        {
            if (newConfig != null)
            {
                Settings.Configurations.Add(newConfig);
                // Bindings re-run the Mappings getter and so pick up the new entry.
                OnPropertyChanged("Mappings");
            }
        }

        public void RemoveSelectedMapping()
        {
            // Removes by current selection, so the view must set SelectedMapping before invoking
            // the command.
            Settings.Configurations.Remove(SelectedMapping);
            OnPropertyChanged("Mappings");
        }
    }
}
