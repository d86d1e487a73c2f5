/*
 * Reads numbers from JSONObject fields that may hold either a JSON number or a numeric string,
 * with overloads that throw and overloads that fall back to a default. Also holds Unix-seconds
 * conversions, a coroutine that downloads a texture, and the exception raised for an empty string
 * field.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SolteDor {

	/// <summary>
	/// Raised by the throwing getters when a field exists but its string is empty, as distinct from
	/// KeyNotFoundException for a missing field.
	/// </summary>
	[Serializable]
	public class StringNullOrEmptyException : SystemException, ISerializable
	{
		public StringNullOrEmptyException()
			: base() { }

		public StringNullOrEmptyException(String message)
			: base(message) { }

		public StringNullOrEmptyException(String message, Exception innerException)
			: base(message, innerException) { }

		/// <summary>
		/// Serialization constructor, needed for a [Serializable] exception to be rebuilt.
		/// </summary>
		protected StringNullOrEmptyException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}

	public class UtilityMethods {
		
		/// <summary>
		/// int.Parse rejects "12.5" with a FormatException, while a numeric 12.9 is truncated to
		/// 12. A field that is neither string nor number also ends in KeyNotFoundException.
		/// </summary>
		public static int GetIntField(JSONObject json, string key)
		{
			if (json.HasField(key))
			{
				if(json[key].IsString)
				{
					if(!String.IsNullOrEmpty(json[key].str))
					{
						return int.Parse(json[key].str);
						
					}
					else
					{
						throw new StringNullOrEmptyException(String.Format("null or empty field: {0}", key));
					}
				}
				else if (json[key].IsNumber)
				{
					return (int)json[key].f;
				}
			}
			throw new KeyNotFoundException(String.Format("cannot found field: {0}", key));
		}
		
		/// <summary>
		/// Missing, empty or non-numeric-type fields give defaultValue, but a non-numeric string
		/// still throws from int.Parse.
		/// </summary>
		public static int GetIntField(JSONObject json, string key, int defaultValue)
		{
			if(json.HasField(key))
			{
				if(json[key].IsString)
				{
					if(!String.IsNullOrEmpty(json[key].str))
					{
						return int.Parse(json[key].str);
					}
				}
				else if (json[key].IsNumber)
				{
					return (int)json[key].f;
				}
			}
			return defaultValue;
		}


		public static long GetLongField(JSONObject json, string key)
		{
			if (json.HasField(key))
			{
				if(json[key].IsString)
				{
					if(!String.IsNullOrEmpty(json[key].str))
					{
						// Parsing through double accepts "1.5e3" and truncates it to 1500.
						return (long)double.Parse(json[key].str);
						
					}
					else
					{
						throw new StringNullOrEmptyException(String.Format("null or empty field: {0}", key));
					}
				}
				else if (json[key].IsNumber)
				{
					return (long)json[key].n;
				}
			}
			throw new KeyNotFoundException(String.Format("cannot found field: {0}", key));
		}

		/// <summary>
		/// Same conversions as above, with defaultValue in place of the exceptions.
		/// </summary>
		public static long GetLongField(JSONObject json, string key, long defaultValue)
		{
			if(json.HasField(key))
			{
				if(json[key].IsString)
				{
					if(!String.IsNullOrEmpty(json[key].str))
					{
						return (long)double.Parse(json[key].str);
					}
				}
				else if (json[key].IsNumber)
				{
					return (long)json[key].n;
				}
			}
			return defaultValue;
		}


		public static float GetFloatField(JSONObject json, string key)
		{
			if (json.HasField(key))
			{
				if(json[key].IsString)
				{
					if(!String.IsNullOrEmpty(json[key].str))
					{
						// float.Parse follows the current culture's decimal separator.
						return float.Parse(json[key].str);
						
					}
					else
					{
						throw new StringNullOrEmptyException(String.Format("null or empty field: {0}", key));
					}
				}
				else if (json[key].IsNumber)
				{
					return json[key].f;
				}
			}
			throw new KeyNotFoundException(String.Format("cannot found field: {0}", key));
		}

		/// <summary>
		/// Missing or empty fields fall back to defaultValue; bad strings still throw.
		/// </summary>
		public static float GetFloatField(JSONObject json, string key, float defaultValue)
		{
			if(json.HasField(key))
			{
				if(json[key].IsString)
				{
					if(!String.IsNullOrEmpty(json[key].str))
					{
						return float.Parse(json[key].str);
					}
				}
				else if (json[key].IsNumber)
				{
					return json[key].f;
				}
			}
			return defaultValue;
		}


		
		public static long TimeStamp()
		{
			// The cast drops fractions: 10.9 seconds after the epoch gives 10.
			return (long) ((DateTime.UtcNow - new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds);
		}

		public static DateTime TimeStampToDateTime(long timeStamp)
		{
			DateTime dt = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			// The result is UTC; e.g. 60 gives one minute past the epoch.
			return dt.AddSeconds ((double)timeStamp);
		}



		/// <summary>
		/// Must be run as a coroutine; it yields until the download ends and calls back only on
		/// success, so on error the callback never runs.
		/// </summary>
		private static IEnumerator loadTexture(string url, Action<Texture2D> callback)
		{
			WWW www = new WWW(url);
			yield return www;
			if (string.IsNullOrEmpty(www.error) && callback != null)
			{
				callback(www.texture);
			}
		}
	}

}
