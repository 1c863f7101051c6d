using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using ClassMetadataBrowser.Domain;
using ClassMetadataBrowser.ToolControls;
using FenviLia;
using Xunit;

namespace ClassMetadataBrowser.Tests.AddIn
{
    public class MemberSearchTests
    {
        private const string WidgetSource =
            "using System;\n" +
            "namespace Demo\n" +
            "{\n" +
            "    public class Widget\n" +
            "    {\n" +
            "        [Obsolete]\n" +
            "        public void Spin() { }\n" +
            "        private int Size { get; set; }\n" +
            "    }\n" +
            "}\n";

        private static AddInSession OpenFile(string source, out string path)
        {
            // Saving empty criteria into the registry-backed settings keeps a filter left by an
            // earlier test from hiding rows when the dialog opens.
            Settings.GetSettingsWithRegistryProvider().Save(new MembersList { SearchCriteria = string.Empty });
            var session = new AddInSession();
            // The solution holds only the header line, so the members come from the opened file
            // alone.
            session.Host.OpenSolution(session.Write("Empty.sln", "Microsoft Visual Studio Solution File, Format Version 12.00\n"));
            path = session.Write("Sample.cs", source);
            session.Host.OpenFile(path);
            return session;
        }

        private static string[] MemberNames(DataGridView grid)
        {
            // Reads each row's bound DataRowView, so the result follows the grid's current order
            // and filter.
            return grid.Rows.Cast<DataGridViewRow>().Select(r => (string)((DataRowView)r.DataBoundItem)["MemberName"]).ToArray();
        }

        [Fact]
        public void MemberSearchListsFiltersAndSelectsTheChosenDeclaration()
        {
            string path;
            using (var session = OpenFile(WidgetSource, out path))
            {
                string[] listed = null, filtered = null;
                string title = null;
                bool handled = session.RunCommand(AddInSession.MemberSearch, window =>
                {
                    var members = AddInSession.Find<MembersList>(window, "membersList1");
                    var grid = AddInSession.Find<DataGridView>(members, "_gridViewMembers");
                    title = window.Text;
                    listed = MemberNames(grid);
                    AddInSession.Find<TextBox>(members, "_txtCriteria").Text = "spin";
                    filtered = MemberNames(grid);
                    grid.Rows[0].Selected = true;
                    members.OkButton.PerformClick();
                });

                Assert.True(handled);
                Assert.Equal("Members of Sample.cs", title);
                Assert.Equal(new[] { "Demo.Widget", "Demo.Widget.Spin", "Demo.Widget.Size" }, listed);
                Assert.Equal(new[] { "Demo.Widget.Spin" }, filtered);
                Assert.Contains("selected " + path + ":7:9 public void Spin() { }", session.Log.ToString());

                // The controller is still reachable through the thread slot after closing, and its
                // metadata is expected to be emptied.
                session.Close();
                Assert.Empty(session.Controller.Metadata);
            }
        }

        [Fact]
        public void NavigateSelectsTheWholeDeclarationOnTheFirstLine()
        {
            string path;
            using (var session = OpenFile("class Top { }\n", out path))
            {
                session.Controller.Metadata.Single().Navigate();
                Assert.Contains("selected " + path + ":1:1 class Top { }", session.Log.ToString());
            }
        }

        [Fact]
        public void CodeFileChangeRebindsTheList()
        {
            string path;
            using (var session = OpenFile(WidgetSource, out path))
            {
                // The event lets the test block until the handler runs, whatever thread raises
                // Rebind; Wait returns false after ten seconds and fails the assert.
                var rebound = new ManualResetEventSlim();
                session.Controller.Rebind += (sender, e) => rebound.Set();
                session.Write("Other.cs", "class Other { }");
                Assert.True(rebound.Wait(TimeSpan.FromSeconds(10)));
            }
        }

        [Fact]
        public void CollectListsParentsBeforeChildrenAndSkipsNamespaces()
        {
            const string source =
                "namespace Outer.Inner\n{\n" +
                "    class A\n    {\n        A() { }\n        class B { void M() { } }\n        int field;\n    }\n" +
                "    enum E { X }\n" +
                "    delegate void D();\n" +
                "    interface I { event System.EventHandler Changed; int P { get; } }\n" +
                "    struct S { }\n" +
                "}\n";
            string path;
            using (var session = OpenFile(source, out path))
            {
                // Each type comes before its members and nested types, and names carry the
                // namespace path while namespaces themselves are not listed; the constructor shows
                // as A.A Method, and the field and the enum member X are absent.
                Assert.Equal(
                    new[]
                    {
                        "Outer.Inner.A Class", "Outer.Inner.A.A Method", "Outer.Inner.A.B Class", "Outer.Inner.A.B.M Method",
                        "Outer.Inner.E Enum", "Outer.Inner.D Delegate", "Outer.Inner.I Interface", "Outer.Inner.I.Changed Event",
                        "Outer.Inner.I.P Property", "Outer.Inner.S Struct",
                    },
                    session.Controller.Metadata.Select(m => m.Name + " " + m.Type));
            }
        }

