using System;
using System.Collections;
using System.IO;
using System.Text;

namespace MusicLister
{
	/// <summary>
	/// Reads an Ogg header from a file.
	/// </summary>
	public class ReadOggHeader
	{
		private FileStream f;

		public ReadOggHeader(string path)
		{
			// The stream stays open until getHeaderInfo has read its pages, so each read continues
			// where the previous one stopped.
			f = File.OpenRead(path);
		}

		~ReadOggHeader()
		{
			// f is null when the file could not be opened.
			if(f != null) f.Close();
		}
		
		public Hashtable getHeaderInfo()
		{
            // The first call consumes the first Ogg page, which holds the identification header.
            // The second call reads the next page, where the comment header with the tags is
            // expected.
            read_header();
			Hashtable infohash = read_header();
			f.Close();
            return infohash;
		}

		private Hashtable read_header()
		{
			byte[] headerbytes = new byte[27];
			Hashtable infohash = new Hashtable();

			f.Read(headerbytes, 0, 27);
			UTF7Encoding encoding = new UTF7Encoding();
			String capturepattern = encoding.GetString(headerbytes,0,4);
			if(capturepattern=="OggS")
			{
				// Byte 26 of a page header is the segment count, and that many lacing bytes follow
				// the 27 fixed bytes.
				uint header_size = (uint)headerbytes[26]+27; 
				byte[] lacingvalues = new byte[header_size-27];
				f.Read(lacingvalues,0,(int)header_size-27);
				byte[] header = new byte[header_size];
				System.Array.Clear(header,0,(int)header_size);
				System.Array.Copy(headerbytes,0,header,0,27);
				System.Array.Copy(lacingvalues,0,header,27,header_size-27);
			
			

				uint packet_size = 0;
				int j;
				for(j=0;j<header[26];j++)
				{
					// The packet size is the sum of the lacing values. For example, two segments
					// of 255 and 40 give 295 bytes.
					packet_size = packet_size+header[27+j];
				}
				byte[] packet = new byte[packet_size];
				System.Array.Clear(packet,0,(int)packet_size);
				f.Read(packet,0,(int)packet_size);
				// Vorbis comments are UTF-8. The added zero ends the last comment as the next
				// comment's length field ends the others.
				UTF8Encoding encoding2 = new UTF8Encoding();
				string	packetinfo = encoding2.GetString(packet,0,(int)packet_size)+"\0";
				// Packet type 3 followed by "vorbis" marks the comment header. Any other page
				// leaves the table empty.
				if(packet[0] == 3)
				{
					string id = packetinfo.Substring(1,6);
					if(id == "vorbis")
					{
						string[] matchstrings = {"TITLE","ARTIST","ALBUM","GENRE","YEAR","COMMENT"};
						foreach(string atkey in matchstrings)
						{
							// A comment starts after the zero byte that ends its length field, so a
							// key is not found inside a longer one such as ALBUMARTIST. The search is
							// ordinal, as a culture-aware one skips the zero.
							int index = packetinfo.IndexOf("\0"+atkey+"=", StringComparison.Ordinal);
							if(index != -1) index++;
							string foundvalue = "";
							if(index != -1)
								foundvalue = packetinfo.Substring(
									index+atkey.Length+1,
									(packetinfo.IndexOf('\0',index+atkey.Length+1))-index-(atkey.Length+2));
							// Binary length fields sit between comment values, so a value is cut
							// at its first control character.
							for(int i=0;i<foundvalue.Length;i++)
							{
								if(foundvalue[i]<=31)
								{
									foundvalue=foundvalue.Remove(i,foundvalue.Length-i);
									break;
								}
							}
							// Every key is added, with "" when it is not found. Callers can rely
							// on all six keys being present.
							infohash.Add(atkey,foundvalue);
						}
					}
				}
			}
			return infohash;
		
		}
	}
}
