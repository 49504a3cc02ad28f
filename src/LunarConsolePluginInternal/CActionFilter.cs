/*
 * Internal predicate delegate that returns a yes-or-no answer for each CAction.
 */
namespace LunarConsolePluginInternal
{
    internal delegate bool CActionFilter(CAction action);
}
