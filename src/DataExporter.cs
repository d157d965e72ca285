/*
 * Turns objects into indented text sections by reading their public fields through reflection:
 * SerializeData writes one object, and SerializeDataHash writes every value of a dictionary as a
 * sub-block. Both start with a header of section name plus separator, then give each field one
 * line of name, separator and the value's ToString. Each field name is rewritten by lowering its
 * first capital letter and putting an underscore before it.
 */
using Sim;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public class DataExporter
{
    public static string SerializeData<T>(T obj, string sectionName, string seperator=":") where T : class, new()
    {
        FieldInfo[] fields = obj.GetType().GetFields();
        string lineBreak = "\n";
        string tab = " ";
        string underscore = "_";
        string result = sectionName + seperator + lineBreak;
        foreach (FieldInfo field in fields)
        {
            string name = field.Name;
            // Only the first capital letter counts. Replace lowers every copy of that one
            // character, and one underscore goes before its first position, so "startDateB"
            // becomes "start_dateB" and "Name" becomes "_name".
            char first = name.ToCharArray().FirstOrDefault((char o) => char.IsUpper(o));
            if (first != '\0')
            {
                int index = name.IndexOf(first);
                name = name.Replace(first, char.ToLower(first));
                name = name.Insert(index, underscore);
            }
            result = result + tab + name + seperator + field.GetValue(obj).ToString() + lineBreak;
        }
        return result;
    }

    public static string SerializeDataHash<T>(Dictionary<string, T> hash, string sectionName,string idVar = "id", string seperator = ":") where T : class, new()
    {
        Type type = typeof(T);
        FieldInfo[] fields = type.GetFields();
        string lineBreak = "\n";
        string tab = " ";
        string underscore = "_";
        string result = sectionName + seperator + lineBreak;
        foreach (T flagDef in hash.Values)
        {
            // When T has a field with this name, its value is written as a sub-header before the
            // fields and is printed again among them. The dictionary keys are never written.
            FieldInfo idLine = type.GetField(idVar);
            if (idLine != null)
            {
                result = result + lineBreak + tab + idLine.GetValue(flagDef).ToString() + seperator + lineBreak;
            }
            foreach (FieldInfo field in fields)
            {
                string name = field.Name;
                char first = name.ToCharArray().FirstOrDefault((char o) => char.IsUpper(o));
                if (first != '\0')
                {
                    int index = name.IndexOf(first);
                    name = name.Replace(first, char.ToLower(first));
                    name = name.Insert(index, underscore);
                }
                result = result + tab + tab + name + seperator + field.GetValue(flagDef).ToString() + lineBreak;
            }
        }
        return result;
    }
}
