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
			Assert.Equal("Ogg Title|Ogg Artist|Ogg Album|2001||Jazz", tags(new ReadOggHeader(Path.Combine("data", "song.ogg")).getHeaderInfo()));
		}

		[Fact]
		public void WmaReadsTagsThroughId3tag()
		{
			Assert.Equal("Rock & Roll Night|Test Band|Night Songs|1999||Rock", tags(new ReadWmaHeader(Path.Combine("data", "song.wma")).getHeaderInfo()));
		}
	}
}
