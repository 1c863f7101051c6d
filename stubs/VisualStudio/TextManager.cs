// Part of the stand-in for Visual Studio (see Program.cs): the editor's text manager and the text
// view over the active document, which the add-in reaches through OLE IServiceProvider.
using System;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.VisualStudio.TextManager.Interop;

namespace VisualStudio
{
    public class TextManager
    {
        private readonly Host _host;

        public TextManager(Host host)
        {
            _host = host;
        }

        public int GetActiveView2(int mustHaveFocus, IVsTextBuffer buffer, uint viewFrameTypes, out IVsTextView view)
        {
            view = _host.ActiveDocument == null ? null : Adapter.For<IVsTextView>(new TextView(_host.Log, _host.ActiveDocument.FullName));
            return view == null ? VSConstants.E_FAIL : VSConstants.S_OK;
        }
    }

    /// <summary>
    /// Lines and columns are 0-based, as the editor's are.
    /// </summary>
    public class TextView
    {
        private readonly TextWriter _log;
        private readonly string _path;
        private readonly string[] _lines;

        public TextView(TextWriter log, string path)
        {
            _log = log;
            _path = path;
            _lines = Regex.Split(File.ReadAllText(path), "\r\n|\r|\n");
        }

        /// <summary>
        /// The text between two points; a column past its line's end counts as the line's end.
        /// </summary>
        public int GetTextStream(int topLine, int topColumn, int bottomLine, int bottomColumn, out string text)
        {
            text = string.Empty;
            for (int line = topLine; line <= bottomLine && line < _lines.Length; line++)
            {
                string lineText = _lines[line];
                int start = line == topLine ? Math.Min(topColumn, lineText.Length) : 0;
                int end = line == bottomLine ? Math.Min(bottomColumn, lineText.Length) : lineText.Length;
                text += lineText.Substring(start, Math.Max(0, end - start)) + (line < bottomLine ? Environment.NewLine : string.Empty);
            }
            return VSConstants.S_OK;
        }

        public int SetSelection(int anchorLine, int anchorColumn, int endLine, int endColumn)
        {
            string selected;
            GetTextStream(anchorLine, anchorColumn, endLine, endColumn, out selected);
            _log.WriteLine("selected {0}:{1}:{2} {3}", _path, anchorLine + 1, anchorColumn + 1, selected);
            return VSConstants.S_OK;
        }
    }

    internal static class VSConstants
    {
        public const int S_OK = 0;
        public const int E_FAIL = unchecked((int)0x80004005);
        public const int E_NOINTERFACE = unchecked((int)0x80004002);
    }
}
