namespace ClassMetadataBrowser.ToolControls
{
    partial class ConfigurationWindow
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox _txtColumnDescription;
        private System.Windows.Forms.DataGridView _gridViewColumns;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button BtnChangeFont;
        private System.Windows.Forms.Button _btnRowColor;
        private System.Windows.Forms.Button _btnAlternatingRowColor;
        private System.Windows.Forms.Button _btnApply;
        private System.Windows.Forms.Button _btnOk;
        private System.Windows.Forms.Button _btnCancel;
        private System.Windows.Forms.DataGridViewCheckBoxColumn _gvcCheck;
        private System.Windows.Forms.DataGridViewTextBoxColumn _gvcName;
        private System.Windows.Forms.DataGridViewTextBoxColumn _gvcIdName;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._txtColumnDescription = new System.Windows.Forms.TextBox();
            this._gridViewColumns = new System.Windows.Forms.DataGridView();
            this._gvcCheck = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this._gvcName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._gvcIdName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.BtnChangeFont = new System.Windows.Forms.Button();
            this._btnRowColor = new System.Windows.Forms.Button();
            this._btnAlternatingRowColor = new System.Windows.Forms.Button();
            this._btnApply = new System.Windows.Forms.Button();
            this._btnOk = new System.Windows.Forms.Button();
            this._btnCancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gridViewColumns)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this._txtColumnDescription);
            this.groupBox1.Controls.Add(this._gridViewColumns);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(591, 205);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Grid View Columns";
            // 
            // _txtColumnDescription
            // 
            this._txtColumnDescription.Location = new System.Drawing.Point(357, 19);
            this._txtColumnDescription.Multiline = true;
            this._txtColumnDescription.Name = "_txtColumnDescription";
            this._txtColumnDescription.Size = new System.Drawing.Size(228, 175);
            this._txtColumnDescription.TabIndex = 1;
            this._txtColumnDescription.Text = "\r\n\r\n\r\n";
            // 
            // _gridViewColumns
            // 
            this._gridViewColumns.AllowUserToAddRows = false;
            this._gridViewColumns.AllowUserToDeleteRows = false;
            this._gridViewColumns.AllowUserToResizeColumns = false;
            this._gridViewColumns.AllowUserToResizeRows = false;
            this._gridViewColumns.BackgroundColor = System.Drawing.SystemColors.Window;
            this._gridViewColumns.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._gridViewColumns.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this._gridViewColumns.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._gridViewColumns.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._gvcCheck,
            this._gvcName,
            this._gvcIdName});
            this._gridViewColumns.Location = new System.Drawing.Point(11, 19);
            this._gridViewColumns.MultiSelect = false;
            this._gridViewColumns.Name = "_gridViewColumns";
            this._gridViewColumns.ReadOnly = true;
            this._gridViewColumns.RowHeadersVisible = false;
            this._gridViewColumns.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._gridViewColumns.Size = new System.Drawing.Size(340, 175);
            this._gridViewColumns.TabIndex = 0;
            this._gridViewColumns.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.GridViewCellClicked);
            // 
            // _gvcCheck
            // 
            this._gvcCheck.HeaderText = "Show";
            this._gvcCheck.Name = "_gvcCheck";
            this._gvcCheck.ReadOnly = true;
            this._gvcCheck.Width = 50;
            // 
            // _gvcName
            // 
            this._gvcName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this._gvcName.HeaderText = "Column Name";
            this._gvcName.Name = "_gvcName";
            this._gvcName.ReadOnly = true;
            // 
            // _gvcIdName
            // 
            this._gvcIdName.HeaderText = "Name Columns";
            this._gvcIdName.Name = "_gvcIdName";
            this._gvcIdName.ReadOnly = true;
            this._gvcIdName.Visible = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.BtnChangeFont);
            this.groupBox2.Controls.Add(this._btnRowColor);
            this.groupBox2.Controls.Add(this._btnAlternatingRowColor);
            this.groupBox2.Location = new System.Drawing.Point(12, 223);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(590, 116);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Grid View Colors and Font";
            // 
            // BtnChangeFont
            // 
            this.BtnChangeFont.Location = new System.Drawing.Point(11, 77);
            this.BtnChangeFont.Name = "BtnChangeFont";
            this.BtnChangeFont.Size = new System.Drawing.Size(147, 23);
            this.BtnChangeFont.TabIndex = 2;
            this.BtnChangeFont.Text = "Change Font";
            this.BtnChangeFont.UseVisualStyleBackColor = true;
            this.BtnChangeFont.Click += new System.EventHandler(this.BtnChangeFontClick);
            // 
            // _btnRowColor
            // 
            this._btnRowColor.Location = new System.Drawing.Point(11, 48);
            this._btnRowColor.Name = "_btnRowColor";
            this._btnRowColor.Size = new System.Drawing.Size(147, 23);
            this._btnRowColor.TabIndex = 1;
            this._btnRowColor.Text = "Row Color";
            this._btnRowColor.UseVisualStyleBackColor = true;
            this._btnRowColor.Click += new System.EventHandler(this.BtnRowColorClick);
            // 
            // _btnAlternatingRowColor
            // 
            this._btnAlternatingRowColor.Location = new System.Drawing.Point(11, 19);
            this._btnAlternatingRowColor.Name = "_btnAlternatingRowColor";
            this._btnAlternatingRowColor.Size = new System.Drawing.Size(147, 23);
            this._btnAlternatingRowColor.TabIndex = 0;
            this._btnAlternatingRowColor.Text = "Alternating Row Color";
            this._btnAlternatingRowColor.UseVisualStyleBackColor = true;
            this._btnAlternatingRowColor.Click += new System.EventHandler(this.BtnAlternatingRowColorClick);
            // 
            // _btnApply
            // 
            this._btnApply.Location = new System.Drawing.Point(449, 345);
            this._btnApply.Name = "_btnApply";
            this._btnApply.Size = new System.Drawing.Size(74, 23);
            this._btnApply.TabIndex = 2;
            this._btnApply.Text = "Apply";
            this._btnApply.UseVisualStyleBackColor = true;
            this._btnApply.Click += new System.EventHandler(this.BtnApplyClick);
            // 
            // _btnOk
            // 
            this._btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btnOk.Location = new System.Drawing.Point(529, 344);
            this._btnOk.Name = "_btnOk";
            this._btnOk.Size = new System.Drawing.Size(74, 23);
            this._btnOk.TabIndex = 3;
            this._btnOk.Text = "OK";
            this._btnOk.UseVisualStyleBackColor = true;
            // 
            // _btnCancel
            // 
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Location = new System.Drawing.Point(369, 345);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(74, 23);
            this._btnCancel.TabIndex = 4;
            this._btnCancel.Text = "Cancel";
            this._btnCancel.UseVisualStyleBackColor = true;
            // 
            // ConfigurationWindow
            // 
            this.AcceptButton = this._btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._btnCancel;
            this.ClientSize = new System.Drawing.Size(613, 375);
            this.ControlBox = false;
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this._btnOk);
            this.Controls.Add(this._btnApply);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "ConfigurationWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Configure \"{0}\" grid view.";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gridViewColumns)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
