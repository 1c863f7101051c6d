namespace ClassMetadataBrowser.ToolControls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;

    using ClassMedataBrowser.Domain;

    using ClassMetadataBrowser.Domain;
    using FenviLia;

    /// <summary>
    /// Grid bound to a DataTable whose Id column is the key into _metadataMap for navigation.
    /// </summary>
    public class MembersList : UserControl, IConsumerForm
    {
        /// <summary>
        /// Properties marked SettingProperty are loaded in OnLoad and saved in SaveSettings through
        /// the registry provider.
        /// </summary>
        [SettingProperty]
        public string SearchCriteria {get;set;}

        [SettingProperty]
        public int NameColumnWidth {get;set;}

        public IHost HostWindow {get;set;}

        /// <summary>
        /// The container
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Criteria to search for member(s)
        /// </summary>
        private TextBox _txtCriteria;

        private Panel panel1;

        /// <summary>
        /// List of members
        /// </summary>
        private DataGridView _gridViewMembers;

        /// <summary>
        /// The identifier of the row
        /// </summary>
        private DataGridViewTextBoxColumn Id;

        /// <summary>
        /// Icon column
        /// </summary>
        private DataGridViewImageColumn _icon;

        /// <summary>
        /// Column representing the member's name
        /// </summary>
        private DataGridViewTextBoxColumn _memberName;

        public Button OkButton { get { return _btnOk; } }

        public Button CancelButton { get { return _btnCancel; } }

        /// <summary>
        /// Button used to add the selected member to the test method
        /// </summary>
        private Button _btnOk;

        /// <summary>
        /// Button used to close the application
        /// </summary>
        private Button _btnCancel;

        /// <summary>
        /// DataTable used to populate the grid from.
        /// </summary>
        private readonly DataTable _contents;

        /// <summary>
        /// Map that holds members id and then its associated
        /// metadata object.
        /// </summary>
        private readonly Dictionary<Int32, MetadataObjectBase> _metadataMap;

        /// <summary>
        /// Free resources used
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Method to initialize components
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this._txtCriteria = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this._btnCancel = new System.Windows.Forms.Button();
            this._btnOk = new System.Windows.Forms.Button();
            this._gridViewMembers = new System.Windows.Forms.DataGridView();
            this.Id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._icon = new System.Windows.Forms.DataGridViewImageColumn();
            this._memberName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gridViewMembers)).BeginInit();
            this.SuspendLayout();
            // 
            // _txtCriteria
            // 
            this._txtCriteria.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._txtCriteria.Location = new System.Drawing.Point(6, 6);
            this._txtCriteria.Name = "_txtCriteria";
            this._txtCriteria.Size = new System.Drawing.Size(616, 20);
            this._txtCriteria.TabIndex = 0;
            this._txtCriteria.TextChanged += new System.EventHandler(this.CriteriaTextChanged);
            this._txtCriteria.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.CriteriaKeyPress);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this._btnCancel);
            this.panel1.Controls.Add(this._btnOk);
            this.panel1.Controls.Add(this._txtCriteria);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 325);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(630, 60);
            this.panel1.TabIndex = 3;
            // 
            // _btnCancel
            // 
            this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Location = new System.Drawing.Point(466, 32);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(75, 23);
            this._btnCancel.TabIndex = 4;
            this._btnCancel.Text = "Cancel";
            this._btnCancel.UseVisualStyleBackColor = true;
            // 
            // _btnOk
            // 
            this._btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btnOk.Location = new System.Drawing.Point(547, 32);
            this._btnOk.Name = "_btnOk";
            this._btnOk.Size = new System.Drawing.Size(75, 23);
            this._btnOk.TabIndex = 3;
            this._btnOk.Text = "OK";
            this._btnOk.UseVisualStyleBackColor = true;
            // 
            // _gridViewMembers
            // 
            this._gridViewMembers.AllowUserToAddRows = false;
            this._gridViewMembers.AllowUserToDeleteRows = false;
            this._gridViewMembers.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Azure;
            this._gridViewMembers.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this._gridViewMembers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._gridViewMembers.BackgroundColor = System.Drawing.Color.White;
            this._gridViewMembers.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._gridViewMembers.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this._gridViewMembers.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this._gridViewMembers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._gridViewMembers.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Id,
            this._icon,
            this._memberName});
            this._gridViewMembers.GridColor = System.Drawing.Color.White;
            this._gridViewMembers.Location = new System.Drawing.Point(6, 6);
            this._gridViewMembers.MultiSelect = false;
            this._gridViewMembers.Name = "_gridViewMembers";
            this._gridViewMembers.ReadOnly = true;
            this._gridViewMembers.RowHeadersVisible = false;
            this._gridViewMembers.Size = new System.Drawing.Size(616, 313);
            this._gridViewMembers.TabIndex = 4;
            // 
            // Id
            // 
            this.Id.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Id.DataPropertyName = "Id";
            this.Id.HeaderText = "Id";
            this.Id.Name = "Id";
            this.Id.ReadOnly = true;
            this.Id.Visible = false;
            // 
            // _icon
            // 
            this._icon.DataPropertyName = "MemberIcon";
            this._icon.HeaderText = "Icon";
            this._icon.Name = "_icon";
            this._icon.ReadOnly = true;
            this._icon.Width = 50;
            // 
            // _memberName
            // 
            this._memberName.DataPropertyName = "MemberName";
            this._memberName.HeaderText = "Name";
            this._memberName.Name = "_memberName";
            this._memberName.ReadOnly = true;
            // 
            // MembersList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._gridViewMembers);
            this.Controls.Add(this.panel1);
            this.Name = "MembersList";
            this.Size = new System.Drawing.Size(630, 385);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gridViewMembers)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// MemberList default creator.
        /// </summary>
        public MembersList()
        {
            InitializeComponent();

            Initialize();

            // These column names must match the DataPropertyName values set in
            // InitializeComponent, and RowFilter refers to MemberName.
            _contents = new DataTable();
            _contents.Columns.Add(new DataColumn("Id", typeof(int)));
            _contents.Columns.Add(new DataColumn("MemberIcon", typeof(Bitmap)));
            _contents.Columns.Add(new DataColumn("MemberName"));

            _gridViewMembers.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _metadataMap = new Dictionary<int, MetadataObjectBase>();
        }

        private void Initialize()
        {
            _gridViewMembers.CellDoubleClick += CellDoubleClick;

            _gridViewMembers.ColumnWidthChanged += ColumnWidthChanged;
        }

        private void ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            // Only the name column width is persisted; the other columns keep their designer
            // widths.
            if (e.Column.Name == _memberName.Name)
                NameColumnWidth = e.Column.Width;
        }

        /// <summary>
        /// Event handler method that is called everytime the user double clicks a cell. 
        /// This method will set the input parameters that will be used to create the
        /// corresponding code.
        /// </summary>
        /// <param name="sender">A Generated DataGrid</param>
        /// <param name="e">Event Arguments that contains a reference to the event</param>
        private void CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            SelectCurrent(true);
        }

        /// <summary>
        /// Method that adds a row to the DataGrid Members for every metadata object.
        /// </summary>
        /// <param name="provider">Provider holding the metadata to list</param>
        public void Bind(IMetadataProvider provider)
        {
            // Ids restart at 1 on every bind, so the table and the map are cleared together and
            // must stay in step.
            _contents.Clear();
            _metadataMap.Clear();
            var visitor = new MetadataImage();
            var count = 0;

            foreach (var m in provider.Metadata)
            {
                count++;

                m.Accept(visitor);

                // The top-left pixel colour is treated as the background and made transparent on
                // the Bitmap that Icon returns.
                visitor.Icon.MakeTransparent(visitor.Icon.GetPixel(0, 0));

                // Ids are 1-based: the first member gets Id 1, the second Id 2.
                _contents.Rows.Add(new object[] { count, visitor.Icon, m.Name });

                _metadataMap.Add(count, m);
            }

            BindGrid();
        }

        /// <summary>
        /// Method used to bind the DataGrid that contains the list of available members
        /// to generate the test methods with.
        /// </summary>
        private void BindGrid()
        {
            // The grid shows the table's DefaultView, so a RowFilter already set keeps applying
            // after a rebind.
            _gridViewMembers.DataSource = _contents;
        }

        /// <summary>
        /// Event handle method that controls the values entered by the user, and
        /// filters the member to be added to the results DataTable.
        /// </summary>
        /// <param name="sender">Generated TextBox control</param>
        /// <param name="e">Event arguments that contain the current event raised</param>
        private void CriteriaTextChanged(object sender, EventArgs e)
        {
            // The escaped text sits between wildcards, so it matches anywhere in the name. Typing
            // 50% gives the filter '%50[%]%'. A DataTable compares case-insensitively by default.
            _contents.DefaultView.RowFilter = string.Format("MemberName like '%{0}%'", EscapeLikeValue(_txtCriteria.Text));
            SearchCriteria = _txtCriteria.Text;
        }

        /// <summary>
        /// Escapes a value so it is matched literally inside a LIKE filter expression.
        /// </summary>
        /// <param name="value">Text entered by the user</param>
        /// <returns>The escaped text</returns>
        private static string EscapeLikeValue(string value)
        {
            var builder = new StringBuilder();

            // Null is treated as empty, which gives '%%' and shows every row.
            foreach (var ch in value ?? string.Empty)
            {
                switch (ch)
                {
                    case '[':
                    case ']':
                    case '*':
                    case '%':
                        // Brackets make a wildcard or bracket character match literally in a
                        // DataColumn expression.
                        builder.Append('[').Append(ch).Append(']');
                        break;
                    case '\'':
                        // A single quote is doubled because the value sits inside a quoted string
                        // literal.
                        builder.Append("''");
                        break;
                    default:
                        builder.Append(ch);
                        break;
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Processes Windows messages filter key processing
        /// before the message is dispatched.
        /// </summary>
        /// <param name="m">a generated message</param>
        /// <returns>returns false to continue processing message dispatching</returns>
        protected override bool ProcessKeyPreview(ref Message m)
        {
            // Returning true consumes the key, so the row changes while the caret in the text box
            // stays put.
            if (m.Msg == Utils.KeyDownConst)
            {
                switch (m.WParam.ToInt32())
                {
                    case (int)Keys.Up:
                        Utils.ChangeRow(_gridViewMembers, true);
                        return true;
                    case (int)Keys.Down:
                        Utils.ChangeRow(_gridViewMembers, false);
                        return true;
                }
            }
            return base.ProcessKeyPreview(ref m);
        }

        /// <summary>
        /// Method used to clean the UI
        /// </summary>
        internal void Clear()
        {
        }

        /// <summary>
        /// Event that checks weather the user presses 'enter' to add the new 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CriteriaKeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter navigates and closes the window. Marking the key handled keeps the text box
            // from processing it.
            if (e.KeyChar == '\r')
            {
                SelectCurrent(true);

                e.Handled = true;
            }
        }

        /// <summary>
        /// Method to be called when the user wants to navigate
        /// to the selected metadata's definition
        /// </summary>
        public void SelectCurrent(Boolean closeWindow)
        {
            // With no selection, for example when the filter hides every row, nothing happens and
            // the window stays open.
            if (_gridViewMembers.SelectedCells.Count > 0)
            {
                // The Id is read through DataBoundItem, so it comes from the data row even when
                // filtering or sorting reorders the grid rows.
                var dataRow = (DataRowView)_gridViewMembers.Rows[_gridViewMembers.SelectedCells[0].RowIndex].DataBoundItem;
                var metadata = _metadataMap[(Int32)dataRow["Id"]];

                metadata.Navigate();

                if (closeWindow)
                {
                // DialogResult is set before Close so the host's OnClosing sees OK.
                FindForm().DialogResult = DialogResult.OK;
                FindForm().Close();
                }
            }
        }

        /// <summary>
        /// Called when this control gets loaded.
        /// </summary>
        /// <param name="e">event args</param>
        protected override void OnLoad(EventArgs e)
        {
            // Settings are loaded before the base OnLoad, so Load handlers see the restored
            // values.
            FenviLia.Settings.GetSettingsWithRegistryProvider().Load(this);

            base.OnLoad(e);

            // Columns[2] is the name column by the AddRange order. Zero means no width was saved.
            if (NameColumnWidth > 0)
                _gridViewMembers.Columns[2].Width = NameColumnWidth;

            if (string.IsNullOrEmpty(SearchCriteria) == false)
            {
                // Setting the text raises CriteriaTextChanged, which reapplies the filter.
                _txtCriteria.Text = SearchCriteria;
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
        }

        public void SaveSettings()
        {
            FenviLia.Settings.GetSettingsWithRegistryProvider().Save(this);
        }

        public void SetFocusOnCriteria()
        {
            _txtCriteria.Focus();
            _txtCriteria.Select();
            ActiveControl = _txtCriteria;
        }

        public void AcceptColumnDescriptor(ColumnsDescriptor descriptor)
        {
            //noop
        }
    }
}
