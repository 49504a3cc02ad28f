using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 인스펙터에 m_eString 값만 넣어주면 시작할 때 system string을 읽어옴.
/// 그이후에 system string이 바뀔때 마다 아래 코드 호출 GgUILocalize.Refresh()
/// </summary>
public class GgUILocalize : MonoBehaviour 
{
	public enum eUIType
	{
		Label,
		Sprite
	}
	// 타입.
	public eUIType m_eUIType = eUIType.Label;
	
	// system_string에서 얻어 올 id.
	public eSystemStringType m_eString;

	// Alignment이 Left가 아닐 경우 Pivot을 무시.
	public bool m_bIgnoreChangePivot = false;

	/// <summary>
	/// Static, so it holds enabled instances from every loaded scene. Refresh reaches only
	/// components that are currently enabled.
	/// </summary>
	private static List<GgUILocalize> m_refreshList = new List<GgUILocalize>();

	/// <summary>
	/// 언어 변경을 위해 새로고침.
	/// </summary>
	public static void Refresh()
	{
		for( int nLoop = 0; nLoop < m_refreshList.Count; ++nLoop )
		{
			m_refreshList[nLoop].SetLocalization();
		}
	}

	// 로드후 컴퍼넌트가 비활성으로 인해 상속하던가 닫을때 후처리.
	void OnDisable()
	{
		m_refreshList.Remove(this);
	}

	// Start 보다 먼저 호출되며 OnDisable() 이후에도 호출됨.
	void OnEnable()
	{
		// Added with no duplicate check. The OnEnable/OnDisable pairing keeps a single entry per
		// enabled instance.
		m_refreshList.Add(this);
	}

	/// <summary>
	/// 스타트.
	/// </summary>
	void Start() 
	{
		// Applies the first value. Later language changes reach this component only through
		// Refresh.
		SetLocalization();
	}

	/// <summary>
	/// 텍스트 변경.
	/// </summary>
	void SetLocalization()
	{
		// Ids outside 1 to 3000118 are skipped and the current text is left unchanged. The default
		// value 0 is skipped.
		if( (int)m_eString <= 0 || (int)m_eString >= (int)eSystemStringType.Max )
		{
			return;
		}

		// 읽어오기.
		m_strSystemString = GgUtil.GetSystemString( m_eString );

		// 없으면 문제.
		Debug.Assert( false == string.IsNullOrEmpty(m_strSystemString) );

		// 텍스트 변경.
		switch( m_eUIType )
		{
		case eUIType.Label:		SetLocalization_Label( m_strSystemString );		break;
		case eUIType.Sprite:	SetLocalization_Sprite( m_strSystemString );	break;
		}
	}

	void SetLabelPivot( UILabel lbl )
	{
		if( null == lbl )
		{
			return;
		}

		// Top, Center and Bottom row pivots are kept. Only Left and Right reach the default
		// branch.
		switch( lbl.pivot )
		{
		case UIWidget.Pivot.TopLeft:
		case UIWidget.Pivot.Top:
		case UIWidget.Pivot.TopRight:

		case UIWidget.Pivot.Center:

		case UIWidget.Pivot.BottomLeft:
		case UIWidget.Pivot.Bottom:
		case UIWidget.Pivot.BottomRight:
			{
				// Center인 경우는 유지 시켜 줌.
			}
			break;

		default:
			{
				// When set, the pivot is forced to Left. Otherwise AR_XA gets Right and every
				// other language gets Left.
				if( true == m_bIgnoreChangePivot )
				{
					lbl.pivot = UIWidget.Pivot.Left;
				}
				else
				{
					eLanguage eLG = SGT.Global.Language;
					if( eLG == eLanguage.AR_XA )
					{
	                    lbl.pivot = UIWidget.Pivot.Right;
					}
					else
					{
                    lbl.pivot = UIWidget.Pivot.Left;
				}
				}
			}
			break;
		}
	}

	/// <summary>
	/// Label 대상 텍스트 갱신.
	/// </summary>
	void SetLocalization_Label( string _strSystemString )
	{
		// 있는지 체크.
		UILabel lbl = GetComponent<UILabel>();
		// The UILabel must be on this same GameObject.
		Debug.Assert( null != lbl );

		// pivot 설정.
		SetLabelPivot( lbl );

		// 갱신.
		lbl.text = _strSystemString;
		lbl.SetDirty();
	}

	/// <summary>
	/// Sprite 대상 텍스트 갱신.
	/// </summary>
	void SetLocalization_Sprite( string _strSystemString )
	{
		// 있는지 체크.
		UISprite sprite = GetComponent<UISprite>();
		Debug.Assert( null != sprite );

		// 갱신.
		sprite.spriteName = _strSystemString;
		// Resizes the widget to the new sprite's native size, since localized sprites can differ
		// in size.
		sprite.MakePixelPerfect();
		sprite.SetDirty();
	}

	// 현재 sprite string
	string m_strSystemString = string.Empty;
}
