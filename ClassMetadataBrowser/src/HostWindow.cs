namespace ClassMetadataBrowser
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using ClassMetadataBrowser.Domain;
    using ClassMetadataBrowser.ToolControls;

    using ClassMedataBrowser.Domain;
    using FenviLia;

    /// <summary>
    /// Summary description for HostWindow.
    /// </summary>
    public class HostWindow : SettingsForm, IHost
    {
        /// <summary>
        /// The current form that the user is interacting with
        /// </summary>
        private IConsumerForm _currentForm;

        /// <summary>
        /// The namespaces and classes
        /// </summary>
        private IMetadataProvider _provider;

        /// <summary>
        /// List of members per namespace
        /// </summary>
        private MembersList _membersList;

        /// <summary>
        /// The control the user interacts with in order to bring the solution files
        /// </summary>
        private SolutionFiles _solutionFiles;

        /// <summary>
        /// The mode used to display the tool control
        /// </summary>
        private FocusMode _mode;

        /// <summary>
        /// constructor method
        /// </summary>
        public HostWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Called whenever the form is loaded
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnLoad(EventArgs e)
        {
            // The form stays hidden while the base OnLoad and its Load handlers run, and is shown
            // only once they finish.
            Visible = false;

            base.OnLoad(e);

            Visible = true;
        }

        /// <summary>
        /// Initialize the host control with the proper ConsumerFrom and desirable focus
        /// </summary>
        /// <param name="mode">Defines the form that receives the focus</param>
        /// <param name="provider">reference to metadata information</param>
        /// <param name="settings">Settings used to bind the conntrols with the info retrieved from metadata</param>
        private void InitializeControl(FocusMode mode,
                                       IMetadataProvider provider,
                                       SolutionFilesSettings settings)
        {
            // Layout is suspended while one child is shown and the other hidden, so the form lays
            // out once instead of after each change.
            SuspendLayout();

            // Any mode other than these two leaves _currentForm as it was, which is null on the
            // first call, so the lines after the switch would throw.
            switch (mode)
            {
                case FocusMode.MembersSearch:
                    _currentForm = _membersList;
                    _solutionFiles.Visible = false;
                    _membersList.Visible = true;
                    break;
                case FocusMode.SolutionFileSearch:
                    _currentForm = _solutionFiles;
                    _solutionFiles.Visible = true;
                    _membersList.Visible = false;
                    break;
            }

            // Escape and Enter map to the active control's buttons, which carry DialogResult
            // Cancel and OK.
            CancelButton = _currentForm.CancelButton;
            AcceptButton = _currentForm.OkButton;

            _currentForm.AcceptColumnDescriptor(settings.SolutionFilesColumns);
            _currentForm.Bind(provider);

            ResumeLayout(false);

            // set the focus to the correct component
            _currentForm.SetFocusOnCriteria();
        }


        private void InitializeComponent()
        {
            this._membersList = new ClassMetadataBrowser.ToolControls.MembersList();
            this._solutionFiles = new ClassMetadataBrowser.ToolControls.SolutionFiles();
            this.SuspendLayout();
            // 
            // membersList1
            // 
            this._membersList.Dock = System.Windows.Forms.DockStyle.Fill;
            this._membersList.HostWindow = null;
            this._membersList.Location = new System.Drawing.Point(0, 0);
            this._membersList.Name = "membersList1";
            this._membersList.NameColumnWidth = 570;
            this._membersList.SearchCriteria = null;
            this._membersList.Size = new System.Drawing.Size(750, 435);
            this._membersList.TabIndex = 0;
            // 
            // solutionFiles1
            // 
            this._solutionFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this._solutionFiles.Location = new System.Drawing.Point(0, 0);
            this._solutionFiles.Name = "solutionFiles1";
            this._solutionFiles.Size = new System.Drawing.Size(750, 435);
            this._solutionFiles.TabIndex = 1;
            // 
            // HostWindow
            // 
            this.ClientSize = new System.Drawing.Size(750, 435);
            this.Controls.Add(this._solutionFiles);
            this.Controls.Add(this._membersList);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HostWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Called whenever the form is closing
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            // Settings are saved on every close, whatever the result. Navigation happens only on
            // OK, and false is passed because the form is already closing.
            _currentForm.SaveSettings();

            if (DialogResult == DialogResult.OK)
                _currentForm.SelectCurrent(false);
        }


        /// <summary>
        /// Initializes the form with the values passed, and shows the user control associated with the mode value passed
        /// </summary>
        /// <param name="provider">An object with all the metadata provided by the assistant</param>
        /// <param name="mode">The mode used to setup the form</param>
        /// <param name="settings">An object with all the user settings</param>
        public void Accept(IMetadataProvider provider, FocusMode mode, SolutionFilesSettings settings)
        {
            // Controls are set up before the Rebind subscription, so a rebind never reaches an
            // unbound list.
            InitializeControl(mode, provider, settings);

            _mode = mode;
            _provider = provider;
            _provider.Rebind += Rebind;
        }

        /// <summary>
        /// Rebind the metadata based on the event, and if the list of members is the visible form
        /// </summary>
        /// <param name="sender">The project solution</param>
        /// <param name="e">Event arguments</param>
        public void Rebind(object sender, EventArgs e)
        {
            // Rebind can arrive from the file watcher's thread. Invoke runs Bind on the UI thread
            // and blocks until it finishes. Only the members view rebinds; the solution files list
            // keeps its earlier binding.
            if (Visible && _mode == FocusMode.MembersSearch)
            {
                Invoke(new MetadataLoaded(_membersList.Bind),
                       new object[] { sender });
            }
        }

        public void Initialized(object sender, EventArgs e)
        {
        }

        protected override Settings OnSettingsProviderNeeded()
        {
            return Settings.GetSettingsWithRegistryProvider();
        }

        public void Clear()
        {
            _membersList.Clear();
        }

        void IHost.Close()
        {
            // Unsubscribing stops the provider from holding this form alive and from calling
            // Invoke on a closed form.
            _provider.Rebind -= Rebind;
            _provider.Initialized -= Initialized;

            Close();
        }
    }
}
