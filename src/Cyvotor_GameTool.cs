/*
 * Formats a count of seconds as zero-padded hours, minutes and seconds joined by colons, and the
 * one-argument overload asks for all three fields.
 */
using UnityEngine;
public class Cyvotor_GameTool
{
		public static string TimeString (int second)
		{
				return TimeString (second, 3);
		}

		public static string TimeString (int second, int strCount)
		{
				string hourString = "00";
				int hour = second / 3600;
				if (hour != 0) {
						if (hour.ToString ().Length == 1) {
								hourString = "0" + hour.ToString ();
						} else {
								hourString = hour.ToString ();
						}
				}

				string minString = "00";
				int min = (second - hour * 3600) / 60;
				if (min != 0) {
						if (min.ToString ().Length == 1) {
								minString = "0" + min.ToString ();
						} else {
								minString = min.ToString ();
						}
				}
				string secString = "00";
				int sec = (second - hour * 3600 - min * 60);
				if (sec != 0) {
						if (sec.ToString ().Length == 1) {
								secString = "0" + sec.ToString ();
						} else {
								secString = sec.ToString ();
						}
				}
				// Shorter formats drop the higher fields rather than folding them in: 3725 seconds
				// gives 01:02:05 by default but 02:05 with strCount 2. Any count other than 1 or 2
				// gives all three fields.
				switch (strCount) {
				case 1:
						return secString;
				case 2:
						return minString + ":" + secString;
				default:
						return hourString + ":" + minString + ":" + secString;
				}
		}
}
