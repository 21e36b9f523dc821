// Stand-in for NGUI's Localization and UILocalize (the NGUI UI plugin for Unity).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    private static readonly Dictionary<string, Dictionary<string, string>> _texts = new Dictionary<string, Dictionary<string, string>>();

    /// <summary>
    /// Setting language here only stores the name; NGUI's setter also loads that language and sends
    /// OnLocalize so labels update.
    /// </summary>
    public static string language { get; set; }

    public static void LoadCSV(TextAsset asset, bool merge = false)
    {
        if (!merge)
        {
            _texts.Clear();
        }
        List<List<string>> rows = ParseCsv(asset.text.TrimStart('\uFEFF'));
        List<string> header = rows[0];
        for (int column = 1; column < header.Count; column++)
        {
            if (!_texts.TryGetValue(header[column], out Dictionary<string, string> table))
            {
                _texts[header[column]] = table = new Dictionary<string, string>();
            }
            for (int i = 1; i < rows.Count; i++)
            {
                if (rows[i][0] != "" && column < rows[i].Count)
                {
                    table[rows[i][0]] = rows[i][column].Replace("\\n", "\n");
                }
            }
        }
        if (language == null)
        {
            language = header[1];
        }
    }

    /// <summary>
    /// warnIfMissing is ignored: a missing key comes back as the key itself, and no warning is
    /// logged.
    /// </summary>
    public static string Get(string key, bool warnIfMissing = true)
    {
        return TryGet(key, out string text) ? text : key;
    }

    public static bool Exists(string key)
    {
        return TryGet(key, out _);
    }

    private static bool TryGet(string key, out string text)
    {
        text = null;
        return language != null && _texts.TryGetValue(language, out Dictionary<string, string> table) && table.TryGetValue(key, out text);
    }

    private static List<List<string>> ParseCsv(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c != '"')
                {
                    field.Append(c);
                }
                else if (i + 1 < text.Length && text[i + 1] == '"')
                {
                    field.Append(c);
                    i++;
                }
                else
                {
                    quoted = false;
                }
            }
            else if (c == '"')
            {
                quoted = true;
            }
            else if (c == ',' || c == '\n')
            {
                row.Add(field.ToString());
                field.Clear();
                if (c == '\n')
                {
                    rows.Add(row);
                    row = new List<string>();
                }
            }
            else if (c != '\r')
            {
                field.Append(c);
            }
        }
        row.Add(field.ToString());
        rows.Add(row);
        return rows;
    }
}

public class UILocalize : MonoBehaviour
{
    public string key;

    public string value
    {
        // Only a UILabel's text is set here; NGUI's UILocalize also handles a UISprite's sprite
        // name.
        set { GetComponent<UILabel>().text = value; }
    }

    private void Start()
    {
        SendMessage("OnLocalize");
    }

    private void OnLocalize()
    {
        if (!string.IsNullOrEmpty(key))
        {
            value = Localization.Get(key);
        }
    }
}
