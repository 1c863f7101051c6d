/*
 * Shows the solution's files in a filterable grid and opens the ones the user picks. Bind asks the
 * provider for files that match the saved extension list and numbers them from one into a
 * DataTable. It keeps a matching Id-to-ProjectFile map, so selected rows resolve back to files
 * through their Id cell. The text box narrows the table's default view with a LIKE filter on the
 * file name. A SolutionFilesSettings object holds column widths, the search text, the extensions
 * and the search history. It is loaded through the registry settings provider and saved on focus
 * loss or by SaveSettings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ClassMetadataBrowser.Domain;
using ClassMedataBrowser.Domain;
using FenviLia;

namespace ClassMetadataBrowser.ToolControls

{
    public partial class SolutionFiles : UserControl, ClassMedataBrowser.Domain.IConsumerForm
    {
        public Button OkButton
        {
            get
            {
                return _btnOk;
            }
        }

        public Button CancelButton
        {
            get
            {
                return _btnCancel;
            }
        }

        #region Fields
        /// <summary>
        /// Maps Id to file. It is rebuilt on each Bind, with keys 1..n in the order the provider
        /// returns the files.
        /// </summary>
        private readonly Dictionary<int, ProjectFile> _map;

        private readonly DataTable _files;

        private DataGridColumnsManager _columnsManager;

        /// <summary>
        /// Kept so that BtnExtensionsClick can rebind with the same provider.
        /// </summary>
        private IMetadataProvider _provider;
        #endregion
        #region Ctor

        /// <summary>
        /// These column names must match the designer's DataPropertyName values. Their order
        /// matches the values passed to Rows.Add in Bind.
        /// </summary>
        public SolutionFiles()
        {
            InitializeComponent();
            _map = new Dictionary<int, ProjectFile>();
            _files = new DataTable();
            _files.Columns.Add(new DataColumn("Id", typeof(int)));
            _files.Columns.Add(new DataColumn("FileName", typeof(string)));
            _files.Columns.Add(new DataColumn("ProjectName", typeof(string)));
            _files.Columns.Add(new DataColumn("Path", typeof(string)));
            _files.Columns.Add(new DataColumn("Open", typeof(string)));

            _gridFiles.CellDoubleClick += CellDoubleClick;
            _gridFiles.ColumnWidthChanged += ColumnWidthChanged;
        }

        /// <summary>
        /// Only updates the in-memory settings; the widths reach storage when OnLostFocus or
        /// SaveSettings saves. The Id and link columns are not tracked.
        /// </summary>
        private void ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (e.Column.Name == _columnFileName.Name)
                _settings.ColumnFileNameWidth = e.Column.Width;
            else if (e.Column.Name == _columnProjectName.Name)
                _settings.ColumnProjectNameWidth = e.Column.Width;
            else if (e.Column.Name == _columnFullPath.Name)
                _settings.ColumnFullPathWidth = e.Column.Width;

        }

        private void CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            SelectCurrent(true);
        }

        #endregion

        #region Binding

        /// <summary>
        /// Needs the control to be on a form, because it writes FindForm().Text. With three files,
        /// the rows get Ids 1, 2 and 3. The title is Resources.Showing filled with the total row
        /// count, then the count the current filter leaves.
        /// </summary>
        public void Bind(IMetadataProvider provider)
        {
            _provider = provider;
            _map.Clear();
            _files.Clear();

            if (_settings == null)
            {
                LoadSettings();
            }

            // Extensions are split on commas without trimming, so ".cs, .xml" yields " .xml" with
            // a leading space.
            IList<ProjectFile> files = provider.GetApplicableProjectItems(_settings.Extensions.Split(','));
            int i = 0;
            foreach (ProjectFile file in files)
            {
                i++;
                _map.Add(i, file);
                _files.Rows.Add(i, file.Name, file.ProjectName, file.FilePath, "Open in Explorer");

            }
            FindForm().Text = string.Format(Resources.Showing, _files.Rows.Count, _files.DefaultView.Count);
            _gridFiles.DataSource = _files;
        }


        #endregion

        /// <summary>
        /// Up and Down move the grid selection even while the text box has focus. Returning true
        /// stops any further handling of those keys.
        /// </summary>
        protected override bool ProcessKeyPreview(ref Message m)
        {
            if (m.Msg == Utils.KeyDownConst)
            {
                switch (m.WParam.ToInt32())
                {
                    case (int)Keys.Up:
                        _gridFiles.ChangeRow(true);
                        return true;
                    case (int)Keys.Down:
                        _gridFiles.ChangeRow(false);
                        return true;
                }
            }
            return base.ProcessKeyPreview(ref m);
        }

        /// <summary>
        /// The filter applies to the table's default view: typing a[1] gives FileName like
        /// '%a[[]1[]]%'. Setting the text in LoadSettings also runs this handler.
        /// </summary>
        private void CriteriaTextChanged(object sender, EventArgs e)
        {
            _files.DefaultView.RowFilter = string.Format("FileName like '%{0}%'", EscapeLikeValue(_txtCriteria.Text));
            FindForm().Text = string.Format(Resources.Showing, _files.Rows.Count, _files.DefaultView.Count);
            _settings.SearchCriteria = _txtCriteria.Text;
        }

        /// <summary>
        /// LIKE wildcards are wrapped in brackets so they match themselves. Single quotes are
        /// doubled so the text stays inside the quoted literal: o'k becomes o''k.
        /// </summary>
        private static string EscapeLikeValue(string value)
        {
            StringBuilder escaped = new StringBuilder(value.Length);
            foreach (char ch in value)
            {
                switch (ch)
                {
                    case '[':
                    case ']':
                    case '%':
                    case '*':
                        escaped.Append('[').Append(ch).Append(']');
                        break;
                    case '\'':
                        escaped.Append("''");
                        break;
                    default:
                        escaped.Append(ch);
                        break;
                }
            }
            return escaped.ToString();
        }

        #region Utils

        /// <summary>
        /// Ids are read from each row's bound DataRowView, so filtering the view does not break the
        /// lookup. With closeWindow set, the host form gets DialogResult.OK and closes, but only
        /// when something was selected.
        /// </summary>
        public void SelectCurrent(bool closeWindow)
        {
            if (_gridFiles.SelectedCells.Count > 0)
            {

                foreach (DataGridViewRow rowView in _gridFiles.SelectedRows)
                {
                    int i = (int)((DataRowView)rowView.DataBoundItem)["Id"];
                    _map[i].Open();
                }
                if (closeWindow)
                {
                    FindForm().DialogResult = DialogResult.OK;
                    FindForm().Close();
                }
            }
        }

        #endregion

        #region Settings

        /// <summary>
        /// Replaces any existing settings object. A width of zero or less keeps the designer width.
        /// Saved history is split on commas into the autocomplete source.
        /// </summary>
        private void LoadSettings()
        {
            _settings = new SolutionFilesSettings();

            FenviLia.Settings.GetSettingsWithRegistryProvider().Load(_settings);
            if (!string.IsNullOrEmpty(_settings.CreteriaHistory))
            {
                AutoCompleteStringCollection col = new AutoCompleteStringCollection();
                _settings.CreteriaHistory.Split(',').ToList().ForEach(x =>
                {
                    col.Add(x);
                });
                _txtCriteria.AutoCompleteCustomSource = col;
            }
            if (_settings.ColumnFileNameWidth > 0)
            {
                _gridFiles.Columns[_columnFileName.Name].Width = _settings.ColumnFileNameWidth;
            }
            if (_settings.ColumnProjectNameWidth > 0)
            {
                _gridFiles.Columns[_columnProjectName.Name].Width = _settings.ColumnProjectNameWidth;
            }
            if (_settings.ColumnFullPathWidth > 0)
            {
                _gridFiles.Columns[_columnFullPath.Name].Width = _settings.ColumnFullPathWidth;
            }
            if (!string.IsNullOrEmpty(_settings.SearchCriteria))
            {
                _txtCriteria.Text = _settings.SearchCriteria;
            }
        }

        private SolutionFilesSettings _settings;

        /// <summary>
        /// Loads again even if Bind already loaded settings, so in-memory changes made before this
        /// point are replaced.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            LoadSettings();
            base.OnLoad(e);
            _txtCriteria.Focus();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            Settings.GetSettingsWithRegistryProvider().Save(_settings);
            base.OnLostFocus(e);
        }

        #endregion

        /// <summary>
        /// Rebinding clears the grid and queries the provider again with the new extension string.
        /// Nothing is saved here.
        /// </summary>
        private void BtnExtensionsClick(object sender, EventArgs e)
        {
            ExtensionsForm frm = new ExtensionsForm();
            frm.InitializeExtensionsString(_settings.Extensions);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                _settings.Extensions = frm.GetExtensions();
                Bind(_provider);
            }
        }

        /// <summary>
        /// Enter in the text box opens the selected rows and closes the form.
        /// </summary>
        private void CriteriaKeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                SelectCurrent(true);
                e.Handled = true;
            }
        }

        /// <summary>
        /// History keeps about ten entries. Once it holds more than ten, the oldest entry is
        /// dropped. Either way the current text is appended. The joined
        /// string is trimmed of edge commas only in the first branch.
        /// </summary>
        public void SaveSettings()
        {
            if (_txtCriteria.AutoCompleteCustomSource.Count > 10)
            {
                _txtCriteria.AutoCompleteCustomSource.RemoveAt(0);
                _txtCriteria.AutoCompleteCustomSource.Add(_txtCriteria.Text);
                _settings.CreteriaHistory = string.Join(",", _txtCriteria.AutoCompleteCustomSource.OfType<string>().ToArray()).Trim(',');
            }
            else
            {
                // Example: with entries a, b, c and text d, this stores a,b,c,d and leaves the
                // autocomplete collection unchanged. With an empty collection it stores ,d, which
                // LoadSettings later splits into an empty entry and d.
                _settings.CreteriaHistory = string.Join(",", _txtCriteria.AutoCompleteCustomSource.OfType<string>().ToArray()).Trim(',') + ',' + _txtCriteria.Text;
            }
            Settings.GetSettingsWithRegistryProvider().Save(_settings);
        }

        public void SetFocusOnCriteria()
        {
            _txtCriteria.Focus();
            _txtCriteria.Select();
            this.ActiveControl = _txtCriteria;
        }


        /// <summary>
        /// Only the link column reacts. Double quotes are removed from the path so it stays a
        /// single quoted argument after /select,.
        /// </summary>
        private void CellContentClicked(object sender, DataGridViewCellEventArgs e)
        {
            if (_gridFiles.Columns[e.ColumnIndex].Name == _columnExploreFile.Name)
            {
                string filePath = ((DataRowView)_gridFiles.Rows[e.RowIndex].DataBoundItem)["Path"].ToString();
                Process.Start("explorer.exe", string.Format("/select,\"{0}\"", filePath.Replace("\"", string.Empty)));
            }
        }
        private void SolutionFilesKeyEnter(object sender, KeyEventArgs e)
        {
            // KeyCode & KeyData equals KeyCode, so this fires for Return with any modifier held.
            if ((e.KeyCode & e.KeyData) == Keys.Return)
            {
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// _columnsManager stays null until AcceptColumnDescriptor has been called. The designer
        /// also hides this button.
        /// </summary>
        private void BtnConfigureClick(object sender, EventArgs e)
        {
            ConfigurationWindow w = new ConfigurationWindow();
            w.AcceptColumnsManager(_columnsManager);
            w.ShowDialog();
        }

        public void AcceptColumnDescriptor(ColumnsDescriptor descriptor)
        {
            _columnsManager = new DataGridColumnsManager(_gridFiles, descriptor);
        }
    }

    /// <summary>
    /// The scalar properties are marked with SettingProperty for the registry settings provider;
    /// SolutionFilesColumns has no mark.
    /// </summary>
    public class SolutionFilesSettings
    {
        public SolutionFilesSettings()
        {
            SolutionFilesColumns = new ColumnsDescriptor();

        }

        [SettingProperty()]
        public int ColumnFileNameWidth { get; set; }

        [SettingProperty()]
        public int ColumnProjectNameWidth { get; set; }

        [SettingProperty()]
        public int ColumnFullPathWidth { get; set; }
        [SettingProperty()]
        public string SearchCriteria { get; set; }

        /// <summary>
        /// A comma-separated list that Bind splits into the extensions passed to the provider.
        /// </summary>
        [SettingProperty(".cs,.xml,.resx,.config,.js")]
        public string Extensions { get; set; }

        /// <summary>
        /// Comma-joined search history, written by SaveSettings and read back by LoadSettings.
        /// </summary>
        [SettingProperty()]
        public string CreteriaHistory { get; set; }

        public ColumnsDescriptor SolutionFilesColumns { get; set; }
    }

    public static class Utils
    {
        /// <summary>
        /// Compared with Message.Msg in ProcessKeyPreview.
        /// </summary>
        public const int KeyDownConst = 256;
        /// <summary>
        /// Moves a single-row selection by one and scrolls the new row to the top. With no
        /// selection the start index is 0, so Down selects row 1 and Up selects nothing. The
        /// selection is cleared before the bounds check, so moving past the first or last row
        /// leaves no row selected.
        /// </summary>
        public static void ChangeRow(this DataGridView gridView, bool up)
        {

            int toSelect;
            int selectedRowIndex = 0;
            if (gridView.SelectedRows.Count > 0)
            {
                selectedRowIndex = gridView.SelectedRows[0].Index;
            }
            if (up)
            {
                toSelect = selectedRowIndex - 1;
            }
            else
            {
                toSelect = selectedRowIndex + 1;
            }
            gridView.ClearSelection();
            if (toSelect >= 0 && toSelect < gridView.Rows.Count)
            {
                gridView.Rows[toSelect].Selected = true;
                gridView.FirstDisplayedScrollingRowIndex = toSelect;
            }
        }
    }
}
