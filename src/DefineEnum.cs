/*
 * Enums for tables: column positions for system string rows, system string identifiers grouped by
 * numeric range, where and how tables are loaded, and title purchase kinds. Almost every member
 * has an explicit number, so members can be reordered without changing their values. Editing a
 * number, though, changes every cast or comparison that relies on it.
 */
using System;

// 테이블을 위해 만들어 놓은 것들, 테이블에 핑종속


public enum eSystemStringDataType
{
	/// <summary>
	/// Values match member positions, 0 to 4 with no gaps; a column added after s_JA would take 5.
	/// </summary>
	i_StringID = 0,
	s_Category = 1,
	s_KO = 2,
	s_EN = 3,
	s_JA = 4,
};
// 다른 것들은 함수로 돌려 준다
public enum eSystemStringType
{
	/// <summary>
	/// None is 0, the value an unset field of this type holds.
	/// </summary>
	None = 0,
	/// <summary>
	/// System_Language sits alone at 1, below the grouped ranges.
	/// </summary>
	System_Language = 1,
	/// <summary>
	/// Intro ids start at 1000001, and each member's number repeats its suffix, e.g. Intro_1000002
	/// = 1000002.
	/// </summary>
	Intro_1000001 = 1000001,
	Intro_1000002 = 1000002,
	Intro_1000003 = 1000003,
	/// <summary>
	/// Tutorial ids run 2000001–2000028; a new entry needs an unused number, because C# accepts two
	/// members with the same value and they would then alias.
	/// </summary>
	Tutorial_2000001 = 2000001,
	Tutorial_2000002 = 2000002,
	Tutorial_2000003 = 2000003,
	Tutorial_2000004 = 2000004,
	Tutorial_2000005 = 2000005,
	Tutorial_2000006 = 2000006,
	Tutorial_2000007 = 2000007,
	Tutorial_2000008 = 2000008,
	Tutorial_2000009 = 2000009,
	Tutorial_2000010 = 2000010,
	Tutorial_2000011 = 2000011,
	Tutorial_2000012 = 2000012,
	Tutorial_2000013 = 2000013,
	Tutorial_2000014 = 2000014,
	Tutorial_2000015 = 2000015,
	Tutorial_2000016 = 2000016,
	Tutorial_2000017 = 2000017,
	Tutorial_2000018 = 2000018,
	Tutorial_2000019 = 2000019,
	Tutorial_2000020 = 2000020,
	Tutorial_2000021 = 2000021,
	Tutorial_2000022 = 2000022,
	Tutorial_2000023 = 2000023,
	Tutorial_2000024 = 2000024,
	Tutorial_2000025 = 2000025,
	Tutorial_2000026 = 2000026,
	Tutorial_2000027 = 2000027,
	Tutorial_2000028 = 2000028,
	/// <summary>
	/// Common ids run 3000001–3000118, one per member with no gaps.
	/// </summary>
	Common_3000001 = 3000001,
	Common_3000002 = 3000002,
	Common_3000003 = 3000003,
	Common_3000004 = 3000004,
	Common_3000005 = 3000005,
	Common_3000006 = 3000006,
	Common_3000007 = 3000007,
	Common_3000008 = 3000008,
	Common_3000009 = 3000009,
	Common_3000010 = 3000010,
	Common_3000011 = 3000011,
	Common_3000012 = 3000012,
	Common_3000013 = 3000013,
	Common_3000014 = 3000014,
	Common_3000015 = 3000015,
	Common_3000016 = 3000016,
	Common_3000017 = 3000017,
	Common_3000018 = 3000018,
	Common_3000019 = 3000019,
	Common_3000020 = 3000020,
	Common_3000021 = 3000021,
	Common_3000022 = 3000022,
	Common_3000023 = 3000023,
	Common_3000024 = 3000024,
	Common_3000025 = 3000025,
	Common_3000026 = 3000026,
	Common_3000027 = 3000027,
	Common_3000028 = 3000028,
	Common_3000029 = 3000029,
	Common_3000030 = 3000030,
	Common_3000031 = 3000031,
	Common_3000032 = 3000032,
	Common_3000033 = 3000033,
	Common_3000034 = 3000034,
	Common_3000035 = 3000035,
	Common_3000036 = 3000036,
	Common_3000037 = 3000037,
	Common_3000038 = 3000038,
	Common_3000039 = 3000039,
	Common_3000040 = 3000040,
	Common_3000041 = 3000041,
	Common_3000042 = 3000042,
	Common_3000043 = 3000043,
	Common_3000044 = 3000044,
	Common_3000045 = 3000045,
	Common_3000046 = 3000046,
	Common_3000047 = 3000047,
	Common_3000048 = 3000048,
	Common_3000049 = 3000049,
	Common_3000050 = 3000050,
	Common_3000051 = 3000051,
	Common_3000052 = 3000052,
	Common_3000053 = 3000053,
	Common_3000054 = 3000054,
	Common_3000055 = 3000055,
	Common_3000056 = 3000056,
	Common_3000057 = 3000057,
	Common_3000058 = 3000058,
	Common_3000059 = 3000059,
	Common_3000060 = 3000060,
	Common_3000061 = 3000061,
	Common_3000062 = 3000062,
	Common_3000063 = 3000063,
	Common_3000064 = 3000064,
	Common_3000065 = 3000065,
	Common_3000066 = 3000066,
	Common_3000067 = 3000067,
	Common_3000068 = 3000068,
	Common_3000069 = 3000069,
	Common_3000070 = 3000070,
	Common_3000071 = 3000071,
	Common_3000072 = 3000072,
	Common_3000073 = 3000073,
	Common_3000074 = 3000074,
	Common_3000075 = 3000075,
	Common_3000076 = 3000076,
	Common_3000077 = 3000077,
	Common_3000078 = 3000078,
	Common_3000079 = 3000079,
	Common_3000080 = 3000080,
	Common_3000081 = 3000081,
	Common_3000082 = 3000082,
	Common_3000083 = 3000083,
	Common_3000084 = 3000084,
	Common_3000085 = 3000085,
	Common_3000086 = 3000086,
	Common_3000087 = 3000087,
	Common_3000088 = 3000088,
	Common_3000089 = 3000089,
	Common_3000090 = 3000090,
	Common_3000091 = 3000091,
	Common_3000092 = 3000092,
	Common_3000093 = 3000093,
	Common_3000094 = 3000094,
	Common_3000095 = 3000095,
	Common_3000096 = 3000096,
	Common_3000097 = 3000097,
	Common_3000098 = 3000098,
	Common_3000099 = 3000099,
	Common_3000100 = 3000100,
	Common_3000101 = 3000101,
	Common_3000102 = 3000102,
	Common_3000103 = 3000103,
	Common_3000104 = 3000104,
	Common_3000105 = 3000105,
	Common_3000106 = 3000106,
	Common_3000107 = 3000107,
	Common_3000108 = 3000108,
	Common_3000109 = 3000109,
	Common_3000110 = 3000110,
	Common_3000111 = 3000111,
	Common_3000112 = 3000112,
	Common_3000113 = 3000113,
	Common_3000114 = 3000114,
	Common_3000115 = 3000115,
	Common_3000116 = 3000116,
	Common_3000117 = 3000117,
	Common_3000118 = 3000118,
	/// <summary>
	/// Max has no explicit value, so it becomes 3000118 + 1 = 3000119; because the values are
	/// sparse, it is one past the last id and not a member count.
	/// </summary>
	Max
};

/// <summary>
/// Local_DB is 0, so a field of this type left unset reads as Local_DB.
/// </summary>
public enum eTableLoadType
{
	Local_DB = 0,      // 소스코드 함수로 리턴
	Local_Bytes = 1,	// streamingasset에 있는거. db로 생성
	Local_Excel = 2,	// 엑셀파일로 생성,db
	Server = 3,	// 서버에서 가져옴,db
};

/// <summary>
/// Hard is 0 and therefore the default for an unset field; Byte at 4 is the highest value.
/// </summary>
public enum eTableType
{
	Hard = 0,      // 소스코드 함수로 리턴
	Excel = 1,	// 엑셀파일로 생성
	DB = 2,	// db에서 읽어옴
	Json = 3,	// 서버에서 가져옴, json file json함수
	Byte = 4,	// 바이트데이터 테이블
};

/// <summary>
/// Values run 0–6 with no gaps; Free is 0 and thus the default, and MP follows NotForSale at 6.
/// </summary>
public enum eTitlePurchaseType
{
    Free = 0,
    GP = 1,
    CP = 2,
    IAP = 3,
    Package = 4,
    NotForSale = 5,
    MP = 6
};
