using System;
using UnityEngine;

namespace PRIDALIN
{
	public static class PRIDALINLocalizationExtended 
	{

		public static string TranslateIfAvailable(this string data)
		{

			return PRIDALINLocalizationController.Instance.TranslateIfAvailable (data);
		}

		/// <summary>
		/// Counts characters, not rendered width, and spaces are not counted: "aa bb cc" with
		/// maxWidth 5 gives "aa bb\ncc".
		/// </summary>
		public static string ArrangeByMaxWidth(this string source,float maxWidth)
		{
				// Split string by ' ' 
		string[] words = source.Trim().Split(' ');

		// Place holder to store the "formatted" string
		string output = string.Empty;

		// Length of the current line
		int lineLength = 0;

		for(int i = 0; i < words.Length; )
		{
			// If the next word still fits on the current line, append it
			if(lineLength + words[i].Length <= maxWidth)
			{
				if(lineLength == 0){
					output += words[i];

				}
				else
				{
					output += " " + words[i];
				}
				lineLength +=  words[i].Length;

				//Go to next Word
				i++;
			}
			else
			{
				// A single word longer than maxWidth logs an error and ends the loop, so the
				// remaining words are left out.
				if(lineLength==0)
				{
					Debug.LogError("Text contains words longer("+ words[i].Length+") than the size ("+ maxWidth+") specified. The word : "+words[i]);
					break;
				}
				//Reset LineLength
				lineLength = 0;
				// Inserting this next word would exceed the line length, skip to the next line 
				output += "\n";
				//Don't go to next Word
			}
		}

		return output;

		}
	}
}
