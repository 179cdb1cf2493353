/*
 * String helpers: ConverString turns literal backslash-n pairs into newlines; StringToInt returns
 * 0 when parsing fails.
 */
using UnityEngine;

public class UIUtil  {
	
	public UIUtil(){
	
	}
	
	public static string ConverString(string src) {
		return src.Replace("\\n", "\n");
	}
	
	public static int StringToInt(string str) {
		int id;
		if(!int.TryParse(str, out id)) {
			id = 0;
		}
		
		return id;
	}
}
