/*
 * These xUnit tests drive Form1 through its private handlers and fields by reflection. Each test
 * gets a newly shown form and its own temporary folder. Any modal dialog a handler opens is
 * answered by an Answer callback queued before the click, and results are read from the form's
 * private controls.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MusicLister.Tests
{
	public class FormTests
	{
		private Form1 form;
		/// <summary>
		/// The Guid gives each test instance its own folder, because xUnit builds a new instance
		/// for every test.
		/// </summary>
		private string dir = Path.Combine(Path.GetTempPath(), "musiclister-" + Guid.NewGuid());

		public FormTests()
		{
			Helpers.Init();
			form = new Form1();
			form.Show();
		}

		private void openDir()
		{
			Helpers.Get<FolderBrowserDialog>(form, "musicBrowse").SelectedPath = dir;
			// The callback must be queued before the click: the handler blocks in the modal
			// dialog, and the callback runs from that dialog's idle events.
			Helpers.Answer(f => ((Button)f.AcceptButton).PerformClick());
			Helpers.Click(form, "menuOpenDir_Click");
			// The listing counts as done once the first status panel shows this text, so events
			// are pumped until it appears.
			Helpers.WaitFor(() => form.Controls.OfType<StatusBar>().First().Panels[0].Text == "Directory Traversing Finished");
		}

		private void configure(string id)
		{
			Helpers.Answer(f => { f.Controls.OfType<TextBox>().First().Text = id; ((Button)f.AcceptButton).PerformClick(); });
			Helpers.Click(form, "menuItem5_Click");
		}

		[Fact]
		public void OpenDirListsMusicFilesInSubfolders()
		{
			Directory.CreateDirectory(Path.Combine(dir, "sub"));
			File.WriteAllBytes(Path.Combine(dir, "a.ogg"), new byte[3000]);
			File.WriteAllBytes(Path.Combine(dir, "sub", "B.MP3"), new byte[10]);
			File.WriteAllText(Path.Combine(dir, "notes.txt"), "not music");
			openDir();

			ListView list = Helpers.Get<ListView>(form, "musiclist");
			var rows = list.Items.Cast<ListViewItem>().OrderBy(r => r.Text).Select(r => r.Text + " " + r.SubItems[1].Text + " " + r.SubItems[2].Text + " " + r.ImageIndex);
			// Each row is name, size, type and image index. 3000 bytes shows as 2KB and 10 bytes
			// as 0KB, so sizes are whole kilobytes rounded down. The type is the extension in
			// upper case, and the .txt file is left out.
			Assert.Equal(new[] {"a.ogg 2KB OGG 1", "B.MP3 0KB MP3 0"}, rows);

			// Cancel leaves the list as it was.
			Helpers.Answer(f => ((Button)f.CancelButton).PerformClick());
			// The queued answer presses the folder dialog's cancel button, and the two rows from
			// before must remain.
			Helpers.Click(form, "menuOpenDir_Click");
			Assert.Equal(2, list.Items.Count);
		}

		[Fact]
		public void PlayThenStop()
		{
			AxWMPLib.AxWindowsMediaPlayer wmp = Helpers.Get<AxWMPLib.AxWindowsMediaPlayer>(form, "wmp");
			// Sets the selected file directly, so play has a URL without selecting a list row.
			form.GetType().GetField("currentSelected", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(form, "song.mp3");
			Helpers.Click(form, "bplay_Click");
			Assert.Equal("wmppsPlaying", wmp.playState.ToString());
			Assert.Equal("song.mp3", wmp.URL);
			Helpers.Click(form, "bstop_Click");
			Assert.Equal("wmppsStopped", wmp.playState.ToString());
		}

		[Fact]
		public void ConfiguredIdIsKeptAndSentByTheNextLookup()
		{
			Directory.CreateDirectory(dir);
			// Genre byte 13 maps to "Pop"; the album and comment are empty.
			Helpers.WriteMp3(Path.Combine(dir, "a.mp3"), "Harbour Lights", "The Paper Lanterns", "", "1998", "", 13);
			openDir();
			ListView list = Helpers.Get<ListView>(form, "musiclist");
			list.Items[0].Selected = true;
			StatusBarPanel status = form.Controls.OfType<StatusBar>().First().Panels[0];

			// With an empty ID the store answers with an error instead of Details, so the lookup
			// finds nothing.
			configure("");
			Helpers.Click(form, "musiclist_Click");
			Assert.Equal("Info not found from Amazon.com", status.Text);

			configure("MY-ID");
			Assert.Equal("MY-ID", conf.getConf());
			Helpers.Click(form, "musiclist_Click");
			Assert.Equal("Info Fetched from Amazon.com : Harbour Lights", status.Text);
			var details = Helpers.Get<ListView>(form, "musicfiledetails").Items.Cast<ListViewItem>().Select(r => r.Text + " " + r.SubItems[1].Text);
			// The expected rows leave out the empty album and comment fields.
			Assert.Equal(new[] {"Title: Harbour Lights", "Artist: The Paper Lanterns", "Year: 1998", "Genre: Pop"}, details);
		}
	}
}
