using System;
using EnvDTE;
using EnvDTE80;
using Extensibility;

namespace ClassMetadataBrowser
{
    public partial class Connect
    {
        /// <summary>Implements the OnConnection method of the IDTExtensibility2 interface. Receives notification that the Add-in is being loaded.</summary>
        /// <param term='application'>Root object of the host application.</param>
        /// <param term='connectMode'>Describes how the Add-in is being loaded.</param>
        /// <param term='addInInst'>Object representing this Add-in.</param>
        /// <seealso class='IDTExtensibility2' />
        public void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref Array custom)
        {
            _applicationObject = (DTE2)application;
            _addInInstance = (AddIn)addInInst;
            AppDomain.CurrentDomain.UnhandledException += UnhandledException;

            _solutionEvents = _applicationObject.Events.SolutionEvents;
            _solutionEvents.Opened += SolutionEventsOpened;
            _solutionEvents.QueryCloseSolution += SolutionClosing;

            // The full names are the ProgID, a dot and these names: VsFinder and VsFileSearcher.
            AddNamedCommand("ClassMetadataBrowser", "Class Metadata Browser", "Lists the members of the active document");
            AddNamedCommand("ClassMetadataBrowserSolutionFileSearcher", "Solution File Searcher", "Lists the files of the open solution");
        }

        private void AddNamedCommand(string name, string buttonText, string tooltip)
        {
            Commands2 commands = (Commands2)_applicationObject.Commands;
            object[] contextGuids = new object[] { };
            try
            {
                commands.AddNamedCommand2(_addInInstance, name, buttonText, tooltip, true, 59, ref contextGuids,
                    (int)(vsCommandStatus.vsCommandStatusSupported | vsCommandStatus.vsCommandStatusEnabled),
                    (int)vsCommandStyle.vsCommandStylePictAndText, vsCommandControlType.vsCommandControlTypeButton);
            }
            catch (ArgumentException)
            {
                // Visual Studio throws when the command already exists from an earlier load.
            }
        }
    }
}