        private const string AccessSource =
            "class C\n{\n" +
            "    public void Public() { }\n" +
            "    private void Private() { }\n" +
            "    protected void Protected() { }\n" +
            "    internal void Internal() { }\n" +
            "    protected internal void ProtectedInternal() { }\n" +
            "    private protected void PrivateProtected() { }\n" +
            "    void Unmarked() { }\n" +
            "}\n" +
            "public struct S { }\npublic interface I { }\npublic enum E { }\npublic delegate void D();\n" +
            "public class P { public int Property { get; set; } public event System.EventHandler Event; }\n";

        [Fact]
        public void SetAccessSetsPrivateProtectedAndInternalFlags()
        {
            string path;
            using (var session = OpenFile(AccessSource, out path))
            {
                // Every method is in class C, so Substring(2) drops the "C." prefix; each set flag
                // adds its word, so a private method gives "private " and a public one "".
                var flags = session.Controller.Metadata.Where(m => m.Type == MetadataObjectType.Method)
                    .ToDictionary(m => m.Name.Substring(2), m => (m.IsPrivate ? "private " : "") + (m.IsProptected ? "protected " : "") + (m.IsInternal ? "internal" : ""));

                Assert.Equal("", flags["Public"]);
                Assert.Equal("private ", flags["Private"]);
                Assert.Equal("protected ", flags["Protected"]);
                Assert.Equal("internal", flags["Internal"]);
                // protected internal sets only the protected flag, private protected only the
                // internal flag, and a method with no modifier counts as private.
                Assert.Equal("protected ", flags["ProtectedInternal"]);
                Assert.Equal("internal", flags["PrivateProtected"]);
                Assert.Equal("private ", flags["Unmarked"]);
            }
        }

        /// <summary>
        /// Every icon is one blank placeholder, so the icons are told apart by the names they are
        /// looked up with.
        /// </summary>
        private class NamingResourceManager : ResourceManager
        {
            public override object GetObject(string name, CultureInfo culture)
            {
                return new Bitmap(1, 1) { Tag = name };
            }
        }

        [Fact]
        public void MetadataImagePicksTheIconOfKindAndAccess()
        {
            // The non-public static resourceMan field is saved here and put back in the finally
            // block, so the swap lasts only for this test.
            var field = typeof(Connect).Assembly.GetType("ClassMetadataBrowser.UI.Resources").GetField("resourceMan", BindingFlags.NonPublic | BindingFlags.Static);
            var saved = field.GetValue(null);
            string path;
            using (var session = OpenFile(AccessSource, out path))
            {
                try
                {
                    field.SetValue(null, new NamingResourceManager());
                    // The true argument lets Activator use a non-public constructor.
                    var visitor = (IMetadataVisitor)Activator.CreateInstance(typeof(Connect).Assembly.GetType("ClassMetadataBrowser.MetadataImage"), true);
                    var icons = session.Controller.Metadata.ToDictionary(m => m.Name, m =>
                    {
                        m.Accept(visitor);
                        // Icon is read by reflection; its Tag holds the resource name that
                        // NamingResourceManager was asked for.
                        return (string)((Bitmap)visitor.GetType().GetProperty("Icon").GetValue(visitor)).Tag;
                    });

                    Assert.Equal("Method", icons["C.Public"]);
                    Assert.Equal("MethodPrivate", icons["C.Private"]);
                    Assert.Equal("MethodProtected", icons["C.Protected"]);
                    // Friend names go with the internal flag: the private protected method, and
                    // class C, which is declared without a modifier.
                    Assert.Equal("MethodFriend", icons["C.PrivateProtected"]);
                    Assert.Equal("ClassFriend", icons["C"]);
                    Assert.Equal("Struct", icons["S"]);
                    Assert.Equal("Interface", icons["I"]);
                    Assert.Equal("Enum", icons["E"]);
                    Assert.Equal("Delegate", icons["D"]);
                    Assert.Equal("Property", icons["P.Property"]);
                    Assert.Equal("Event", icons["P.Event"]);
                }
                finally
                {
                    field.SetValue(null, saved);
                }
            }
        }

        [Fact]
        public void FilterMatchesBracketsWildcardsAndQuotesLiterally()
        {
            string path;
            using (var session = OpenFile(WidgetSource, out path))
            {
                // Renaming Demo.Widget puts in brackets, percent, star and quote, characters that
                // DataView filter expressions treat specially.
                session.Controller.Metadata[0].Name = "Odd[1]%*'Name";
                var counts = new int[4];
                session.RunCommand(AddInSession.MemberSearch, window =>
                {
                    var members = AddInSession.Find<MembersList>(window, "membersList1");
                    var grid = AddInSession.Find<DataGridView>(members, "_gridViewMembers");
                    var criteria = AddInSession.Find<TextBox>(members, "_txtCriteria");
                    var texts = new[] { "[1]%*'", "*", "d%", "[" };
                    for (int i = 0; i < texts.Length; i++)
                    {
                        criteria.Text = texts[i];
                        // The count is read right after setting the text, so the filter must apply
                        // as the text changes.
                        counts[i] = grid.Rows.Count;
                    }
                    window.Close();
                });

                // "[1]%*'", "*" and "[" each match only the renamed entry and "d%" matches
                // nothing, so the characters are matched as literal text, not as wildcards.
                Assert.Equal(new[] { 1, 1, 0, 1 }, counts);
            }
        }
    }
}
