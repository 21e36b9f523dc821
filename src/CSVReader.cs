/*
 * Loads table assets from Resources, decrypts the text with a fixed AES key and parses it as CSV,
 * with one header-keyed dictionary per data row. It then builds objects from those rows by
 * reflection. The first lines give the column names and the column types. A type containing "int",
 * "double" or "float" turns a parsable cell into that number, and every other cell stays a string.
 * Read returns the rows in order, and ReadMulti groups consecutive rows that share their first
 * cell, keyed by their second cell. LoadTable and LoadMultiTable append the resulting objects to
 * lists the caller owns.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using System;
using System.Reflection;

public class CSVReader
{
    /// <summary>
    /// Splits only on commas followed by an even number of quote marks, which keeps commas inside
    /// quoted fields. For example, a,"b,c",d gives a, "b,c" and d, and the quote marks stay in the
    /// value.
    /// </summary>
    private static string SPLIT_RE = @",(?=(?:[^""]*""[^""]*"")*(?![^""]*""))";

    /// <summary>
    /// The two-character separators come first, so CRLF and LFCR each count as one break rather
    /// than producing an empty line between them.
    /// </summary>
    private static string LINE_SPLIT_RE = @"\r\n|\n\r|\n|\r";
    
    public static void LoadMultiTable<T>(string filePath, List<List<T>> multiTable)
    {
        // A null or empty path is logged, and the method returns without touching multiTable.
        if (string.IsNullOrEmpty(filePath)) {
            Debug.LogError("Cannot found .csv file : " + filePath);
            return;
        }
        
        var list = ReadMulti(filePath);

        if (list == null || list.Count == 0) {
            Debug.LogError(".csv file is empty!");
            return;
        }

        // Each group becomes one inner list. The group's second-cell keys are dropped, and only
        // the row objects are kept.
        foreach (var dict in list) {
            List<T> dataList = new List<T>();
            foreach (var data in dict.Values) {
                dataList.Add(GetObject<T>(data));
            }
            multiTable.Add(dataList);
        }
    }

    public static List<Dictionary<string, Dictionary<string, object>>> ReadMulti(string filePath)
    {
        var textAsset = Resources.Load(filePath) as TextAsset;
        return ReadMulti(textAsset);
    }

    public static List<Dictionary<string, Dictionary<string, object>>> ReadMulti(TextAsset textAsset)
    {
        var text = Security.AES.AESDecrypt256(textAsset.text, "REPLACE_WITH_32_BYTE_AES_KEY_000");
        var lines = Regex.Split(text, LINE_SPLIT_RE);
        var table = new List<Dictionary<string, Dictionary<string, object>>>();

        // A text with no line break (a single header line or nothing) yields an empty table.
        if (lines.Length <= 1) {
            return table;
        }

        var idx = 0;
        var header = Regex.Split(lines[idx], SPLIT_RE);
        while (string.IsNullOrEmpty(header[idx])) {
            header = Regex.Split(lines[idx++], SPLIT_RE);
        }

        var idx1 = 1;
        var headerType = Regex.Split(lines[idx1], SPLIT_RE);
        while (string.IsNullOrEmpty(header[idx1])) {
            headerType = Regex.Split(lines[idx1++], SPLIT_RE);
        }
        
        Dictionary<string, Dictionary<string, object>> lessonList = new Dictionary<string, Dictionary<string, object>>();

        for (int i = idx1 + 1; i < lines.Length; i++) {
            var values = Regex.Split(lines[i], SPLIT_RE);
            // Blank lines and rows whose first cell is empty are skipped. Such a row still acts as
            // the previous or next line for its neighbours below.
            if (values == null || values.Length == 0 || string.IsNullOrEmpty(values[0])) {
                continue;
            }

            string[] prevValues = null;
            // The previous row, used to tell whether this row extends the current group.
            if (i > idx1 + 1) {
                prevValues = Regex.Split(lines[i-1], SPLIT_RE);
            }

            Dictionary<string, object> entry = new Dictionary<string, object>();

            // The loop stops at the shorter of header and row. Missing trailing cells become
            // absent keys, and extra cells are dropped.
            for (int j = 0; j < header.Length && j < values.Length; j++) {
                string value = values[j];
                // A literal backslash-n written in a cell becomes a real newline.
                value = value.Replace("\\n", "\n");
            
                object finalValue = value;
                // The match uses Contains on the type name. For example, type "int" with cell "12"
                // stores a boxed int 12, while an empty or non-numeric cell keeps its string.
                if (headerType[j].Contains("int")) {
                    int rtn;
                    if (int.TryParse(value, out rtn)) finalValue = rtn;
                }
                else if (headerType[j].Contains("double")) {
                    double rtn;
                    if (double.TryParse(value, out rtn)) finalValue = rtn;
                }
                else if (headerType[j].Contains("float")) {
                    float rtn;
                    if (float.TryParse(value, out rtn)) finalValue = rtn;
                }
                // Dictionary.Add throws if two header columns share a name.
                entry.Add(header[j], finalValue);
            }

            // A row whose first cell matches the previous line joins the current group under its
            // second cell. A repeated second cell within one group throws.
            if (prevValues != null && values[0] == prevValues[0]) {
                lessonList.Add(values[1], entry);
            }
            else {
                // The copy, not lessonList, is what gets stored, so the Clear below does not empty
                // a group already added. The Count check avoids storing an empty group before the
                // first row.
                var table2 = new Dictionary<string, Dictionary<string, object>>(lessonList);
                if (lessonList.Count > 0) table.Add(table2);
                lessonList.Clear();
                lessonList.Add(values[1], entry);
            }
            // A group is closed when the next line is missing or its first cell is empty. For
            // example, rows A,1 / A,2 / B,1 at the end of the file give two groups, {1,2} and {1}.
            var nextValues = (i + 1 < lines.Length) ? Regex.Split(lines[i+1], SPLIT_RE) : null;
            if (nextValues == null || string.IsNullOrEmpty(nextValues[0])) {
                var table2 = new Dictionary<string, Dictionary<string, object>>(lessonList);
                table.Add(table2);
                lessonList.Clear();
            }
        }

        return table;
    }
    
    public static void LoadTable<T>(string filePath, List<T> tableList)
    {
        if (string.IsNullOrEmpty(filePath)) {
            Debug.LogError("Cannot found .csv file : " + filePath);
            return;
        }
        
        var list = Read(filePath);

        if (list == null || list.Count == 0) {
            Debug.LogError(".csv file is empty!");
            return;
        }

        foreach (var dict in list) {
            tableList.Add(GetObject<T>(dict));
        }
    }

    public static List<Dictionary<string, object>> Read(string filePath)
    {
        var textAsset = Resources.Load(filePath) as TextAsset;
        return Read(textAsset);
    }

    public static List<Dictionary<string, object>> Read(TextAsset textAsset)
    {
        var text = Security.AES.AESDecrypt256(textAsset.text, "REPLACE_WITH_32_BYTE_AES_KEY_000");
        var lines = Regex.Split(text, LINE_SPLIT_RE);
        var table = new List<Dictionary<string, object>>();
        
        if (lines.Length <= 1) {
            return table;
        }

        var idx = 0;
        var header = Regex.Split(lines[idx], SPLIT_RE);
        while (string.IsNullOrEmpty(header[idx])) {
            header = Regex.Split(lines[idx++], SPLIT_RE);
        }

        var idx1 = 1;
        var headerType = Regex.Split(lines[idx1], SPLIT_RE);
        while (string.IsNullOrEmpty(header[idx1])) {
            headerType = Regex.Split(lines[idx1++], SPLIT_RE);
        }
        
        for (int i = idx1 + 1; i < lines.Length; i++) {
            var values = Regex.Split(lines[i], SPLIT_RE);
            // Same skipping rule as ReadMulti: blank lines and rows with an empty first cell
            // produce no entry.
            if (values.Length == 0 || values[0] == string.Empty) {
                continue;
            }

            Dictionary<string, object> entry = new Dictionary<string, object>();

            for (int j = 0; j < header.Length && j < values.Length; j++) {
                
                string value = values[j];
                value = value.Replace("\\n", "\n");

                object finalValue = value;

                if (headerType[j].Contains("int")) {
                    int rtn;
                    if (int.TryParse(value, out rtn)) finalValue = rtn;
                }
                else if (headerType[j].Contains("double")) {
                    double rtn;
                    if (double.TryParse(value, out rtn)) finalValue = rtn;
                }
                else if (headerType[j].Contains("float")) {
                    float rtn;
                    if (float.TryParse(value, out rtn)) finalValue = rtn;
                }
                entry.Add(header[j], finalValue);
            }
            table.Add(entry);
        }

        return table;
    }

    public static T GetObject<T>(Dictionary<string, object> dict)
    {
        return (T)GetObject(dict, typeof(T));
    }

    public static object GetObject(Dictionary<string, object> dict, Type type)
    {
        // T needs a parameterless constructor, since Activator.CreateInstance is used here.
        System.Object o = Activator.CreateInstance(type);
        foreach (var d in dict) {
            // Keys are matched against public property names, case-sensitive by default. Columns
            // with no matching property are ignored.
            PropertyInfo propertyInfo = type.GetProperty(d.Key);
            if (propertyInfo == null) {
                continue;
            }
            object value = d.Value;
            if (value is Dictionary<string, object>) {
                // Nested dictionaries are turned into objects of the property's type recursively.
                value = GetObject((Dictionary<string, object>)value, propertyInfo.PropertyType);
            }
            // SetValue throws if the boxed cell type does not fit the property. For example, an
            // int cell cannot go into a float property.
            propertyInfo.SetValue(o, value, null);
        }
        return o;
    }

}
