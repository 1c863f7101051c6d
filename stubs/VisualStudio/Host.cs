// Part of the stand-in for Visual Studio (see Program.cs): the DTE object, its events, commands
// and editor windows, and the loading of add-ins.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using EnvDTE;
using EnvDTE80;
using Extensibility;

namespace VisualStudio
{
    /// <summary>
    /// What the add-in sees as the DTE: Visual Studio's automation root, which is also an OLE
    /// service provider.
    /// </summary>
    public interface IVisualStudio : DTE2, Microsoft.VisualStudio.OLE.Interop.IServiceProvider
    {
    }

    public class Host
    {
        private readonly Dictionary<string, object> _addIns = new Dictionary<string, object>();
        private readonly Dictionary<string, object> _commands = new Dictionary<string, object>();
        private readonly Dictionary<string, DocumentWindow> _windows = new Dictionary<string, DocumentWindow>();
        private DocumentWindow _activeWindow;

        public Host(TextWriter log)
        {
            Log = log;
            Events = new Events();
            Commands = Adapter.For<Commands2>(new Commands(this));
            ItemOperations = new ItemOperations(this);
            Solution = new Solution(this);
        }

        public TextWriter Log { get; private set; }

        public IVisualStudio Proxy
        {
            get { return Adapter.For<IVisualStudio>(this); }
        }

        #region DTE members that the add-in calls

        public Solution Solution { get; private set; }

        public Events Events { get; private set; }

        public Commands2 Commands { get; private set; }

        public ItemOperations ItemOperations { get; private set; }

        public DocumentWindow ActiveDocument
        {
            get { return _activeWindow; }
        }

        /// <summary>
        /// OLE IServiceProvider: the text manager, as an IUnknown pointer.
        /// </summary>
        public int QueryService(ref Guid service, ref Guid riid, out IntPtr result)
        {
            result = IntPtr.Zero;
            // Any service but the text manager fails here, and the object comes back as IUnknown
            // whatever riid asks for, unlike Visual Studio, which answers many services and
            // returns the requested interface.
            if (service != typeof(Microsoft.VisualStudio.TextManager.Interop.SVsTextManager).GUID)
                return VSConstants.E_NOINTERFACE;
            result = Marshal.GetIUnknownForObject(Adapter.For<Microsoft.VisualStudio.TextManager.Interop.IVsTextManager2>(new TextManager(this)));
            return VSConstants.S_OK;
        }

        #endregion

        /// <summary>
        /// Loads every add-in described in the user's Microsoft/MSEnvShared/Addins folder.
        /// </summary>
        public void LoadAddIns()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Microsoft", "MSEnvShared", "Addins");
            if (!Directory.Exists(folder))
                return;
            // Every .AddIn file in this one folder is loaded at startup whatever its LoadBehavior
            // says, unlike Visual Studio, which honours LoadBehavior and also searches other
            // add-in folders.
            foreach (string file in Directory.GetFiles(folder, "*.AddIn"))
            {
                var addin = XDocument.Load(file).Descendants().First(e => e.Name.LocalName == "Addin");
                string assembly = Path.Combine(folder, Value(addin, "Assembly"));
                string className = Value(addin, "FullClassName");
                ResolveFrom(Path.GetDirectoryName(assembly));
                Connect(Assembly.LoadFrom(assembly).CreateInstance(className, false), className);
            }
        }

