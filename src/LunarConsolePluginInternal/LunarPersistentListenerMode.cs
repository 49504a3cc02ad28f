/*
 * Listener argument kinds: Void for none, then bool, int, float, string or Object.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace LunarConsolePluginInternal
{
    public enum LunarPersistentListenerMode
    {
        Void,
        Bool,
        Int,
        Float,
        String,
        Object,
    }
}
