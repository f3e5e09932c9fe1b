/*
 * Opens web pages in separate windows: each openPage call builds a new form holding a docked
 * browser, sizes it (800 by 600 by default) and titles it with the URL, then shows it and
 * navigates.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MusicLister
{
	/// <summary>
	/// Window that shows a web page, such as the store page or the large album picture.
	/// </summary>
	public class Browse : System.Windows.Forms.Form
	{
		private System.Windows.Forms.WebBrowser webBrowser1;

		public Browse()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.webBrowser1 = new System.Windows.Forms.WebBrowser();
			this.SuspendLayout();
			// 
			// webBrowser1
			// 
			this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.webBrowser1.Name = "webBrowser1";
			this.webBrowser1.TabIndex = 0;
			// 
			// Browse
			// 
			this.Controls.Add(this.webBrowser1);
			this.Name = "Browse";
			this.ResumeLayout(false);

		}
		#endregion

		public static void openPage(string url)
		{
			openPage(url, 800, 600);
		}

		public static void openPage(string url, int width, int height)
		{
			Browse b = new Browse();
			b.Size = new Size(width, height);
			b.Text = url;
			// Show does not block, so the caller carries on and several pages can stay open
			// together.
			b.Show();
			b.webBrowser1.Navigate(url);
		}
	}
}
