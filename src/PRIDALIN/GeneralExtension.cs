using System;
using UnityEngine;
using System.Text;


namespace PRIDALIN
{
	/// <summary>
	/// General extension.
	/// </summary>
	public static class GeneralExtension
	{
		/// <summary>
		/// Corrects the AI curve.
		/// </summary>
		/// <param name="animCurve">Layout curve.</param>
		public static void CorrectThePRIDALINCurve(this PRIDALINAnimationCurve animCurve)
		{
			// Lets correct the curve just to simplyfy our lives
			CorrectTheCurve(animCurve.Curve_X);
			CorrectTheCurve(animCurve.Curve_Y);
			CorrectTheCurve(animCurve.Curve_Z);
		}
		/// <summary>
		/// Corrects the curve.
		/// </summary>
		/// <param name="curve">Curve.</param>
		public static void CorrectTheCurve(this AnimationCurve curve)
		{
			// Pins the first key to (0,0) and the last to (1,1), so the curve runs from tween
			// start to end. Inner keys are kept. A single key ends at (1,1), and an empty curve
			// throws.
			Keyframe[] kf = curve.keys;
			kf[0].value = 0;
			kf[0].time = 0;
			kf[kf.Length-1].value = 1;
			kf[kf.Length-1].time = 1;
			// keys returns a copy, so the edited array must be assigned back.
			curve.keys = kf;
		}
		/// <summary>
		/// Base64s the encode.
		/// </summary>
		/// <returns>The encode.</returns>
		/// <param name="plainText">Plain text.</param>
		public static string Base64Encode(string plainText)
		{
		    var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
		    return System.Convert.ToBase64String(plainTextBytes);
		}
		/// <summary>
		/// Base64s the decode.
		/// </summary>
		/// <returns>The decode.</returns>
		/// <param name="base64EncodedData">Base64 encoded data.</param>
		public static string Base64Decode(string base64EncodedData) {
		    // Throws FormatException when the input is not valid Base64.
		    var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
		    return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
		}

		/// <summary>
		/// Decodes the base64 string.
		/// </summary>
		/// <returns>The base64 string.</returns>
		/// <param name="str">String.</param>
		public static string DecodeBase64String(this string str)
		{
			return Base64Decode (str);
		}

		/// <summary>
		/// Encodes the base64 string.
		/// </summary>
		/// <returns>The base64 string.</returns>
		/// <param name="str">String.</param>
		public static string EncodeBase64String(this string str)
		{
			return Base64Encode (str);
		}
	}
}
