// Stand-in of Easy Save 2: keeps tagged values as records in bytes, and ES2.Save/Load keep each file
// ("file?tag=name") under Application.persistentDataPath. The record layout is the one of the saved games
// held in LPXboxDataStorageController, so those bytes read back here:
//   '~' (0x7E), tag (7-bit length + UTF-8), int32 body length, body = type byte + value + '{' (0x7B).
//   Types: 0x01 string (7-bit length + UTF-8), 0x02 int32, 0x06 float, 0x09 bool (one byte),
//   0x0B Vector3 (three floats). An array sets the high bit of its element type and holds an int32
//   count and the elements without their type bytes. There is no file header; all numbers are little-endian.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// ES2Settings is empty here, and every constructor that takes one ignores it. None of Easy Save
/// 2's own options, such as encryption, has any effect in this stub.
/// </summary>
public sealed class ES2Settings
{
}

public class ES2Stream
{
    internal MemoryStream memory = new MemoryStream();

    public byte[] ReadAllBytes()
    {
        return memory.ToArray();
    }
}

internal class ES2Record
{
    public string tag;
    public byte type;
    public byte[] value;
}

internal static class ES2Format
{
    public const byte RecordStart = 0x7E;
    public const byte RecordEnd = 0x7B;
    public const byte ArrayFlag = 0x80;

    /// <summary>
    /// This stub can save and read only these five types and arrays of them; any other type throws
    /// NotSupportedException. Easy Save 2 itself handles many more types, such as lists,
    /// dictionaries and Unity components.
    /// </summary>
    static readonly Dictionary<Type, byte> typeBytes = new Dictionary<Type, byte>
    {
        { typeof(string), 0x01 }, { typeof(int), 0x02 }, { typeof(float), 0x06 }, { typeof(bool), 0x09 }, { typeof(Vector3), 0x0B },
    };

    public static byte TypeByte(Type type)
    {
        if (type.IsArray)
        {
            return (byte)(ArrayFlag | TypeByte(type.GetElementType()));
        }
        byte typeByte;
        if (!typeBytes.TryGetValue(type, out typeByte))
        {
            throw new NotSupportedException("Easy Save stand-in can't save type " + type);
        }
        return typeByte;
    }

    public static byte[] Encode(Type type, object value)
    {
        MemoryStream memory = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(memory, Encoding.UTF8);
        if (type.IsArray)
        {
            Array array = (Array)value;
            writer.Write(array.Length);
            foreach (object element in array)
            {
                WriteValue(writer, type.GetElementType(), element);
            }
        }
        else
        {
            WriteValue(writer, type, value);
        }
        writer.Flush();
        return memory.ToArray();
    }

    static void WriteValue(BinaryWriter writer, Type type, object value)
    {
        if (type == typeof(string)) writer.Write((string)value ?? "");
        else if (type == typeof(int)) writer.Write((int)value);
        else if (type == typeof(float)) writer.Write((float)value);
        else if (type == typeof(bool)) writer.Write((bool)value);
        else if (type == typeof(Vector3))
        {
            Vector3 v = (Vector3)value;
            writer.Write(v.x);
            writer.Write(v.y);
            writer.Write(v.z);
        }
        else throw new NotSupportedException("Easy Save stand-in can't save type " + type);
    }

    public static object Decode(ES2Record record)
    {
        BinaryReader reader = new BinaryReader(new MemoryStream(record.value), Encoding.UTF8);
        if ((record.type & ArrayFlag) != 0)
        {
            byte elementType = (byte)(record.type & ~ArrayFlag);
            int count = reader.ReadInt32();
            Array array = Array.CreateInstance(TypeForByte(elementType), count);
            for (int i = 0; i < count; i++)
            {
                array.SetValue(ReadValue(reader, elementType), i);
            }
            return array;
        }
        return ReadValue(reader, record.type);
    }

    static Type TypeForByte(byte typeByte)
    {
        foreach (KeyValuePair<Type, byte> pair in typeBytes)
        {
            if (pair.Value == typeByte) return pair.Key;
        }
        throw new NotSupportedException("Easy Save stand-in can't read type byte " + typeByte);
    }

    static object ReadValue(BinaryReader reader, byte typeByte)
    {
        switch (typeByte)
        {
            case 0x01: return reader.ReadString();
            case 0x02: return reader.ReadInt32();
            case 0x06: return reader.ReadSingle();
            case 0x09: return reader.ReadBoolean();
            case 0x0B: return new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
        }
        throw new NotSupportedException("Easy Save stand-in can't read type byte " + typeByte);
    }

    public static List<ES2Record> Parse(byte[] bytes)
    {
        List<ES2Record> records = new List<ES2Record>();
        BinaryReader reader = new BinaryReader(new MemoryStream(bytes), Encoding.UTF8);
        while (reader.BaseStream.Position < bytes.Length)
        {
            if (reader.ReadByte() != RecordStart)
            {
                throw new IOException("Easy Save data is corrupt at byte " + (reader.BaseStream.Position - 1));
            }
            ES2Record record = new ES2Record();
            record.tag = reader.ReadString();
            int length = reader.ReadInt32();
            record.type = reader.ReadByte();
            record.value = reader.ReadBytes(length - 2);
            if (record.value.Length != length - 2 || reader.ReadByte() != RecordEnd)
            {
                throw new IOException("Easy Save data is corrupt in tag " + record.tag);
            }
            records.Add(record);
        }
        return records;
    }

