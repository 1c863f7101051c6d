using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ClassMedataBrowser.Domain;
using ClassMetadataBrowser.ToolControls;
using FenviLia;
using Xunit;

namespace ClassMetadataBrowser.Tests.AddIn
{
    public class SolutionFileSearchTests
    {
        /// <summary>
        /// App is nested under the Folder entry through NestedProjects, and its files are still
        /// expected to carry ProjectName "App".
        /// </summary>
        private const string SolutionText =
            "Microsoft Visual Studio Solution File, Format Version 12.00\n" +
            "Project(\"{2150E333-8FDC-42A3-9474-1A3956D46DE8}\") = \"Folder\", \"Folder\", \"{11111111-1111-1111-1111-111111111111}\"\nEndProject\n" +
            "Project(\"{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}\") = \"App\", \"App\\App.csproj\", \"{22222222-2222-2222-2222-222222222222}\"\nEndProject\n" +
            "Project(\"{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}\") = \"Lib\", \"Lib\\Lib.csproj\", \"{33333333-3333-3333-3333-333333333333}\"\nEndProject\n" +
            "Global\n\tGlobalSection(NestedProjects) = preSolution\n\t\t{22222222-2222-2222-2222-222222222222} = {11111111-1111-1111-1111-111111111111}\n\tEndGlobalSection\nEndGlobal\n";

        private static AddInSession OpenSampleSolution()
        {
            var session = new AddInSession();
            session.Write("App/App.csproj", "<Project />");
            session.Write("App/Program.cs", "class Program { }");
            session.Write("App/Sub/Helper.cs", "class Helper { }");
            // Each file below pins a case: notes.txt has an unlisted suffix, Data.cs is a folder
            // whose suffix must not match, and the obj folder and UPPER.CS must stay out.
            session.Write("App/Sub/notes.txt", "not listed");
            session.Write("App/Data.cs/Inner.xml", "<inner />");
            session.Write("App/obj/Generated.cs", "left out by the stand-in, as Visual Studio leaves it out");
            session.Write("Lib/Lib.csproj", "<Project />");
            session.Write("Lib/Util.xml", "<util />");
            session.Write("Lib/UPPER.CS", "suffixes match case-sensitively");
            session.Host.OpenSolution(session.Write("Sample.sln", SolutionText));
            return session;
        }

        private static void SaveSearchSettings(string extensions, string criteria, string history)
        {
            // Extensions and CreteriaHistory are both comma-separated lists.
            Settings.GetSettingsWithRegistryProvider().Save(new SolutionFilesSettings { Extensions = extensions, SearchCriteria = criteria, CreteriaHistory = history });
        }

        private static string[] FileNames(DataGridView grid)
        {
            return grid.Rows.Cast<DataGridViewRow>().Select(r => (string)((DataRowView)r.DataBoundItem)["FileName"]).ToArray();
        }

        [Fact]
        public void FileSearchListsFiltersAndOpensTheChosenFile()
        {
            SaveSearchSettings(".cs,.xml", string.Empty, string.Empty);
            using (var session = OpenSampleSolution())
            {
                string[] listed = null;
                string title = null;
                bool handled = session.RunCommand(AddInSession.FileSearch, window =>
                {
                    var files = AddInSession.Find<SolutionFiles>(window, "solutionFiles1");
                    var grid = AddInSession.Find<DataGridView>(files, "_gridFiles");
                    // Captured before the criteria is typed, so it holds all four matching files.
                    listed = FileNames(grid);
                    // "help" matches Helper.cs despite the capital letter, leaving one row of
                    // four, which the title reports.
                    AddInSession.Find<TextBox>(files, "_txtCriteria").Text = "help";
                    title = window.Text;
                    grid.Rows[0].Selected = true;
                    ((Button)window.AcceptButton).PerformClick();
                });

                Assert.True(handled);
                // Sorted so the check ignores listing order; notes.txt, the Data.cs folder,
                // obj/Generated.cs and UPPER.CS are left out.
                Assert.Equal(new[] { "Helper.cs", "Inner.xml", "Program.cs", "Util.xml" }, listed.OrderBy(n => n));
                Assert.Equal("Showing 1 of 4 files", title);
                Assert.Contains("opened " + System.IO.Path.Combine(session.Folder, "App", "Sub", "Helper.cs"), session.Log.ToString());
            }
        }

