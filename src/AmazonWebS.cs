using System;
using System.Configuration;
using System.Xml;

namespace MusicLister
{
	/// <summary>
	/// Looks music up in the Amazon.com web service, in its XML form.
	/// </summary>
	public class AmazonWebS
	{
		private string amazonID;

		public AmazonWebS(string id)
		{
			amazonID = id;
		}

		/// <param name="query">A query such as "artist: X and title: Y".</param>
		/// <returns>The product name ("" when nothing matched), the medium picture URL, the
		/// product page URL and the large picture URL.</returns>
		public string[] powersearch(string query)
		{
			return request("PowerSearch", query);
		}

		/// <param name="words">Keywords that must all be found.</param>
		public string[] search(string words)
		{
			return request("KeywordSearch", words);
		}

		private string[] request(string searchtype, string value)
		{
			string[] details = {"", "", "", ""};
			// The service address comes from the AmazonWebService setting in App.config.
			string url = ConfigurationManager.AppSettings["AmazonWebService"]
				+ "?dev-t=" + Uri.EscapeDataString(amazonID)
				+ "&" + searchtype + "=" + Uri.EscapeDataString(value)
				+ "&mode=music&type=lite&f=xml";
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(url);
				// An ErrorMsg answer has no Details, so nothing was found.
				XmlElement item = (XmlElement)doc.SelectSingleNode("/ProductInfo/Details");
				if(item != null)
					details = new string[] {item["ProductName"].InnerText, item["ImageUrlMedium"].InnerText,
						item.GetAttribute("url"), item["ImageUrlLarge"].InnerText};
			}
			catch(Exception)
			{
				// A store that cannot be reached, or an answer that cannot be read, finds nothing.
			}
			return details;
		}
	}
}
