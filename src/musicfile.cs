using System;
using System.Windows.Forms;

namespace MusicLister
{
	/// <summary>
	/// Representation of a music file with methods to interact with file.
	/// </summary>
	public class musicfile
	{
		private string Name;
		private string Location;
		private int size;
		private string format;

		public musicfile(string name, string loc, int size, string extension)
		{
			this.Name = name;
			this.Location = loc;
			this.size = size;
			// Any extension other than these three leaves format null, and the file shows with
			// image 0.
			if(extension == ".mp3")
				this.format = "MP3";
			else if(extension == ".wma")
				this.format = "WMA";
			else if(extension == ".ogg")
				this.format = "OGG";
		}

		/// <returns>The represenation of the file as a list view item.</returns>
		public System.Windows.Forms.ListViewItem getrow()
		{
			string[] temp = new String[3];
			temp[0]=Name;
			// Columns are name, size and format, in the list view's order, and the size is shown
			// with a KB suffix.
			temp[1]=size+"KB";
			temp[2]=format;
			int imgindex = 0;
			// Image indexes follow the image list order MP3, OGG, WMA.
			if(format=="MP3")
				imgindex = 0;
			else if(format=="OGG")
				imgindex = 1;
			else if(format=="WMA")
				imgindex = 2;

			return new ListViewItem(temp, imgindex);
		}

		/// <summary>
		/// Overrides ToString to target the name.
		/// </summary>
		/// <returns>The name of the file.</returns>
		public override string ToString()
		{
			return this.Name;
		}

		/// <summary>
		/// Gets the absolute path of the file.
		/// </summary>
		/// <returns>Absolute path of file.</returns>
		public string getPath()
		{
			// The location is expected without a trailing separator, since one backslash is always
			// inserted.
			return this.Location+"\\"+this.Name;
		}
	
		/// <summary>
		/// Retrieves the format of this music file.
		/// </summary>
		/// <returns>The format in which the file is coded.</returns>
		public string getFormat()
		{
			return format;
		}
	}
}
