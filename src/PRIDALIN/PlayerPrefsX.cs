using UnityEngine;
using System.Text;

namespace PRIDALIN{
	/// <summary>
	/// Player prefs x.
	/// </summary>
	public class PlayerPrefsX
	{
		/// <summary>
		/// Makes Init replace Key only once per run.
		/// </summary>
		private static bool initiated = false;
		
		/// <summary>
		/// The key used by the checksum.
		/// </summary>
		private static string MD5_KEY = 
			"CHECKSUM_KEY_PLACEHOLDER";
		
		/// <summary>
		/// The length of the final checksum.
		/// </summary>
		private static int lengthOfFinalMD5 = 10;
		
		/// <summary>
		/// The key.
		/// </summary>
		private static string Key = 
			"ENCRYPTION_KEY_PLACEHOLDER";
		
		/// <summary>
		/// Customs the MD5 string.
		/// </summary>
		/// <returns>The MD5 string.</returns>
		/// <param name="data">Data.</param>
		public static string CustomMD5(string data)
		{
			Init();
			
			//Generating new char array of given length
			char[] md5Result = new char[lengthOfFinalMD5];
			
			//gettting rid of junk data
			for(int i = 0 ; i < lengthOfFinalMD5; i ++)
			{
				md5Result[i] = (char)(0);
			}
			
			int md5_key_counter = 0;
			
			string fixMD = string.Empty;
			for(int i = 0 ; i < lengthOfFinalMD5; i ++)
			{
				for(int j = 0 ; j < data.Length; j ++)
				{
					// Each slot folds in every data char plus a rotating MD5_KEY char, scaled by
					// 0.25. The key index carries across slots and passes, so each slot sees a
					// different key offset.
					md5Result[i] = (char)(((md5Result[i] + data[j] + MD5_KEY[md5_key_counter] + i)*0.25f));
					md5_key_counter ++;
					if(md5_key_counter == MD5_KEY.Length)
					{
						md5_key_counter = 0;
					}
				}
				for(int j = 0 ; j < data.Length; j ++)
				{
					md5Result[i] = (char)((md5Result[i] ^ data[j] ^ MD5_KEY[md5_key_counter]));
					md5_key_counter ++;
					if(md5_key_counter == MD5_KEY.Length)
					{
						md5_key_counter = 0;
					}
				}
				fixMD += (int)md5Result[i] + ",";
				// Maps each slot onto 'A'..'Z', so the checksum is always lengthOfFinalMD5
				// uppercase letters. For empty data a slot stays 0 and becomes (128 % 26) + 65 =
				// 89, 'Y'.
				int asciiValue = ((md5Result[i] + 128) % 26) + 65;
				md5Result[i] = (char)(asciiValue);
			}
			
			return new string(md5Result);
		}//End of custom md5

		// Decode from 64 : formaly as decodeFrom64.
		/// <summary>
		/// Decodes the from64.
		/// </summary>
		/// <returns>The from64.</returns>
		/// <param name="encodedData">Encoded data.</param>
		public static string DecodeFrom64(string encodedData)
		{
			byte[] encodedDataAsBytes = System.Convert.FromBase64String(encodedData);
			string returnValue =System.Text.Encoding.UTF8.GetString(encodedDataAsBytes);
			return returnValue;
		}
		
		/// <summary>
		/// Decrypt the specified _e and data.
		/// </summary>
		/// <param name="_e">E.</param>
		/// <param name="data">Data.</param>
		public static bool Decrypt(string _e, out string data, string additionalKey)
		{
			try
			{
				Init();
				string input = DecodeFrom64(_e);
				
				// Layout matches Encrypt: checksum first, then the XORed text. Input shorter than
				// the checksum throws and ends in the catch.
				string recievedMD = input.Substring(0, lengthOfFinalMD5);
				
				char[] recievedEncryptedData = new char[input.Length - lengthOfFinalMD5];
				
				for(int i = lengthOfFinalMD5; i < input.Length; i++)
				{
					recievedEncryptedData[i- lengthOfFinalMD5] = input[i];
				}
				
				char[] decrypteDataInBytes = new char[recievedEncryptedData.Length];
				// Same diffused key as Encrypt, so XORing again restores the original chars.
				char[] diffusedKey = DiffuseStrings(Key,additionalKey);
				
				int diffusedlength = 0;
				
				for(int i = 0 ; i < recievedEncryptedData.Length ; i ++)
				{
					if(diffusedlength == diffusedKey.Length)
					{
						diffusedlength = 0;
					}
					decrypteDataInBytes[i] = (char)(recievedEncryptedData[i] ^ diffusedKey[diffusedlength]);
					diffusedlength ++;
				}
				
				string decrypteData = new string(decrypteDataInBytes);
				
				// The checksum covers plaintext plus additionalKey. The getters pass the pref key,
				// so a value copied under another key fails here.
				string _md = CustomMD5(decrypteData + additionalKey);
				
				if(_md != recievedMD)
				{
					// A checksum mismatch and an exception both return false, but with different
					// data values.
					data = "<<0>>";
					return false;
				}
				data = decrypteData;
				return true;
			}catch
			{
				data = string.Empty;
				return false;
			}
		}//End of decrypt
		
		
		/// <summary>
		/// Diffuses the strings.
		/// </summary>
		/// <returns>The strings.</returns>
		/// <param name="d1">D1.</param>
		/// <param name="d2">D2.</param>
		private static char[] DiffuseStrings(string d1, string d2)
		{
			// Every char of d1 is XORed with all chars of d2. The result has d1's length, the
			// order of d2 does not matter, and an empty d2 returns d1 unchanged.
			char[] _d1Bytes = d1.ToCharArray();
			char[] _d2Bytes = d2.ToCharArray();
			
			char[] returnValue = new char[_d1Bytes.Length];
			for(int i=0;i<_d1Bytes.Length;i++)
			{
				returnValue[i] = _d1Bytes[i];
				for(int j = 0 ; j < _d2Bytes.Length; j ++)
				{
					returnValue[i] = (char)(returnValue[i] ^ _d2Bytes[j]);
				}
			}
			return returnValue;
		}
		
