namespace ClassMetadataBrowser.ToolControls
{
    partial class SolutionFiles
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle alternatingRowStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this._btnConfigure = new System.Windows.Forms.Button();
            this._btnCancel = new System.Windows.Forms.Button();
            this._btnOk = new System.Windows.Forms.Button();
            this._txtCriteria = new System.Windows.Forms.TextBox();
            this._btnExtensions = new System.Windows.Forms.Button();
            this._gridFiles = new System.Windows.Forms.DataGridView();
            this._columnId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._columnFileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._columnProjectName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._columnExploreFile = new System.Windows.Forms.DataGridViewLinkColumn();
            this._columnFullPath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gridFiles)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this._btnConfigure);
            this.panel1.Controls.Add(this._btnCancel);
            this.panel1.Controls.Add(this._btnOk);
            this.panel1.Controls.Add(this._txtCriteria);
            this.panel1.Controls.Add(this._btnExtensions);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 575);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(991, 58);
            this.panel1.TabIndex = 6;
            // 
            // _btnConfigure
            // 
            this._btnConfigure.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._btnConfigure.Location = new System.Drawing.Point(85, 28);
            this._btnConfigure.Name = "_btnConfigure";
            this._btnConfigure.Size = new System.Drawing.Size(122, 23);
            this._btnConfigure.TabIndex = 10;
            this._btnConfigure.Text = "Configure Grid View";
            this._btnConfigure.UseVisualStyleBackColor = true;
            this._btnConfigure.Visible = false;
            this._btnConfigure.Click += new System.EventHandler(this.BtnConfigureClick);
            // 
            // _btnCancel
            // 
            this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Location = new System.Drawing.Point(818, 28);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(75, 23);
            this._btnCancel.TabIndex = 9;
            this._btnCancel.Text = "Cancel";
            this._btnCancel.UseVisualStyleBackColor = true;
            // 
            // _btnOk
            // 
            this._btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btnOk.Location = new System.Drawing.Point(903, 28);
            this._btnOk.Name = "_btnOk";
            this._btnOk.Size = new System.Drawing.Size(75, 23);
            this._btnOk.TabIndex = 8;
            this._btnOk.Text = "OK";
            this._btnOk.UseVisualStyleBackColor = true;
            // 
            // _txtCriteria
            // 
            this._txtCriteria.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._txtCriteria.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this._txtCriteria.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this._txtCriteria.Location = new System.Drawing.Point(9, 5);
            this._txtCriteria.Name = "_txtCriteria";
            this._txtCriteria.Size = new System.Drawing.Size(969, 20);
            this._txtCriteria.TabIndex = 0;
            this._txtCriteria.TextChanged += new System.EventHandler(this.CriteriaTextChanged);
            this._txtCriteria.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.CriteriaKeyPress);
            // 
            // _btnExtensions
            // 
            this._btnExtensions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._btnExtensions.Location = new System.Drawing.Point(9, 28);
            this._btnExtensions.Name = "_btnExtensions";
            this._btnExtensions.Size = new System.Drawing.Size(70, 23);
            this._btnExtensions.TabIndex = 6;
            this._btnExtensions.Text = "Extensions";
            this._btnExtensions.UseVisualStyleBackColor = true;
            this._btnExtensions.Click += new System.EventHandler(this.BtnExtensionsClick);
            // 
            // _gridFiles
            // 
            this._gridFiles.AllowUserToAddRows = false;
            this._gridFiles.AllowUserToDeleteRows = false;
            this._gridFiles.AllowUserToResizeRows = false;
            alternatingRowStyle.BackColor = System.Drawing.Color.Azure;
            this._gridFiles.AlternatingRowsDefaultCellStyle = alternatingRowStyle;
            this._gridFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._gridFiles.BackgroundColor = System.Drawing.Color.White;
            this._gridFiles.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._gridFiles.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this._gridFiles.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._gridFiles.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._columnId,
            this._columnFileName,
            this._columnProjectName,
            this._columnExploreFile,
            this._columnFullPath});
            this._gridFiles.Location = new System.Drawing.Point(9, 7);
            this._gridFiles.Margin = new System.Windows.Forms.Padding(2);
            this._gridFiles.Name = "_gridFiles";
            this._gridFiles.ReadOnly = true;
            this._gridFiles.RowHeadersVisible = false;
            this._gridFiles.RowTemplate.Height = 24;
            this._gridFiles.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._gridFiles.Size = new System.Drawing.Size(969, 563);
            this._gridFiles.TabIndex = 7;
            this._gridFiles.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SolutionFilesKeyEnter);
            this._gridFiles.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.CellContentClicked);
            // 
            // _columnId
            // 
            this._columnId.DataPropertyName = "Id";
            this._columnId.HeaderText = "Id";
            this._columnId.Name = "_columnId";
            this._columnId.ReadOnly = true;
            this._columnId.Visible = false;
            // 
            // _columnFileName
            // 
            this._columnFileName.DataPropertyName = "FileName";
            this._columnFileName.HeaderText = "File Name";
            this._columnFileName.Name = "_columnFileName";
            this._columnFileName.ReadOnly = true;
            // 
            // _columnProjectName
            // 
            this._columnProjectName.DataPropertyName = "ProjectName";
            this._columnProjectName.HeaderText = "Project Name";
            this._columnProjectName.Name = "_columnProjectName";
            this._columnProjectName.ReadOnly = true;
            // 
            // _columnExploreFile
            // 
            this._columnExploreFile.DataPropertyName = "Open";
            this._columnExploreFile.HeaderText = "Open in Explorer";
            this._columnExploreFile.Name = "_columnExploreFile";
            this._columnExploreFile.ReadOnly = true;
            this._columnExploreFile.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // _columnFullPath
            // 
            this._columnFullPath.DataPropertyName = "Path";
            this._columnFullPath.HeaderText = "Full Path";
            this._columnFullPath.Name = "_columnFullPath";
            this._columnFullPath.ReadOnly = true;
            // 
            // SolutionFiles
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._gridFiles);
            this.Controls.Add(this.panel1);
            this.Name = "SolutionFiles";
            this.Size = new System.Drawing.Size(991, 633);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gridFiles)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox _txtCriteria;
        private System.Windows.Forms.Button _btnExtensions;
        private System.Windows.Forms.DataGridView _gridFiles;
        private System.Windows.Forms.Button _btnOk;
        private System.Windows.Forms.Button _btnCancel;
        private System.Windows.Forms.DataGridViewTextBoxColumn _columnId;
        private System.Windows.Forms.DataGridViewTextBoxColumn _columnFileName;
        private System.Windows.Forms.DataGridViewTextBoxColumn _columnProjectName;
        private System.Windows.Forms.DataGridViewLinkColumn _columnExploreFile;
        private System.Windows.Forms.DataGridViewTextBoxColumn _columnFullPath;
        private System.Windows.Forms.Button _btnConfigure;
    }
}
