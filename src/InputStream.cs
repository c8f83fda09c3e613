/*
 * Builds a byte buffer in memory. Numbers go through a BinaryWriter in its little-endian layout,
 * while strings and chars are written one byte per character. The bytes are read back either as an
 * array or as a Latin-1 string in which each byte becomes one character.
 */
using UnityEngine;
using System.IO;
using System.Text;

public class InputStream 
{
    public enum StringWriteType
    {
        Raw = 0,
        NullTerminated = 1,
    }

    public InputStream()
    {
        stream = new MemoryStream();
        writer = new BinaryWriter(stream);
    }

	public BinaryWriter Writer{
		get{ return writer;}
	}

    public void Write(string v, StringWriteType type = StringWriteType.Raw)
    {
        switch (type)
        {
            case StringWriteType.Raw:
                // Each character keeps only its low byte, so characters above 255 lose their high
                // bits.
                for(var i = 0; i < v.Length; i ++)
                {
                    writer.Write((byte)v[i]);
                }
                break;
            case StringWriteType.NullTerminated:
                // Appends a zero character and reuses the raw path, so the terminator costs one
                // byte.
                Write(v + '\0', StringWriteType.Raw);
                break;
        }
    }

    public void Write(InputStream input)
    {
        byte[] inputBytes = input.GetByteArray();
        for (int i = 0; i < inputBytes.Length; i++)
		{
			writer.Write(inputBytes[i]);
		}
    }

    public void Write(byte v){ writer.Write(v); }

    public void Write(char v){ writer.Write((byte)v); }

    public void Write(short v) { writer.Write(v); }

    public void Write(int v) { writer.Write(v); }    

    public void Write(long v) { writer.Write(v); }    

    public void Write(float v) { writer.Write(v); }    

    public void Write(bool v) { writer.Write(v); }

    public byte[] GetByteArray(){ return stream.ToArray(); }

    public string GetString() 
    {
        return System.Text.Encoding.GetEncoding("ISO-8859-1").GetString(stream.ToArray());
    }

    private MemoryStream stream;
    private BinaryWriter writer;
}
