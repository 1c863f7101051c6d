namespace ClassMetadataBrowser.ToolControls
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Resources;
    using System.Windows.Forms;

    using ClassMedataBrowser.Domain;

    public class DataGridColumnsManager
    {
        /// <summary>
        /// Name of the Id column
        /// </summary>
        private const String IdColumn = "Id";

        /// <summary>
        /// Column descriptor is used to registry the visible columns between multiple sessions per user.
        /// </summary>
        public ColumnsDescriptor Descriptor { get { return _descriptor; } }

        /// <summary>
        /// Data grid view used to setup it's columns.
        /// </summary>
        private readonly DataGridView _gridView;

        /// <summary>
        /// Column descriptor is used to registry the visible columns between multiple sessions per user.
        /// </summary>
        private readonly ColumnsDescriptor _descriptor;

        /// <summary>
        /// A null descriptor returns early and leaves both the grid and the descriptor null; later
        /// calls on this object would then throw.
        /// </summary>
        public DataGridColumnsManager(DataGridView gridView, ColumnsDescriptor descriptor)
        {
            if (descriptor == null)
                return;

            _descriptor = descriptor;
            _gridView = gridView;

            if (descriptor.NotSetup)
                SetupDescriptor();
        }

        /// <summary>
        /// Inits descriptor settings
        /// </summary>
        private void SetupDescriptor()
        {
            // On first use, every column except Id is marked as shown.
            var columns = GetColumns();

            foreach (var column in columns.Keys)
                _descriptor.ShowColumn(column);
            _descriptor.NotSetup = false;
        }

        /// <summary>
        /// Determines when a set of columns is visible
        /// </summary>
        /// <param name="columnName">Column name</param>
        /// <returns>True if visible, otherwise False</returns>
        public Boolean IsVisible(String columnName)
        {
            // Until the descriptor is set up, every column reports visible; after that the stored
            // list decides.
            if (_descriptor.NotSetup)
                return true;

            return _descriptor.VisibleColumns.Contains(columnName);
        }

        public Dictionary<String, String> GetColumns()
        {
            var columns = new Dictionary<String, String>();

            // The Id column is excluded by its header text, not its name. Two columns with the
            // same Name would make Add throw.
            _gridView.Columns.OfType<DataGridViewColumn>().
                        Where(c => c.HeaderText != IdColumn).ToList().
                        ForEach(c => columns.Add(c.Name, c.HeaderText));

            return columns;
        }

        public String GetDescription(String columnName)
        {
            // A missing or empty resource string falls back to the generic text.
            var manager = new ResourceManager(typeof(Resources));
            var value = manager.GetString(columnName);

            if (string.IsNullOrEmpty(value))
                return "This is a column description";
            return value;
        }

    }
}
