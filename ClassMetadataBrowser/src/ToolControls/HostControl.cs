/*
 * Hosts two tabs, one for solution files and one for members of the current file, and binds both
 * to a shared IMetadataProvider. The child list controls are built in OnLoad, so
 * AcceptMetadataProvider has to run after the control has loaded. When the provider raises Rebind,
 * the member list is rebound on the control's thread. The file list is instead rebound each time
 * its tab is selected.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.OLE.Interop;
using System.Runtime.InteropServices;
using ClassMedataBrowser.Domain;
using ClassMetadataBrowser.Domain;

namespace ClassMetadataBrowser.ToolControls
{
    /// <summary>
    /// ProgID: ClassMetadataBrowser.ToolControls.HostControl
    /// </summary>
    [ProgId("ClassMetadataBrowser.ToolControls.HostControl")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("78666BE0-D7BB-4045-92C1-DCF19999C800")]
    [ComVisible(true)]
    public partial class HostControl : UserControl, IHost
    {
        private MembersList _membersList;
        private SolutionFiles _solutionFiles;
        private IMetadataProvider _provider;

        public HostControl()
        {
            InitializeComponent();
        }

        public void SetFocusMode(FocusMode focusMode)
        {
            switch(focusMode)
            {
            case FocusMode.MembersSearch:
                _tabContainer.SelectedTab = _tabCurrentFileMembers;
                break;
            case FocusMode.SolutionFileSearch:
                _tabContainer.SelectedTab = _tabSolutionFiles;
                break;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // The child controls are built here rather than in the constructor, so _solutionFiles
            // and _membersList stay null until the control loads.
            _solutionFiles = new SolutionFiles();
            _solutionFiles.Dock = DockStyle.Fill;
            _tabSolutionFiles.Controls.Add(_solutionFiles);
            _membersList = new MembersList();
            _membersList.HostWindow = this;
            _membersList.Dock = DockStyle.Fill;
            _tabCurrentFileMembers.Controls.Add(_membersList);
        }
        #region IHost implementation


        public void AcceptMetadataProvider(IMetadataProvider provider)
        {
            _provider = provider;
            _provider.Rebind += MetadataRebind;
            _membersList.Bind(provider);
            _solutionFiles.Bind(provider);
        }

        private void MetadataRebind(object sender, EventArgs e)
        {
            // Invoke runs BindMetadata on the thread that owns the control and blocks until it
            // finishes. The event sender is handed on as the provider to bind.
            this.Invoke(new MetadataLoaded(BindMetadata), new object[] { sender });

        }

        private void BindMetadata(IMetadataProvider metadataCollection)
        {
            _membersList.Bind(metadataCollection);
        }

        public string FileTitle
        {
            set
            {
                // Sets the caption of the members tab, replacing the designer's placeholder text.
                _tabCurrentFileMembers.Text = value;
            }
        }

        void IHost.Close()
        {
        }

        #endregion

        private void TabChanged(object sender, EventArgs e)
        {
            // The solution file list is rebound from the stored provider every time its tab
            // becomes selected, including when SetFocusMode switches to it.
            if (_tabContainer.SelectedTab == _tabSolutionFiles)
            {
                _solutionFiles.Bind(_provider);
            }
        }
    }
}
