/*
 * Keeps a static table from button names to KeyCodes, filled on first use from PlayerPrefs, where
 * the Interact binding is stored as an int and defaults to Space. Every lookup or set runs Init
 * first if needed.
 */
using UnityEngine;
using System.Collections;

public class CustomInput
{
    public CustomInput(){}
    
    private static Hashtable key_lookups=new Hashtable();
	private static bool initialized=false;
	
	private static void Init()
	{
		if(!PlayerPrefs.HasKey("InteractKeyBind"))
		{
			Debug.Log("EFFF");
			key_lookups["Interact"]=KeyCode.Space;
			PlayerPrefs.SetInt("InteractKeyBind",(int)KeyCode.Space);
		}
		else
		{
			key_lookups["Interact"]= (KeyCode)PlayerPrefs.GetInt("InteractKeyBind",(int)KeyCode.Space);
		}
		
		
		initialized =true;
		
	}
	
	
	public static string GetKeyName (string buttonName)
	{
		
		if(!initialized)
		{
			CustomInput.Init();
		}
		
		// Unknown names give an empty string instead of throwing.
		if (key_lookups.ContainsKey(buttonName))
		   {
			return key_lookups[buttonName].ToString();
		   }
		return "";
	}
	
	public static void SetKey(string buttonName, KeyCode newKey)
	{if(!initialized)
		{
			CustomInput.Init();
		}
		key_lookups[buttonName]=newKey;
		
		PlayerPrefs.SetInt("InteractKeyBind",(int)newKey);
	}
	
	
	public static KeyCode GetKey(string buttonName)
	{
		if(!initialized)
		{
			CustomInput.Init();
		}
		// Names absent from the table unbox null and throw.
		return ( KeyCode)key_lookups[buttonName];
	}
}
