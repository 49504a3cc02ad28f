// Stand-in for the Lunar Console plugin's own types that its files in src/LunarConsolePlugin and
// src/LunarConsolePluginInternal name (a console variable and a console action). Plain empty
// types: nothing in the project makes or reads one.
namespace LunarConsolePlugin
{
    public class CVar
    {
    }
}

namespace LunarConsolePluginInternal
{
    public class CAction
    {
    }
}
