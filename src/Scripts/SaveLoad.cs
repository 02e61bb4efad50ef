/*
 * Stores each list as JSON in a file named after its option, for example Levels.json under
 * Application.persistentDataPath, and reads it back.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

public static class SaveLoad {

	public enum Options { Levels, Suits, Options }

	static string FilePath(Options option)
	{
		return Path.Combine(Application.persistentDataPath, option + ".json");
	}

	public static void SaveJson<T>(List<T> list, Options option)
	{
		// Creates the save folder if it is missing, so the first save can write its file.
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(FilePath(option), JsonConvert.SerializeObject(list));
	}

	// Null when nothing was saved yet.
	public static List<T> LoadJson<T>(Options option)
	{
		string path = FilePath(option);
		return File.Exists(path) ? JsonConvert.DeserializeObject<List<T>>(File.ReadAllText(path)) : null;
	}
}
