// Stand-in for the anti-cheat Unity plug-in's obscured types (ObscuredInt and ObscuredPrefs), which no
// registry serves. An ObscuredInt keeps its value obscured with the key it was stored under, beside a plain
// decoy copy; ObscuredPrefs keeps the preferences in a file so that they survive a restart.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.Detectors;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		private static int cryptoKey = 444444;

		private int currentCryptoKey;
		private int hiddenValue;
		private int fakeValue;

		private ObscuredInt(int value)
		{
			currentCryptoKey = cryptoKey;
			hiddenValue = value ^ cryptoKey;
			fakeValue = value;
		}

		/// <summary>The key for values stored from now on.</summary>
		public static void SetNewCryptoKey(int newKey)
		{
			cryptoKey = newKey;
		}

		/// <summary>A decoy that no longer matches the obscured value means that memory was edited.</summary>
		private int Decrypt()
		{
			int value = hiddenValue ^ currentCryptoKey;
			if (value != fakeValue) ObscuredCheatingDetector.Detected();
			return value;
		}

		public static implicit operator ObscuredInt(int value)
		{
			return new ObscuredInt(value);
		}

		public static implicit operator int(ObscuredInt value)
		{
			return value.Decrypt();
		}

		public static ObscuredInt operator ++(ObscuredInt value)
		{
			return new ObscuredInt(value.Decrypt() + 1);
		}

		public override string ToString()
		{
			return Decrypt().ToString();
		}
	}

	/// <summary>
	/// Kept in the file that the environment variable OBSCURED_PREFS_FILE names, by default obscured-prefs.txt in
	/// the working directory: one key=value line each, read and written on every call.
	/// </summary>
	public static class ObscuredPrefs
	{
		private static string FilePath
		{
			get { return Environment.GetEnvironmentVariable("OBSCURED_PREFS_FILE") ?? "obscured-prefs.txt"; }
		}

		private static Dictionary<string, int> Load()
		{
			if (!File.Exists(FilePath)) return new Dictionary<string, int>();
			return File.ReadAllLines(FilePath).Select(line => line.Split('='))
				.ToDictionary(pair => pair[0], pair => int.Parse(pair[1]));
		}

		public static bool HasKey(string key)
		{
			return Load().ContainsKey(key);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Load().TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> prefs = Load();
			prefs[key] = value;
			File.WriteAllLines(FilePath, prefs.Select(pair => pair.Key + "=" + pair.Value));
		}

		public static bool GetBool(string key, bool defaultValue = false)
		{
			return GetInt(key, defaultValue ? 1 : 0) != 0;
		}

		public static void SetBool(string key, bool value)
		{
			SetInt(key, value ? 1 : 0);
		}

		public static void DeleteAll()
		{
			File.Delete(FilePath);
		}
	}
}
