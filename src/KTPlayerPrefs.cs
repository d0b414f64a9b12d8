/*
 * Wraps PlayerPrefs: integers are stored as strings under a key derived from the name's hash, and
 * strings are stored unchanged. Each write saves at once.
 */
using System;
using UnityEngine;

public static class KTPlayerPrefs
{
	public static void SetInt(string key, int val) {
		// The value is stored as its hash, '$', then the number.
		PlayerPrefs.SetString(GetKey(key), GetValue(val));
		PlayerPrefs.Save();
	}
	
	public static int GetInt(string key) {
		return GetActualValue(key);
	}
	
	public static void SetString(string key, string val) {
		PlayerPrefs.SetString(key, val);
		PlayerPrefs.Save();
	}
	
	public static string GetString(string key) {
		return PlayerPrefs.GetString(key);
	}
	
	public static void Reset() {
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Reads the text after '$'; a value without '$' or one that does not parse gives 0.
	/// </summary>
	private static int GetActualValue(string key) {
		string val = PlayerPrefs.GetString(GetKey(key));
		if(val != null){
			string[] tokens = val.Split('$');
			if(tokens.Length > 1){
				string pureVal = tokens[1];
				int pureValInt = 0;
				int.TryParse(pureVal, out pureValInt);
				return pureValInt;
			}
			return 0;
		}
		return 0;
	}
	
	/// <summary>
	/// The stored key is the hash code followed by the original key.
	/// </summary>
	private static string GetKey(string key){
		return string.Empty + key.GetHashCode() + key;
	}
	
	private static string GetValue(int val){
		return string.Empty + val.GetHashCode() +"$" + val;
	}
}
