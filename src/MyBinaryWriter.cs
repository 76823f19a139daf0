/*
 * Extends BinaryWriter with big-endian writers that match MyBinaryReader. Ints and shorts go out
 * most significant byte first, and floats have their BitConverter bytes reversed. Strings carry a
 * 2-byte UTF-8 byte count, and booleans take one byte.
 */
using System;
using System.Text;
using System.IO;

public class MyBinaryWriter : BinaryWriter 
{
    public MyBinaryWriter(Stream stream)
        : base(stream)
    {
    }

    public void WriteInt(int value)
    {
        byte[] array = new byte[4];
        // The array is filled from the end, so 258 becomes 00 00 01 02.
        for (int i = array.Length - 1; i >= 0; i--)
        {
            array[i] = (byte)(value & 0xff);
            value >>= 8;
        }
        Write(array);
    }
    public void WriteShort(short value)
    {
        byte[] array = new byte[2];
        for (int i = array.Length - 1; i >= 0; i--)
        {
            array[i] = (byte)(value & 0xff);
            value >>= 8;
        }
        Write(array);
    }

    public void WriteUTF(string value)
    {
        if (value == null)
        {
            value = string.Empty;
        }
        byte[] bytes = UTF8Encoding.UTF8.GetBytes(value);
        int len = bytes.Length;
        // The count is the UTF-8 byte length, not the character count, and a null string writes a
        // count of 0.
        WriteShort((short)len);
        Write(bytes);
    }
    public void WriteFloat(float f)
    {
        byte[] array = BitConverter.GetBytes(f);
        Write(reverseArray(array));
    }

    public void WriteBoolean(bool value)
    {
        byte b = value ? (byte)1 : (byte)0;
        Write(b);
    }
    public byte[] reverseArray(byte[] temp)
    {
        int len = temp.Length;
        byte[] array = new byte[len];
        for (int i = 0; i < len; i++)
        {
            array[i] = temp[len - i - 1];
        }
        return array;
    }
}
