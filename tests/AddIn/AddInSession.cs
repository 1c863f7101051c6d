using System;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using ClassMetadataBrowser.Domain;
using VisualStudio;
using Timer = System.Windows.Forms.Timer;
using Form = System.Windows.Forms.Form;
using Application = System.Windows.Forms.Application;

namespace ClassMetadataBrowser.Tests.AddIn
{
    /// <summary>
    /// The add-in, connected to the Visual Studio stand-in as the stand-in's program does it, with
    /// a sample solution in a temporary folder.
    /// </summary>
    public sealed class AddInSession : IDisposable
    {
        public const string MemberSearch = "ClassMetadataBrowser.Connect.ClassMetadataBrowser";
        public const string FileSearch = "ClassMetadataBrowser.Connect.ClassMetadataBrowserSolutionFileSearcher";

        public readonly string Folder = Path.Combine(Path.GetTempPath(), "addin-session-" + Guid.NewGuid());
        public readonly StringWriter Log = new StringWriter();
        public readonly Host Host;
        private bool _closed;

        public AddInSession()
        {
            Directory.CreateDirectory(Folder);
            Host = new Host(Log);
            Host.Connect(new Connect(), "ClassMetadataBrowser.Connect");
        }

        public string Write(string relativePath, string text)
        {
            string path = Path.Combine(Folder, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// The one control of that name under the parent.
        /// </summary>
        public static T Find<T>(System.Windows.Forms.Control parent, string name) where T : System.Windows.Forms.Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// The controller that Connect keeps in its thread data slot.
        /// </summary>
        public IMetadataProvider Controller
        {
            get { return (IMetadataProvider)Thread.GetData(Thread.GetNamedDataSlot("classMetadataBrowserSlot")); }
        }

        /// <summary>
        /// Runs the command and, once its dialog shows, the action on it; any other window that
        /// shows instead, such as an error message, is closed and fails the test.
        /// </summary>
        public bool RunCommand(string command, Action<HostWindow> onDialog)
        {
            Exception error = null;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                var forms = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList();
                var window = forms.OfType<HostWindow>().FirstOrDefault();
                if (window == null && forms.Count > 0)
                {
                    error = new InvalidOperationException("Unexpected window: " + forms[0].Text);
                    forms[0].Close();
                }
                if (window == null)
                    return;
                timer.Stop();
                try
                {
                    onDialog(window);
                }
                catch (Exception ex)
                {
                    error = ex;
                    window.Close();
                }
            };
            timer.Start();
            bool handled;
            try
            {
                handled = Host.RunCommand(command);
            }
            finally
            {
                timer.Dispose();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
            return handled;
        }

        /// <summary>
        /// Closes the solution and unloads the add-in, once.
        /// </summary>
        public void Close()
        {
            if (!_closed)
                Host.Shutdown();
            _closed = true;
        }

        public void Dispose()
        {
            Close();
            Directory.Delete(Folder, true);
        }
    }
}
