using UnityEngine;



public class TsBytes 
{
	/// <summary>
	/// Neither constructor sets this, so it stays null until assigned from outside.
	/// </summary>
	public TextAsset	m_pTextAsset = null;
	
	/// <summary>
	/// 기본 생성자
	/// </summary>
	public TsBytes() 
	{
	}

	/// <summary>
	/// 파일명으로 생성자
	/// </summary>
	public TsBytes(string strFileName) 
	{

	}

	/// <summary>
	/// Check this before GetBytes, which reads m_pTextAsset.bytes directly.
	/// </summary>
	public bool CheckBytes()
	{
		return null != m_pTextAsset;
	}
	
	/// <summary>
	/// bytes 읽기
	/// </summary>
	public byte[] GetBytes() 
	{
		return m_pTextAsset.bytes;
	}
}
