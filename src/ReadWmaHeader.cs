/*
 * Gets a WMA file's tags by running the external id3tag.exe on it and parsing the XML it prints.
 * The constructor captures all of the tool's standard output. getHeaderInfo then turns Tag
 * elements into the same six keys ReadOggHeader returns, so callers can treat both formats alike.
 */
using System;
using System.Collections;
using System.Xml;
using System.Diagnostics;

namespace MusicLister
{
	/// <summary>
	/// Reads the tag information of a WMA file.
	/// </summary>
	public class ReadWmaHeader
	{
        private string xmloutput;
		public ReadWmaHeader(string path)
		{
			ProcessStartInfo psi = new ProcessStartInfo();
			psi.FileName = "id3tag.exe";
			psi.Arguments = String.Format(" \"{0}\" show", path);
			psi.CreateNoWindow = true;
			psi.RedirectStandardOutput=true;
			// Shell execution has to be off for standard output to be redirected.
			psi.UseShellExecute=false;
            
			Process p = Process.Start(psi);
			// ReadToEnd blocks until the tool closes its output, so the whole document is captured
			// before parsing.
			xmloutput = p.StandardOutput.ReadToEnd();
			p.Close();
            // Escapes ampersands so that LoadXml does not take them as the start of an entity
            // reference.
            xmloutput = xmloutput.Replace("&","&amp;");
		}

        public Hashtable getHeaderInfo()
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xmloutput);
            Hashtable infohash = new Hashtable();

			foreach(XmlNode node in doc.GetElementsByTagName("Tag"))
			{
				// Each Tag element is expected to hold the tag name as its first child and the
				// value as its second.
				string nametag = node.ChildNodes[0].InnerText;
				string valuetag = node.ChildNodes[1].InnerText;
                // Blank values are skipped, so they fall through to the "" defaults below. A tag
                // that appears twice keeps its last value.
                if(valuetag.Trim() != "")
				    switch(nametag.ToLower())
				    {
					    case "wm/albumtitle":
						    infohash["ALBUM"]=valuetag.Trim();
						    break;
					    case "wm/genre":
						    infohash["GENRE"]=valuetag.Trim();
						    break;
					    case "author":
						    infohash["ARTIST"]=valuetag.Trim();
						    break;
					    case "title":
						    infohash["TITLE"]=valuetag.Trim();
						    break;
					    case "wm/year":
						    infohash["YEAR"]=valuetag.Trim();
						    break;
				    }
			}
            // Every key is present on return, so callers can read any of them without checking.
            // COMMENT is never filled from the tool's output.
            if(!infohash.ContainsKey("ALBUM"))infohash.Add("ALBUM","");
            if(!infohash.ContainsKey("GENRE"))infohash.Add("GENRE","");
            if(!infohash.ContainsKey("ARTIST"))infohash.Add("ARTIST","");
            if(!infohash.ContainsKey("TITLE"))infohash.Add("TITLE","");
            if(!infohash.ContainsKey("YEAR"))infohash.Add("YEAR","");
            if(!infohash.ContainsKey("COMMENT"))infohash.Add("COMMENT","");
            return infohash;
		}

	}
}
