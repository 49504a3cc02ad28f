/*
 * Maps a column name's prefix to a type word, then that word to an SQLite column type. Both return
 * null for anything unmatched.
 */
using System;

public static class TsDataUtil
{
	public static string GetTypeToName(string strName)
	{
		// An IndexOf result of 0 means a prefix match, so "i_Level" gives "int" and then
		// "INTEGER".
		if( 0 == strName.IndexOf("i_"))
		{
			return "int";
		}
		if( 0 == strName.IndexOf("f_"))
		{
			return "float";
		}
		if( 0 == strName.IndexOf("s_"))
		{
			return "text";
		}

		// n_도 text로 처리.
		if( 0 == strName.IndexOf("n_"))
		{
			return "text";
		}
			
		return null;
	}

	public static string GetTypeToDB(string strType)
	{
		if( "int" == strType )
		{
			return "INTEGER";
		}
		if( "float" == strType )
		{
			return "FLOAT";
		}
		if( "text" == strType )
		{
			return "TEXT";
		}

		return null;
	}
}
