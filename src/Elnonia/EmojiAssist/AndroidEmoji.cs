using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using Elnonia.EmojiAssist.TTF;
namespace Elnonia.EmojiAssist
{
	/// <summary>
	/// Android emoji rom provider.
	/// </summary>
	/// 

	public class AndroidEmoji
	{

		static TTFFont font;

		static Dictionary<int , Texture2D> fontTextures = new Dictionary<int, Texture2D>();

		/// <summary>
		/// Null means not searched yet, empty means the search failed and no font is used, and any
		/// other value is the found path.
		/// </summary>
		static string fontFilePath = null;

		public static string FontFilePath
		{
			get
			{

				// Do not use font
				if (fontFilePath == "") return null;

				// Let custom android emoji paths be saved
				if (!string.IsNullOrEmpty(fontFilePath))
				{

					return fontFilePath;

				}


				// Tried in order under /system/fonts; the first existing file wins and is
				// remembered.
				string[] fontFiles = new string[]{
					"NotoColorEmoji.ttf",
					"AndroidEmoji.ttf",
					"AndroidEmoji-htc.tff",
					"AndroidEmoji-samsung.tff"	,
					"LG_ColorEmoji.tff",
					"LGColorEmoji.ttf",
					"SamColorEmoji.ttf",
					"LGColorEmoji.ttf"
				};


				var path = "/system/fonts/NotoColorEmoji.ttf";

				var exists = false;

				// Try locating any of the common ones
				for(var i=0;i<fontFiles.Length;i++)
				{

					path = "/system/fonts/" + fontFiles[i];

					exists = File.Exists( path );

					if (exists)
					{
						fontFilePath = path;
						return path;
					}
				}


				// Try locating any file with "emoji" in the name
				try
				{

					// Fallback: the first .ttf whose lowercased name contains "emoji".
					var availableFiles = Directory.GetFiles("/system/fonts/","*.ttf");
				foreach(var f in availableFiles)
				{
						if(f.ToLower().Contains("emoji"))
						{
							path = f;
							fontFilePath = path;
							return path;
						}

					}

					Debug.LogError("Error locating android emoji amongst files : \n" + string.Join(",\n",availableFiles));

				}
				catch(Exception ex)
				{
					Debug.LogError("Error getting emoji file from system : " + ex);
				}

				// Never found it, stop trying to find fonts.
				fontFilePath = "";

				return null;

			}

		}

		//	Returns a texture if supported , otherwise null
		public static Texture2D GetGlyphForChar(string ch, int height = 0)
		{

			// For efficiency you could limit it to one per character - dictionary lookups are very fast, so in this example it's used for caching purposes.
			var c = char.ConvertToUtf32(ch, 0);

			// Keyed by the first code point only; an empty string throws before this.
			if (fontTextures.ContainsKey(c))
			{
     			return fontTextures[c];
			}


			if (font == null)
			{
				
				// After a failed search this returns null on every later call without rescanning.
				if(string.IsNullOrEmpty(AndroidEmoji.FontFilePath))
				{
					return null;
				}

				font		= TTFFont.Read(FontFilePath);

			}

			// Font couldn't be loaded
			if (font == null)
			{
				
				Debug.LogError("Error loading Emoji font!!");

				// An uncached white 2x2 placeholder, so the font load is retried on the next call.
				var t = new Texture2D(2,2);
				t.SetPixels(new Color[]{Color.white,Color.white,Color.white,Color.white});
				t.Apply();

				return t;
			}

			

			int glyphID		= font.charMap.Lookup( new CodePoint((c)) );
			var glyph		= font.glyphs[glyphID];


			//Next, go through the strike tables until we find something, then load it into a new texture, add it to a hash of textures so we can reuse it and then return it.

			// Only sbix bitmap strikes are read; other bitmap formats are reported as unsupported.
			if (font.sbix == null)
			{
				return null;
			}

			var bytes		= font.sbix.GetBytes(font.reader,glyphID,true);

			var tex		 = new Texture2D(2,2);
			// LoadImage resizes the texture to the decoded image.
			if (bytes != null) tex.LoadImage(bytes);
			tex.Apply();


			// Check if we have loaded the font for this character yet and store it to be quicker next time around.

			fontTextures.Add(c,tex);

			return fontTextures[c];

		}


	}
}
