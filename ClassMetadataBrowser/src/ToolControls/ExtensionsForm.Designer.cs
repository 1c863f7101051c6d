namespace ClassMetadataBrowser.ToolControls
{
    partial class ExtensionsForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label _lblExtensions;
        private System.Windows.Forms.TextBox _txtExtensions;
        private System.Windows.Forms.Button _btnOk;
        private System.Windows.Forms.Button _btnCancel;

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
            this._lblExtensions = new System.Windows.Forms.Label();
            this._txtExtensions = new System.Windows.Forms.TextBox();
            this._btnOk = new System.Windows.Forms.Button();
            this._btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _lblExtensions
            // 
            this._lblExtensions.AutoSize = true;
            this._lblExtensions.Location = new System.Drawing.Point(12, 12);
            this._lblExtensions.Name = "_lblExtensions";
            this._lblExtensions.Size = new System.Drawing.Size(220, 13);
            this._lblExtensions.TabIndex = 0;
            this._lblExtensions.Text = "Extensions, separated by commas:";
            // 
            // _txtExtensions
            // 
            this._txtExtensions.Location = new System.Drawing.Point(12, 31);
            this._txtExtensions.Name = "_txtExtensions";
            this._txtExtensions.Size = new System.Drawing.Size(360, 20);
            this._txtExtensions.TabIndex = 1;
            // 
            // _btnOk
            // 
            this._btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btnOk.Location = new System.Drawing.Point(217, 62);
            this._btnOk.Name = "_btnOk";
            this._btnOk.Size = new System.Drawing.Size(74, 23);
            this._btnOk.TabIndex = 2;
            this._btnOk.Text = "OK";
            this._btnOk.UseVisualStyleBackColor = true;
            // 
            // _btnCancel
            // 
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Location = new System.Drawing.Point(298, 62);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(74, 23);
            this._btnCancel.TabIndex = 3;
            this._btnCancel.Text = "Cancel";
            this._btnCancel.UseVisualStyleBackColor = true;
            // 
            // ExtensionsForm
            // 
            this.AcceptButton = this._btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 97);
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this._btnOk);
            this.Controls.Add(this._txtExtensions);
            this.Controls.Add(this._lblExtensions);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExtensionsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Extensions";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
