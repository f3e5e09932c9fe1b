// Stand-in for the command-line tool id3tag.exe that MusicLister runs as
// `id3tag.exe "<path>" show`. It reads the WMA file's ASF tags with TagLibSharp and prints each
// one as <Tag><Name>name</Name><Value>value</Value></Tag> under one root element. Values are
// printed as they are, without escaping.
using System;

namespace id3tag
{
	public class Program
	{
		public static int Main(string[] args)
		{
			if(args.Length < 2 || args[1] != "show")
			{
				Console.Error.WriteLine("usage: id3tag.exe \"<file>\" show");
				return 1;
			}
			TagLib.File file = TagLib.File.Create(args[0]);
			TagLib.Asf.Tag tag = (TagLib.Asf.Tag)file.GetTag(TagLib.TagTypes.Asf);
			Console.Write("<Tags>");
			if(tag != null)
			{
				printTag("Title", tag.ContentDescriptionObject.Title);
				printTag("Author", tag.ContentDescriptionObject.Author);
				foreach(TagLib.Asf.ContentDescriptor d in tag.ExtendedContentDescriptionObject)
					printTag(d.Name, d.ToString());
			}
			Console.WriteLine("</Tags>");
			return 0;
		}

		private static void printTag(string name, string value)
		{
			Console.Write("<Tag><Name>" + name + "</Name><Value>" + value + "</Value></Tag>");
		}
	}
}
