/*
 * Static helpers: encrypted JSON persistence under Application.persistentDataPath, a mailto
 * launcher, time formatting, hex color parsing, a line counter for Assets/Scripts, and a screen
 * capture into a texture. SaveData serializes with LitJson's JsonMapper and then encrypts with
 * AES.AESEncrypt256. LoadData reverses both steps with the same key, and when the file is missing
 * or empty it writes a new default T first, so the first load creates the file.
 */
using System;
using System.IO;
using UnityEngine;
using Security;
using LitJson;

namespace Pixel
{
	public class Utils
	{
		/// <summary>
		/// Evaluated once when Utils is first used; every file name below is appended to it.
		/// </summary>
		public static string _basePath = Application.persistentDataPath + "/";

		public static byte[] LoadFile (string fileName)
		{		    
			// A missing file surfaces as the exception from File.ReadAllBytes.
			return File.ReadAllBytes (_basePath + fileName);
		}
				
		public static bool ExistsFile(string fileName)
		{
			string data = string.Empty;

			try
			{
				// Checks fileName plus ".json", while LoadData and SaveData use fileName as given;
				// any read exception or empty content counts as not existing.
				data = File.ReadAllText(_basePath + fileName + ".json");
			}
			catch
			{
				return false;
			}

			if(string.IsNullOrEmpty(data))     
			{
				return false;
			}

			return true;
		}

		//저장된 파일을 읽습니다. 없을 시에 디폴트데이터 생성
		public static T LoadData<T>(string fileName) where T : new()
		{
			string data = string.Empty;

			try
			{
				data = File.ReadAllText(_basePath + fileName);		
			}
			catch
			{
				// Any read failure, such as a missing file, stores a fresh default T and returns
				// another new T.
				SaveData<T>(new T (), fileName);
				return new T ();
			}

			if(string.IsNullOrEmpty(data))     
			{
				SaveData<T>(new T (), fileName);
				return new T ();
			}

			// The key must match the one SaveData encrypts with, or the text will not parse as
			// JSON.
			data = AES.AESDecrypt256 (data, "YOUR-32-CHARACTER-AES-KEY-HERE!!");

			// Parses into a generic JsonData tree, writes it back to text, and maps that text onto
			// T.
			JsonData jd = JsonMapper.ToObject (data);			
			return JsonMapper.ToObject<T> (jd.ToJson ());	
		}

		//파일을 저장합니다.
		public static void SaveData<T>(T data, string fileName)
		{
			// Null data or an empty name only logs, and nothing is written.
			if (data == null || string.IsNullOrEmpty(fileName))
			{
				Custom.Debug.LogError("data or file is empty!");
				return;
			}

			string filePath = _basePath + fileName;
			// The file holds the encrypted text, not readable JSON; an existing file is
			// overwritten.
			string jsonString = AES.AESEncrypt256(JsonMapper.ToJson(data), "YOUR-32-CHARACTER-AES-KEY-HERE!!");

			File.WriteAllText(filePath, jsonString);
		}

		public static void OpenMail() 
		{
			string email = "contact@mail.example";
			string subject = ReplaceEscapeURL ("subject");
			string content = ReplaceEscapeURL ("content");

			Application.OpenURL ("mailto:" + email + "?subject=" + subject + "&body=" + content);
		}

        public static string ReplaceEscapeURL(string url)
        {
			return WWW.EscapeURL(url).Replace("+","%20");
        }

		//초로 넘어온 값을 00:00:00 타입으로 바꾸어줍니다.
		public static string GetTimeFromSeconds_HHMMSS(int seconds)
		{
			// E.g. 3725 seconds gives sec 5, totalMinutes 62, min 2 and hour 1, so "01:02:05";
			// hours do not wrap at 24.
			int sec = seconds % 60;
			int totalMinutes = (seconds-sec) / 60; // 분
			int min = totalMinutes % 60;
			int hour = totalMinutes / 60;

			return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, min, sec);
		}

        //초로 넘어온 값을 00:00 타입으로 바꾸어줍니다.
        public static string GetTimeFromSeconds_MMSS(int seconds)
        {
            // Hours are dropped, so 3725 seconds gives "02:05".
            int sec = seconds % 60;
            int totalMinutes = (seconds - sec) / 60; // 분
            int min = totalMinutes % 60;

            return string.Format("{0:D2}:{1:D2}", min, sec);
        }

        public static Color HexToColor(string hexColor)
        {
            // Strips '#', '[' and ']', so "#FF6666" and "[FF6666]" both parse.
            if (hexColor.Contains("#")) hexColor = hexColor.Replace("#", string.Empty);
            if (hexColor.Contains("[")) hexColor = hexColor.Replace("[", string.Empty);
            if (hexColor.Contains("]")) hexColor = hexColor.Replace("]", string.Empty);

            float r = 0.0f, g = 0.0f, b = 0.0f;

            // Only 6 or 3 hex digits are read; any other length yields black, and non-hex
            // characters make int.Parse throw.
            if ( hexColor.Length == 6 )
            {
                r = int.Parse(hexColor.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                g = int.Parse(hexColor.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                b = int.Parse(hexColor.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
            }
            else if( hexColor.Length == 3 )
            {
                // The short form doubles each digit, so "F60" becomes FF, 66, 00.
                r = int.Parse(hexColor[0].ToString() + hexColor[0].ToString(), System.Globalization.NumberStyles.HexNumber);
                g = int.Parse(hexColor[1].ToString() + hexColor[1].ToString(), System.Globalization.NumberStyles.HexNumber);
                b = int.Parse(hexColor[2].ToString() + hexColor[2].ToString(), System.Globalization.NumberStyles.HexNumber);
            }

            return new Color(r / 255f, g / 255f, b / 255f, 1f);
        }

        public static void CheckScriptsLineCount()
        {
            // Resolved from the current working directory, so it only finds the scripts when that
            // directory is the project root.
            string dirPath = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), "Assets", "Scripts");

            System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(dirPath);

            System.IO.FileInfo[] fileArray = dirInfo.GetFiles("*.cs", System.IO.SearchOption.AllDirectories);

            Custom.Debug.Log("info : " + dirInfo.FullName);

            Custom.Debug.Log("files count : " + fileArray.Length);

            int totalLine = 0;

            for (int i = 0; i < fileArray.Length; i++)
            {
                using (System.IO.StreamReader reader = fileArray[i].OpenText())
                {
                    // Counts every line, blank and comment lines included.
                    while (reader.ReadLine() != null)
                    {
                        totalLine++;
                    }
                }
            }

            Custom.Debug.Log("Script Line Count : " + totalLine);
        }

		public static bool GetScreenShotToTexture( ref Texture2D inTexture )
		{
			if( inTexture == null )
			{
				return false;
			}

			// Copies the active render target into the texture's lower-left corner at screen size;
			// a null texture returns false with nothing read.
			inTexture.ReadPixels (new Rect(0, 0, Screen.width, Screen.height), 0, 0);
			inTexture.Apply ();

			return true;
		}
	}
}
