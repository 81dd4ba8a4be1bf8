// Stand-ins for small outside scripts the game uses: PlayerPrefsX (booleans and string arrays over
// PlayerPrefs), GoogleAnalyticsV4 (an analytics plugin, named only as a field type) and
// GradientBackground (a camera background painter, a renderer's part, of which only enabled is set).
using System.Text.Json;
using UnityEngine;

public static class PlayerPrefsX
{
	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	// False for a missing key.
	public static bool GetBool(string key)
	{
		return PlayerPrefs.GetInt(key) == 1;
	}

	public static void SetStringArray(string key, string[] value)
	{
		PlayerPrefs.SetString(key, JsonSerializer.Serialize(value));
	}

	public static string[] GetStringArray(string key)
	{
		return PlayerPrefs.HasKey(key) ? JsonSerializer.Deserialize<string[]>(PlayerPrefs.GetString(key)) : new string[0];
	}
}

public class GoogleAnalyticsV4 : MonoBehaviour
{
}

public class GradientBackground : MonoBehaviour
{
}
