// Replacement for the Save Game Pro library (BayatGames.SaveGamePro): saves values as JSON files in
// Application.persistentDataPath, handing the work to System.Text.Json.
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace BayatGames.SaveGamePro
{
	public static class SaveGame
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		static string PathOf(string identifier) { return Path.Combine(Application.persistentDataPath, identifier); }

		public static void Save<T>(string identifier, T value)
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(PathOf(identifier), JsonSerializer.Serialize(value, options));
		}

		/// <summary>
		/// Gives default(T) when nothing was saved under the identifier.
		/// </summary>
		public static T Load<T>(string identifier)
		{
			return File.Exists(PathOf(identifier)) ? JsonSerializer.Deserialize<T>(File.ReadAllText(PathOf(identifier)), options) : default(T);
		}
	}
}
