/*
 * Reads values back from a byte array in the little-endian layout that BinaryWriter uses. Byte and
 * bool reads return 0 or false at the end of the data instead of failing, while the short, int and
 * long reads leave BinaryReader to throw at the end.
 */
using UnityEngine;
using System.IO;

public class OutputStream
{
    
    public OutputStream(byte[] bytes)
    {
        stream = new MemoryStream(bytes);
        reader = new BinaryReader(stream);
    }

    public short ReadShort() 
    { 
        return reader.ReadInt16();
    }

    public int ReadInt() 
    {
        return reader.ReadInt32();
    }

    public long ReadLong() 
    {
        return reader.ReadInt64();
    }

    public byte ReadByte() 
    {
        if (EOS())
        {
            Logger.Log("ReadByte: EOS");
            return 0;
        }
        return reader.ReadByte();
    }

    public bool ReadBool()
    {
        if (EOS())
        {
            Logger.Log("ReadBool: EOS");
            return false;
        }
        return reader.ReadBoolean();
    }

    /// <summary>
    /// Consumes the delimiter without adding it to the result; if there is no delimiter, the rest
    /// of the stream is returned.
    /// </summary>
    public string ReadStringUntil(char until)
    {
        string result = string.Empty;
        while (!EOS())
        {
            char c = (char)ReadByte();
            if (c == until)
            {
                break;
            }
            result += c;
        }
        return result;
    }

    public bool EOS() 
    {
        return reader.BaseStream.Position == reader.BaseStream.Length;
    }

    private BinaryReader reader;
    private MemoryStream stream;
}
