/*
 * Predicate delegate that returns a bool for each reflected MethodInfo.
 */
using System.Reflection;

namespace LunarConsolePluginInternal
{
    public delegate bool ListMethodsFilter(MethodInfo method);
}
