using UnityEngine;
using System.Text;
using System;

/// <summary>
/// String extended.
/// </summary>
public static class StringExtended
{

	/// <summary>
	/// Encodes to base64.
	/// </summary>
	/// <returns>The to64.</returns>
	/// <param name="toEncode">To encode.</param>
	public static string EncodeTo64(this string toEncode)
	{
		// ASCII turns chars above 127 into '?', so unlike the UTF-8 helpers in PRIDALIN, non-ASCII
		// text does not survive a round trip.
		byte[] toEncodeAsBytes =  System.Text.Encoding.ASCII.GetBytes(toEncode);
		string returnValue = System.Convert.ToBase64String(toEncodeAsBytes);
		return returnValue;
	}
	
	/// <summary>
	/// Decodes from base64.
	/// </summary>
	/// <returns>The from64.</returns>
	/// <param name="encodedData">Encoded data.</param>
	public static string DecodeFrom64(this string encodedData){
		byte[] encodedDataAsBytes = System.Convert.FromBase64String(encodedData);
		// Bytes above 127 decode as '?', so this only restores ASCII text.
		string returnValue =System.Text.Encoding.ASCII.GetString(encodedDataAsBytes);
		return returnValue;
	}
}
