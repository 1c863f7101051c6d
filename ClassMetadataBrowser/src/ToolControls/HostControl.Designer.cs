namespace ClassMetadataBrowser.ToolControls
{
    partial class HostControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl _tabContainer;
        private System.Windows.Forms.TabPage _tabSolutionFiles;
        private System.Windows.Forms.TabPage _tabCurrentFileMembers;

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
            this._tabContainer = new System.Windows.Forms.TabControl();
            this._tabSolutionFiles = new System.Windows.Forms.TabPage();
            this._tabCurrentFileMembers = new System.Windows.Forms.TabPage();
            this._tabContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tabContainer
            // 
            this._tabContainer.Controls.Add(this._tabSolutionFiles);
            this._tabContainer.Controls.Add(this._tabCurrentFileMembers);
            this._tabContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tabContainer.Location = new System.Drawing.Point(0, 0);
            this._tabContainer.Multiline = true;
            this._tabContainer.Name = "_tabContainer";
            this._tabContainer.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._tabContainer.SelectedIndex = 0;
            this._tabContainer.Size = new System.Drawing.Size(609, 255);
            this._tabContainer.TabIndex = 0;
            this._tabContainer.SelectedIndexChanged += new System.EventHandler(this.TabChanged);
            // 
            // _tabSolutionFiles
            // 
            this._tabSolutionFiles.Location = new System.Drawing.Point(4, 22);
            this._tabSolutionFiles.Name = "_tabSolutionFiles";
            this._tabSolutionFiles.Padding = new System.Windows.Forms.Padding(3);
            this._tabSolutionFiles.Size = new System.Drawing.Size(601, 229);
            this._tabSolutionFiles.TabIndex = 0;
            this._tabSolutionFiles.Text = "Solution Files";
            this._tabSolutionFiles.UseVisualStyleBackColor = true;
            // 
            // _tabCurrentFileMembers
            // 
            this._tabCurrentFileMembers.Location = new System.Drawing.Point(4, 22);
            this._tabCurrentFileMembers.Name = "_tabCurrentFileMembers";
            this._tabCurrentFileMembers.Padding = new System.Windows.Forms.Padding(3);
            this._tabCurrentFileMembers.Size = new System.Drawing.Size(601, 229);
            this._tabCurrentFileMembers.TabIndex = 1;
            this._tabCurrentFileMembers.Text = "tabPage2";
            this._tabCurrentFileMembers.UseVisualStyleBackColor = true;
            // 
            // HostControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tabContainer);
            this.Name = "HostControl";
            this.Size = new System.Drawing.Size(609, 255);
            this._tabContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
