/*
 * Tracks the document in the focused Visual Studio window, gathers its code elements into one flat
 * list, and lists the files of the open solution through the DTE automation model. Window
 * activation drives the collection. WindowActivated clears the list, Initialize checks the file
 * extension, and AsyncInitialize walks the file's code model through Collect, replaces the watcher
 * and raises Initialized. Rebind follows each document switch and each ReInitializeMetadata call.
 * GetApplicableProjectItems is separate from this path: it flattens projects through GetProjects
 * and their items through PopulateFiles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ClassMetadataBrowser.Domain;
using EnvDTE;
using EnvDTE80;
using Thread = System.Threading.Thread;

namespace ClassMetadataBrowser
{
    /// <summary>
    /// Collects the code elements of the active document and lists the files of the open solution.
    /// </summary>
    internal class MetadataController : IMetadataProvider, IDisposable
    {
        #region Fields
        /// <summary>
        /// Only documents whose item name ends with one of these get their code model collected.
        /// EndsWith is case-sensitive here, so "Form.VB" does not match.
        /// </summary>
        private readonly string[] _allowedExtenstions;

        private readonly DTE2 _dte;

        /// <summary>
        /// The live list that Metadata returns. It is cleared and refilled in place on each
        /// document switch, so callers holding the reference see the changes.
        /// </summary>
        private readonly List<MetadataObjectBase> _metadata;

        private readonly INavigateToCodeElement _navigator;

        /// <summary>
        /// Replaced after each successful collection, and the old instance is disposed first.
        /// Dispose releases whichever instance is current.
        /// </summary>
        private MetadataFilesWatcher _watcher;

        /// <summary>
        /// Set true after a successful collection, or when the activated file is not a .cs or .vb
        /// file. Nothing here sets it back to false.
        /// </summary>
        private bool _isAvailable;

        #endregion

        #region Fields and properties

        private bool _isInitialized;

        #endregion

        #region Ctor

        /// <summary>
        /// The constructor itself collects nothing. Collection starts only when a window with a
        /// document gains focus.
        /// </summary>
        public MetadataController(DTE2 dte, INavigateToCodeElement navigator, WindowEvents events)
        {
            _dte = dte;
            _navigator = navigator;
            _metadata = new List<MetadataObjectBase>();
            _allowedExtenstions = new[] { ".cs", ".vb" };
            _watcher = new MetadataFilesWatcher(this);
            _events = events;
            _events.WindowActivated += WindowActivated;
        }

        #endregion

        #region Events

        public event EventHandler Rebind;

        public event EventHandler Initialized;

        public event EventHandler ActiveWindowChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Returns an empty string, not null, when no solution is open.
        /// </summary>
        public string SlnFilePath
        {
            get
            {
                if (_dte.Solution.IsOpen)
                    return _dte.Solution.FullName;
                else
                    return string.Empty;
            }
        }

        public string ActiveWindowName { get; private set; }

        public IList<MetadataObjectBase> Metadata
        {
            get { return _metadata; }
        }

        public bool IsAvailable
        {
            get { return _isAvailable; }
        }

        public bool IsInitialized
        {
            get { return _isInitialized; }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Returns early for windows without a document and for re-activation of the document
        /// handled last, so moving focus away and back to the same editor does not collect again.
        /// For a new document the list is cleared before Initialize, so a non-code file leaves it
        /// empty. ActiveWindowName becomes the bare file name: a path ending in \Foo.cs gives
        /// Foo.cs.
        /// </summary>
        private void WindowActivated(Window gotFocus, Window lostFocus)
        {
            if (gotFocus.Document == null || gotFocus.Document.FullName.Equals(_lastDocName))
                return;

            if (gotFocus.Document != null)
                _metadata.Clear();

            if (gotFocus.Document != null)
            {
                _lastDocName = gotFocus.Document.FullName;
                Initialize(gotFocus.Document.ProjectItem);
                ActiveWindowName = Path.GetFileName(_lastDocName);
                if (ActiveWindowChanged != null) ActiveWindowChanged(this, EventArgs.Empty);
            }

            if (Rebind != null) Rebind(this, EventArgs.Empty);
        }

        #endregion

        private void Initialize(ProjectItem element)
        {
            _isInitialized = true;
            _interstingPi = element;
            if (DoesFileMatch(element.Name))
                AsyncInitialize();
            else
                _isAvailable = true;
        }

        #region Public API

        public void AbortThread()
        {
            if (_th != null && _th.IsAlive)
                _th.Abort();

        }
        private Thread _th;

        ProjectItem _interstingPi;

        /// <summary>
        /// Returns without raising anything when no solution is open or the item has no code model.
        /// Collection runs on the calling thread. The watcher is restarted on the document's full
        /// path only after Collect returns, and Initialized fires last. If any step throws,
        /// Initialized is not raised.
        /// </summary>
        private void AsyncInitialize()
        {
            if (!_dte.Solution.IsOpen || _interstingPi.FileCodeModel == null)
                return;

            _metadata.Clear();

            try
            {
                _metadata.AddRange(Collect(_interstingPi.FileCodeModel.CodeElements, _interstingPi));
                _watcher.Dispose();
                _watcher = new MetadataFilesWatcher(this);
                _isAvailable = true;

                _watcher.Start(_interstingPi.Document.FullName);


                if (Initialized != null) Initialized(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Depth-first walk that puts each parent before its children. Elements that map to Uknown
        /// are not listed, but their children are still visited: a namespace holding class Foo with
        /// method Bar yields Foo, then Bar. Each entry stores the item's Name, not its full path.
        /// </summary>
        private IList<MetadataObjectBase> Collect(CodeElements elements, ProjectItem item)
        {
            List<MetadataObjectBase> list = new List<MetadataObjectBase>();
            foreach (CodeElement element in elements)
            {
                MetadataObjectType type = GetObjectType(element.Kind);
                if (type != MetadataObjectType.Uknown)
                {
                    MetadataObjectBase obj = MetadataObjectBase.CreateCode(type, element, element.FullName, _navigator);
                    obj.ContainingFilePath = item.Name;
                    list.Add(obj);
                }
                if (element.Children != null && element.Children.Count > 0)
                    list.AddRange(Collect(element.Children, item));
            }

            return list;
        }

        private string _lastDocName;

        /*Converts from DTE CodeObject to our own object*/
        private MetadataObjectType GetObjectType(vsCMElement kind)
        {
            switch (kind)
            {
                case vsCMElement.vsCMElementClass:
                    return MetadataObjectType.Class;
                case vsCMElement.vsCMElementFunction:
                    return MetadataObjectType.Method;
                case vsCMElement.vsCMElementProperty:
                    return MetadataObjectType.Property;
                case vsCMElement.vsCMElementStruct:
                    return MetadataObjectType.Struct;
                case vsCMElement.vsCMElementDelegate:
                    return MetadataObjectType.Delegate;
                case vsCMElement.vsCMElementEnum:
                    return MetadataObjectType.Enum;
                case vsCMElement.vsCMElementEvent:
                    return MetadataObjectType.Event;
                case vsCMElement.vsCMElementInterface:
                    return MetadataObjectType.Interface;
            }
            // Any kind not listed above, such as vsCMElementNamespace or vsCMElementVariable, ends
            // up here, and Collect skips it.
            return MetadataObjectType.Uknown;
        }

        private bool DoesFileMatch(string fileName)
        {
            foreach (string ext in _allowedExtenstions)
            {
                if (fileName.EndsWith(ext))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// DTE collections are indexed from one, so the loop runs from 1 to Count.
        /// </summary>
        private IList<Project> RetriveSolutionProjects()
        {
            IList<Project> outputProjects = new List<Project>();

            /*Loop over all assemblies included in solution*/
            IList<Project> assemblies = new List<Project>();

            for (int i = 1; i <= _dte.Solution.Projects.Count; i++)
                assemblies.Add(_dte.Solution.Projects.Item(i));

            GetProjects(outputProjects, assemblies);

            return outputProjects;
        }

        private void GetProjects(IList<Project> collection, IList<Project> projects)
        {
            foreach (Project project in projects)
            {
                // A project of this Kind is not added itself. Instead, those of its items whose
                // Object is a Project are expanded recursively. Any other project is added as it
                // is.
                if (project.Kind == "{66A26720-8FB5-11D2-AA7E-00C04F688DDE}")
                {
                    List<Project> subProjects = new List<Project>();

                    /*Loop over all assemblies included in solution*/
                    for (int i = 1; i <= project.ProjectItems.Count; i++)
                    {
                        Project subProject = project.ProjectItems.Item(i).Object as Project;
                        if (subProject != null)
                            subProjects.Add(subProject);
                    }
                    GetProjects(collection, subProjects);
                }
                else
                    collection.Add(project);
            }
        }
        #endregion

        /// <summary>
        /// Removes only entries whose ContainingFilePath equals currentCodeFilePath exactly.
        /// Collect stores ProjectItem.Name, so a full path matches nothing. Rebind is raised even
        /// when nothing was removed.
        /// </summary>
        public void ReInitializeMetadata(string currentCodeFilePath, string newCodeFilePath)
        {
            _metadata.RemoveAll(obj =>
            {
                if (obj.ContainingFilePath == currentCodeFilePath) return true; return false;
            });
            if (Rebind != null) Rebind(this, EventArgs.Empty);
        }

        #region IDisposable Members

        public void Dispose()
        {
            _events = null;
            _metadata.Clear();
            _watcher.Dispose();
        }

        private WindowEvents _events;

        #endregion


        #region Implementation of IMetadataProvider



        /// <summary>
        /// Every project is searched with the same extension list, and each file is tagged with the
        /// name of the project it came from.
        /// </summary>
        public IList<ProjectFile> GetApplicableProjectItems(string[] applicableExtensions)
        {
            IList<Project> projs = RetriveSolutionProjects();
            List<Domain.ProjectFile> files = new List<Domain.ProjectFile>();
            foreach (Project proj in projs)
            {
                PopulateFiles(files, proj.ProjectItems, proj.Name, applicableExtensions);
            }
            return files;
        }


        /// <summary>
        /// Items are read with Item(num + 1) because the collection is indexed from one. Children
        /// are visited before their parent is tested. Physical, virtual and solution-item folders
        /// are then skipped, but any other item that has children, such as a file with dependent
        /// files, is still tested itself.
        /// </summary>
        public void PopulateFiles(List<Domain.ProjectFile> files, ProjectItems items, string projectName, string[] extensions)
        {
            if (items == null)
                return;
            for (int num = 0; num < items.Count; num++)
            {
                ProjectItem current = items.Item(num + 1);
                bool matches = false;
                if (current != null)
                {
                    if (current.ProjectItems != null && current.ProjectItems.Count > 0)
                    {
                        PopulateFiles(files, current.ProjectItems, projectName, extensions);
                        if (current.Kind == EnvDTE.Constants.vsProjectItemKindPhysicalFolder ||
                            current.Kind == EnvDTE.Constants.vsProjectItemKindSolutionItems
                            || current.Kind == EnvDTE.Constants.vsProjectItemKindVirtualFolder)
                        {
                            continue;
                        }
                    }
                    // Empty extensions are ignored, because every name ends with the empty string.
                    // For example, splitting ".cs," gives ".cs" and "", and only ".cs" counts.
                    foreach (string ext in extensions)
                    {
                        if (current.Name.EndsWith(ext) && !string.IsNullOrEmpty(ext))
                        {
                            matches = true;
                        }
                    }
                    if (matches)
                    {
                        ProjectFile f = new ProjectFile()
                        {
                            Name = current.Name,
                            ProjectName = projectName,
                            ProjectItem = current,
                        };
                        try
                        {
                            // FileNames is indexed from one. If it throws, FilePath is left unset
                            // but the file is still listed.
                            f.FilePath = current.FileNames[1];
                        }
                        catch (Exception ex)
                        {
                        }
                        files.Add(f);
                    }
                }
            }
        }   

        public void ExecuteSelectionCommand()
        {
        }
           
        #endregion
    }
}
