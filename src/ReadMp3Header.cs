/*
 * Reads the last 128 bytes of a file as an ID3v1 tag and returns a Hashtable with TITLE, ARTIST,
 * ALBUM, YEAR, COMMENT and GENRE keys. The constructor opens the file and readHeader closes it, so
 * each instance serves one read. A file shorter than 128 bytes, or one without the "TAG" mark,
 * still gets all six keys, each with an empty string.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace MusicLister
{
	/// <summary>
	/// Reads the ID3v1 tag at the end of an MP3 file.
	/// </summary>
	public class ReadMp3Header
	{
		private FileStream f;

		/// <summary>
		/// Indexed by the tag's last byte, with 80 entries (0 to 79). For example, byte 8 gives
		/// "Jazz" and byte 13 gives "Pop". A byte of 80 or more, such as 200, gives an empty genre.
		/// </summary>
		private static string[] genres = {"Blues","Classic Rock","Country","Dance","Disco","Funk",
			"Grunge","Hip-Hop","Jazz","Metal","New Age","Oldies","Other","Pop","R&B","Rap","Reggae",
			"Rock","Techno","Industrial","Alternative","Ska","Death Metal","Pranks","Soundtrack",
			"Euro-Techno","Ambient","Trip-Hop","Vocal","Jazz+Funk","Fusion","Trance","Classical",
			"Instrumental","Acid","House","Game","Sound Clip","Gospel","Noise","AlternRock","Bass",
			"Soul","Punk","Space","Meditative","Instrumental Pop","Instrumental Rock","Ethnic",
			"Gothic","Darkwave","Techno-Industrial","Electronic","Pop-Folk","Eurodance","Dream",
			"Southern Rock","Comedy","Cult","Gangsta","Top 40","Christian Rap","Pop/Funk","Jungle",
			"Native American","Cabaret","New Wave","Psychadelic","Rave","Showtunes","Trailer",
			"Lo-Fi","Tribal","Acid Punk","Acid Jazz","Polka","Retro","Musical","Rock & Roll",
			"Hard Rock"};

		public ReadMp3Header(string path)
		{
			f = File.OpenRead(path);
		}

		public Hashtable readHeader()
		{
			// The tag is the last 128 bytes: "TAG", title, artist and album of 30 bytes, year of
			// 4, comment of 30 and one genre byte.
			byte[] tag = new byte[128];
			Hashtable infohash = new Hashtable();
			// When the file is shorter than 128 bytes, the buffer stays all zeros, so the "TAG"
			// check below fails and every field comes out empty.
			if(f.Length >= 128)
			{
				f.Seek(-128, SeekOrigin.End);
				f.Read(tag, 0, 128);
			}
			f.Close();

			// Code page 28591 is ISO-8859-1, which maps each byte to one character, so the string
			// offsets below match the byte offsets.
			Encoding latin1 = Encoding.GetEncoding(28591);
			bool hastag = latin1.GetString(tag, 0, 3) == "TAG";
			string[] keys = {"TITLE","ARTIST","ALBUM","YEAR","COMMENT"};
			int[] sizes = {30, 30, 30, 4, 30};
			// Fields start after the 3-byte "TAG". After the five fields the offset is 3 + 124 =
			// 127, which is the genre byte read below.
			int offset = 3;
			for(int i=0;i<keys.Length;i++)
			{
				string value = "";
				if(hastag)
				{
					value = latin1.GetString(tag, offset, sizes[i]);
					// Fields are padded with NUL bytes, so text is cut at the first NUL. Trim then
					// removes padding spaces, so "Salt Wind " becomes "Salt Wind".
					int end = value.IndexOf('\0');
					if(end != -1)
						value = value.Substring(0, end);
				}
				infohash.Add(keys[i], value.Trim());
				offset += sizes[i];
			}
			string genre = "";
			if(hastag && tag[127] < genres.Length)
				genre = genres[tag[127]];
			infohash.Add("GENRE", genre);
			return infohash;
		}
	}
}
