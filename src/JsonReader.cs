/*
 * Loads a Resources text asset, decrypts it with the same AES call the CSV reader uses and parses
 * it as JSON. It then re-serialises each element of the array at index 0 and maps it to a T, which
 * it appends to tableList.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class JsonReader
{
    public static void LoadTable<T>(string filePath, List<T> tableList)
    {
        if (string.IsNullOrEmpty(filePath)) {
            Debug.LogError("filePath is empty string.");
            return;
        }
        var textAsset	= Resources.Load(filePath) as TextAsset;
        var jsonText    = Security.AES.AESDecrypt256(textAsset.text, "REPLACE_WITH_32_BYTE_AES_KEY_000");

        var jsonObject 		= JsonMapper.ToObject(jsonText);
        var jsonObjectList	= jsonObject[0];	// 인덱스가 0번에 리스트가 들어 있다

        for (int i = 0; i < jsonObjectList.Count; i++) {
            tableList.Add(JsonMapper.ToObject<T>(jsonObjectList[i].ToJson()));
        }
    }
}
