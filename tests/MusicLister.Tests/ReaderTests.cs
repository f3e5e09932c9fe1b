using System.Collections;
using System.IO;
using System.Linq;
using Xunit;

namespace MusicLister.Tests
{
	public class ReaderTests
	{
		public ReaderTests()
		{
			Helpers.Init();
		}

		private static string tags(Hashtable h)
		{
			return string.Join("|", new[] {"TITLE", "ARTIST", "ALBUM", "YEAR", "COMMENT", "GENRE"}.Select(k => h[k]));
		}

		[Fact]
		public void Mp3ReadsId3v1Tag()
		{
			string path = Path.GetTempFileName();
			Helpers.WriteMp3(path, "Salt Wind ", "The Paper Lanterns", "Harbour Lights", "1998", "first take", 8);
			Assert.Equal("Salt Wind|The Paper Lanterns|Harbour Lights|1998|first take|Jazz", tags(new ReadMp3Header(path).readHeader()));

			Helpers.WriteMp3(path, "Salt Wind", "", "", "", "", 200);
			Assert.Equal("Salt Wind|||||", tags(new ReadMp3Header(path).readHeader()));

			File.WriteAllBytes(path, new byte[300]);
			Assert.Equal("|||||", tags(new ReadMp3Header(path).readHeader()));
		}

		[Fact]
		public void OggReadsVorbisComments()
		{
			// UTF-8 text, and an ALBUMARTIST comment before ARTIST.
			Assert.Equal("Café + Crème|Ogg Artist|Ogg Album|2001||Jazz", tags(new ReadOggHeader(Path.Combine("data", "song.ogg")).getHeaderInfo()));

			// A reader whose file could not be opened has no stream, and its finalizer must not throw:
			// that ends the program.
			object reader = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(ReadOggHeader));
			reader.GetType().GetMethod("Finalize", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(reader, null);
		}

		[Fact]
		public void WmaReadsTagsThroughId3tag()
		{
			// This file, made by ffmpeg, carries its title and author twice.
			Assert.Equal("Rock & Roll Night|Test Band|Night Songs|1999||Rock", tags(new ReadWmaHeader(Path.Combine("data", "song.wma")).getHeaderInfo()));
		}
	}
}
