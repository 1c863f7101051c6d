using System;
using System.Data;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using ClassMedataBrowser.Domain;
using Microsoft.VisualStudio;
using Extensibility;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.CommandBars;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.TextManager.Interop;
using ClassMetadataBrowser.ToolControls;
using FenviLia;
using IServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;
using IVsTextBuffer = Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer;
using IVsTextView = Microsoft.VisualStudio.TextManager.Interop.IVsTextView;
using IVsTextManager = Microsoft.VisualStudio.TextManager.Interop.IVsTextManager;
using IVsTextManager2 = Microsoft.VisualStudio.TextManager.Interop.IVsTextManager2;
using SVsTextManager = Microsoft.VisualStudio.TextManager.Interop.SVsTextManager;
using ErrorHandler = Microsoft.VisualStudio.ErrorHandler;
using SolutionEvents = EnvDTE.SolutionEvents;
using Thread = System.Threading.Thread;
using ClassMetadataBrowser.Domain;

namespace ClassMetadataBrowser
{
    /// <summary>The object for implementing an Add-in.</summary>
    /// <seealso class='IDTExtensibility2' />
    public partial class Connect : IDTExtensibility2, IDTCommandTarget, INavigateToCodeElement
    {
        /// <summary>
        /// The controller lives in a named thread data slot, so it is found again only on the
        /// thread that stored it.
        /// </summary>
        private const string DataSlotName = "classMetadataBrowserSlot";
        private const string VsFinder = "ClassMetadataBrowser.Connect.ClassMetadataBrowser";
        private const string VsFileSearcher = "ClassMetadataBrowser.Connect.ClassMetadataBrowserSolutionFileSearcher";
        private SolutionEvents _solutionEvents;
        private WindowEvents _windowEvents;
        private DTE2 _applicationObject;
        private AddIn _addInInstance;
        private SolutionFilesSettings _settings;

        /// <summary>Implements the OnDisconnection method of the IDTExtensibility2 interface. Receives notification that the Add-in is being unloaded.</summary>
        /// <param term='disconnectMode'>Describes how the Add-in is being unloaded.</param>
        /// <param term='custom'>Array of parameters that are host application specific.</param>
        /// <seealso class='IDTExtensibility2' />		
        public void OnDisconnection(ext_DisconnectMode disconnectMode, ref Array custom)
        {
        }

        /// <summary>Implements the OnAddInsUpdate method of the IDTExtensibility2 interface. Receives notification when the collection of Add-ins has changed.</summary>
        /// <param term='custom'>Array of parameters that are host application specific.</param>		
        /// <seealso class='IDTExtensibility2' />		
        public void OnAddInsUpdate(ref Array custom)
        {
        }

        /// <summary>Implements the OnStartupComplete method of the IDTExtensibility2 interface. Receives notification that the host application has completed loading.</summary>
        /// <param term='custom'>Array of parameters that are host application specific.</param>
        /// <seealso class='IDTExtensibility2' />
        public void OnStartupComplete(ref Array custom)
        {
        }

        /// <summary>Implements the OnBeginShutdown method of the IDTExtensibility2 interface. Receives notification that the host application is being unloaded.</summary>
        /// <param term='custom'>Array of parameters that are host application specific.</param>
        /// <seealso class='IDTExtensibility2' />
        public void OnBeginShutdown(ref Array custom)
        {
            _solutionEvents = null;
        }

        /// <summary>Implements the QueryStatus method of the IDTCommandTarget interface. This is called when the command's availability is updated</summary>
        /// <param term='commandName'>The name of the command to determine state for.</param>
        /// <param term='neededText'>Text that is needed for the command.</param>
        /// <param term='status'>The state of the command in the user interface.</param>
        /// <param term='commandText'>Text requested by the neededText parameter.</param>
        /// <seealso class='Exec' />
        public void QueryStatus(string commandName, vsCommandStatusTextWanted neededText, ref vsCommandStatus status, ref object commandText)
        {
            // Status is set only when no text is asked for; for other requests the status passed
            // in is left unchanged.
            if (neededText == vsCommandStatusTextWanted.vsCommandStatusTextWantedNone)
            {
                // Only the two command names of this add-in are reported as supported and enabled;
                // any other name keeps its incoming status.
                if (commandName == VsFinder || commandName ==VsFileSearcher)
                    status = vsCommandStatus.vsCommandStatusSupported | vsCommandStatus.vsCommandStatusEnabled;
            }
        }

