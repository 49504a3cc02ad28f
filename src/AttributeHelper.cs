/*
 * Extension methods that return the first attribute of type T applied to a type, or null when it
 * has none.
 */
using System;
using System.Linq;
using System.Reflection;

//reference : http://stackoverflow.com/questions/17308098/check-if-a-class-has-an-attribute
public static class AttributeHelper
{
	public static T GetCustomAttribute<T>(this Type type)
		where T : Attribute
	{
		// This overload always searches inherited attributes; the second overload lets the caller
		// choose.
		return type.GetCustomAttributes(typeof(T), true).FirstOrDefault() as T;
	}

	public static T GetCustomAttribute<T>(this Type type, bool includeInherit)
		where T : Attribute
	{
		return type.GetCustomAttributes(typeof(T), includeInherit).FirstOrDefault() as T;
	}
}
