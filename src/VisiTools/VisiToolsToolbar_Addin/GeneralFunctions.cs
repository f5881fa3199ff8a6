using System;
using System.Text;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Visio;
using System.Reflection;
using System.Windows.Forms;
using System.Resources;
using System.Globalization;
using System.Diagnostics;

namespace Jalteren.VisiTools.VisiToolsToolbar_Addin
{
    /// <summary>
    /// Static helpers for error reporting and localized strings shared across the add-in.
    /// </summary>
    partial class GeneralFunctions
    {
        /// <summary>
        /// This handles the Windows exception that the add-on is in the wrong version of the application.
        /// </summary>
        /// <param name="ex">The exception that was generated.</param>
        public static bool HandleBadImageFormatException(BadImageFormatException ex)
        {
            //Determine the calling assembly's name.
            String callingAssemblyName = Assembly.GetCallingAssembly().GetName().Name;
            // The calling assembly's name is prefixed to the localized add-in message, so the
            // dialog names the component that failed to load.
            GeneralFunctions.HandleError(GeneralFunctions.GetResourceString("verError"), callingAssemblyName + GeneralFunctions.GetResourceString("addInError"), ex);

            // Always returns true once the error has been reported.
            return true;
        }

        /// <summary>
        /// Write error to the terminal window.
        /// </summary>
        /// <param name="caption">The title of the error dialog.</param>
        /// <param name="description">The description to the error.</param>
        public static void HandleError(String caption, String description, Exception ex)
        {
            // Any failure while reporting is swallowed, so a broken error path never throws back
            // into the application.
            try
            {
                // Passing true captures file and line data, which exist only when debug symbols
                // ship beside the assembly; without them the line is 0 and the file name null.
                StackTrace stackTrace = new StackTrace(ex, true);
                int lineNumber = 0;
                string fileName = "";
                //get info about last frame on the stack (point where exception occurred)
                StackFrame stackFrame = stackTrace.GetFrame(0);
                // Frame 0 of an exception's trace is the method that threw.
                lineNumber = stackFrame.GetFileLineNumber();
                fileName = stackFrame.GetFileName();

                using (TerminalForm f = new TerminalForm())
                {
                    f.ErrorMessage = caption + ":\r\n\r\nLine number: " + lineNumber.ToString() + "\r\n" + "File: " + fileName + "\r\n" + description;

                    // Owning the dialog by the application's main window keeps it modal over that
                    // window rather than floating free.
                    System.Windows.Forms.IWin32Window owner = new GeneralFunctions.Win32Window((IntPtr)VT_Application.GetInstance.VisioApplication.WindowHandle32);
                    f.ShowDialog(owner);
                }
            }
            catch (Exception)
            {
                //if an error occurs within the exception handler, there's nothing more to be done
            }
        }

        /// <summary>
        /// A class that allows a .NET windows form to work with unmanaged windows handles.
        /// </summary>
        public class Win32Window : IWin32Window
        {
            /// <summary>
            /// The window handle to have .NET work with.
            /// </summary>
            private IntPtr handle;

            /// <summary>
            /// Creates a new managed window object.
            /// </summary>
            /// <param name="handle">The window handle.</param>
            public Win32Window(IntPtr handle)
            {
                // The handle is stored as given; no check is made that it refers to a live window.
                this.handle = handle;
            }

            /// <summary>
            /// The window handle.
            /// </summary>
            public IntPtr Handle
            {
                get { return this.handle; }
            }

        } // end Win32Window

    }
}
