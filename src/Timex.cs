/*
 * Formats seconds as hh:mm:ss, dropping fractions and padding each field to two digits. Hours roll
 * on past 24, so 3725.9 gives "01:02:05".
 */
using UnityEngine;

public class Timex {
	
	
	public static string FormatTime(float time) {
		var h = 0;
		var m = 0;
		var s = 0;

		
		while(time >= 3600.0f) {
			h++;
			time-=3600.0f;
		}
		
		while(time >= 60.0f) {
			m++;
			time-=60.0f;
		}
		s = (int)time;
		
		string outputH = "" + h;
		while(outputH.Length < 2) {
			outputH = "0" + outputH;	
		}
		
		string outputM = "" + m;
		while(outputM.Length < 2) {
			outputM = "0" + outputM;	
		}
		
		string outputS = "" + s;
		while(outputS.Length < 2) {
			outputS = "0" + outputS;	
		}
		
		
		return outputH + ":" + outputM + ":" + outputS;
	}
}
