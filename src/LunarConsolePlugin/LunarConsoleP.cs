/*
 * Internal callback signatures: one takes a raw string message, the other a string-to-string
 * dictionary.
 */
using System.Collections.Generic;

namespace LunarConsolePlugin
{
    internal delegate void LunarConsoleNativeMessageCallback(string message);
    internal delegate void LunarConsoleNativeMessageHandler(IDictionary<string, string> data);
}
