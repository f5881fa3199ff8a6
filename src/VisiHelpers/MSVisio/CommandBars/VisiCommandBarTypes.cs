using System;

using Jalteren.VisiTools.VisiToolsToolbar_Addin;

namespace Jalteren.VisiHelpers.MSVisio.CommandBars
{
    /// <summary>
    /// State of the button enabled as considered by a command bar.
    /// </summary>
    [Flags]
    internal enum ButtonEnabled : int
    {
        /// <summary>
        /// Custom is zero, so it cannot be tested with HasFlag or a bitwise AND; compare it for
        /// equality instead.
        /// </summary>
        Custom = 0,
        /// <summary>
        /// The values are distinct powers of two so they can be combined as flags, for example
        /// DocumentActive | SelectionActive = 6.
        /// </summary>
        AlwaysActive = 1,
        DocumentActive = 2,
        SelectionActive = 4,
        /// <summary>
        /// UpdateState leaves such an item in the state it was created with.
        /// </summary>
        AlwaysDisabled = 8,
    }

    /// <summary>
    /// This enumeration is used by the IsOurParent routine to determine whether we are an object's (window's)
    /// parent and if so, whether it is at a Page or Document level.
    /// </summary>
    internal enum IsOursParent : int
    {
        /// <summary>
        /// Neither a Page nor a Document parent
        /// </summary>
        None = 0,
        /// <summary>
        /// A Page-level parent
        /// </summary>
        Page = 1,
        /// <summary>
        /// A Document-level parent
        /// </summary>
        Document = 2,
    }

    #region Delegate Declarations

    /// <summary>
    /// Event delegate for commandbar state changes
    /// </summary>
    /// <param name="actionId">Action Id whose state has changed</param>
    /// <param name="state">new state of the action</param>
    internal delegate void ECommandBars_StateChanged_EventHandler(string actionId, Microsoft.Office.Core.MsoButtonState state);

    /// <summary>
    /// Event delegate for commandbar caption changes
    /// </summary>
    /// <param name="actionId">Action Id whose caption has changed</param>
    /// <param name="caption">new caption of the action</param>
    internal delegate void ECommandBars_CaptionChanged_EventHandler(string actionId, string caption);

    /// <summary>
    /// Event delegate for commandbar licensed status changes
    /// </summary>
    /// <param name="licensed">New licened state.</param>
    internal delegate void ECommandBars_LicensedChanged_EventHandler(bool licensed);

    /// <summary>
    /// Event delegate for commandbar disabled changes
    /// </summary>
    /// <param name="actionId">Action Id whose disabled state has changed</param>
    /// <param name="enabled">new disabled state of the action</param>
    internal delegate void ECommandBars_EnabledChanged_EventHandler(string actionId, bool enabled);

    #endregion


    /// <summary>
    /// <para>IVisiCommandBar defines the interface that any VisiSuite custom CommandBar
    /// should support.  This Interface is used by the ApplicationState class to update
    /// the state of the custom CommandBar.</para>
    /// </summary>
    internal interface IVisiCommandBar
    {
        /// <summary>
        /// <para>Called by ApplicationState after switching drawing pages.</para>
        /// </summary>
        /// <param name="visioWindow">A reference to the Visio Window containing the drawing page.</param>
        void UpdateState(Microsoft.Office.Interop.Visio.Window visioWindow);

        /// <summary>
        /// <para>Called by the VisiToolsToolbar_Addin's terminate routine.</para>
        /// </summary>
        void Dispose();
    }
}