        [Fact]
        public void PopulateFilesMatchesNonEmptySuffixesAndSkipsFolders()
        {
            using (var session = OpenSampleSolution())
            {
                // The empty suffix is expected to match nothing, so only App's two .cs files come
                // back.
                var files = session.Controller.GetApplicableProjectItems(new[] { ".cs", string.Empty });

                Assert.Equal(new[] { "Helper.cs", "Program.cs" }, files.Select(f => f.Name).OrderBy(n => n));
                Assert.All(files, f => Assert.Equal("App", f.ProjectName));
                Assert.Equal(System.IO.Path.Combine(session.Folder, "App", "Program.cs"), files.Single(f => f.Name == "Program.cs").FilePath);
            }
        }

        [Fact]
        public void CriteriaHistoryAppendsAndDropsTheOldestPastTenEntries()
        {
            // "a,b" plus "c" gives "a,b,c"; eleven entries h0 to h10 plus "new" give h1 to h10
            // then "new", dropping the oldest, h0.
            Assert.Equal("a,b,c", SaveHistory("a,b", "c"));
            var eleven = string.Join(",", Enumerable.Range(0, 11).Select(i => "h" + i));
            Assert.Equal(string.Join(",", Enumerable.Range(1, 10).Select(i => "h" + i)) + ",new", SaveHistory(eleven, "new"));
        }

        private static string SaveHistory(string history, string criteria)
        {
            SaveSearchSettings(".cs", string.Empty, history);
            using (var form = new Form())
            {
                var files = new SolutionFiles();
                form.Controls.Add(files);
                form.Show();
                AddInSession.Find<TextBox>(files, "_txtCriteria").Text = criteria;
                files.SaveSettings();
            }
            // A fresh settings object loaded from the same registry provider reads back what
            // SaveSettings wrote.
            var saved = new SolutionFilesSettings();
            Settings.GetSettingsWithRegistryProvider().Load(saved);
            return saved.CreteriaHistory;
        }

        [Fact]
        public void ColumnsManagerShowsTheStoredColumnsOnceSetUp()
        {
            var grid = new DataGridView();
            grid.Columns.Add("FileName", "File Name");
            grid.Columns.Add("FullPath", "Full Path");
            var stored = new ColumnsDescriptor();
            stored.ShowColumn("FileName");
            var manager = new DataGridColumnsManager(grid, stored);
            Assert.True(manager.IsVisible("FileName"));
            Assert.False(manager.IsVisible("FullPath"));

            // Hiding FileName after this manager is built still turns it off, while FullPath,
            // never touched, stays visible.
            var fresh = new ColumnsDescriptor { NotSetup = true };
            manager = new DataGridColumnsManager(grid, fresh);
            fresh.HideColumn("FileName");
            Assert.False(manager.IsVisible("FileName"));
            Assert.True(manager.IsVisible("FullPath"));
        }

        [Fact]
        public void ChangeRowClearsTheSelectionAtBothEnds()
        {
            using (var form = new Form { ClientSize = new Size(300, 300) })
            {
                var grid = new DataGridView { Dock = DockStyle.Fill, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false, AllowUserToAddRows = false };
                grid.Columns.Add("Name", "Name");
                grid.Rows.Add("first");
                grid.Rows.Add("second");
                grid.Rows.Add("third");
                form.Controls.Add(grid);
                form.Show();

                // From no selection, ChangeRow(false) selects row 1; two ChangeRow(true) calls
                // reach row 0 and then clear the selection past the top, and ChangeRow(false) on
                // the last row clears it too.
                grid.ClearSelection();
                grid.ChangeRow(false);
                Assert.Equal(1, grid.SelectedRows.Cast<DataGridViewRow>().Single().Index);

                grid.ChangeRow(true);
                grid.ChangeRow(true);
                Assert.Empty(grid.SelectedRows);

                grid.Rows[2].Selected = true;
                grid.ChangeRow(false);
                Assert.Empty(grid.SelectedRows);
            }
        }
    }
}
