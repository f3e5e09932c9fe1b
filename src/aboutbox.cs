/*
 * Shows a fixed-size window with a label describing the program and an OK button. OK is also the
 * accept button, so Enter presses it, and it closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MusicLister
{
	/// <summary>
	/// About dialog naming the program and what it does.
	/// </summary>
	public class aboutbox : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button button1;

		public aboutbox()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(276, 64);
			this.label1.TabIndex = 0;
			this.label1.Text = "MusicLister\n\nLists the music files under a folder, shows their tags, plays them and looks them up on Amazon.com.";
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(104, 80);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(80, 24);
			this.button1.TabIndex = 1;
			this.button1.Text = "OK";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// aboutbox
			// 
			this.AcceptButton = this.button1;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(292, 113);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.label1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "aboutbox";
			this.Text = "About MusicLister";
			this.ResumeLayout(false);

		}
		#endregion

		private void button1_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
