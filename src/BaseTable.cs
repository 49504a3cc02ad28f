using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Base of the tables that TableManagerMELRATRA registers and loads with Initialize(); LoadDB();.
/// A table's data sits under Application.streamingAssetsPath, named after m_strFileName:
/// "name.db" (an SQLite database) or, when no database file is there, "name.sql" (the SQL text
/// that builds it, run into a database in memory); "name.bytes" holds GetBytesTable's output. The
/// SQL table read is the one named like the file. A missing source leaves the table as it was.
/// </summary>
public abstract class BaseTable
{
	// The table's file name, without extension.
	protected string	m_strFileName;

	// The query LoadDB is handing to LoadDBTable; GetIntFromSQL and GetStrFromSQL read its row.
	private SQLiteQuery	m_cQuery;

	/// <summary>
	/// Clears the table.
	/// </summary>
	public virtual void Initialize()
	{
	}

	/// <summary>
	/// Whether the table holds its data.
	/// </summary>
	public virtual bool IsLoadTable()
	{
		return false;
	}

	/// <summary>
	/// Whether the table's file exists only locally. Such a table is read locally even when tables come from the
	/// server.
	/// </summary>
	public virtual bool IsLocalOnlyLoadTable()
	{
		return false;
	}

	/// <summary>
	/// Loads the rows of a database query. true success, false fail, null when the table does not load this way.
	/// </summary>
	public virtual Nullable< bool > LoadDBTable( SQLiteQuery pTable, string strTableName )
	{
		return null;
	}

	/// <summary>
	/// Loads GetBytesTable's output. true success, false fail, null when the table does not load this way.
	/// </summary>
	public virtual Nullable< bool > LoadBytesTable( byte[] pByte )
	{
		return null;
	}

	/// <summary>
	/// The table as bytes. null when the table does not save this way.
	/// </summary>
	public virtual byte[] GetBytesTable()
	{
		return null;
	}

	/// <summary>
	/// Loads the table's own file, m_strFileName.
	/// </summary>
	public void LoadDB()
	{
		LoadDB( m_strFileName );
	}

	/// <summary>
	/// Loads from the source that MELRATRA.Global.TableLoadType picks.
	/// Local_Bytes reads name.bytes. Local_DB reads the local database, and so do Local_Excel (its
	/// database is made from the Excel sheet) and Server for a local-only table. Nothing here
	/// fetches tables from a server, so Server leaves the other tables as they are.
	/// </summary>
	public void LoadDB( string strFileName )
	{
		string strPath = Path.Combine( Application.streamingAssetsPath, strFileName );

		switch( MELRATRA.Global.TableLoadType )
		{
		case eTableLoadType.Local_Bytes:
			{
				if( File.Exists( strPath + ".bytes" ) )
				{
					LoadBytesTable( File.ReadAllBytes( strPath + ".bytes" ) );
				}
			}
			break;

		case eTableLoadType.Server:
			{
				if( true == IsLocalOnlyLoadTable() )
				{
					LoadLocalDB( strPath, strFileName );
				}
			}
			break;

		default:
			{
				LoadLocalDB( strPath, strFileName );
			}
			break;
		}
	}

	/// <summary>
	/// name.db, or else the database built from name.sql, through SQLiteManager's handle.
	/// </summary>
	void LoadLocalDB( string strPath, string strFileName )
	{
		SQLiteAsync cDB = SQLiteManager.Instance.GetSQLiteAsync( strFileName );

		if( File.Exists( strPath + ".db" ) )
		{
			cDB.Open( strPath + ".db" );
		}
		else if( File.Exists( strPath + ".sql" ) )
		{
			cDB.Open( ":memory:" );
			cDB.Execute( File.ReadAllText( strPath + ".sql" ) );
		}
		else
		{
			return;
		}

		m_cQuery = cDB.Query( "SELECT * FROM \"" + strFileName + "\"" );
		LoadDBTable( m_cQuery, strFileName );
		m_cQuery.Release();
		m_cQuery = null;
		cDB.Close();
	}

	/// <summary>
	/// An int column of the current row.
	/// </summary>
	protected int GetIntFromSQL( string strColumn )
	{
		return m_cQuery.GetInteger( strColumn );
	}

	/// <summary>
	/// A text column of the current row.
	/// </summary>
	protected string GetStrFromSQL( string strColumn )
	{
		return m_cQuery.GetString( strColumn );
	}
}
