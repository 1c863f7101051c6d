/*
 * Describes one file in a project, with its project name and path, and opens it in the editor
 * through the Visual Studio automation object of its ProjectItem.
 */
using System;
using EnvDTE;
using System.Runtime.InteropServices;

namespace ClassMetadataBrowser.Domain
{
    public class ProjectFile
    {
        public string ProjectName {get;set;}

        public string Name {get;set;}

        public string FilePath {get;set;}

        public ProjectItem ProjectItem{get;set;}

        public void Open(){
            try
            {
                // FileNames is indexed from 1, so this opens the item's first file in its primary
                // view; any exception is swallowed and the call does nothing.
                ProjectItem.DTE.ItemOperations.OpenFile(ProjectItem.get_FileNames(1), EnvDTE.Constants.vsViewKindPrimary);
            }
            catch (Exception)
            {
            }
            
        }

        [DllImport("user32", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true)]
        internal static extern IntPtr SetFocus(IntPtr hwnd);
    }
}
