/*
 * Abstract base that only declares a state update and a dispose step for subclasses to implement.
 */
using Microsoft.Office.Interop.Visio;
using Microsoft.Office.Core;

namespace Jalteren.VisiTools.VisiToolsToolbar_Addin
{
    abstract class UIItem
    {
        internal abstract void UpdateState();
        public abstract void Dispose();
    }

}
