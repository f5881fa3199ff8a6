using System;
using System.Windows.Forms;
using System.Resources;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Visio;

namespace Jalteren.VisiTools.VisiToolsToolbar_Addin
{
    /// <summary>
    /// Event handler for command bars.
    /// </summary>
    internal class CommandBarEventHandler
    {

        /// <summary>
        /// Creates a new CommandBarEventHandler object.
        /// </summary>
        public CommandBarEventHandler()
        {
        }

        /// <summary>
        /// Main event handler for command bar button events.
        /// </summary>
        /// <param name="clickedButton">The clicked command bar button object.</param>
        /// <param name="cancelDefault">A flag that determines whether the button click is nullified.</param>
        public void CommandBarButtonClick(CommandBarButton clickedButton, ref bool cancelDefault)
        {

            // Perform the click action here
            if (clickedButton.Tag == "About")
            {
                // The about box opens modally and is disposed on close; no owner is passed, so it
                // is parented to the active window.
                using (AboutForm aboutForm = new AboutForm())
                {
                    aboutForm.ShowDialog();
                }
                return;
            }

            char[] delim = { '|' };
            // Only the first pipe-separated field is used, as the add-on name; an empty Parameter
            // still gives one empty field.
            string[] parameters = clickedButton.Parameter.Split(delim);

            try
            {

                // An empty name leaves the click with no action.
                if (parameters[0].Length > 0)
                {
                    Addon theAddon = VT_Application.GetInstance.VisioApplication.Addons[parameters[0]];
                    if (theAddon != null)
                    {
                        try
                        {
                            // Failures inside the started add-on are ignored so they are not
                            // reported as toolbar errors.
                            theAddon.Run(string.Empty);
                        }
                        catch (Exception) { }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached when the add-on lookup by name fails, such as for an unknown name.
                GeneralFunctions.HandleError(GeneralFunctions.GetResourceString("visiTools_ExceptionCaption"), GeneralFunctions.GetResourceString("visiTools_ExceptionDescription"), ex);
            }

        }

    }


}
