namespace ClassMetadataBrowser
{
    using System;
    using System.IO;
    using System.Linq;

    using ClassMetadataBrowser.Domain;

    /// <summary>
    /// Forwards file-system changes to the provider. FileSystemWatcher raises these events on
    /// thread-pool threads, not the UI thread.
    /// </summary>
    internal class MetadataFilesWatcher : IDisposable
    {
        /// <summary>
        /// Extensions we want to scan
        /// </summary>
        private const String CodeFilesExtensions = ".cs,.vb";

        /// <summary>
        /// Path to the solution we are monitoring.
        /// </summary>
        private readonly string _solutionPath;

        /// <summary>
        /// Metadata provider used to reinitialize the information
        /// in this assistant based on the file being modified.
        /// </summary>
        private readonly IMetadataProvider _provider;

        /// <summary>
        /// System Watcher that will monitor all events raised based on
        /// each modification occurred on the solution
        /// </summary>
        private readonly FileSystemWatcher _watcher;

        private String _filePath;

        public MetadataFilesWatcher(String solutionPath,
                                    IMetadataProvider provider)
        {
            _solutionPath = solutionPath;
            _provider = provider;
            _watcher = new FileSystemWatcher { Path = _solutionPath, IncludeSubdirectories = true };
        }

        public MetadataFilesWatcher(IMetadataProvider provider)
        {
            _provider = provider;
            _watcher = new FileSystemWatcher { IncludeSubdirectories = true };
        }

        /// <summary>
        /// Method used to begin the monitoring process for an entire solution
        /// and every designated occurrance is sent to the provider and reinitialize 
        /// the information based on the changes
        /// </summary>
        public void Start(String filePath)
        {
            // The directory of the given file is watched, including subdirectories, so the whole
            // tree under it is covered.
            _filePath = filePath;

            _watcher.Path = Path.GetDirectoryName(filePath);
            _watcher.NotifyFilter = NotifyFilters.LastAccess
                                    | NotifyFilters.LastWrite
                                    | NotifyFilters.FileName
                                    | NotifyFilters.DirectoryName;

            // Each call to Start adds the handlers again, so calling it twice delivers every event
            // twice.
            _watcher.Changed += FileChanged;
            _watcher.Created += FileCreated;
            _watcher.Deleted += FileDeleted;
            _watcher.Renamed += FileRenamed;

            _watcher.EnableRaisingEvents = true;
        }

        private void FileRenamed(object sender, RenamedEventArgs e)
        {
            if (IsFileValid(e.FullPath) == false)
                return;

            _provider.ReInitializeMetadata(e.OldFullPath, e.FullPath);
        }

        private void FileDeleted(object sender, FileSystemEventArgs e)
        {
            if (IsFileValid(e.FullPath) == false)
                return;

            // For delete, create and change, the old and new paths passed are the same.
            _provider.ReInitializeMetadata(e.FullPath, e.FullPath);
        }

        private void FileCreated(object sender, FileSystemEventArgs e)
        {
            if (IsFileValid(e.FullPath) == false)
                return;

            _provider.ReInitializeMetadata(e.FullPath, e.FullPath);
        }

        private void FileChanged(object sender, FileSystemEventArgs e)
        {
            if (IsFileValid(e.FullPath) == false)
                return;

            _provider.ReInitializeMetadata(e.FullPath, e.FullPath);
        }

        private Boolean IsFileValid(String fileFullPath)
        {
            // The watched file itself always passes, whatever its extension.
            if (string.IsNullOrEmpty(_filePath) == false && fileFullPath == _filePath)
                return true;

            //Validates whether its a C# file or VB file
            var exts = CodeFilesExtensions.Split(',');

            // GetExtension keeps the leading dot, and Contains compares case-sensitively, so ".CS"
            // does not match.
            return exts.Contains(Path.GetExtension(fileFullPath));
        }

        #region IDisposable Members

        public void Dispose()
        {
            _watcher.Dispose();
        }

        #endregion
    }
}
