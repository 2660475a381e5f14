/*
 * Stores booleans in PlayerPrefs as 1 or 0. A missing key, or any stored value other than 1, reads
 * as false unless the overload with a default is used.
 */
using UnityEngine;
 
public class PlayerPrefsX : MonoBehaviour {
 
	public static void SetBool( string name, bool booleanValue ){
		PlayerPrefs.SetInt( name, booleanValue ? 1 : 0 );
	}
 
	public static bool GetBool( string name ) {
		return PlayerPrefs.GetInt( name ) == 1;
	}
 
	public static bool GetBool( string name, bool defaultValue ) {
		if( PlayerPrefs.HasKey( name ) ){
			return GetBool( name );
		}
		return defaultValue;
	}
}
