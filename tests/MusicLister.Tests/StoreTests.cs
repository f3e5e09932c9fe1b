/*
 * Exercises AmazonWebS and Download.getPicture against the local store on port 8089, which Helpers
 * starts, using the catalogue's test albums. The tests check the four strings a lookup returns,
 * the all-empty result when nothing matches or no ID is given, and the cover, stars and text that
 * the downloads fill in.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace MusicLister.Tests
{
	public class StoreTests
	{
		private const string site = "http://localhost:8089";

		public StoreTests()
		{
			Helpers.Init();
		}

		[Fact]
		public void LookupAsForm1DoesIt()
		{
			AmazonWebS s = new AmazonWebS("MY-ID");
			Assert.Equal(new[] {"Harbour Lights", site + "/image/medium/B000TEST01", site + "/page/B000TEST01", site + "/image/large/B000TEST01"},
				s.powersearch("artist: paper lanterns and title: Harbour Lights"));
			Assert.Equal("Quiet Hours", s.search("Juniper Hill Slow River")[0]);
			// Power search needs each phrase inside its own field, so words that keyword search
			// found across the album's text can still match nothing here.
			Assert.Equal(new[] {"", "", "", ""}, s.powersearch("artist: Juniper Hill and title: Slow River"));
			// With an empty developer ID the store returns an error message, which AmazonWebS
			// turns into four empty strings.
			Assert.Equal(new[] {"", "", "", ""}, new AmazonWebS("").powersearch("artist: paper lanterns and title: Harbour Lights"));
		}

		[Fact]
		public void GetPictureFillsCoverRatingAndReview()
		{
			PictureBox cover = new PictureBox(), stars = new PictureBox();
			RichTextBox text = new RichTextBox();
			new Form {Controls = {cover, stars, text}}.Show();
			Download.getPicture(site + "/image/medium/B000TEST01", site + "/page/B000TEST01", cover, stars, text);
			Helpers.WaitFor(() => cover.Image != null && stars.Image != null && text.Text.Contains("Recommended"));
			// The store serves medium pictures at 130 by 130, and the cover is shown at that size.
			Assert.Equal(new Size(130, 130), cover.Image.Size);
			Assert.Equal(new Size(64, 12), stars.Image.Size);
			Assert.Equal("ASIN: B000TEST01\n\nEditorial Review: \nA warm and bright record of songs about the sea.Recommended: 12 songs in <45 minutes.", text.Text.TrimEnd());

			// No cover (a 1 x 1 picture) gives cd.bmp, and a page with no rating gives nostar.bmp; the
			// review still shows when the page has no customer reviews.
			cover.Image = stars.Image = null;
			text.Clear();
			Download.getPicture(site + "/image/medium/B000TEST02", site + "/page/B000TEST02", cover, stars, text);
			Helpers.WaitFor(() => cover.Image != null && stars.Image != null);
			Assert.Equal("ASIN: B000TEST02\n\nEditorial Review: \nSoft songs for late nights.", text.Text.TrimEnd());
			Assert.Equal(new Size(130, 130), cover.Image.Size);
			Assert.Equal(new Size(100, 24), stars.Image.Size);
		}
	}
}
