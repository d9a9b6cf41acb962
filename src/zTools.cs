/*
 * Serialization helpers: binary file save and load through BinaryFormatter, a minimal JSON-like
 * text format for flat dictionaries and dictionaries of lists, and ToType, which converts parsed
 * text to int, float, string, bool or object. The zSerializable classes write their own text and
 * read it back with DictDeserialize plus ToType. The parsers expect exactly the layout the writers
 * produce, with no spaces and with double-quoted keys.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

public class zTools
{
    public static void ClassSerialize<T>(T t1, string path) where T : System.Runtime.Serialization.ISerializable
    {
        Stream fStream = File.Open(path, FileMode.Create);
        BinaryFormatter bf = new BinaryFormatter();
        bf.Serialize(fStream, t1);
        fStream.Close();
    }

    public static T ClassDeserialize<T>(string path) where T : System.Runtime.Serialization.ISerializable
    {
        Stream fStream = File.Open(path, FileMode.Open);
        BinaryFormatter bf = new BinaryFormatter();

        // The cast throws InvalidCastException if the file holds a different type.
        T t2 = (T)bf.Deserialize(fStream);
        fStream.Close();

        return t2;
    }

    public static string zClassSerialize<T>(T t) where T :zSerializable
    {
        String jsonStr = t.GetObjectString();
        return jsonStr;
    }

    public static T zClassDeserialize<T>(T t, string str) where T : zSerializable
    {
        // Fills the given instance in place and returns that same object.
        t.SetObjectData(str);
        return t;
    }

    public static string DictSerialize<T1,T2>(Dictionary<T1, T2> dict)
    {
        StringBuilder jsonStr = new StringBuilder();
        jsonStr.Append("{");

        foreach (var node in dict)
        {
            // Each entry becomes "key":"value" plus a comma, so entries a→1 and b→2 give
            // {"a":"1","b":"2"}.
            jsonStr.Append("\"" + node.Key.ToString() + "\"");
            jsonStr.Append(":");
            jsonStr.Append("\"" + node.Value.ToString() + "\"");
            jsonStr.Append(",");
        }
        // Drops the trailing comma; for an empty dictionary it removes the opening brace instead,
        // leaving only "}".
        jsonStr.Remove(jsonStr.Length - 1,1);
        jsonStr.Append("}");

        return jsonStr.ToString();
    }

    public static string DictSerialize<T1, T2>(Dictionary<T1, List<T2>> dict)
    {
        StringBuilder jsonStr = new StringBuilder();
        jsonStr.Append("{");

        foreach (var node in dict)
        {
            jsonStr.Append("\"" + node.Key.ToString() + "\"");
            jsonStr.Append(":");
            jsonStr.Append("[");
            // List items are written unquoted and comma-separated, so key k with items 1 and 2
            // gives "k":[1,2], and an empty list gives [].
            for (int i = 0; i<node.Value.Count; i++)
            {
                if (i < node.Value.Count - 1)
                    jsonStr.Append(node.Value[i] + ",");
                else
                    jsonStr.Append("" + node.Value[i]);
            }
            jsonStr.Append("]");
            jsonStr.Append(",");
        }
        jsonStr.Remove(jsonStr.Length - 1, 1);
        jsonStr.Append("}");

        return jsonStr.ToString();
    }

    public static Dictionary<T1, T2> DictDeserialize<T1,T2>(string str)
    {
        Dictionary<T1, T2> dict = new Dictionary<T1, T2>();

        // Starts past the opening brace and quote; with no brace, index is -1, indexB is 1, and an
        // empty dictionary is returned.
        int index = str.IndexOf("{");
        int indexB = index + 2;

        if (indexB < 2)
        {
            return dict;
        }
        while (true)
        {
            // Trace for {"a":"1","b":"2"}: the key runs from 2 to the quote at 3, the colon is at
            // 4, and the value runs from 6 to the quote at 7. The next comma is at 8, so indexB
            // moves to 10 for key "b". At least one pair is required, because an empty {} has no
            // closing quote to find.
            int index2 = str.IndexOf("\"", indexB);
            string key = str.Substring(indexB, index2 - indexB);
            T1 k = ToType<T1>(key);

            // The colon search starts at the key, so keys must contain no colon; adding 2 skips
            // the colon and the value's opening quote.
            indexB = str.IndexOf(":", indexB);
            indexB = indexB + 2;
            index2 = str.IndexOf("\"", indexB);

            string value = str.Substring(indexB, index2 - indexB);
            T2 v = ToType<T2>(value);

            // Add throws ArgumentException on a repeated key.
            dict.Add(k, v);

            // The comma is searched for after the value's closing quote, so commas inside values
            // are allowed; when no comma remains, the loop ends.
            indexB = str.IndexOf(",", index2);
            if (indexB == -1)
            {
                break;
            }
            indexB = indexB + 2;
        }

        return dict;
    }

    public static Dictionary<T1, List<T2>> DictDeserializeList<T1, T2>(string str)
    {
        Dictionary<T1, List<T2>> dict = new Dictionary<T1, List<T2>>();

        int index = str.IndexOf("{");
        int indexB = index + 2;

        if (indexB < 2)
        {
            return dict;
        }
        while (true)
        {
            int index2 = str.IndexOf("\"", indexB);
            string key = str.Substring(indexB, index2 - indexB);
            T1 k = ToType<T1>(key);

            indexB = str.IndexOf(":", indexB);
            indexB = indexB + 2;
            // Items run from just after ":[" to the first "]"; for {"k":[1,2]}, indexB is 6 and
            // the bracket is at 9.
            index2 = str.IndexOf("]", indexB);

            List<T2> list = new List<T2>();

            while (indexB < index2)
            {
                int _indexB = str.IndexOf(",", indexB);
                if (_indexB == -1 || _indexB > index2)
                {
                    break;
                }

                // Items followed by a comma before the bracket are read here, such as "1" in the
                // trace; quotes are not stripped, matching the unquoted list writer.
                string value = str.Substring(indexB, _indexB - indexB);
                T2 v = ToType<T2>(value);
                list.Add(v);

                indexB = _indexB + 1;
            }
            // The last item lies between the final comma and the bracket, "2" in the trace. For an
            // empty [], the empty text here throws for int and adds "" for string.
            string value1 = str.Substring(indexB, index2 - indexB);
            T2 v1 = ToType<T2>(value1);
            list.Add(v1);

            dict.Add(k, list);

            indexB = indexB+1;
            // indexB is still on the last item, so the next comma found is the one after "]".
            indexB = str.IndexOf(",", indexB);
            if (indexB == -1)
            {
                break;
            }
            indexB = indexB + 2;
        }

        return dict;
    }

    public static bool IsType(object obj,Type type)
    {
        // Matches the exact runtime type only, so an instance of a subclass returns false.
        if (obj.GetType() == type)
        {
            return true;
        }
        return false;
    }

    public static T ToType<T>(object obj1)
    {
        if (typeof(T) == typeof(System.Object))
        {
            T t = (T)(obj1);
            return t;
        }
        else if(typeof(T) == typeof(int))
        {
            // Parses the text form of the input, so a boxed int and the string "12" both give 12.
            int value = int.Parse(obj1.ToString());
            object obj2 = value;
            T t = (T)(obj2);
            return t;
        }
        else if (typeof(T) == typeof(float))
        {
            // The invariant culture makes "1.5" parse the same whatever the device's decimal
            // separator.
            float value = float.Parse(obj1.ToString(), CultureInfo.InvariantCulture);
            object obj2 = value;
            T t = (T)(obj2);
            return t;
        }
        else if(typeof(T) == typeof(string))
        {
            string value = obj1.ToString();
            object obj2 = value;
            T t = (T)(obj2);
            return t;
        }else if(typeof(T) == typeof(bool))
        {
            bool value = false;
            // A positive int or float means true, so 0 and negative numbers give false.
            if(obj1.GetType() == typeof(int))
            {
                if((int)obj1 > 0)
                {
                    value = true;
                }
                else
                {
                    value = false;
                }
            }else if(obj1.GetType() == typeof(float))
            {
                if ((float)obj1 > 0)
                {
                    value = true;
                }
                else
                {
                    value = false;
                }
            }else if(obj1.GetType() == typeof(string))
            {
                // Only "true" and "True" count, so parsed text such as "1" or "TRUE" gives false.
                if(string.Equals(obj1.ToString(),"true") || string.Equals(obj1.ToString(),"True"))
                    value = true;
                else
                    value = false;
            }else if(obj1.GetType() == typeof(bool))
            {
                value = (bool)obj1;
            }
            else
            {
                value = false;
            }
            object obj2 = value;
            T t = (T)(obj2);
            return t;
        }
        // Any T not handled above, such as double or long, gets its default value.
        return default(T);
    }
}
