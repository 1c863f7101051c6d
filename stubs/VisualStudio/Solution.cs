// Part of the stand-in for Visual Studio (see Program.cs): the open solution, read from the .sln
// file, with its projects and their items, the files and folders under each project's folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace VisualStudio
{
    public class Solution
    {
        /// <summary>The project type of a solution folder in a .sln file.</summary>
        private const string SolutionFolderType = "{2150E333-8FDC-42A3-9474-1A3956D46DE8}";

        private static readonly Regex ProjectLine = new Regex("^Project\\(\"(?<type>[^\"]+)\"\\)\\s*=\\s*\"(?<name>[^\"]*)\",\\s*\"(?<path>[^\"]*)\",\\s*\"(?<id>[^\"]+)\"");

        private static readonly Regex NestedLine = new Regex("^\\s*(?<child>\\{[^}]+\\})\\s*=\\s*(?<parent>\\{[^}]+\\})");

        private readonly Host _host;
        private List<Project> _projects = new List<Project>();

        public Solution(Host host)
        {
            _host = host;
        }

        public bool IsOpen { get; private set; }

        public string FullName { get; private set; }

        public Items Projects
        {
            get { return new Items(typeof(EnvDTE.Project), _projects); }
        }

        public void Open(string path)
        {
            FullName = Path.GetFullPath(path);
            string folder = Path.GetDirectoryName(FullName);
            var all = new Dictionary<string, Project>();
            var nested = new Dictionary<string, string>();
            bool inNested = false;
            foreach (string line in File.ReadAllLines(FullName))
            {
                Match project = ProjectLine.Match(line);
                if (project.Success)
                {
                    bool isFolder = project.Groups["type"].Value.Equals(SolutionFolderType, StringComparison.OrdinalIgnoreCase);
                    string file = Path.Combine(folder, project.Groups["path"].Value.Replace('\\', Path.DirectorySeparatorChar));
                    // Files listed in a solution folder's own SolutionItems section are not read,
                    // unlike Visual Studio, which shows them as items of the folder.
                    all[project.Groups["id"].Value.ToUpperInvariant()] = new Project(_host, project.Groups["name"].Value,
                        isFolder ? EnvDTE.Constants.vsProjectKindSolutionItems : project.Groups["type"].Value, isFolder ? null : file);
                }
                else if (line.Contains("GlobalSection(NestedProjects)"))
                    inNested = true;
                else if (line.Contains("EndGlobalSection"))
                    inNested = false;
                else if (inNested && NestedLine.IsMatch(line))
                {
                    Match pair = NestedLine.Match(line);
                    nested[pair.Groups["child"].Value.ToUpperInvariant()] = pair.Groups["parent"].Value.ToUpperInvariant();
                }
            }
            foreach (var child in nested)
                all[child.Value].Nest(all[child.Key]);
            _projects = all.Where(p => !nested.ContainsKey(p.Key)).Select(p => p.Value).ToList();
            IsOpen = true;
        }

        /// <summary>
        /// The item of a project of the solution that holds the file, or null.
        /// </summary>
        public ProjectItem FindItem(string fullPath)
        {
            return _projects.SelectMany(p => p.AllItems()).FirstOrDefault(i => i.FullPath == fullPath);
        }
    }

    public class Project
    {
        private readonly Host _host;
        private readonly List<ProjectItem> _items = new List<ProjectItem>();

        public Project(Host host, string name, string kind, string projectFile)
        {
            _host = host;
            Name = name;
            Kind = kind;
            // Items come from the files and folders on disk, not from the project file, unlike
            // Visual Studio, which lists only what the project includes, linked files among them.
            if (projectFile != null && File.Exists(projectFile))
                _items.AddRange(ProjectItem.ListFolder(host, this, Path.GetDirectoryName(projectFile), projectFile));
        }

        public string Name { get; private set; }

        public string Kind { get; private set; }

        public Items ProjectItems
        {
            get { return new Items(typeof(EnvDTE.ProjectItem), _items); }
        }

        /// <summary>
        /// A solution folder holds its nested projects as items whose Object is the project.
        /// </summary>
        public void Nest(Project child)
        {
            _items.Add(new ProjectItem(_host, this, null, child));
        }

        public IEnumerable<ProjectItem> AllItems()
        {
            return _items.SelectMany(i => i.AllItems());
        }
    }

    public class ProjectItem
    {
        private readonly Host _host;
        private readonly Project _project;
        private readonly List<ProjectItem> _items = new List<ProjectItem>();
        private readonly Project _nestedProject;

        public ProjectItem(Host host, Project project, string fullPath, Project nestedProject)
        {
            _host = host;
            _project = project;
            _nestedProject = nestedProject;
            FullPath = fullPath;
            Kind = nestedProject != null ? EnvDTE.Constants.vsProjectItemKindSolutionItems : EnvDTE.Constants.vsProjectItemKindPhysicalFile;
        }

        /// <summary>
        /// The files and folders under a project's folder; bin and obj, and the project file itself,
        /// are left out.
        /// </summary>
        public static IEnumerable<ProjectItem> ListFolder(Host host, Project project, string folder, string projectFile)
        {
            foreach (string directory in Directory.GetDirectories(folder).OrderBy(d => d, StringComparer.Ordinal))
            {
                string name = Path.GetFileName(directory);
                if (name == "bin" || name == "obj")
                    continue;
                var item = new ProjectItem(host, project, directory, null) { Kind = EnvDTE.Constants.vsProjectItemKindPhysicalFolder };
                item._items.AddRange(ListFolder(host, project, directory, projectFile));
                yield return item;
            }
            foreach (string file in Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal))
            {
                if (file != projectFile)
                    yield return new ProjectItem(host, project, file, null);
            }
        }

        public string FullPath { get; private set; }

        public string Name
        {
            get { return _nestedProject != null ? _nestedProject.Name : Path.GetFileName(FullPath); }
        }

        public string Kind { get; private set; }

        public Items ProjectItems
        {
            get { return new Items(typeof(EnvDTE.ProjectItem), _items); }
        }

        public object Object
        {
            // Only a nested project's item has an Object here, and file and folder items give
            // null, unlike Visual Studio, which gives a project-specific object for them.
            get { return Adapter.For<EnvDTE.Project>(_nestedProject); }
        }

        public Project ContainingProject
        {
            get { return _project; }
        }

        public IVisualStudio DTE
        {
            get { return _host.Proxy; }
        }

        /// <summary>
        /// Indexed from one, as Visual Studio's collections are; an item holds one file.
        /// </summary>
        public string get_FileNames(short index)
        {
            if (index != 1)
                throw new ArgumentException("The parameter is incorrect.", "index");
            return FullPath;
        }

        public DocumentWindow Document
        {
            get { return _host.FindWindow(this); }
        }

        public FileCodeModel FileCodeModel
        {
            get { return FullPath.EndsWith(".cs", StringComparison.Ordinal) ? new FileCodeModel(this) : null; }
        }

        public DocumentWindow Open(string viewKind)
        {
            // The view kind is ignored, unlike Visual Studio, which opens the item in the
            // requested view.
            return _host.Open(this);
        }

        public IEnumerable<ProjectItem> AllItems()
        {
            if (_nestedProject != null)
                return _nestedProject.AllItems();
            return new[] { this }.Concat(_items.SelectMany(i => i.AllItems()));
        }
    }

    /// <summary>
    /// A one-based collection, as Visual Studio's are, of Projects, ProjectItems or code elements.
    /// </summary>
    public class Items : IEnumerable
    {
        private readonly Type _elementType;
        private readonly IList _elements;

        public Items(Type elementType, IList elements)
        {
            _elementType = elementType;
            _elements = elements;
        }

        public int Count
        {
            get { return _elements.Count; }
        }

        public object Item(object index)
        {
            // Only a number works as the index here, unlike Visual Studio, whose collections also
            // take an item's name.
            return Wrap(_elements[Convert.ToInt32(index) - 1]);
        }

        public IEnumerator GetEnumerator()
        {
            foreach (object element in _elements)
                yield return Wrap(element);
        }

        /// <summary>
        /// Code elements, whose collections have no element type, each take the interface of their kind.
        /// </summary>
        private object Wrap(object element)
        {
            return Adapter.For(_elementType ?? ((CodeElementModel)element).Interface, element);
        }
    }
}
