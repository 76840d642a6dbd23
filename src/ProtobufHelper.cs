/*
 * Reads and writes protobuf files. DeSerializeProto returns null for a missing file and for any
 * read or parse error, which it logs; SerializeToFile creates the folder, overwrites the file and
 * lets its exceptions propagate.
 */
using System;
using System.IO;
using UnityEngine;

public static class ProtobufHelper
{
    public static T DeSerializeProto<T>(string path) where T : class
    {
        if (!File.Exists(path))
        {
            return null;
        }
        try
        {
            using (FileStream stream = File.OpenRead(path))
            {
                return ProtoBuf.Serializer.Deserialize<T>(stream);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("DeSerializeProto " + path + ": " + e.Message);
            return null;
        }
    }

    public static void SerializeToFile<T>(string path, T obj)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        using (FileStream stream = File.Create(path))
        {
            ProtoBuf.Serializer.Serialize(stream, obj);
        }
    }
}
