/*
 * Wraps PlayerPrefs so every set also stores a companion entry. The companion's key and value are
 * SHA-256 hashes of the key and of the value text, each with a per-type salt and the device
 * identifier appended. Getters return the stored value only when the recomputed hash matches the
 * companion, otherwise the default. A value edited outside these setters, or copied from another
 * device, therefore reads as the default. DeleteKey and HasKey touch only the plain key.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

public class SecurePlayerPrefs {
	const string intKeySalt = "INT_KEY_SALT_PLACEHOLDER";
	const string intValueSalt = "INT_VALUE_SALT_PLACEHOLDER";
	const string floatKeySalt = "FLOAT_KEY_SALT_PLACEHOLDER";
	const string floatValueSalt = "FLOAT_VALUE_SALT_PLACEHOLDER";
	const string stringKeySalt = "STRING_KEY_SALT_PLACEHOLDER";
	const string stringValueSalt = "STRING_VALUE_SALT_PLACEHOLDER";

	public static void Save() {
		PlayerPrefs.Save();
	}

	public static void SetInt(string key, int value) {
		PlayerPrefs.SetString(GetHash(key + intKeySalt), GetHash(value.ToString() + intValueSalt));
		PlayerPrefs.SetInt(key, value);
	}

	public static void SetFloat(string key, float value) {
		PlayerPrefs.SetString(GetHash(key + floatKeySalt), GetHash(value.ToString() + floatValueSalt));
		PlayerPrefs.SetFloat(key, value);
	}

	public static void SetString(string key, string value) {
		PlayerPrefs.SetString(GetHash(key + stringKeySalt), GetHash(value.ToString() + stringValueSalt));
		PlayerPrefs.SetString(key, value);
	}

	/// <summary>
	/// The value is read first and its hash recomputed; the default is returned when the companion
	/// is missing or differs.
	/// </summary>
	public static int GetInt(string key, int defaultValue = 0) {
		int value = PlayerPrefs.GetInt(key, defaultValue);
		if (PlayerPrefs.GetString(GetHash(key + intKeySalt)) == GetHash(value.ToString() + intValueSalt)) {
			return value;
		}
		return defaultValue;
	}

	public static float GetFloat(string key, float defaultValue = 0.0f) {
		float value = PlayerPrefs.GetFloat(key, defaultValue);
		if (PlayerPrefs.GetString(GetHash(key + floatKeySalt)) == GetHash(value.ToString() + floatValueSalt)) {
			return value;
		}
		return defaultValue;
	}

	public static string GetString(string key, string defaultValue = "") {
		string value = PlayerPrefs.GetString(key, defaultValue);
		if (PlayerPrefs.GetString(GetHash(key + stringKeySalt)) == GetHash(value.ToString() + stringValueSalt)) {
			return value;
		}
		return defaultValue;
	}

	public static void DeleteKey(string key) {
		PlayerPrefs.DeleteKey(key);
	}

	public static bool HasKey(string key) {
		return PlayerPrefs.HasKey(key);
	}

	/// <summary>
	/// Appending the device identifier ties every hash to this device.
	/// </summary>
	private static string GetHash(string saltedString) {
		return GetShaHash(saltedString + SystemInfo.deviceUniqueIdentifier);
	}

	/// <summary>
	/// The 32 hash bytes give a 44-character Base64 string.
	/// </summary>
	public static string GetShaHash(string saltedString) {
		SHA256 sha = SHA256.Create();
		byte[] bytes = Encoding.UTF8.GetBytes(saltedString);
		byte[] hash = sha.ComputeHash(bytes);
		string result = System.Convert.ToBase64String(hash);
		return result;
	}
}
