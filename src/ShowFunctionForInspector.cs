/*
 * Marker attribute for methods, allowed at most once per method, carrying no data.
 */
using System;

[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
public class ShowFunctionForInspector : Attribute
{
}