        /// <summary>Implements the Exec method of the IDTCommandTarget interface. This is called when the command is invoked.</summary>
        /// <param term='commandName'>The name of the command to execute.</param>
        /// <param term='executeOption'>Describes how the command should be run.</param>
        /// <param term='varIn'>Parameters passed from the caller to the command handler.</param>
        /// <param term='varOut'>Parameters passed from the command handler to the caller.</param>
        /// <param term='handled'>Informs the caller if the command was handled or not.</param>
        /// <seealso class='Exec' />
        public void Exec(string commandName, vsCommandExecOption executeOption, ref object varIn, ref object varOut, ref bool handled)
        {
            try
            {
                // Starts false so an unknown command name or a non-default execute option leaves
                // the command reported as not handled.
                handled = false;
                if (executeOption == vsCommandExecOption.vsCommandExecOptionDoDefault)
                {
                    // Settings are read from the registry on every invocation, so changes made
                    // elsewhere apply on the next command.
                    LoadSettings();
                    switch (commandName)
                    {
                        case VsFinder:
                            ExecuteMemberSearchCommand();
                            handled = true;
                            break;
                        case VsFileSearcher:
                            ExecuteFileSearchCommand();
                            handled = true;
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure during command handling is shown to the user instead of being passed
                // back to the host.
                MessageBox.Show(string.Format("Exception loading add-in. {0}", e.Message));
            }
        }

        void UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            MessageBox.Show(string.Format("Exception loading add-in. {0}", ((Exception)e.ExceptionObject).Message));
        }

        /// <summary>Implements the constructor for the Add-in object. Place your initialization code within this method.</summary>
        public Connect()
        {
        }

        private MetadataController CurrectController
        {
            get
            {
                // Returns null when no controller has been stored on the calling thread yet, for
                // example before a solution was opened.
                return Thread.GetData(Thread.GetNamedDataSlot(DataSlotName)) as MetadataController;
            }
        }

        private void ExecuteMemberSearchCommand()
        {
            Execute(FocusMode.MembersSearch);
        }

        private void ExecuteFileSearchCommand()
        {
            Execute(FocusMode.SolutionFileSearch);
        }

        private void Execute(FocusMode mode)
        {
            try
            {
                // Both commands do nothing while no solution is open.
                if (!_applicationObject.Solution.IsOpen)
                    return;
                MetadataController currectController = CurrectController;
                // Creates the controller lazily when the solution-opened handler has not run on
                // this thread.
                if (currectController == null)
                {
                    currectController = Init();
                }
                // An empty caption is passed when no document is active; member search then
                // returns early in ShowWindow.
                ShowWindow(currectController, mode, _applicationObject.ActiveDocument != null?_applicationObject.ActiveDocument.Name : string.Empty);
            }
            catch (Exception mex)
            {
                MessageBox.Show(string.Format(Resources.InternalError, mex.ToString()), "VS Finder");
            }
        }

        private void ShowWindow(IMetadataProvider provider, FocusMode mode, string currentCaption)
        {
                // Member search needs an active document to list its members; file search works
                // without one.
                if (mode == FocusMode.MembersSearch && _applicationObject.ActiveDocument == null)
                    return;

            // Settings are reloaded here as well, so the dialog always gets the current registry
            // values even when called directly.
            LoadSettings();
            HostWindow window = new HostWindow();
            window.Accept(provider, mode, _settings);
            if (mode == FocusMode.MembersSearch)
                window.Text = string.Format(Resources.Members, currentCaption);
            // The selection is acted on only when the dialog closes with OK; cancelling leaves the
            // editor unchanged.
            if (window.ShowDialog() == DialogResult.OK)
            {
                provider.ExecuteSelectionCommand();
            }
        }

        private void SolutionClosing(ref bool fCancel)
        {
            try
            {
                // Reads the slot directly; it holds null when no controller was created on this
                // thread.
                MetadataController mc = (MetadataController)Thread.GetData(Thread.GetNamedDataSlot(DataSlotName));
                if (mc != null)
                {
                    // The controller's thread is aborted before Dispose so no work runs against a
                    // closing solution.
                    mc.AbortThread();
                    mc.Dispose();
                }

            }
            catch (Exception mex)
            {
                MessageBox.Show(string.Format(Resources.InternalError, mex.ToString()), "VS Finder");
            }
        }

        private void SolutionEventsOpened()
        {
            // A new controller replaces any earlier one in the slot each time a solution opens.
            Init();
        }

        private MetadataController Init()
        {
            MetadataController mc = new MetadataController(_applicationObject, this, _applicationObject.Events.WindowEvents);
            // Storing the controller in the slot lets later commands reuse it instead of building
            // a new one.
            Thread.SetData(Thread.GetNamedDataSlot(DataSlotName), mc);
            mc.ActiveWindowChanged += ActiveWindowChanged;
            return mc;
        }

        private void ActiveWindowChanged(object sender, EventArgs e)
        {
        }

        private void LoadSettings()
        {
            _settings = new SolutionFilesSettings();
            Settings.GetSettingsWithRegistryProvider().Load(_settings);
        }

        #region INavigateToCodeElement Members

        private IVsTextView GetTextCurrentTextView()
        {
            IServiceProvider serviceProvider = (IServiceProvider)_applicationObject;
            IntPtr textManager;
            Guid SVsTextManagerGuid = typeof(SVsTextManager).GUID;
            Guid IVsTextManagerGuid = typeof(IVsTextManager).GUID;
            
            // The text manager is taken from the host's service provider because the automation
            // model does not expose text views.
            int result = serviceProvider.QueryService(ref SVsTextManagerGuid, ref IVsTextManagerGuid, out textManager);

            if (ErrorHandler.Succeeded(result))
            {
                // The service is cast to IVsTextManager2 to reach GetActiveView2, which can
                // restrict the search to code windows.
                IVsTextManager2 textManager2 = (IVsTextManager2)Marshal.GetObjectForIUnknown(textManager);
                Marshal.Release(textManager);

                IVsTextView textView = null;
                textManager2.GetActiveView2(
                    1, // ask for the active view of the main code window
                    null, // IVsTextBuffer pBuffer
                    (uint)_VIEWFRAMETYPE.vftCodeWindow, // for the entire code window
                    out textView);

                return textView;
            }
            // Returns null when the service query fails, so callers must handle a missing view.
            return null;
        }

        void INavigateToCodeElement.Navigate(MetadataObjectBase obj)
        {
         
            // Opens the file in code view and activates it first so the active view queried next
            // belongs to this file.
            Window w = obj.Element.ProjectItem.Open(EnvDTE.Constants.vsViewKindCode);
            w.Activate();

            IVsTextView textView = GetTextCurrentTextView();
            if (textView == null)
                return;
            // Adds the element's attribute count to its start line to move past attribute lines;
            // the result becomes a 0-based view line. Example: start line 10 with 2 attributes
            // gives line 11.
            int line = obj.Element.StartPoint.Line + obj.AttributesCount-1;
            // LineCharOffset is 1-based and the view is 0-based: an offset of 5 becomes column 4.
            int column = obj.Element.StartPoint.LineCharOffset-1;
            string lineText = String.Empty;

            // Reads to the start of the next line, that is the rest of the line. The selection ends
            // after the trimmed text, so trailing whitespace is not selected.
            textView.GetTextStream(line, column, line + 1, 0, out lineText);
            textView.SetSelection(line, column, line, column + lineText.Trim().Length);
            return;
        }

        #endregion
    }
}
