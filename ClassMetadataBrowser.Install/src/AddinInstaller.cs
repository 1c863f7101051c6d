/*
 * Registers an installer that reads the add-in description file shipped next to the installed
 * assembly during Install. It rewrites that file's Assembly element to the full path of the
 * installed DLL, saves the file in place and copies it into the current user's application data
 * folder under Microsoft\MSEnvShared\Addins. Install records the copied path in the saved state,
 * and the AfterUninstall handler wired in the constructor reads it back to delete the copy. Any
 * failure during Install is rethrown as an ApplicationException that carries only the inner
 * message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace ClassMetadataBrowser.Install
{
    /// <summary>
    /// RunInstaller(true) lets installer tooling find and run this class.
    /// </summary>
    [RunInstaller(true)]
    public class AddinInstaller : Installer
    {
        private const string AddinAssembly = "ClassMetadataBrowser.dll";
        private const string AddinFileName = "ClassMetadataBrowser.AddIn";
        /// <summary>
        /// Install stores the copied file path under this key and uninstall looks it up, so both
        /// sides must use the same value.
        /// </summary>
        private const string AddinFileStateKey = "AddinFile";

        #region Setup Generated Code

        private IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
        }

        #endregion

        public AddinInstaller()
        {
            InitializeComponent();
            // Deletion runs after the base uninstall finishes and uses the state that Install
            // saved.
            AfterUninstall += AddinInstaller_AfterUninstall;
        }

        public void AddinInstaller_AfterUninstall(object sender, InstallEventArgs e)
        {
            UninstallAddinFile(e.SavedState);
        }

        public override void Install(IDictionary stateSaver)
        {
            try
            {
                // The AssemblyPath context parameter gives the installed assembly's location, and
                // its directory must hold both the source add-in file and the DLL.
                var directoryPath = Path.GetDirectoryName(Context.Parameters["AssemblyPath"]);
                var sourceAddinFile = Path.Combine(directoryPath, AddinFileName);
                var destAddinFile = CreateAddinFilePath();

                // Delete if the Addin files exists
                DeleteAddinFile(destAddinFile);

                XDocument document;
                // DTDs are prohibited and no resolver is set, so loading the file cannot pull in
                // external entities.
                var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                using (var reader = XmlReader.Create(sourceAddinFile, readerSettings))
                {
                    document = XDocument.Load(reader);
                }

                // The entire Document is wrapped with the Addins tag
                var addInNode = document.Root.Elements().Where(e => e.Name.LocalName == "Addin").SingleOrDefault();

                // With no Addin element, or no Assembly element below it, Install returns without
                // copying, saving state or calling base.Install. Duplicate elements make
                // SingleOrDefault throw, which the catch wraps.
                if (addInNode == null) return;

                var fileNode = addInNode.Elements().Where(e => e.Name.LocalName == "Assembly").SingleOrDefault();

                if (fileNode == null) return;

                // For example, a directory of C:\App gives C:\App\ClassMetadataBrowser.dll.
                fileNode.Value = Path.Combine(directoryPath, AddinAssembly);

                document.Save(sourceAddinFile);
                // File.Copy without overwrite throws if the destination exists, which is why the
                // old copy is deleted first.
                File.Copy(sourceAddinFile, destAddinFile);

                stateSaver.Add(AddinFileStateKey, destAddinFile);
                base.Install(stateSaver);
            }
            catch (Exception ex)
            {
                // The original exception type and stack trace are dropped and only the message is
                // kept.
                throw new ApplicationException(
                    string.Format("Error occured while installation. More Info: '{0}'", ex.Message));
            }
        }

        /// <summary>
        /// Makes sure the Microsoft, MSEnvShared and Addins folders exist under the roaming
        /// application data folder, then returns the add-in file path inside them. Install calls
        /// this before copying, so the target folder is ready.
        /// </summary>
        public string CreateAddinFilePath()
        {
            // Get current logged user appdata path
            string appDataDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            var microsoftFolder=Path.Combine(appDataDir, "Microsoft");
            if (!Directory.Exists(microsoftFolder))
            {
                Directory.CreateDirectory(microsoftFolder);
            }

            var msEnvSharedFolder = Path.Combine(microsoftFolder,"MSEnvShared");

            if (!Directory.Exists(msEnvSharedFolder))
            {
                Directory.CreateDirectory(msEnvSharedFolder);
            }

            var addinsFolder = Path.Combine(msEnvSharedFolder,"Addins");

            if (!Directory.Exists(addinsFolder))
            {
                Directory.CreateDirectory(addinsFolder);
            }

            return Path.Combine(appDataDir,
                                   @"Microsoft\MSEnvShared\Addins\" + AddinFileName);
        }

        private void UninstallAddinFile(IDictionary savedState)
        {
            // A null state or a missing key, as after an early return from Install, leaves nothing
            // to delete.
            if (savedState != null && savedState.Contains(AddinFileStateKey))
            {
                DeleteAddinFile((string)savedState[AddinFileStateKey]);
                // Removing the entry means the saved state no longer refers to the deleted file.
                savedState.Remove(AddinFileStateKey);
            }
        }

        private void DeleteAddinFile(string addinFile)
        {
            // A missing file is ignored, so this does nothing on a first install.
            if (File.Exists(addinFile))
            {
                new FileInfo(addinFile).Delete();
            }
        }
    }
}
