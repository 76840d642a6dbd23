/*
 * Static helpers shared across the game: child cleanup, the store link, compact score text, list
 * rotation, zlib inflation and protobuf decoding of server data, comma-separated integer parsing
 * with random picks, and a reflection dump of protobuf objects. RandomOne and RandomInRange share
 * one System.Random instance. Decompress and DeserializeFromZip both push compressed bytes through
 * CopyStream into a zlib stream whose output lands in a memory stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class GameUtil
{
    public static readonly System.Random Random = new System.Random();


	public static void DestoryAllChildren(Transform parent)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
            // Destroy is deferred to the end of the frame, so childCount and the indices stay
            // stable while this loop runs.
            UnityEngine.Object.Destroy(parent.GetChild(i).gameObject);
		}
	}

    public static void OpenStore()
    {
        // Opens the store page for this app's identifier.
        Application.OpenURL("market://details?id=" + Application.identifier);
    }

    /// <summary>
    /// Shortens a score to two decimals plus a suffix, truncating rather than rounding: 12345 drops
    /// one digit to "1234" and becomes "12.34K"; 1234567 drops four digits to "123" and becomes
    /// "1.23M".
    /// </summary>
    public static string GetScoreString(long score)
    {
        string aff = string.Empty;
        string str = score.ToString();
        if (str.Length > 12)
        {
            aff = "T";
            str = str.Substring(0, str.Length - 10);
        }
        else if (str.Length > 9)
        {
            aff = "G";
            str = str.Substring(0, str.Length - 7);
        }
        else if (str.Length > 6)
        {
            aff = "M";
            str = str.Substring(0, str.Length - 4);
        }
        else if (str.Length > 4)
        {
            aff = "K";
            str = str.Substring(0, str.Length - 1);
        }
        else
        {
            // Scores of up to four digits are returned unchanged, e.g. 9999.
            return str;
        }
        // Each branch leaves at least three characters, so the two digits after the point always
        // exist.
        return str.Substring(0, str.Length - 2) + "." + str.Substring(str.Length - 2) + aff;
    }

	/// <summary>
	/// Rotates the list right by one in place: [a, b, c] becomes [c, a, b]; empty and single-item
	/// lists are left as they are.
	/// </summary>
	public static void ShiftList<T>(List<T> list)
	{
		if (list.Count <= 1)
			return;
		var t = list[list.Count - 1];
		for (int i = list.Count - 1; i > 0; --i)
		{
			list[i] = list[i - 1];
		}
		list[0] = t;
	}

    #region Server Data Decompress
    /// <summary>
    /// Inflates zlib-compressed bytes and decodes the result as UTF-8 text.
    /// </summary>
    public static string Decompress(byte[] bytes)
    {
        using (MemoryStream source = new MemoryStream(bytes))
        using (MemoryStream memoryStream = new MemoryStream())
        using (var inflater = new zlib.ZOutputStream(memoryStream))
        {
            // Writing the compressed input into the zlib stream inflates it into memoryStream;
            // CopyStream flushes it before the bytes are read back.
            CopyStream(source, inflater);
            memoryStream.Position = 0;
            return Encoding.UTF8.GetString(memoryStream.ToArray());
        }
    }

    /// <summary>
    /// Copies in chunks of up to 2000 bytes until the input is exhausted or, when totalLength is
    /// positive, that many bytes are read: 4500 reads 2000, then 2000, then 500, and stops.
    /// </summary>
    public static void CopyStream(Stream input, Stream output, int totalLength = -1)
    {
        byte[] buffer = new byte[2000];
        int len;
        int needReadLength = 2000;
        if (totalLength > 0)
        {
            needReadLength = totalLength > needReadLength ? needReadLength : totalLength;
        }
        while ((len = input.Read(buffer, 0, needReadLength)) > 0)
        {
            output.Write(buffer, 0, len);
            if (totalLength > 0)
            {
                totalLength -= len;
            }
            needReadLength = 2000;
            if (totalLength > 0)
            {
                needReadLength = totalLength > needReadLength ? needReadLength : totalLength;
            }
            else if (totalLength == 0)
            {
                break;
            }
        }
        output.Flush();
    }
    #endregion

    #region ServerDataDecompressDesirialize
    /// <summary>
    /// Throws only in debug builds; in release builds a false condition passes silently.
    /// </summary>
    public static void Assert(bool condition, string msg)
    {
        if (Debug.isDebugBuild && !condition)
        {
            throw (new System.Exception(msg));
        }
    }

    /// <summary>
    /// Inflates the bytes the same way as Decompress, then deserializes a protobuf-net message of
    /// type T.
    /// </summary>
    public static T DeserializeFromZip<T>(byte[] bytes) where T : ProtoBuf.IExtensible
    {
        T ret = default(T);
        MemoryStream source = new MemoryStream(bytes);
        MemoryStream target = new MemoryStream();
        var inflater = new zlib.ZOutputStream(target);
        CopyStream(source, inflater);
        try
        {
            target.Position = 0;
            ret = ProtoBuf.Serializer.Deserialize<T>(target);
        }
        catch (Exception ex)
        {
            // A deserialization failure is logged, and default(T) is returned.
            Debug.Log(ex);
        }
        finally
        {
            source.Close();
            inflater.Close();
            target.Close();
        }
        return ret;
    }
    #endregion

    public static T RandomOne<T>(List<T> list)
    {
        // On an empty list, Next(0) returns 0 and the index then throws.
        return list[Random.Next(list.Count)];
    }

    /// <summary>
    /// Picks from a "min,max" string with max exclusive: "3,7" yields 3 to 6; any numbers beyond
    /// the second are ignored.
    /// </summary>
    public static int RandomInRange(string str)
    {
        List<int> range = SplitToInts(str);
        // In release builds this assert is skipped, and fewer than two numbers fail at the index
        // instead.
        Assert(range.Count >= 2, "String does not contain 2 numbers at lease:" + str);
        return Random.Next(range[0], range[1]);
    }

    public static List<int> SplitToInts(string str)
    {
        List<int> nums = new List<int>();
        string[] strs = str.Split(',');
        foreach (var s in strs)
        {
            // int.Parse accepts surrounding spaces but throws on an empty piece, such as the one
            // after a trailing comma.
            nums.Add(int.Parse(s));
        }
        return nums;
    }

    #region TraceObject
    public static void Trace(System.Object o)
    {
        Debug.Log(TraceObject(o, null, 0));
    }
    /// <summary>
    /// Only the root call, made with a null builder, creates the builder, wraps the dump in
    /// TypeName{ } and returns the text; recursive calls append to the shared builder and return
    /// null.
    /// </summary>
    public static string TraceObject(System.Object o, StringBuilder builder, int depth)
    {
        if (o == null)
        {
            return null;
        }

        string printdepth = string.Empty;
        for (int i = 0; i < depth; i++)
        {
            printdepth += "    ";
        }

        bool isRoot = builder == null;
        if (builder == null)
        {
            builder = new StringBuilder();
            builder.Append(printdepth + o.GetType().Name + "{\n");
        }

        Type type = o.GetType();
        if (type.IsValueType || type.IsEnum || o is string)
        {
            builder.Append(printdepth + o.ToString() + "\n");
        }
        else if (o is object[])
        {
            foreach (object subobj in o as object[])
            {
                builder.Append(printdepth + "{\n");
                TraceObject(subobj, builder, depth + 1);
                builder.Append(printdepth + "}\n");
            }
        }
        else if (o is int[])
        {
            foreach (int num in o as int[])
            {
                TraceObject(num, builder, depth + 1);
            }
        }
        else if (o is ValueType[])
        {
            foreach (ValueType value in o as ValueType[])
            {
                TraceObject(value, builder, depth + 1);
            }
        }
        else if (type.IsGenericType)
        {
            // Generic objects such as lists are walked as sequences, with each element one level
            // deeper.
            foreach (object subobj in o as System.Collections.IEnumerable)
            {
                TraceObject(subobj, builder, depth + 1);
            }
        }
        else
        {
            PropertyInfo[] infos = o.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo info in infos)
            {
                // Only public instance properties marked with the protobuf member attribute are
                // printed, and null values are skipped.
                var protoMemberAttrs = info.GetCustomAttributes(typeof(ProtoBuf.ProtoMemberAttribute), true);
                if (protoMemberAttrs.Length == 0)
                {
                    continue;
                }
                System.Object prop = info.GetValue(o, null);
                if (prop == null)
                {
                    continue;
                }
                Type propType = prop.GetType();
                // Generic property values are treated as collections: scalar elements print as
                // Name : value, and other elements as nested Name { } blocks.
                if (propType.IsGenericType)
                {
                    foreach (object subobj in prop as System.Collections.IEnumerable)
                    {
                        Type subType = subobj.GetType();
                        if (subType.IsValueType || subType.IsEnum || subobj is string)
                        {
                            builder.Append(printdepth).Append(info.Name).Append(" : ").Append(subobj.ToString()).Append("\n");
                        }
                        else
                        {
                            builder.Append(printdepth).Append(info.Name).Append(" {\n");
                            TraceObject(subobj, builder, depth + 1);
                            builder.Append(printdepth).Append("}\n");
                        }
                    }
                }
                else if (propType.IsValueType || propType.IsEnum || prop is string)
                {
                    builder.Append(printdepth).Append(info.Name).Append(" : ").Append(prop.ToString()).Append("\n");
                }
                else
                {
                    builder.Append(printdepth).Append(info.Name).Append(" {\n");
                    TraceObject(prop, builder, depth + 1);
                    builder.Append(printdepth).Append("}\n");
                }
            }
        }
        if (isRoot)
        {
            builder.Append(printdepth + "}\n");
            return builder.ToString();
        }
        else
        {
            return null;
        }
    }
    #endregion
}
