using System.Windows;

namespace CybeVex
{
    /// <summary>
    /// Gives a position relative to an element, as the mouse and drag event arguments'
    /// GetPosition do (the locations list's drag and drop).
    /// </summary>
    public delegate Point GetPositionDelegate(IInputElement element);
}