        /// <summary>
        /// An add-in's own dependencies, the ones looked up by name too, come from its folder.
        /// </summary>
        private static void ResolveFrom(string folder)
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                string path = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(path) ? Assembly.LoadFrom(path) : null;
            };
        }

        private static string Value(XElement parent, string name)
        {
            return parent.Elements().First(e => e.Name.LocalName == name).Value.Trim();
        }

        /// <summary>
        /// Connects one add-in as Visual Studio does at startup.
        /// </summary>
        public void Connect(object addIn, string progId)
        {
            _addIns[progId] = addIn;
            Array custom = new object[0];
            var extensibility = (IDTExtensibility2)addIn;
            extensibility.OnConnection(Proxy, ext_ConnectMode.ext_cm_Startup, Adapter.For<AddIn>(new AddInInfo(progId)), ref custom);
            extensibility.OnStartupComplete(ref custom);
            Log.WriteLine("loaded {0}", progId);
        }

        public void OpenSolution(string path)
        {
            Solution.Open(path);
            Events.SolutionEvents.RaiseOpened();
        }

        /// <summary>
        /// Opens a file as the active document: the item of the open solution that holds it, or a
        /// loose file.
        /// </summary>
        public DocumentWindow OpenFile(string path)
        {
            string fullPath = Path.GetFullPath(path);
            return Open(Solution.FindItem(fullPath) ?? new ProjectItem(this, null, fullPath, null));
        }

        public DocumentWindow Open(ProjectItem item)
        {
            DocumentWindow window;
            if (!_windows.TryGetValue(item.FullPath, out window))
                _windows[item.FullPath] = window = new DocumentWindow(this, item);
            Log.WriteLine("opened {0}", item.FullPath);
            Activate(window);
            return window;
        }

        public DocumentWindow FindWindow(ProjectItem item)
        {
            DocumentWindow window;
            return _windows.TryGetValue(item.FullPath, out window) ? window : null;
        }

        public void Activate(DocumentWindow window)
        {
            var lostFocus = _activeWindow;
            _activeWindow = window;
            Events.WindowEvents.RaiseWindowActivated(window, lostFocus);
        }

        public void AddCommand(string progId, string name)
        {
            string fullName = progId + "." + name;
            if (_commands.ContainsKey(fullName))
                throw new ArgumentException("A command named " + fullName + " already exists.");
            _commands[fullName] = _addIns[progId];
        }

        /// <summary>
        /// Runs a named command through the add-in that registered it: QueryStatus first, then Exec.
        /// </summary>
        public bool RunCommand(string fullName)
        {
            object addIn;
            if (!_commands.TryGetValue(fullName, out addIn))
            {
                Log.WriteLine("no command named {0}", fullName);
                return false;
            }
            var target = (IDTCommandTarget)addIn;
            var status = vsCommandStatus.vsCommandStatusUnsupported;
            object text = null;
            target.QueryStatus(fullName, vsCommandStatusTextWanted.vsCommandStatusTextWantedNone, ref status, ref text);
            Log.WriteLine("status {0}: {1}", fullName, string.Join(", ", Enum.GetValues(typeof(vsCommandStatus)).Cast<vsCommandStatus>()
                .Where(flag => flag != 0 && (status & flag) == flag)));
            object varIn = null, varOut = null;
            bool handled = false;
            // Exec runs whatever status QueryStatus gave, unlike Visual Studio, which runs only
            // commands reported as enabled.
            target.Exec(fullName, vsCommandExecOption.vsCommandExecOptionDoDefault, ref varIn, ref varOut, ref handled);
            Log.WriteLine("handled {0}: {1}", fullName, handled);
            return handled;
        }

        /// <summary>
        /// Closes the solution and unloads the add-ins, as Visual Studio does at exit.
        /// </summary>
        public void Shutdown()
        {
            bool cancel = false;
            Events.SolutionEvents.RaiseQueryCloseSolution(ref cancel);
            // A cancel set by a QueryCloseSolution handler is ignored here, unlike Visual Studio,
            // which then keeps the solution open.
            foreach (IDTExtensibility2 addIn in _addIns.Values)
            {
                Array custom = new object[0];
                addIn.OnBeginShutdown(ref custom);
                addIn.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
            }
            Log.WriteLine("closed {0}", Solution.FullName);
        }
    }

    public class AddInInfo
    {
        public AddInInfo(string progId)
        {
            ProgID = progId;
        }

        public string ProgID { get; private set; }
    }

    public class Events
    {
        public Events()
        {
            SolutionEvents = new SolutionEvents();
        }

        public SolutionEvents SolutionEvents { get; private set; }

        public readonly WindowEvents WindowEvents = new WindowEvents();

        public WindowEvents get_WindowEvents(Window filter)
        {
            // The filter is ignored, so every handler hears activations of all windows, unlike
            // Visual Studio, which limits the events to the given window.
            return WindowEvents;
        }
    }

    public class SolutionEvents
    {
        public event _dispSolutionEvents_OpenedEventHandler Opened;

        public event _dispSolutionEvents_QueryCloseSolutionEventHandler QueryCloseSolution;

        public void RaiseOpened()
        {
            if (Opened != null) Opened();
        }

        public void RaiseQueryCloseSolution(ref bool cancel)
        {
            if (QueryCloseSolution != null) QueryCloseSolution(ref cancel);
        }
    }

    public class WindowEvents
    {
        public event _dispWindowEvents_WindowActivatedEventHandler WindowActivated;

        public void RaiseWindowActivated(DocumentWindow gotFocus, DocumentWindow lostFocus)
        {
            if (WindowActivated != null)
                WindowActivated(Adapter.For<Window>(gotFocus), Adapter.For<Window>(lostFocus));
        }
    }

    public class Commands
    {
        private readonly Host _host;

        public Commands(Host host)
        {
            _host = host;
        }

        public Command AddNamedCommand2(AddIn addInInstance, string name, string buttonText, string tooltip, bool msoButton, object bitmap, ref object[] contextUIGuids, int vsCommandStatusValue, int commandStyleFlags, vsCommandControlType controlType)
        {
            _host.AddCommand(addInInstance.ProgID, name);
            // Button text, tooltip, bitmap, status and style are ignored and null is returned,
            // unlike Visual Studio, which creates and returns the Command.
            return null;
        }
    }

    public class ItemOperations
    {
        private readonly Host _host;

        public ItemOperations(Host host)
        {
            _host = host;
        }

        public DocumentWindow OpenFile(string fileName, string viewKind)
        {
            // The view kind is ignored, unlike Visual Studio, which opens the file in the
            // requested view.
            return _host.OpenFile(fileName);
        }
    }

    /// <summary>
    /// An editor window and the document it shows: the add-in sees it as Window and as Document.
    /// </summary>
    public class DocumentWindow
    {
        private readonly Host _host;

        public DocumentWindow(Host host, ProjectItem item)
        {
            _host = host;
            ProjectItem = item;
        }

        public ProjectItem ProjectItem { get; private set; }

        public string Name
        {
            get { return Path.GetFileName(FullName); }
        }

        public string FullName
        {
            get { return ProjectItem.FullPath; }
        }

        public DocumentWindow Document
        {
            // One object serves as both window and document, unlike Visual Studio, where Window
            // and Document are separate objects.
            get { return this; }
        }

        public void Activate()
        {
            _host.Activate(this);
        }
    }
}
