using System;
using System.Collections.Generic;

/// <summary>
/// M_SystemString에서 사용.
/// </summary>
public class SystemStringData 
{
	// key
	public int		iStringID;

	// 분류.
	public string	strCategory;

	// 언어.
	public string	strKO;
	public string	strEN;
	public string	strJA;
}

/// <summary>
/// M_SystemString.json의 테이블.
/// </summary>
public class SystemStringTable : BaseTable
{
	/// <summary>
	/// Keyed by iStringID. A repeated id overwrites the earlier entry.
	/// </summary>
	private Dictionary< int, SystemStringData >		m_dicSystemString = new Dictionary< int, SystemStringData >();

	/// <summary>
	/// 생성자
	/// </summary>
	public SystemStringTable()
	{
		m_strFileName = "SystemString";
	}

	/// <summary>
	/// 초기화.
	/// </summary>
	public override void Initialize()
	{
		m_dicSystemString.Clear();
	}

	/// <summary>
	/// 로드한 상태인지 여부
	/// </summary>
	public override bool IsLoadTable()
	{
		// An empty table counts as not loaded. GetBytesTable relies on this to retry LoadDB.
		return ( 0 == m_dicSystemString.Count )? false : true;
	}

	/// <summary>
	/// 로컬(/google)에서만 있는 파일인지 여부.
	/// </summary>
	public override bool IsLocalOnlyLoadTable()
	{
		return true;
	}

	/// <summary>
	/// 테이블 로드
	/// Override BaseTable
	/// true success , false : fail
	/// </summary>
	public override Nullable< bool > LoadDBTable( SQLiteQuery pTable, string strTableName )
	{
		// Returns false rather than null. Neither load path here returns null.
		if (null == pTable) 
		{
			return false;
		}

		// This path does not clear the dictionary first. Rows are merged into existing entries,
		// and matching ids are replaced.
		while (pTable.Step())
		{
			SystemStringData cSystemString = new SystemStringData();

			// 아래순서는 DB순서와 일치해야 함. 
			cSystemString.iStringID			= GetIntFromSQL			(eSystemStringDataType.i_StringID.ToString());
			cSystemString.strCategory		= GetStrFromSQL			(eSystemStringDataType.s_Category.ToString());
			cSystemString.strKO				= GetStrFromSQL			(eSystemStringDataType.s_KO.ToString());
			cSystemString.strEN				= GetStrFromSQL			(eSystemStringDataType.s_EN.ToString());
			cSystemString.strJA				= GetStrFromSQL			(eSystemStringDataType.s_JA.ToString());

			// 테이블에 넣어줌. 
			AddSystemStringData( cSystemString.iStringID, cSystemString );
		} 

		return true;
	}

	/// <summary>
	/// 테이블 로드(파일) 
	/// Override BaseTable
	/// </summary>
	public override Nullable< bool > LoadBytesTable(byte[] pByte)
	{
		if (null == pByte) 
		{
			return false;
		}

		// Unity 내장 직렬화 객체를 이용.
		UnitySerializer cSerialize = new UnitySerializer(pByte);

		// 테이블 초기화.
		m_dicSystemString.Clear();
		
		// 아래 순서는 다른 곳과 일치해야 한다.
		int iSerializeCount = cSerialize.DeserializeInt();
		// The layout must match GetBytesTable: an int count, then for each entry an int id
		// followed by category, KO, EN and JA strings. A count of zero leaves the table empty.
		for( int nLoop=0; nLoop < iSerializeCount; nLoop++ )
		{
			SystemStringData cSystemString = new SystemStringData();

			cSystemString.iStringID			= cSerialize.DeserializeInt();
			cSystemString.strCategory		= cSerialize.DeserializeString();
			cSystemString.strKO				= cSerialize.DeserializeString();
			cSystemString.strEN				= cSerialize.DeserializeString();
			cSystemString.strJA				= cSerialize.DeserializeString();

			// 테이블에 넣어줌. 
			AddSystemStringData( cSystemString.iStringID, cSystemString );
		}
		return true;
	}