    public static void WriteRecord(Stream stream, ES2Record record)
    {
        BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8, true);
        writer.Write(RecordStart);
        writer.Write(record.tag);
        writer.Write(record.value.Length + 2);
        writer.Write(record.type);
        writer.Write(record.value);
        writer.Write(RecordEnd);
        writer.Flush();
    }
}

public class ES2Writer : IDisposable
{
    public ES2Stream stream = new ES2Stream();

    public ES2Writer(ES2Settings settings)
    {
    }

    public void Write<T>(T param, string tag)
    {
        WriteRecord(typeof(T), param, tag);
    }

    internal void WriteRecord(Type type, object value, string tag)
    {
        // A tag written again replaces its earlier value.
        Delete(tag);
        ES2Record record = new ES2Record();
        record.tag = tag;
        record.type = ES2Format.TypeByte(type);
        record.value = ES2Format.Encode(type, value);
        stream.memory.Seek(0, SeekOrigin.End);
        ES2Format.WriteRecord(stream.memory, record);
    }

    public void Delete(string tag)
    {
        List<ES2Record> records = ES2Format.Parse(stream.ReadAllBytes());
        if (records.RemoveAll(r => r.tag == tag) == 0)
        {
            return;
        }
        stream.memory = new MemoryStream();
        foreach (ES2Record record in records)
        {
            ES2Format.WriteRecord(stream.memory, record);
        }
    }

    public void WriteRaw(byte[] bytes)
    {
        stream.memory.Seek(0, SeekOrigin.End);
        stream.memory.Write(bytes, 0, bytes.Length);
    }

    public void Dispose()
    {
        stream.memory.Dispose();
    }
}

public class ES2Reader : IDisposable
{
    List<ES2Record> records;

    public ES2Reader(byte[] bytes, ES2Settings settings)
    {
        records = ES2Format.Parse(bytes);
    }

    public T Read<T>(string tag)
    {
        // The last record of a tag is its value.
        ES2Record record = records.FindLast(r => r.tag == tag);
        if (record == null)
        {
            throw new KeyNotFoundException("Easy Save data has no tag " + tag);
        }
        return (T)ES2Format.Decode(record);
    }

    internal bool TagExists(string tag)
    {
        return records.Exists(r => r.tag == tag);
    }

    public string[] GetTags()
    {
        List<string> tags = new List<string>();
        foreach (ES2Record record in records)
        {
            if (!tags.Contains(record.tag)) tags.Add(record.tag);
        }
        return tags.ToArray();
    }

    public void Dispose()
    {
        records = null;
    }
}

public class ES2
{
    public static void Save<T>(T param, string identifier)
    {
        SaveRecord(typeof(T), param, identifier);
    }

    public static void Save<T>(T[] param, string identifier)
    {
        SaveRecord(typeof(T[]), param, identifier);
    }

    public static bool Exists(string identifier)
    {
        string path = FilePath(identifier);
        if (!File.Exists(path))
        {
            return false;
        }
        string tag = Tag(identifier);
        return tag == null || new ES2Reader(File.ReadAllBytes(path), new ES2Settings()).TagExists(tag);
    }

    public static T Load<T>(string identifier)
    {
        return ReaderFor(identifier).Read<T>(Tag(identifier));
    }

    public static T[] LoadArray<T>(string identifier)
    {
        return ReaderFor(identifier).Read<T[]>(Tag(identifier));
    }

    static void SaveRecord(Type type, object value, string identifier)
    {
        string path = FilePath(identifier);
        using (ES2Writer writer = new ES2Writer(new ES2Settings()))
        {
            if (File.Exists(path))
            {
                writer.WriteRaw(File.ReadAllBytes(path));
            }
            writer.WriteRecord(type, value, Tag(identifier));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, writer.stream.ReadAllBytes());
        }
    }

    static ES2Reader ReaderFor(string identifier)
    {
        string path = FilePath(identifier);
        if (!File.Exists(path))
        {
            throw new FileNotFoundException("Easy Save file not found", path);
        }
        return new ES2Reader(File.ReadAllBytes(path), new ES2Settings());
    }

    // "lpSave.txt?tag=curChap" is the file lpSave.txt in the persistent data folder, tag curChap.
    static string FilePath(string identifier)
    {
        int query = identifier.IndexOf('?');
        string fileName = query < 0 ? identifier : identifier.Substring(0, query);
        return Path.Combine(Application.persistentDataPath, fileName);
    }

    static string Tag(string identifier)
    {
        int query = identifier.IndexOf('?');
        if (query < 0)
        {
            return null;
        }
        foreach (string part in identifier.Substring(query + 1).Split('&'))
        {
            if (part.StartsWith("tag="))
            {
                return part.Substring(4);
            }
        }
        return null;
    }
}
