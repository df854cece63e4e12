/*
 * Wraps a FileStream to read and write bools, ints, floats and strings as BitConverter bytes in
 * machine byte order. A string is written as its UTF-8 bytes, optionally preceded by a four-byte
 * length. Reads and writes share the stream position, so values must be read back in the same
 * order and with the same types they were written. OpenStream creates the file and any missing
 * directories under persistentDataPath, and it returns null on failure.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class IOStream
{
    /// <summary>
    /// Full path: persistentDataPath followed by the relative path that was passed to OpenStream.
    /// </summary>
    private readonly string path = null;
    private FileStream fileStream;

    public IOStream(string path, FileStream fs)
    {
        this.path = path;
        this.fileStream = fs;
    }

    public string GetPath()
    {
        return this.path;
    }
    public void Flush()
    {
        this.fileStream.Flush();
    }
    public void Close()
    {
        this.fileStream.Close();
    }
    public void Dispose()
    {
        this.fileStream.Dispose();
    }

    #region ReadData
    public bool ReadBool()
    {
        bool value = false;
        byte[] bytes = BitConverter.GetBytes(value);
        // Reads only when the file is at least as long as the value. Otherwise the default is returned
        // and nothing is consumed.
        if (this.fileStream.Length >= bytes.Length)
        {
            this.fileStream.Read(bytes, 0, bytes.Length);
            value = BitConverter.ToBoolean(bytes, 0);
        }
        return value;
    }
    public int ReadInt()
    {
        int value = 0;
        // GetBytes is used only to size the buffer: 4 bytes for an int.
        byte[] bytes = BitConverter.GetBytes(value);

        if (this.fileStream.Length >= bytes.Length)
        {
            this.fileStream.Read(bytes, 0, bytes.Length);
            value = BitConverter.ToInt32(bytes, 0);

        }
        return value;
    }
    public float ReadFloat()
    {
        float value = 0;
        byte[] bytes = BitConverter.GetBytes(value);
        if (this.fileStream.Length >= bytes.Length)
        {
            this.fileStream.Read(bytes, 0, bytes.Length);
            value = BitConverter.ToSingle(bytes, 0);
        }
        return value;

    }
    public string ReadString()
    {
        // Pairs with WriteString(str, true). For "hé", the length 3 is read first, then 3 UTF-8
        // bytes.
        int len = ReadInt();
        byte[] bytes = new byte[len];
        this.fileStream.Read(bytes, 0, len);
        string value = Encoding.UTF8.GetString(bytes);
        return value;
    }

    public byte[] ReadAll()
    {
        // The buffer is sized to the whole file and filled from the current position, so reading
        // from the start returns the entire file.
        byte[] buffer = new byte[this.fileStream.Length];
        this.fileStream.Read(buffer, 0, (int)this.fileStream.Length);
        return buffer;
    }

    public IAsyncResult BeginReadAll(out byte[] data)
    {
        // The array is filled only when the returned asynchronous read completes.
        data = new byte[this.fileStream.Length];
        return this.fileStream.BeginRead(data, 0, (int)this.fileStream.Length, null, null);
    }
    #endregion

    #region WriteData
    public void WriteBool(bool b)
    {
        byte[] bytes = BitConverter.GetBytes(b);
        this.fileStream.Write(bytes, 0, bytes.Length);

    }
    public void WriteInt(int n)
    {
        byte[] bytes = BitConverter.GetBytes(n);
        this.fileStream.Write(bytes, 0, bytes.Length);

    }
    public void WriteFloat(float f)
    {
        byte[] bytes = BitConverter.GetBytes(f);
        this.fileStream.Write(bytes, 0, bytes.Length);

    }
    public void WriteString(string str, bool withLen = true)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(str);

        // Without the length prefix, ReadString cannot tell where the string ends.
        if (withLen)
        {
            WriteInt(bytes.Length);
        }
        this.fileStream.Write(bytes, 0, bytes.Length);
    }
    #endregion

    public static IOStream OpenStream(string relativePath, FileMode mode)
    {
        try
        {
            // The path is appended with no separator, so relativePath must begin with one, for
            // example "/save/a.dat".
            string fullPath = Application.persistentDataPath + relativePath;

            DirectoryInfo directoryInfo = new DirectoryInfo(Path.GetDirectoryName(fullPath));
            if (!directoryInfo.Exists)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
                Logger.Log("CreateDirectory:" + Path.GetDirectoryName(fullPath));
            }
            FileStream fs = new FileStream(fullPath, mode);

            return new IOStream(fullPath, fs);
        }
        catch (Exception ex)
        {
            // Any exception is logged and null is returned, so callers must check the result.
            Logger.Log("openStream:" + relativePath + " failed! for " + ex.ToString());
            return null;
        }
    }
}
