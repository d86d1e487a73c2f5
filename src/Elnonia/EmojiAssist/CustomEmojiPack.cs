/*
 * Turns one emoji string into a Texture2D, either from a color font file or from image assets
 * under Resources named by code point. GetGlyphForChar picks the route. With a font path, it
 * stores the path in filePath and calls _GetGlyphForChar_TTF. That method reads the font once into
 * the static font, takes the glyph's image bytes from the sbix strikes or, if the font has no sbix
 * table, from CBLC/CBDT bitmap data, and caches the texture in fontTextures. Without a font path
 * it calls _GetGlyphForChar_IMG, which loads an asset and does not cache it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using System.Linq;
using Elnonia.EmojiAssist.TTF;
using Ionic.Zlib;

namespace Elnonia.EmojiAssist
{
	public class CustomEmojiPack
	{

		/// <summary>
		/// Keyed by code point only, not by font file, so all fonts share one cache; only textures
		/// built from non-empty image bytes are added.
		/// </summary>
		public static Dictionary<int , Texture2D> fontTextures = new Dictionary<int, Texture2D>();


		public static TTFFont font;

		static string filePath = null;

		/// <summary>
		/// When true, logs the CBDT seek position, the small glyph metrics and the data length.
		/// </summary>
		static bool verbose = false;

		static Texture2D _GetGlyphForChar_TTF(string ch){

			var c = char.ConvertToUtf32(ch, 0);

			if (CustomEmojiPack.fontTextures.ContainsKey(c))
			{
				return CustomEmojiPack.fontTextures[c];
			}



			// Read on the first font lookup from whatever filePath holds at that moment; later
			// calls reuse this font even if GetGlyphForChar is given another file.
			if (CustomEmojiPack.font == null)
			{
				CustomEmojiPack.font = TTFFont.Read(CustomEmojiPack.filePath);

				CustomEmojiPack.font.Analyze();

			}



			int glyphID = CustomEmojiPack.font.charMap.Lookup(new CodePoint(c));
			BaseGlyph glyph;


			byte[] bytes = null;


			if (CustomEmojiPack.font.sbix != null)
			{
				glyph = CustomEmojiPack.font.glyphs[glyphID];
				//Next, go through the strike tables until we find something, then load it into a new texture, add it to a hash of textures so we can reuse it and then return it.
				bytes = CustomEmojiPack.font.sbix.GetBytes(CustomEmojiPack.font.reader, glyphID, true);

				if (bytes == null || bytes.Length == 0)
				{

					UnityEngine.Debug.Log("bytes is null");

				}

			}
			else
				if (CustomEmojiPack.font.cblc != null)
				{
					//http://www.microsoft.com/typography/OTSPEC/CBDT.htm


					if (CustomEmojiPack.font.cblc.bmstList.Count > 0)
					{

						// Only the first bitmap size record is searched for the glyph.
						var bmst = CustomEmojiPack.font.cblc.bmstList[0];

						foreach (var arrayElem in bmst.indexSubtableArray)
						{
							//Ensure that the 'glyphCode' is within the 'glyphArray' range.
							if (glyphID >= arrayElem.firstGlyphIndex
								&& glyphID <= arrayElem.lastGlyphIndex)
							{
								//Subtable'indexSubTalbe', glyphCode ---> indexOfGlyph
								var index = glyphID - (int)arrayElem.firstGlyphIndex;

								var sub_header = arrayElem.indexSubHeader;

								var offsetArray = (((arrayElem.indexSubElem) as EBLC_IndexSubElem_Format1)).offsetArray;

								var offset = offsetArray[index];

								var cbdt_storageOffset = sub_header.imageDataOffset;

								var reader = CustomEmojiPack.font.reader;

								int cblc_position;

								BinaryReader binReader;

								binReader = reader;

								// Format 17 is small metrics, then a 32-bit length, then PNG data;
								// any other format is logged and leaves bytes null.
								if (sub_header.imageFormat == 17)
								{
									//first find the cbdt chunk :
									SfntTables.SeekToTable(binReader, font.tables, FourCC.CBDT, true);

									cblc_position = binReader.GetPosition();

									// The image record starts at the CBDT position found by the
									// seek, plus the subtable's imageDataOffset, plus this glyph's
									// offset.
									long finalPosition_bytes = cblc_position + cbdt_storageOffset + offset;

									if( verbose ) Debug.Log("Seeking to final position : " + (finalPosition_bytes));

									BinaryReaderExt.Seek(binReader, (uint)finalPosition_bytes);

									// All five metric bytes are read even when nothing logs them,
									// so that the reader ends up on the length field.
									var glyphMetrics = new SmallGlyphMetrics();

									glyphMetrics.height = binReader.ReadByte();
									glyphMetrics.width = binReader.ReadByte();
									glyphMetrics.BearingX = binReader.ReadSByte();
									glyphMetrics.BearingY = binReader.ReadSByte();
									glyphMetrics.Advance = binReader.ReadByte();


									if( verbose ) Debug.Log("height / width = " + glyphMetrics.height + " , " + glyphMetrics.width);

									if( verbose ) Debug.Log("bearx / beary = " + (int)glyphMetrics.BearingX + " , " + (int)glyphMetrics.BearingY);

									if( verbose ) Debug.Log("Advance = " + glyphMetrics.Advance);

									uint dataLen = BinaryReaderExt.ReadUInt32BE(binReader);

									if( verbose ) Debug.Log("dataLen = " + dataLen);

									// A length that runs past the end of the stream is logged, and
									// bytes stays null instead of being read.
									if (dataLen > binReader.BaseStream.Length - binReader.BaseStream.Position)
									{
										Debug.LogError("invalid glyph data length : " + dataLen);
									}
									else
									{
										bytes = binReader.ReadBytes((int)dataLen);
									}

								}
								else
								{
									Debug.LogError("unsupported dataformat : " + sub_header.imageFormat);
								}


								break;

							}
						}
					}
				}



			// LoadImage resizes the 2x2 placeholder to the decoded image; with no bytes, the blank
			// 2x2 texture is returned.
			Texture2D tex = new Texture2D(2, 2);
			if (bytes != null) tex.LoadImage(bytes);
			tex.Apply();


			// Empty results are not cached, so a glyph with no image is looked up again on every
			// call.
			if (bytes == null || bytes.Length == 0)
			{
				return tex;
			}


			// Check if we have loaded the font for this character yet and store it to be quicker next time around.
			CustomEmojiPack.fontTextures.Add(c, tex);

			return CustomEmojiPack.fontTextures[c];
		}


		static Texture2D _GetGlyphForChar_IMG(string ch){

			// Only the first two code points name the asset, in lowercase hex: U+1F600 maps to
			// Emoji/1f600, and the pair 1F1FA,1F1F8 maps to Emoji/1f1fa-1f1f8.
			int[] points = StringExtension.AsCodePoints(ch).ToArray();

			if (points.Length == 0)
			{
				Debug.LogError("Error getting codepoint in character string");
				return null;
			}


			// Emoji/{0}"
			string path = "Emoji/" + points[0].ToString("X").ToLower();
			if (points.Length > 1)
			{
				path += "-" + points[1].ToString("X").ToLower();
			}


			bool log = false;

			if(path.Contains("segui"))
			{
				log = true;
			}



			// Logs and returns null when no Texture2D exists at that Resources path.
			Texture2D tex = Resources.Load(path, typeof(Texture2D)) as Texture2D;


			if (tex == null)
			{

				Debug.LogError("tex is null when loading from path = " + path);

			}

			return tex;
		}

		/// <summary>
		/// A null or empty ttfFile selects the Resources image lookup instead of a font.
		/// </summary>
		public static Texture2D GetGlyphForChar(string ch, string ttfFile  ){

			if (!string.IsNullOrEmpty (ttfFile)) {
				


				var path = ttfFile;

				// A project-relative path is made absolute; for example, Assets/Fonts/e.ttf
				// becomes Application.dataPath followed by /Fonts/e.ttf.
				if( ttfFile.StartsWith( "Assets/" ) ) path = ttfFile.Replace("Assets/", Application.dataPath + "/");

				filePath = path;

				if (!File.Exists(filePath))
				{

					Debug.LogError("filePath = " + filePath + " doesnt exist");

					return null;

				}
				return _GetGlyphForChar_TTF (ch);

			} else {

				return _GetGlyphForChar_IMG (ch);

			}
		}

		//	Returns a texture if supported , otherwise null

		//	if ttf file is provided, use the ttfFile and sbix , otherwise use the rawloaded textures

	}
}
