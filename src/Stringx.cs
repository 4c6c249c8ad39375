/*
 * Word-wraps a sentence at single spaces so each line holds at most lineLength characters; a word
 * longer than that still gets a line of its own.
 */
using UnityEngine;

public class Stringx {
	
	public static string FormatString(string s, int lineLength) {
		
		
		
		char[] delimiterChars = {' '};
       
        string[] words = s.Split(delimiterChars);   //convert sentence to an array of words
        
        string formattedString = "" ;
        var charLength = 0;
		
		
		for(int i = 0; i < words.Length; i++) {
        	        	
			if(charLength + words[i].Length + 1 <= lineLength) {
				formattedString += " " + words[i];
				charLength += words[i].Length + 1;
			} else {
				formattedString += "\n" + words[i];
				charLength = words[i].Length;
			} 

		}
		
		// The first word always gets a leading space or newline, and this call removes it. For
		// example, "ab cd ef" with a length of 5 gives "ab\ncd ef".
		return formattedString.Remove(0,1);
	}
}
