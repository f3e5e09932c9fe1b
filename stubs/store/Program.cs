// Stand-in for the Amazon.com web service, product pages and images that MusicLister asks. It
// listens on http://localhost:<port>/ only, searches the albums of catalogue.xml, and serves
// blank placeholder pictures.
//   /onca/xml3?dev-t=ID&PowerSearch=artist: X and title: Y  (or &KeywordSearch=words)
//   /page/<ASIN>, /image/medium/<ASIN>, /image/large/<ASIN>, /image/stars
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;

namespace store
{
	public class Program
	{
		private static XmlDocument catalogue = new XmlDocument();
		private static string site;

		public static void Main(string[] args)
		{
			catalogue.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "catalogue.xml"));
			site = "http://localhost:" + args[0];
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add(site + "/");
			listener.Start();
			Console.WriteLine("Store stand-in listening on " + site);
			while(true)
			{
				HttpListenerContext context = listener.GetContext();
				try
				{
					answer(context.Request, context.Response);
				}
				catch(Exception e)
				{
					Console.Error.WriteLine(e.Message);
					context.Response.StatusCode = 500;
				}
				context.Response.Close();
			}
		}

		private static void answer(HttpListenerRequest request, HttpListenerResponse response)
		{
			string[] path = request.Url.AbsolutePath.Trim('/').Split('/');
			XmlElement album = path.Length > 1 ? findAsin(path[path.Length - 1]) : null;
			if(path[0] == "onca")
				send(response, "text/xml", search(request.QueryString["dev-t"],
					request.QueryString["PowerSearch"], request.QueryString["KeywordSearch"]));
			else if(path[0] == "page" && album != null)
				send(response, "text/html", page(album));
			else if(path[0] == "image" && path[1] == "stars")
				sendImage(response, 64, 12);
			else if(path[0] == "image" && album != null && album.GetAttribute("cover") != "yes")
				sendImage(response, 1, 1);
			else if(path[0] == "image" && album != null)
				sendImage(response, path[1] == "large" ? 300 : 130, path[1] == "large" ? 400 : 130);
			else
				response.StatusCode = 404;
		}

		private static string search(string id, string power, string keywords)
		{
			string error = "There are no exact matches for the search.";
			if(id == null || id.Trim() == "")
				error = "A developer token is required.";
			else
				foreach(XmlElement album in catalogue.DocumentElement.GetElementsByTagName("album"))
					if((power != null && powerMatch(album, power)) || (keywords != null && keywordMatch(album, keywords)))
						return "<ProductInfo><Details url=\"" + site + "/page/" + album.GetAttribute("asin") + "\">"
							+ "<Asin>" + album.GetAttribute("asin") + "</Asin>"
							+ "<ProductName>" + SecurityElement.Escape(album.GetAttribute("title")) + "</ProductName>"
							+ "<ImageUrlMedium>" + site + "/image/medium/" + album.GetAttribute("asin") + "</ImageUrlMedium>"
							+ "<ImageUrlLarge>" + site + "/image/large/" + album.GetAttribute("asin") + "</ImageUrlLarge>"
							+ "</Details></ProductInfo>";
			return "<ProductInfo><ErrorMsg>" + error + "</ErrorMsg></ProductInfo>";
		}

		// Each "field: value" part, joined by " and ", must be contained in that field of the album.
		private static bool powerMatch(XmlElement album, string query)
		{
			foreach(string part in query.Split(new string[] {" and "}, StringSplitOptions.None))
			{
				int colon = part.IndexOf(':');
				if(colon == -1) return false;
				string field = part.Substring(0, colon).Trim().ToLower();
				if((field != "artist" && field != "title") || !contains(album.GetAttribute(field), part.Substring(colon + 1).Trim()))
					return false;
			}
			return true;
		}

		// Every word must be found in the album's artist, title or track titles.
		private static bool keywordMatch(XmlElement album, string words)
		{
			string text = album.GetAttribute("artist") + " " + album.GetAttribute("title");
			foreach(XmlElement track in album.GetElementsByTagName("track"))
				text += " " + track.InnerText;
			foreach(string word in words.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries))
				if(!contains(text, word))
					return false;
			return true;
		}

		private static bool contains(string text, string part)
		{
			return text.ToLower().Contains(part.ToLower());
		}

		private static XmlElement findAsin(string asin)
		{
			foreach(XmlElement album in catalogue.DocumentElement.GetElementsByTagName("album"))
				if(album.GetAttribute("asin") == asin)
					return album;
			return null;
		}

		private static string page(XmlElement album)
		{
			string title = SecurityElement.Escape(album.GetAttribute("title"));
			string html = "<html><head><title>" + title + "</title></head><body>\n<h1>" + title + "</h1> by "
				+ SecurityElement.Escape(album.GetAttribute("artist")) + "\n<ul><li><b>ASIN:</b> "
				+ album.GetAttribute("asin") + "</li></ul>\n<b class=h1>Editorial Reviews</b><br>"
				+ album["review"].InnerText + "\n";
			// An album with no rating has no customer reviews, so its page has no such section.
			if(album.GetAttribute("rating") != "")
				html += "<a name=\"cust-reviews-section\"></a>\n<h2>Customer Reviews</h2>\n<img src=\"" + site + "/image/stars\" width=64 height=12 border=0> "
					+ album.GetAttribute("rating") + " out of 5 stars\n";
			return html + "</body></html>";
		}

		private static void send(HttpListenerResponse response, string type, string text)
		{
			byte[] data = Encoding.UTF8.GetBytes(text);
			response.ContentType = type + "; charset=utf-8";
			response.OutputStream.Write(data, 0, data.Length);
		}

		// A blank grey picture of the given size, as PNG.
		private static void sendImage(HttpListenerResponse response, int width, int height)
		{
			Bitmap picture = new Bitmap(width, height);
			Graphics.FromImage(picture).Clear(Color.LightGray);
			MemoryStream png = new MemoryStream();
			picture.Save(png, ImageFormat.Png);
			response.ContentType = "image/png";
			response.OutputStream.Write(png.ToArray(), 0, (int)png.Length);
		}
	}
}
