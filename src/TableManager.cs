/*
 * Loads each JSON table found under DataTable/ into a DataTable, which keeps rows in file order
 * and indexes them by GetKey. GameFactorData keeps only its first row.
 */
using System.Collections.Generic;
using Pixel;

/// <summary>
/// The game's data tables, read from Resources/DataTable.
/// </summary>
public static class TableManager
{
    public static DataTable<GameLevelData> _gameLevelTable;
    public static DataTable<CharacterData> _characterTable;
    public static DataTable<DialogData> _dialogTable;
    public static GameFactorData _gameFactor;

    public static void LoadAllTable()
    {
        _gameLevelTable = Load<GameLevelData>("GameLevelData");
        _characterTable = Load<CharacterData>("CharacterData");
        _dialogTable = Load<DialogData>("DialogData");
        // Values[0] needs at least one row; an empty GameFactorData table throws here.
        _gameFactor = Load<GameFactorData>("GameFactorData").Values[0];
    }

    private static DataTable<T> Load<T>(string name) where T : AbstractData
    {
        var rows = new List<T>();
        JsonReader.LoadTable("DataTable/" + name, rows);
        return new DataTable<T>(rows);
    }
}

/// <summary>
/// Rows keyed by GetKey(); Values keeps the file order.
/// </summary>
public class DataTable<T> where T : AbstractData
{
    private readonly Dictionary<string, T> _rows = new Dictionary<string, T>();

    public IReadOnlyList<T> Values { get; }

    public DataTable(List<T> rows)
    {
        Values = rows;
        foreach (T row in rows)
        {
            // Dictionary.Add throws on a repeated key, so two rows with the same id stop the table
            // from loading.
            _rows.Add(row.GetKey(), row);
        }
    }

    public T GetDataFromId(int id)
    {
        return GetDataFromId(id.ToString());
    }

    public T GetDataFromId(string id)
    {
        // A missing id gives null instead of throwing. The int overload looks up the decimal
        // string, so 7 finds key "7".
        _rows.TryGetValue(id, out T row);
        return row;
    }
}
