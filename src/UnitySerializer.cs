using System.IO;
using System.Text;

/// <summary>
/// A sequential writer and reader.
/// Values are written one after another and read back in the same order: an int as 4 bytes, a
/// string as its UTF-8 length then its bytes. SystemStringTable writes its table with it in
/// GetBytesTable and reads it back in LoadBytesTable.
/// </summary>
public class UnitySerializer
{
	private MemoryStream	m_cStream;
	private BinaryWriter	m_cWriter;
	private BinaryReader	m_cReader;

	/// <summary>
	/// For writing.
	/// </summary>
	public UnitySerializer()
	{
		m_cStream = new MemoryStream();
		m_cWriter = new BinaryWriter( m_cStream, Encoding.UTF8 );
	}

	/// <summary>
	/// For reading; reads from the start of the given bytes.
	/// </summary>
	public UnitySerializer( byte[] pByte )
	{
		m_cStream = new MemoryStream( pByte );
		m_cReader = new BinaryReader( m_cStream, Encoding.UTF8 );
	}

	public void Serialize( int iValue )
	{
		m_cWriter.Write( iValue );
	}

	public void Serialize( string strValue )
	{
		m_cWriter.Write( strValue );
	}

	public int DeserializeInt()
	{
		return m_cReader.ReadInt32();
	}

	public string DeserializeString()
	{
		return m_cReader.ReadString();
	}

	/// <summary>
	/// Everything written so far.
	/// </summary>
	public byte[] ByteArray
	{
		get
		{
			m_cWriter.Flush();
			return m_cStream.ToArray();
		}
	}
}
