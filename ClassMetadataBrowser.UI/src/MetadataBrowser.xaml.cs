/*
 * Drives a searchable list of metadata objects. BindMetadata stores the provider's list and swaps
 * the loading panel for the loaded panel, and each change to the criteria text reruns Filter to
 * rebind the ListView. Name and Project column widths and the criteria text are restored from
 * per-user roaming settings on Loaded. They are written back on Unloaded or when Select runs. Keys
 * pressed in the criteria box move the list selection.
 */
using ClassMetadataBrowser.Domain;
using FenviLia;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ClassMetadataBrowser.UI
{
    public partial class MetadataBrowser
    {
        protected SettingsState State { get; set; }

        public IHost HostWindow { get; set; }

        /// <summary>
        /// The one object that Load fills on Loaded and that SaveSettings refills and passes to
        /// Save, so both directions share this instance.
        /// </summary>
        private readonly SettingsState _state = new SettingsState {};

        public MetadataBrowser()
        {
            this.InitializeComponent();
        }

        private void SaveSettings()
        {
            var settings = Settings.GetSettingsWithConfigurationFileProvider(ConfigurationUserLevel.PerUserRoaming);

            // Columns 1 and 2 are read by index to match the indexes UserControlLoaded writes to;
            // column 0 is not persisted.
            var gridView = (GridView)_listView.View;
            _state.NameColumnWidth = gridView.Columns[1].Width;         // Name
            _state.ProjectColumnWidth = gridView.Columns[2].Width;      // Project

            _state.Criteria = _txtCriteria.Text;

            settings.Save(_state);
        }

        public void RebindList(IMetadataProvider provider)
        {
            // The index is remembered because Filter may replace ItemsSource and lose the
            // selection. It is put back only if the new list is long enough: index 5 with 3
            // remaining items is not restored.
            var currentSelected = _listView.SelectedIndex;
            Filter();
            if (currentSelected < _listView.Items.Count)
            {
                _listView.SelectedIndex = currentSelected;
            }
        }

        public void BindMetadata(IMetadataProvider provider)
        {
            _list = provider.Metadata;

            // Clearing ItemsSource first drops the previous list from the view before Filter
            // assigns the new one.
            _listView.ItemsSource = null;
            _listView.IsEnabled = true;
            _txtCriteria.IsEnabled = true;

            _panelLoaded.Visibility = Visibility.Visible;
            _panelLoading.Visibility = Visibility.Collapsed;
            _splitor.Visibility = Visibility.Visible;
            // For a provider holding 120 objects the label reads "120 items loaded".
            _itemsLoaded.Text = string.Format("{0} items loaded", provider.Metadata.Count);

            Filter();
        }

        public void Clear()
        {
            // With _list null, Filter returns at once, so typing while loading leaves the ListView
            // unchanged.
            _list = null;
            _panelLoaded.Visibility = Visibility.Collapsed;
            _panelLoading.Visibility = Visibility.Visible;
            _splitor.Visibility = Visibility.Collapsed;
        }

        private IList<MetadataObjectBase> _list;

        private void TxtCriteriaTextChanged(object sender, TextChangedEventArgs e)
        {
            Filter();
        }

        /// <summary>
        /// Empty text shows the whole list; otherwise the match is a case-insensitive substring
        /// test on Name, so "get" matches "GetValue" and "Target". With no list bound yet, or
        /// after Clear, the ListView is left as it is.
        /// </summary>
        private void Filter()
        {
            if (_list == null)
                return;

            if (string.IsNullOrEmpty(_txtCriteria.Text))
            {
                _listView.ItemsSource = _list;
                return;
            }

            var output = from m in _list
                         where m.Name.ToLower().Contains(_txtCriteria.Text.ToLower())
                         select m;

            _listView.ItemsSource = output.Select(m => m);
            // Keeps the caret after the last typed character once the list has been rebound.
            _txtCriteria.CaretIndex = _txtCriteria.Text.Length;
        }

        private void CommandExit(object sender, ExecutedRoutedEventArgs e)
        {
            this.HostWindow.Close();
        }

        private void CommandExitCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void CommandSelected(object sender, ExecutedRoutedEventArgs e)
        {
            var selectedItem = _listView.SelectedItem as MetadataObjectBase;
            
            selectedItem.Navigate();
            // Settings are saved here as well as on Unloaded, so widths and criteria are written
            // before HostWindow.Close is called.
            this.SaveSettings();
            this.HostWindow.Close();
        }

        private void CommandSelectedCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Select is enabled only while a row is selected, so Return does nothing with an empty
            // selection.
            e.CanExecute = (_listView.SelectedItem != null);
        }

        private void ListViewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-click navigates only; unlike Select it neither saves settings nor closes the
            // host.
            var selectedItem = _listView.SelectedItem as MetadataObjectBase;

            if (selectedItem != null)
            {
                selectedItem.Navigate();
            }
        }

        private void TxtCriteriaKeyDown(object sender, KeyEventArgs e)
        {
            switch(e.Key)
            {
                case Key.Up:
                    // With nothing selected the index is -1: the first check is skipped and the
                    // second sets it to 0, selecting the first row.
                    if (_listView.SelectedIndex > 0) 
                    {
                        _listView.SelectedIndex--;
                    }

                    if (_listView.SelectedIndex < 0)
                    {
                        _listView.SelectedIndex = 0;
                    }

                    break;

                case Key.Down:
                    if (_listView.SelectedIndex < _listView.Items.Count) 
                    {
                        _listView.SelectedIndex++;
                    }

                    break;
            }

            // Scrolling keeps the new selection visible while focus stays in the text box.
            if (_listView.SelectedItem != null)
            {
                _listView.ScrollIntoView(_listView.SelectedItem);
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Code")]
        private void UserControlLoaded(object sender, RoutedEventArgs e)
        {
            var settings = Settings.GetSettingsWithConfigurationFileProvider(ConfigurationUserLevel.PerUserRoaming);
            // Widths go back to the same column indexes SaveSettings reads. Setting the criteria
            // text raises TextChanged, which filters only if a list is already bound.
            settings.Load(_state);

            var gridView= (GridView)_listView.View;
            gridView.Columns[1].Width = _state.NameColumnWidth;         // Name
            gridView.Columns[2].Width = _state.ProjectColumnWidth;      // Project

            _txtCriteria.Text = _state.Criteria;
        }

        private void UserControlUnloaded(object sender, RoutedEventArgs e)
        {
            this.SaveSettings();
        }
    }
}
