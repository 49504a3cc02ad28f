using System;

namespace LunarConsolePlugin
{
    // keep in sync with lunar_console::CFlags
    public enum CFlags
    {
        None        = 0,
        /// <summary>
        /// Each flag is one bit (2 and 4), so they combine with bitwise OR; the numbers must match
        /// the native enum named above.
        /// </summary>
        Hidden      = 1 << 1,
        NoArchive   = 1 << 2
    }
    
    // keep in sync with lunar_console::CVarType
    public enum CVarType
    {
        /// <summary>
        /// Values come from member order, 0 to 3, so the order has to match the native type.
        /// </summary>
        Boolean,
        Integer,
        Float,
        String
    }
    
    // keep in sync with lunar_console::Gesture
    public enum Gesture
    {
        None,
        SwipeDown
    }

    // keep in sync with lunar_console::ExceptionWarningDisplayMode
    public enum ExceptionWarningDisplayMode
    {
        None,
        Errors,
        Exceptions,
        All
    }
    
    public delegate void CVarChangedDelegate(CVar cvar);
}
