/*
 * Extends BinaryReader with big-endian readers that match MyBinaryWriter. Shorts, ints and floats
 * are read most significant byte first. Strings are a 2-byte length followed by UTF-8 bytes, and
 * byte blocks are a 4-byte length followed by the data. readStream wraps one such block in its own
 * reader for nested records.
 */
using System;
using System.Text;
using System.IO;

public class MyBinaryReader : BinaryReader 
{
    public MyBinaryReader(MemoryStream stream):base(stream) { }
    public MyBinaryReader(FileStream  stream):base(stream) { }
    public byte readByte() { return ReadByte(); }

    public sbyte readSByte() { return (sbyte)ReadByte(); }

    /// <summary>
    /// 读取布尔值
    /// </summary>
    /// <returns></returns>
    public bool readBoolean() { return ReadBoolean(); }

    /// <summary>
    /// 读取一个short
    /// </summary>
    /// <returns></returns>
    public short readShort()
    {
        int result = 0;
        byte[] array = new byte[2];
        // The first byte read lands in the high position, so bytes 01 02 give 0x0102, which is
        // 258.
        for (int i = array.Length - 1; i >= 0; i--)
        {
            array[i] = ReadByte();
            result <<= 8;
            result |= (array[i] & 0xff);
        }
        return (short)result;
    }

    /// <summary>
    /// 读取一个int
    /// </summary>
    /// <returns></returns>
    public int readInt()
    {
        int result = 0;
        byte[] temp = new byte[4];
        for (int i = temp.Length - 1; i >= 0; i--)
        {
            temp[i] = ReadByte();
            result <<= 8;
            result |= (temp[i] & 0xff);
        }
        return result;
    }

    /// <summary>
    /// 读取一个float
    /// </summary>
    /// <returns></returns>
    public float readFloat()
    {
        // The bytes are stored in reverse of stream order before BitConverter, which reads in
        // machine order, so a big-endian float decodes correctly on a little-endian machine.
        byte[] array = new byte[4];
        for (int i = array.Length - 1; i >= 0; i--)
        {
            array[i] = ReadByte();
        }
        return BitConverter.ToSingle(array, 0);
    }

    /// <summary>
    /// 读取一个utf串
    /// </summary>
    /// <returns></returns>
    public string readUTF()
    {
        // The length is read unsigned, so it runs from 0 to 65535 bytes.
        int len = 0;
        byte[] lenArray = new byte[2];
        for (int i = lenArray.Length - 1; i >= 0; i--)
        {
            lenArray[i] = ReadByte();
            len <<= 8;
            len |= (lenArray[i] & 0xff);
        }
        byte[] strArray = new byte[len];
        for (int i = 0; i < strArray.Length; i++)
        {
            strArray[i] = ReadByte();
        }
        return UTF8Encoding.UTF8.GetString(strArray);
    }

    /// <summary>
    /// 读取数据流
    /// </summary>
    /// <returns></returns>
    public byte[] readBytes()
    {
        int length = readInt();
        // A negative length makes ReadBytes throw, and a stream that ends early yields fewer bytes
        // than asked for.
        return ReadBytes(length);
    }

    /// <summary>
    /// 读取数据流
    /// </summary>
    /// <returns></returns>
    public MyBinaryReader readStream()
    {
        // The block becomes its own stream, so reads from the returned reader cannot run past it.
        byte[] tempbuf = readBytes();
        MemoryStream stream = new MemoryStream(tempbuf);
        return new MyBinaryReader(stream);
    }

}
