/*
 * Predicate delegate that returns a bool for each reflected System.Type.
 */
using System;

namespace LunarConsolePluginInternal
{
    public delegate bool ReflectionTypeFilter(Type type);
}
