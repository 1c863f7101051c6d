using System.Windows.Forms;

namespace ClassMetadataBrowser.ToolControls
{
    /// <summary>
    /// Edits the comma-separated list of extensions that the solution file search lists.
    /// </summary>
    public partial class ExtensionsForm : Form
    {
        public ExtensionsForm()
        {
            InitializeComponent();
        }

        public void InitializeExtensionsString(string extensions)
        {
            _txtExtensions.Text = extensions;
        }

        public string GetExtensions()
        {
            return _txtExtensions.Text;
        }
    }
}