		// Encode to 64
		/// <summary>
		/// Encodes to64.
		/// </summary>
		/// <returns>The to64.</returns>
		/// <param name="toEncode">To encode.</param>
		public static string EncodeTo64(string toEncode)
		{
			byte[] toEncodeAsBytes =  System.Text.Encoding.UTF8.GetBytes(toEncode);
			string returnValue = System.Convert.ToBase64String(toEncodeAsBytes);
			return returnValue;
		}
		
		/// <summary>
		/// Encrypt the specified data.
		/// </summary>
		/// <param name="data">Data.</param>
		public static string Encrypt(string data, string additionalKey)
		{
			Init();
			
			int diffusedlength = 0;
			
			char[] encryptedData = data.ToCharArray();
			//diffused
			char[] diffusedKey = DiffuseStrings(Key , additionalKey);
			
			
			for(int i=0;i<data.Length;i++)
			{
				if(diffusedlength == diffusedKey.Length)
				{
					diffusedlength = 0;
				}
				encryptedData[i] = (char)(data[i] ^  diffusedKey[diffusedlength]);
				diffusedlength ++ ;
			}
						
			
		    
			string _MD5 = 
				CustomMD5(data + additionalKey);
			
			// The checksum prefix always has a fixed length, which is what lets Decrypt split at
			// lengthOfFinalMD5.
			return EncodeTo64(_MD5 + new string(encryptedData));
		}//End of encrypt function
		
		
		/// <summary>
		/// Gets the float.
		/// </summary>
		/// <returns>The float.</returns>
		/// <param name="key">Key.</param>
		/// <param name="data">Data.</param>
		public static bool GetFloat(string key, out float data)
		{
			// A missing key returns true with 0, so callers cannot tell "never saved" from a
			// stored zero.
			if(!PlayerPrefs.HasKey(key))
			{
				data = 0;
				return true;
			}
			string temp;
			if(Decrypt(PlayerPrefs.GetString(key) , out temp, key))
			{
				// Parsing runs outside Decrypt's try, so text that checks out but does not parse
				// throws here.
				data = float.Parse(temp);
				return true;
			}else
			{
				// -1 with false means the stored value failed its checksum.
				data = (-1);
				return false;
			}
		}//End of get float
		
		/// <summary>
		/// Gets the int.
		/// </summary>
		/// <returns>The int.</returns>
		/// <param name="key">Key.</param>
		/// <param name="data">Data.</param>
		public static bool GetInt(string key, out int data)
		{
			if(!PlayerPrefs.HasKey(key))
			{
				data = 0;
				return true;
			}
			string temp;
			if(Decrypt(PlayerPrefs.GetString(key) , out temp, key))
			{
				data = int.Parse(temp);
				return true;
			}else
			{
				data = (-1);
				return false;
			}
		}//End of get int
		
		
		/// <summary>
		/// Gets the string.
		/// </summary>
		/// <returns>The string.</returns>
		/// <param name="key">Key.</param>
		/// <param name="data">Data.</param>
		public static bool GetString(string key, out string data)
		{
			if(!PlayerPrefs.HasKey(key))
			{
				data = string.Empty;
				return true;
			}
			string temp;
			if(Decrypt(PlayerPrefs.GetString(key) , out temp, key))
			{
				data = temp;
				return true;
			}else
			{
				data = string.Empty;
				return false;
			}
		}//End of get string function
		
		
		/// <summary>
		/// Init this instance.
		/// </summary>
		public static void Init()
		{
			if(!initiated)
			{
				initiated = true;
				
				string oldKey = Key;
				// Encrypt, Decrypt and CustomMD5 all call Init first, so the field's initial Key
				// is never used on data.
				SetKey("RUNTIME_KEY_PLACEHOLDER");
			}
		}//End of init
		
		
		/// <summary>
		/// Saves the data.
		/// </summary>
		public static void Save()
		{
			PlayerPrefs.Save();
		}//End of save function
		
		
		/// <summary>
		/// Sets the float.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="data">Data.</param>
		public static void SetFloat(string key, float data)
		{
			// The pref key also serves as additionalKey, which ties each stored value to its name.
			PlayerPrefs.SetString(key, Encrypt(data.ToString(), key));
		}//End of set float
		
		/// <summary>
		/// Sets the int.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="data">Data.</param>
		public static void SetInt(string key, int data)
		{
			PlayerPrefs.SetString(key, Encrypt(data.ToString(), key));
		}//End of set int
		
		
		/// <summary>
		/// Sets the key.
		/// </summary>
		/// <param name="_key">Key.</param>
		static void SetKey(string _key)
		{
			Key = _key;
		}//End of set key
		
		/// <summary>
		/// Sets the string.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="data">Data.</param>
		public static void SetString(string key, string data)
		{
			PlayerPrefs.SetString(key,Encrypt(data, key));
		}//End of set string
	}
}
