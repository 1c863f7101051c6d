/*
 * Shows a column-configuration dialog for a DataGridColumnsManager: each column the manager
 * reports becomes a grid row holding its visibility flag, display text and key. Clicking a row
 * shows that key's description beside the grid, and Apply clicks are passed on to subscribers of
 * ApplyConfiguration.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ClassMedataBrowser.Domain;
using ClassMetadataBrowser.Domain;

namespace ClassMetadataBrowser.ToolControls
{
	public partial class ConfigurationWindow : Form
	{
		private DataGridColumnsManager _manager;

		public ConfigurationWindow()
		{
			InitializeComponent();
        }

        public void AcceptColumnsManager(DataGridColumnsManager manager)
        {
            // This must be stored before populating, because ShowColumnDescription reads
            // descriptions through _manager at the end of PopulateColumns.
            _manager = manager;
            PopulateColumns(manager, manager.Descriptor);
        }

        private void PopulateColumns(DataGridColumnsManager manager, ColumnsDescriptor columnsDescriptor)
        {
            foreach (KeyValuePair<string, string> kvp in manager.GetColumns())
            {
                // The cell order matches the designer columns: the Show check box, then Column
                // Name, then the hidden key column at index 2 that ShowColumnDescription reads
                // back.
                _gridViewColumns.Rows.Add(
                    manager.IsVisible(kvp.Key), 
                    kvp.Value, 
                    kvp.Key);
            }
            ShowColumnDescription(0);
        }

        private event EventHandler _applyConfiguration;

        public event EventHandler ApplyConfiguration
        {
            add
            {
                _applyConfiguration += value;
            }
            remove
            {
                _applyConfiguration -= value;
            }
        }

        private void BtnApplyClick(object sender, EventArgs e)
        {
            // The Apply button is passed as sender, so handlers receive the button rather than
            // this window.
            if (_applyConfiguration != null)
                _applyConfiguration(sender, e);
        }

        private void BtnAlternatingRowColorClick(object sender, EventArgs e)
        {
        }

        private void BtnRowColorClick(object sender, EventArgs e)
        {
        }

        private void BtnChangeFontClick(object sender, EventArgs e)
        {
        }

        private void GridViewCellClicked(object sender, DataGridViewCellEventArgs e)
        {
            // A click on the column header arrives with RowIndex -1 and is ignored.
            if (e.RowIndex >= 0)
                ShowColumnDescription(e.RowIndex);
        }

        private void ShowColumnDescription(int rowIndex)
        {
            string descriptorKey = _gridViewColumns.Rows[rowIndex].Cells[2].Value.ToString();
            _txtColumnDescription.Text = _manager.GetDescription(descriptorKey);
        }
	}
}