	/// <summary>
	/// 유니티 직렬화 객체로 만들어 줌.
	/// Overrides BaseTable
	/// </summary>
	public override byte[] GetBytesTable()
	{
		// An empty table triggers a load from m_strFileName. If it is still empty, the result is
		// null rather than a zero-count array.
		if( 0 == m_dicSystemString.Count )
		{
			LoadDB( m_strFileName );
			if( 0 == m_dicSystemString.Count )
			{
				return null;
			}
		}

		// Unity 내장 직렬화 객체를 이용.
		UnitySerializer cSerialize = new UnitySerializer();

		// 아래 순서는 로드시에도 일치.
		cSerialize.Serialize( m_dicSystemString.Count );
		// Dictionary order is not guaranteed, but loading keys entries by id, so order does not
		// matter.
		foreach( KeyValuePair< int, SystemStringData > cPair in m_dicSystemString )
		{
			cSerialize.Serialize(cPair.Value.iStringID);
			cSerialize.Serialize(cPair.Value.strCategory);
			cSerialize.Serialize(cPair.Value.strKO);
			cSerialize.Serialize(cPair.Value.strEN);
			cSerialize.Serialize(cPair.Value.strJA);
		}

		return cSerialize.ByteArray;
	}

	/// <summary>
	/// M_SystemString 데이터 추가.
	/// </summary>
	public void AddSystemStringData(int _iKey, SystemStringData _cSystemString) 
	{
		m_dicSystemString[_iKey] = _cSystemString;
	}
	
	/// <summary>
	/// 스토어 기본 설정.
	/// 언어를 System Language로 얻어옴.
	/// </summary>
	public string GetString( eSystemStringType eStringID)
	{
		// Uses the current SGT.Global.Language.
		return GetString(SGT.Global.Language, eStringID);
	}

	/// <summary>
	/// 스토어 해당 설정.
	/// </summary>
	public string GetString( eLanguage _eLanguage, eSystemStringType eStringID )
	{
		string strString = string.Empty;
		int iStringKey = (int)eStringID;
		// An unknown id yields an empty string, not null.
		if ( false == m_dicSystemString.ContainsKey(iStringKey) )
		{
			return strString;
		}

		// 해당 언어에서 검색.
		switch ( _eLanguage )
		{
		// A language other than KO, EN or JA yields an empty string, with no fallback to another
		// column.
		case eLanguage.KO:		strString = m_dicSystemString[iStringKey].strKO;		break;
		case eLanguage.EN:		strString = m_dicSystemString[iStringKey].strEN;		break;
		case eLanguage.JA:		strString = m_dicSystemString[iStringKey].strJA;		break;
		}

		return strString;
	}

	/// <summary>
	/// 스토어 기본 설정.
	/// 언어를 System Language로 얻어옴.
	/// </summary>
	public string GetString( int iStringID)
	{
		return GetString(SGT.Global.Language, iStringID);
	}

	/// <summary>
	/// 스토어 해당 설정.
	/// </summary>
	public string GetString( eLanguage _eLanguage, int iStringID )
	{
		// Same rules as the enum overload, for ids passed as plain ints.
		string strString = string.Empty;
		if ( false == m_dicSystemString.ContainsKey(iStringID) )
		{
			return strString;
		}

		// 해당 언어에서 검색.
		switch ( _eLanguage )
		{
		case eLanguage.KO:		strString = m_dicSystemString[iStringID].strKO;		break;
		case eLanguage.EN:		strString = m_dicSystemString[iStringID].strEN;		break;
		case eLanguage.JA:		strString = m_dicSystemString[iStringID].strJA;		break;
		}

		return strString;
	}

	/// <summary>
	/// 스토어 해당 설정.
	/// $$$$ 여기에 적혀있는 값들이 바뀔 가능성이 있음.(해당언어 없을경우) 함부로 사용 하지 말것.
	/// </summary>
	private string GetString_Ko(eSystemStringType eStringID)
	{
		// Always returns the KO column, whatever the current language. An unknown id gives "".
		int iStringKey = (int)eStringID;
		if ( false == m_dicSystemString.ContainsKey(iStringKey) )
		{
			return "";
		}

		return m_dicSystemString[iStringKey].strKO;
	}

	/// <summary>
	/// 스토어 해당 설정.
	/// $$$$ 여기에 적혀있는 값들이 바뀔 가능성이 있음.(해당언어 없을경우) 함부로 사용 하지 말것.
	/// </summary>
	private string GetString_En(eSystemStringType eStringID)
	{
		int iStringKey = (int)eStringID;
		if ( false == m_dicSystemString.ContainsKey(iStringKey) )
		{
			return "";
		}

		return m_dicSystemString[iStringKey].strEN;
	}
}
