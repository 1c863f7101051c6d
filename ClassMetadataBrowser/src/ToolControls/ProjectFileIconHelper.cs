/*
 * Picks a bitmap from the Icons resources for a project file by its extension, then makes the
 * pixel colour at its top-left corner transparent before handing it to the caller.
 */
using System.IO;

namespace ClassMetadataBrowser.ToolControls
{
    using System.Drawing;
    using ClassMetadataBrowser.Domain;

    public class ProjectFileIconHelper
    {
        public static Bitmap GetIconForFile(ProjectFile file)
        {
            Bitmap bitmaWithEffect = GetIconForFileInternal(file);
            // Every pixel matching the top-left corner's colour becomes transparent, so icon
            // backgrounds disappear.
            bitmaWithEffect.MakeTransparent(bitmaWithEffect.GetPixel(0, 0));
            return bitmaWithEffect;
        }

        private static Bitmap GetIconForFileInternal(ProjectFile file)
        {
            // GetExtension keeps the leading dot, so "Main.cs" yields ".cs" and trimming leaves
            // "cs".
            string fileExtension = Path.GetExtension(file.Name).Trim(new[] { '.' });
            // Matching is case-sensitive, so "Page.ASPX" falls through to the generic icon.
            switch (fileExtension)
            {
                case "ascx": return Icons.ascx;
                case "aspx": return Icons.aspx;
                case "asp": return Icons.asp;
                case "xml": return Icons.xml;
                case "vs":  return Icons.vs;
                case "xsd" : return Icons.xsd;
                case "resx" : return Icons.resx;
                case "css" : return Icons.css;
                case "bmp" : return Icons.bmp;
                // ico, jpeg (jpg) and gif share one icon.
                case "ico" : return Icons.ico_jpeg_gif;
                case "jpeg" : return Icons.ico_jpeg_gif;
                case "jpg" : return Icons.ico_jpeg_gif;
                case "gif" : return Icons.ico_jpeg_gif;
                case "cs": return Icons.cs;
                default: return Icons.generic;
            }


        }
    }
}
