/*
 * Fetches the active code-editor text view from the Visual Studio shell by querying the DTE object
 * as an OLE service provider for the text manager. Returns null when the service cannot be
 * obtained.
 */
using System;
using EnvDTE;
using EnvDTE80;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio;



namespace ClassMedataBrowser.Domain
{
    public class DTEUtils
    {
        public static IVsTextView GetTextCurrentTextView(DTE2 applicationObject)
        {
            var services = (Microsoft.VisualStudio.OLE.Interop.IServiceProvider)applicationObject;

            IntPtr unknownPtr;
            int hr;
            Guid serviceGuid = typeof(SVsTextManager).GUID;
            Guid interfaceGuid = typeof(IVsTextManager).GUID;
            hr = services.QueryService(ref serviceGuid,
            ref interfaceGuid, out unknownPtr);
            if (ErrorHandler.Succeeded(hr))
            {
                // GetObjectForIUnknown takes its own reference for the runtime wrapper, so the raw
                // pointer from QueryService is released right after to balance its count.
                var mgr2 = (IVsTextManager2)System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(unknownPtr);
                System.Runtime.InteropServices.Marshal.Release(unknownPtr);
                IVsTextView vsTextView = null;
                // The 1 asks for a view that has focus, the null buffer filter accepts any buffer,
                // and only code-window frames are considered.
                mgr2.GetActiveView2(1, null, (uint)_VIEWFRAMETYPE.vftCodeWindow, out vsTextView);
                return vsTextView;
            }
            return null;
        }
    }
}
