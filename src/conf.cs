/*
 * Keeps the Amazon ID in amazonid.conf in the program's base folder. promptConf shows the dialog
 * modally, and the constructor fills the box from getConf. OK writes the trimmed text back and
 * closes the dialog. A missing file and an empty one both read as "".
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MusicLister
{
	/// <summary>
	/// Configuration dialog that asks for the Amazon ID and keeps it in a file beside the program.
	/// </summary>
	public class conf : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Button button1;

		/// <summary>
		/// Resolved against the program's base folder rather than the current folder, so the ID is
		/// found whatever the working directory is.
		/// </summary>
		private static string confFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "amazonid.conf");

		public conf()
		{
			InitializeComponent();
			textBox1.Text = getConf();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.button1 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Amazon ID:";
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(80, 8);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(200, 21);
			this.textBox1.TabIndex = 1;
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(104, 40);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(80, 24);
			this.button1.TabIndex = 2;
			this.button1.Text = "OK";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// conf
			// 
			this.AcceptButton = this.button1;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(292, 73);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.label1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "conf";
			this.Text = "Configuration";
			this.ResumeLayout(false);

		}
		#endregion

		private void button1_Click(object sender, System.EventArgs e)
		{
			// An empty box writes an empty file rather than removing it, and getConf then returns
			// "".
			File.WriteAllText(confFile, textBox1.Text.Trim());
			this.Close();
		}

		/// <returns>The kept Amazon ID, "" when none was entered.</returns>
		public static string getConf()
		{
			if(!File.Exists(confFile)) return "";
			return File.ReadAllText(confFile).Trim();
		}

		public static void promptConf()
		{
			conf c = new conf();
			c.ShowDialog();
		}
	}
}
