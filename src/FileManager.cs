/*
 * Static helpers for UTF-8 text file input/output and XML (de)serialization. LoadTextFile logs and
 * returns null when the file is missing, which callers can tell apart from an empty string for an
 * empty file. SaveTextFile creates or overwrites the file at path. SerializeToString serializes
 * with the object's runtime type, so obj must not be null. GetDeserializedData reads with DTD
 * processing prohibited and no resolver, so no external entities are fetched. Malformed or
 * mismatched XML makes Deserialize throw.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class FileManager
{
    public static string LoadTextFile(string path)
    {
        if (!File.Exists(path))
        {
            Debug.LogError("File doeas not exist: " + path);
            return null;
        }

        string result = string.Empty;

        using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
        {
            using (StreamReader sr = new StreamReader(fs, Encoding.UTF8))
            {
                result = sr.ReadToEnd();
            }
        }

        return result;
    }

    public static void SaveTextFile(string path, string content)
    {
        using (TextWriter tw = new StreamWriter(path))
        {
            tw.Write(content);
        }
    }

    public static string SerializeToString(object obj)
    {
        XmlSerializer ser = new XmlSerializer(obj.GetType());

        using (StringWriter writer = new StringWriter())
        {
            ser.Serialize(writer, obj);
            return writer.ToString();
        }
    }

    public static T GetDeserializedData<T>(string data) where T : class
    {
        T result;

        XmlSerializer serializer = new XmlSerializer(typeof(T));
        using (TextReader sr = new StringReader(data))
        {
            serializer = new XmlSerializer(typeof(T));
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(sr, settings))
            {
                result = (T)serializer.Deserialize(reader);
            }
        }

        return result;
    }
}
