using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;


namespace MusicLister
{
	public class Download
	{
		private string urlpath;
		private PictureBox picture;
		private RichTextBox listbox;
		private static Thread th;
		private static Thread th2; 
		
		
		public Download(string url, PictureBox pic) 
		{
			urlpath = url;
			picture = pic;
		}

		public Download(string url, PictureBox pic, RichTextBox listbx) 
		{
			urlpath = url;
			picture = pic;
			listbox = listbx;
		}
		
		//將圖片傳回pic
		private void downPic()
		{
			if(picture == null) return;
			// get album cover picture
			WebRequest wr = WebRequest.Create(urlpath);
			try
			{
				Stream source = wr.GetResponse().GetResponseStream();
				// This runs on a worker thread, so the picture box is set on its own thread.
				Image image = Image.FromStream(source);
				picture.Invoke((MethodInvoker)delegate { picture.Image = image; });

			}
			catch 
			{
				picture.Invoke((MethodInvoker)delegate { picture.Image = Image.FromFile("cd.bmp"); });
			}
			// An image of 1x1 or smaller counts as no cover and is replaced by the placeholder.
			if(picture.Image.Size.Height <= 1 && picture.Image.Size.Width <= 1)
			{
				picture.Invoke((MethodInvoker)delegate { picture.Image = Image.FromFile("cd.bmp"); });
			}

		}

		//將網頁內文傳回listbox及star star picture傳回pic
		private void downPage()
		{
			//try to get a review icon
			WebRequest wr = WebRequest.Create(urlpath);
			try
			{
				// get informations needed from html codes

				Stream source = wr.GetResponse().GetResponseStream();
				StreamReader reader = new StreamReader(source);
				string stuff = reader.ReadToEnd();
				reader.Close();
				
				//get album info
				int Location = stuff.IndexOf("<li><b>ASIN:</b>", 0, stuff.Length);
				if(Location != -1)
				{

					// The ASIN marker is 16 characters, so adding 17 also skips the one character
					// after it; the next 10 characters are taken as the product code.
					Location = Location + 17;
					string Asin = stuff.Substring (Location,10);
					while(Asin == "")
						continue;
					listbox.Invoke((MethodInvoker)delegate { listbox.AppendText("ASIN: "+Asin+"\n\n"); });

				}

				//get album editorial review
				int Location2 = stuff.IndexOf("<b class=h1>Editorial Reviews</b>", 0, stuff.Length);
				if(Location2 != -1)
				{
					// The review heading marker is 33 characters; adding 37 also skips the 4
					// characters that follow it.
					Location2 = Location2 + 37;
					// A page with no customer reviews has no such section, so the review runs to the end.
					int Location3 = stuff.IndexOf("<a name=\"cust-reviews-section\"></a>", 0, stuff.Length);
					if(Location3 == -1) Location3 = stuff.Length;
					string Text = stuff.Substring(Location2, Location3-Location2);
					
					//remove all html codes
					int i = 0;
					int j = 0;
					while(i!=-1)
					{
						i = Text.IndexOf("<", 0, Text.Length);
						if(i != -1)
						{
							j = Text.IndexOf(">", i, Text.Length-i);
							// This removes everything from '<' through the next '>'. The loop ends
							// once no '<' remains, or at a '<' with no '>' after it, which is text.
							if(j == -1) break;
							Text = Text.Remove(i,j+1-i);
						}						
					}
					listbox.Invoke((MethodInvoker)delegate { listbox.AppendText("Editorial Review: \n"+Text); });
				}

				//get star star picture
				int Location4 = stuff.IndexOf("out of 5 stars", 0, stuff.Length);
				// The stars image tag is looked for in the 150 characters before "out of 5 stars".
				// If that text is missing or too near the start, this throws and the catch shows
				// nostar.bmp.
				string stuff2 = stuff.Substring(Location4-150, 150);
				int Location5 = stuff2.IndexOf("<img src=\"");
				// 10 is the length of `<img src="`, so this points at the start of the image URL.
				Location5 = Location5 + 10;
				string url = stuff2.Substring(Location5, stuff2.IndexOf("\" width=")-Location5);
				// The stars image loads into the same picture box on its own thread. That thread
				// is not stored in th or th2, so stopDownload cannot abort it.
				Download x = new Download(url, picture);
				Thread imageThread = new Thread(new ThreadStart(x.downPic));
				imageThread.Start();
			}
			catch(Exception)
			{
				picture.Invoke((MethodInvoker)delegate { picture.Image = Image.FromFile("nostar.bmp"); });
			}
		}

		/// <summary>
		/// The static fields hold only the threads from the latest call; stopDownload aborts only
		/// those.
		/// </summary>
		public static void getPicture(string url, string url2, PictureBox pic, PictureBox pic2, RichTextBox listbx)
		{
			Download d = new Download(url, pic);
			th = new Thread(new ThreadStart(d.downPic));
			th.Start();
			Download d2 = new Download(url2, pic2, listbx);
			th2 = new Thread(new ThreadStart(d2.downPage));
			th2.Start();
		}
		
		public static void stopDownload()
		{
			try
			{
				// Abort throws if no download was started; the empty catch ignores it.
				th.Abort();
			}
			catch
			{}
			try
			{
				th2.Abort();
			}
			catch
			{}
		}

	}
}
