using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

public class Multilanguage : MonoBehaviour
{
	
	static List<string> s_defaultTexts;
	static List<string> s_texts;
	public static string s_currentLang;
	
	public static bool	loadTexts(string lang)
	{
		List<string> texts;
		// English is the key list: every other language is matched to it line by line, so both
		// files must keep lines in the same order.
		if(lang == "en")
		{
			s_defaultTexts = new List<string>();
			texts = s_defaultTexts;
		}
		else
		{
			if(s_defaultTexts == null)
			{
				// Loading English first gives getLocalizedString a key list to match against.
				loadTexts("en");
			}
			texts = new List<string>();
		}
		
		try 
		{
			// Any language code that contains zh is mapped to the ch text file.
			if(lang.Contains("zh"))
			{
				lang = "ch";
			}
			string path = "texts/" + lang;
			// A missing resource makes textAsset null, so the ToString call throws and loadTexts
			// returns false.
			TextAsset textAsset = (TextAsset) Resources.Load(path, typeof(TextAsset));
			StringReader stringReader = new StringReader(textAsset.ToString());

			string text;
			while((text = stringReader.ReadLine()) != null)
			{
				texts.Add(text);
			}

			// The texts and language are set only after the whole file has been read, so a failed
			// load keeps the previous ones.
			if (texts != s_defaultTexts) s_texts = texts;
			s_currentLang = lang;
		
			return true;
        }
        catch(Exception e) 
		{
            Debug.Log(e);
            return false;
        }
    }
		
	public static string getLocalizedString(string s)
	{
		if(s_currentLang == "en")
		{
			return s;
		}
		
		int i;
		// Linear search for the English line; its index is the line to use from the loaded
		// language.
		for(i=0;i<s_defaultTexts.Count && s_defaultTexts[i]!=s;i++){}
		
		// If the translated file has fewer lines than the English one, this index can go past its
		// end.
		if(i<s_defaultTexts.Count)
			return s_texts[i];
		
		//if we can't find it, return english
		return s;
	}
}
