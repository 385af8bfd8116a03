/*
 * Static typed accessors over a Hashtable of parsed values. Every getter and setter first requires
 * a non-null table, the key present and a non-null value; setters never add a missing key, and
 * getters fall back to 0, false, an empty string or null. Numbers are kept as float, so SetInt
 * stores a float and GetInt truncates it, parsing the value's text instead when it is not a boxed
 * float.
 */
using UnityEngine;
using System.Collections;

public class TableUtils : MonoBehaviour {
	
	public static void SetFloat(Hashtable table, string strKey, float fValue)
	{
		if(table != null && table.ContainsKey(strKey) && table[strKey] != null)
		{
			table[strKey] = fValue;	//float is required
		}
	}
	
	/// <summary>
	/// The unbox needs a boxed float exactly; a boxed double or int throws InvalidCastException
	/// here.
	/// </summary>
	public static float GetFloat(Hashtable table, string strKey)
	{
		if(table != null && table.ContainsKey(strKey) && table[strKey] != null)
		{
			return (float)table[strKey];
		}
		Debug.Log("GetFloat : can't get " + strKey);
		return 0.0f;
	}

	public static void SetInt(Hashtable table, string strKey, int iValue)
	{
		if(table != null && table.ContainsKey(strKey) && table[strKey] != null)
		{
			table[strKey] = (float)iValue; //always saved to float, even if input is int
		}
	}
	
	public static int GetInt(Hashtable table, string strKey)
	{
		if(table != null && table.ContainsKey(strKey) && table[strKey] != null)
		{
			int result;
			try
			{
				// Truncates toward zero, e.g. 3.7f gives 3 and -3.7f gives -3; a boxed int fails
				// the float unbox and goes to int.Parse instead.
				result = (int)((float)table[strKey]);
			}
			catch
			{
				result = int.Parse(table[strKey].ToString());
			}
			return result;
		}
		return 0;
	}
	
	public static void SetBool(Hashtable table, string strKey, bool bValue)
	{
		if(table != null && table.ContainsKey(strKey) && table[strKey] != null)
		{
			table[strKey] = bValue;
		}
	}
	
	public static bool GetBool(Hashtable table, string strKey)
	{
		if(table != null && table.ContainsKey(strKey) && table[strKey] != null)
		{
			return (bool)table[strKey];
		}
		return false;
	}
	
	public static void SetString(Hashtable table, string strKey, string strValue)
	{
		if(table != null && table.ContainsKey(strKey) && table[strKey] != null)
		{
			table[strKey] = strValue;
		}
	}
	
	public static string GetString(Hashtable table, string strKey)
	{
		if(table != null && table.ContainsKey(strKey) && table[strKey] != null)
		{
			return table[strKey].ToString();
		}
		return string.Empty;
	}
	
	public static string[] GetStringArray(Hashtable table, string strKey){
		if(table != null && table.ContainsKey(strKey) && table[strKey] != null)
		{
			// Each element must be a string, since the loop's cast throws on any other type.
			ArrayList list = table[strKey] as ArrayList;
			string[] stringArray = new string[list.Count];
			
			int count = 0;
			foreach(string item in list)
			{
				stringArray[count++] = item;
			}
			
			return stringArray;
		}
		
		Debug.Log("GetStringArray : can't get " + strKey);
		return null;
	}
	
	public static int[] GetIntArray(Hashtable table, string strKey)
	{
		if(table != null && table.ContainsKey(strKey) && table[strKey] != null)
		{
			ArrayList list = table[strKey] as ArrayList;
			int[] intArray = new int[list.Count];
			
			int count = 0;
			foreach(System.Object item in list)
			{
				// Parses each element's text, so "3" works but a float such as 2.5 or any
				// non-integer text throws FormatException.
				intArray[count++] = int.Parse(item.ToString());
			}
			return intArray;
		}
		
		Debug.Log("GetIntArray : can't get " + strKey);
		return null;
	}
	
	public static Hashtable GetHashtable(Hashtable table, string strKey)
	{
		if(table != null && table.ContainsKey(strKey) && table[strKey] != null)
		{
			return (Hashtable)table[strKey];
		}
		return null;
	}
}
