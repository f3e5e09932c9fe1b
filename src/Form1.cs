/*
 * A Windows Forms window that lists MP3, WMA and OGG files under a chosen folder and its
 * subfolders, shows the tags of the selected file, plays it through a hidden Windows Media Player
 * control and looks it up on Amazon. Choosing a folder clears the views and starts a background
 * thread that walks the tree, appending each match to both musiclist and lmusicfiles in one step,
 * so a row index also indexes the array. Selecting a row reads the header with the reader for its
 * format, fills the detail panel, then tries a labelled search and, failing that, a plain-word
 * search. A successful lookup sets currenturl and bigAlbumPic, which the Amazon button and the
 * album picture read later, while currentSelected holds the path that Play and double-click hand
 * to the player.
 */
namespace MusicLister
{
	using System;
	using System.Collections;
	using System.Windows.Forms;
	using System.ComponentModel;
    using System.Drawing;
    using System.Threading;

    public class Form1 : System.Windows.Forms.Form {
        
        private System.Windows.Forms.ListView musiclist;
        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuOpenDir;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.FolderBrowserDialog musicBrowse;
        private System.Windows.Forms.ColumnHeader columnFilename;
        private System.Windows.Forms.ColumnHeader columnSize;
        private System.Windows.Forms.ColumnHeader columnFormat;
        /// <summary>
        /// Parallel to the musiclist rows: both are cleared together in menuOpenDir_Click and
        /// appended together in one Invoke, so row i is lmusicfiles[i].
        /// </summary>
        private System.Collections.ArrayList lmusicfiles;

        private System.Windows.Forms.ListView musicfiledetails;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.StatusBar statusBar1;
        private System.Windows.Forms.StatusBarPanel sbPanel1;
        private System.Windows.Forms.StatusBarPanel sbPanel2;
        private System.Windows.Forms.TextBox musictitlelabel;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuItem5;
        private System.Windows.Forms.MenuItem menuItem6;
        private System.Windows.Forms.MenuItem menuItem7;
        private System.Windows.Forms.MenuItem menuItem8;
        private System.Windows.Forms.MenuItem menuItem9;
        private AxWMPLib.AxWindowsMediaPlayer wmp;
        private System.Windows.Forms.Button bplay;
        private System.Windows.Forms.Button bstop;
        private System.Windows.Forms.PictureBox albumpic;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label mp3listlabel;
        /// <summary>
        /// The scan overwrites this with each subfolder it enters, so after a scan it holds the
        /// last folder visited rather than the one chosen.
        /// </summary>
        private string musicpath;
        /// <summary>
        /// Empty means no large picture is known; albumpic_Click checks for this.
        /// </summary>
        private string bigAlbumPic = "";
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox starpicbox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RichTextBox amazonlistbox;

        /// <summary>
        /// Set by doSearching before the header is read, so Play uses the selected file even when
        /// its tags cannot be read.
        /// </summary>
        string currentSelected = "";
        /// <summary>
        /// Empty whenever no lookup succeeded, which makes the Amazon button show a warning instead
        /// of opening a page.
        /// </summary>
        string currenturl = "";
        /// <summary>
        /// Read at startup and again after the Configuration dialog.
        /// </summary>
        string amazonID = "";

        private System.ComponentModel.Container components = null;

        public Form1() {
            InitializeComponent();

            // Assigning wmp.URL therefore does not start playback; the handlers call play
            // explicitly.
            wmp.settings.autoStart = false;
            lmusicfiles=new System.Collections.ArrayList();
            musiclist.Click += new EventHandler(musiclist_Click);
            musiclist.KeyUp+=new KeyEventHandler(musiclist_KeyUp);
            musiclist.DoubleClick+=new EventHandler(musiclist_DoubleClick);
            musicfiledetails.SmallImageList= new ImageList();
            panel1.Paint += new PaintEventHandler(drawline);
            
            musictitlelabel.BackColor=Color.White;
            panel2.Paint+=new PaintEventHandler(panel2_Paint);

            musiclist.SmallImageList=new ImageList();
            
            // Images load from the working directory; on failure the exception is shown and the
            // form still opens with whatever images were added.
            try {
                musiclist.SmallImageList.Images.Add(Image.FromFile("imp3.bmp"));
                musiclist.SmallImageList.Images.Add(Image.FromFile("iogg.bmp"));
                musiclist.SmallImageList.Images.Add(Image.FromFile("iwma.bmp"));
            } catch(Exception e) {
				MessageBox.Show(e.ToString());
			}

            statusBar1.Panels[0].Text = "Browse a Directory to list music files...";
            amazonID=conf.getConf();

        }

		protected override void Dispose(bool disposing) {
			if(disposing) {
                if(components!=null) {
                    components.Dispose();
                }
			}
			base.Dispose(disposing);
		}


		/// <summary>
		/// Creates the controls and menus; wmp starts hidden with its state from the resources. The
		/// list view's click, key and double-click handlers are attached in the constructor, not
		/// here.
		/// </summary>
		private void InitializeComponent() {
            System.Resources.ResourceManager resources = new
                System.Resources.ResourceManager(typeof(Form1));
            this.musiclist = new System.Windows.Forms.ListView();
            this.columnFilename = new System.Windows.Forms.ColumnHeader();
            this.columnSize = new System.Windows.Forms.ColumnHeader();
            this.columnFormat = new System.Windows.Forms.ColumnHeader();
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuOpenDir = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.menuItem9 = new System.Windows.Forms.MenuItem();
            this.musicBrowse = new System.Windows.Forms.FolderBrowserDialog();
            this.musicfiledetails = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.panel1 = new System.Windows.Forms.Panel();
            this.albumpic = new System.Windows.Forms.PictureBox();
            this.musictitlelabel = new System.Windows.Forms.TextBox();
            this.statusBar1 = new System.Windows.Forms.StatusBar();
            this.sbPanel1 = new System.Windows.Forms.StatusBarPanel();
            this.sbPanel2 = new System.Windows.Forms.StatusBarPanel();
            this.wmp = new AxWMPLib.AxWindowsMediaPlayer();
            this.bplay = new System.Windows.Forms.Button();
            this.bstop = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.mp3listlabel = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.amazonlistbox = new System.Windows.Forms.RichTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.starpicbox = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sbPanel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbPanel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wmp)).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // musiclist
            // 
            this.musiclist.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.musiclist.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                         this.columnFilename,
                                                                                         this.columnSize,
                                                                                         this.columnFormat});
            this.musiclist.FullRowSelect = true;
            this.musiclist.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.musiclist.Location = new System.Drawing.Point(8, 16);
            this.musiclist.MultiSelect = false;
            this.musiclist.Name = "musiclist";
            this.musiclist.Size = new System.Drawing.Size(536, 200);
            this.musiclist.TabIndex = 0;
            this.musiclist.View = System.Windows.Forms.View.Details;
            // 
            // columnFilename
            // 
            this.columnFilename.Text = "Filename";
            this.columnFilename.Width = 382;
            // 
            // columnSize
            // 
            this.columnSize.Text = "Size";
            // 
            // columnFormat
            // 
            this.columnFormat.Text = "Format";
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                      this.menuItem1,
                                                                                      this.menuItem2,
                                                                                      this.menuItem6});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                       this.menuOpenDir,
                                                                                       this.menuItem3,
                                                                                       this.menuItem4});
            this.menuItem1.Text = "&File";
            // 
            // menuOpenDir
            // 
            this.menuOpenDir.Index = 0;
            this.menuOpenDir.Text = "&Open Dir...";
            this.menuOpenDir.Click += new System.EventHandler(this.menuOpenDir_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 1;
            this.menuItem3.Text = "-";
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 2;
            this.menuItem4.Text = "E&xit";
            this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 1;
            this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                       this.menuItem5});
            this.menuItem2.Text = "&Options";
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 0;
            this.menuItem5.Text = "&Configuration...";
            this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 2;
            this.menuItem6.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                       this.menuItem7,
                                                                                       this.menuItem8,
                                                                                       this.menuItem9});
            this.menuItem6.Text = "&Help";
            // 
            // menuItem7
            // 
            this.menuItem7.Index = 0;
            this.menuItem7.Text = "&Help";
            this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
            // 
            // menuItem8
            // 
            this.menuItem8.Index = 1;
            this.menuItem8.Text = "-";
            // 
            // menuItem9
            // 
            this.menuItem9.Index = 2;
            this.menuItem9.Text = "&About";
            this.menuItem9.Click += new System.EventHandler(this.menuItem9_Click);
            // 
            // musicBrowse
            // 
            this.musicBrowse.Description = "Browse for Music Files";
            this.musicBrowse.ShowNewFolderButton = false;
            // 
            // musicfiledetails
            // 
            this.musicfiledetails.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.musicfiledetails.BackColor = System.Drawing.Color.White;
            this.musicfiledetails.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.musicfiledetails.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                                this.columnHeader1,
                                                                                                this.columnHeader2});
            this.musicfiledetails.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.musicfiledetails.ForeColor = System.Drawing.Color.Gray;
            this.musicfiledetails.FullRowSelect = true;
            this.musicfiledetails.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.musicfiledetails.Location = new System.Drawing.Point(200, 56);
            this.musicfiledetails.MultiSelect = false;
            this.musicfiledetails.Name = "musicfiledetails";
            this.musicfiledetails.Size = new System.Drawing.Size(328, 104);
            this.musicfiledetails.TabIndex = 1;
            this.musicfiledetails.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Music File Details";
            this.columnHeader1.Width = 75;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Width = 250;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.albumpic);
            this.panel1.Controls.Add(this.musictitlelabel);
            this.panel1.Controls.Add(this.musicfiledetails);
            this.panel1.Location = new System.Drawing.Point(8, 224);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(536, 176);
            this.panel1.TabIndex = 2;
            // 
            // albumpic
            // 
            this.albumpic.Cursor = System.Windows.Forms.Cursors.Hand;
            this.albumpic.Location = new System.Drawing.Point(24, 40);
            this.albumpic.Name = "albumpic";
            this.albumpic.Size = new System.Drawing.Size(130, 130);
            this.albumpic.TabIndex = 8;
            this.albumpic.TabStop = false;
            this.albumpic.Click += new System.EventHandler(this.albumpic_Click);
            // 
            // musictitlelabel
            // 
            this.musictitlelabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.musictitlelabel.Cursor = System.Windows.Forms.Cursors.Default;
            this.musictitlelabel.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.musictitlelabel.ForeColor = System.Drawing.Color.Gray;
            this.musictitlelabel.Location = new System.Drawing.Point(8, 8);
            this.musictitlelabel.Name = "musictitlelabel";
            this.musictitlelabel.ReadOnly = true;
            this.musictitlelabel.Size = new System.Drawing.Size(416, 19);
            this.musictitlelabel.TabIndex = 7;
            this.musictitlelabel.Text = "";
            // 
            // statusBar1
            // 
            this.statusBar1.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.statusBar1.Dock = System.Windows.Forms.DockStyle.None;
            this.statusBar1.Location = new System.Drawing.Point(0, 408);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
                                                                                           this.sbPanel1,
                                                                                           this.sbPanel2});
            this.statusBar1.ShowPanels = true;
            this.statusBar1.Size = new System.Drawing.Size(720, 24);
            this.statusBar1.TabIndex = 3;
            // 
            // sbPanel1
            // 
            this.sbPanel1.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.sbPanel1.MinWidth = 40;
            this.sbPanel1.Width = 604;
            // 
            // wmp
            // 
            this.wmp.Enabled = true;
            this.wmp.Location = new System.Drawing.Point(464, 160);
            this.wmp.Name = "wmp";
            this.wmp.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("wmp.OcxState")));
            this.wmp.Size = new System.Drawing.Size(75, 48);
            this.wmp.TabIndex = 4;
            this.wmp.Visible = false;
            // 
            // bplay
            // 
            this.bplay.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.bplay.Location = new System.Drawing.Point(600, 40);
            this.bplay.Name = "bplay";
            this.bplay.Size = new System.Drawing.Size(56, 23);
            this.bplay.TabIndex = 5;
            this.bplay.Text = "Play";
            this.bplay.Click += new System.EventHandler(this.bplay_Click);
            // 
            // bstop
            // 
            this.bstop.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.bstop.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.bstop.Location = new System.Drawing.Point(600, 80);
            this.bstop.Name = "bstop";
            this.bstop.Size = new System.Drawing.Size(56, 23);
            this.bstop.TabIndex = 6;
            this.bstop.Text = "Stop";
            this.bstop.Click += new System.EventHandler(this.bstop_Click);
            // 
            // button1
            // 
            this.button1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.Location = new System.Drawing.Point(32, 232);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(104, 24);
            this.button1.TabIndex = 7;
            this.button1.Text = "Amazon Browser";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // mp3listlabel
            // 
            this.mp3listlabel.BackColor = System.Drawing.SystemColors.Window;
            this.mp3listlabel.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.mp3listlabel.ForeColor = System.Drawing.Color.Silver;
            this.mp3listlabel.Location = new System.Drawing.Point(144, 96);
            this.mp3listlabel.Name = "mp3listlabel";
            this.mp3listlabel.Size = new System.Drawing.Size(264, 23);
            this.mp3listlabel.TabIndex = 8;
            // 
            // panel2
            // 
            this.panel2.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Controls.Add(this.amazonlistbox);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.starpicbox);
            this.panel2.Controls.Add(this.pictureBox1);
            this.panel2.Controls.Add(this.button1);
            this.panel2.Location = new System.Drawing.Point(552, 136);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(160, 264);
            this.panel2.TabIndex = 9;
            // 
            // amazonlistbox
            // 
            this.amazonlistbox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.amazonlistbox.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.amazonlistbox.Location = new System.Drawing.Point(8, 56);
            this.amazonlistbox.Name = "amazonlistbox";
            this.amazonlistbox.ReadOnly = true;
            this.amazonlistbox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.amazonlistbox.Size = new System.Drawing.Size(144, 108);
            this.amazonlistbox.TabIndex = 11;
            this.amazonlistbox.Text = "";
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label1.Location = new System.Drawing.Point(8, 176);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 23);
            this.label1.TabIndex = 10;
            this.label1.Text = "Rating:";
            // 
            // starpicbox
            // 
            this.starpicbox.Location = new System.Drawing.Point(24, 200);
            this.starpicbox.Name = "starpicbox";
            this.starpicbox.Size = new System.Drawing.Size(100, 24);
            this.starpicbox.TabIndex = 9;
            this.starpicbox.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(8, 8);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(144, 40);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // Form1
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(720, 430);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.mp3listlabel);
            this.Controls.Add(this.bstop);
            this.Controls.Add(this.bplay);
            this.Controls.Add(this.wmp);
            this.Controls.Add(this.statusBar1);
            this.Controls.Add(this.musiclist);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.mainMenu;
            this.Name = "Form1";
            this.Text = "MusicLister";
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sbPanel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbPanel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.wmp)).EndInit();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
            Application.Run(new Form1());
		}

        /// <summary>
        /// Entry point of the scan thread started by menuOpenDir_Click.
        /// </summary>
        void listmusicfiles1() 
        {
            // BeginUpdate is paired with EndUpdate after the traversal, including when it throws,
            // so the list repaints once at the end. This runs on the scan thread, so the controls
            // are changed on their own thread through Invoke.
            Invoke((MethodInvoker)delegate { musiclist.BeginUpdate(); });
            
            try {
                listmusicfiles();
            } catch {
                Invoke((MethodInvoker)delegate { statusBar1.Panels[0].Text="Browse a Directory to list music files..."; });
            }

            // Re-enables Open Dir, which listmusicfiles disables, so a new scan can start only
            // after this one ends.
            Invoke((MethodInvoker)delegate {
                mp3listlabel.Enabled = false;
                mp3listlabel.Hide();
                musiclist.EndUpdate();
                menuOpenDir.Enabled=true;
                statusBar1.Panels[0].Text="Directory Traversing Finished";
            });
        }


        /// <summary>
        /// Depth-first: the files of musicpath are listed first, then each subfolder is scanned in
        /// full before the next. An exception in one folder abandons the rest of that folder and
        /// its subfolders, but the parent's loop goes on with the next sibling.
        /// </summary>
        void listmusicfiles() 
		{
            Invoke((MethodInvoker)delegate { menuOpenDir.Enabled=false; });
			
			try {
				System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(musicpath); 
				System.IO.FileInfo[] rgFiles=di.GetFiles("*.*");
                musicfile m;
				
				foreach (System.IO.FileInfo fi in rgFiles) {
					// The extension is compared in lower case, so a file named "SONG.MP3" is listed
					// as an MP3 file too.
					string ext=fi.Extension.ToLower();
					if(ext == ".mp3" || ext==".wma" || ext==".ogg") {
						// Size is kept in whole kilobytes by integer division, so a 1,500-byte
						// file records 1; ext keeps its leading dot.
						m=new musicfile(fi.Name,fi.Directory.ToString(),(int)(fi.Length/1024), ext);
						// Invoke waits for the UI thread, so the captured m is added before the
						// next iteration replaces it.
						Invoke((MethodInvoker)delegate { lmusicfiles.Add(m); musiclist.Items.Add(m.getrow()); });
				   }
				}

				System.IO.DirectoryInfo[] rgSubDir=di.GetDirectories();
				
				foreach (System.IO.DirectoryInfo tmp in rgSubDir) {
					// The recursive call reads the folder from this field.
					musicpath=tmp.FullName;
					listmusicfiles();
				}
				
			} catch (System.Exception) {
            }
        }

        void menuOpenDir_Click(object sender, System.EventArgs e) 
        {
            // Cancel leaves the list and the panels as they were.
            if(musicBrowse.ShowDialog()!=DialogResult.OK) return;
            
			musicpath=musicBrowse.SelectedPath;
			// Guards against an OK result with no path.
			if(musicpath=="") return;
		
			// Views and the array are cleared together so row indices stay aligned with
			// lmusicfiles.
			musiclist.Items.Clear();
            musictitlelabel.Text="";
            amazonlistbox.Clear();
			lmusicfiles.Clear();
			
			musicfiledetails.Items.Clear();
			
            mp3listlabel.Enabled=true;
			mp3listlabel.Text="Loading Files Please Wait...";
			mp3listlabel.Show();
			statusBar1.Panels[0].Text="Loading Files Please Wait...";
                        
			// The scan runs off the UI thread so the window keeps repainting; the scan reaches
			// controls only through Invoke.
			Thread t = new Thread(new ThreadStart(listmusicfiles1));
			t.Start();  
        }

        void musiclist_Click(object sender, System.EventArgs e) {
			doSearching();
		}


        /// <summary>
        /// Runs on click, key-up and double-click. Because MultiSelect is off, only the first
        /// selected index matters; a format other than the three below returns without touching the
        /// views.
        /// </summary>
        void doSearching() 
		{
            System.Windows.Forms.ListView.SelectedIndexCollection index=musiclist.SelectedIndices;
            if(index.Count == 0) return;

            int x=index[0];
            musicfile temp=(musicfile)lmusicfiles[x];
			currentSelected=temp.getPath();
            Hashtable h = null;

			try {
				if(temp.getFormat()=="MP3") {
					ReadMp3Header read=new ReadMp3Header(temp.getPath());
					h=read.readHeader();
				} else if(temp.getFormat()=="WMA") {
					ReadWmaHeader read=new ReadWmaHeader(temp.getPath());
					h=read.getHeaderInfo();
				} else if(temp.getFormat()=="OGG") {
					ReadOggHeader read=new ReadOggHeader(temp.getPath());
					h=read.getHeaderInfo();
				} else {
					return;
				}
			} catch {
				MessageBox.Show("File Not Found","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
                return;
			}
            
			// The order here must match the headings in updatefiledetails: Title, Artist, Album,
			// Year, Comment, Genre.
			String []b ={h["TITLE"].ToString(),h["ARTIST"].ToString(),h["ALBUM"].ToString(),h["YEAR"].ToString(),h["COMMENT"].ToString(),
                        h["GENRE"].ToString()};
			
            
            updatefiledetails(temp.getPath(),b);
            
            //clear old stuff
            Download.stopDownload();
            albumpic.Image=null;
            starpicbox.Image=null;
            bigAlbumPic="";
            amazonlistbox.Clear();
            // Lets the cleared pictures and status text repaint before the lookup blocks the UI
            // thread.
            Application.DoEvents();

			string args1 = searchString(h,0);
			
			// searchString returns empty only when both artist and title are empty.
			if(args1.Trim()=="") {
                statusBar1.Panels[0].Text="No Music File Info for Search...Cannot Search";
				currenturl="";
                return;
			}

			string []details;
			statusBar1.Panels[0].Text="Getting Info from Amazon.com...";

			// A non-empty details[0] marks a hit and goes into the status text; details[2] becomes
			// currenturl and details[3] the large picture.
			AmazonWebS s=new AmazonWebS(amazonID);	
			details=s.powersearch(args1);

			if(details[0]!="") {
				statusBar1.Panels[0].Text="Info Fetched from Amazon.com : " + details[0];
				bigAlbumPic=details[3];
                if(bigAlbumPic!="") albumpic.Cursor=System.Windows.Forms.Cursors.Hand;
				Download.getPicture(details[1],details[2],albumpic,starpicbox,amazonlistbox);
                
                currenturl=details[2];
			} else {

                //trying again
                args1 = searchString(h,1);

                // The retry calls search with plain words instead of powersearch.
                details=s.search(args1);
                
                if(details[0]!="") {
				    statusBar1.Panels[0].Text="Info Fetched from Amazon.com (try2) : " + details[0];
				    bigAlbumPic=details[3];
                    if(bigAlbumPic!="") albumpic.Cursor=System.Windows.Forms.Cursors.Hand;
				    Download.getPicture(details[1],details[2],albumpic,starpicbox,amazonlistbox);
                    currenturl=details[2];
			    } else {
				    statusBar1.Panels[0].Text="Info not found from Amazon.com";
				    currenturl="";
			    }
			}
		}
		
		
		/// <summary>
		/// Example: artist " Band " and title "Song" give "artist: Band and title: Song" on try 0
		/// and "Band Song" on try 1.
		/// </summary>
		string searchString (Hashtable h, byte tryout) 
		{
			
			string args1="";
			string artist=h["ARTIST"].ToString();
			string title=h["TITLE"].ToString();
			
			if(artist=="" && title=="") {
				return "";
			}

			artist=artist.Trim();
			title=title.Trim();

			// The first try uses the labelled form with powersearch. The retry in doSearching sends
			// plain "artist title" words to search.
			if(tryout==0) {
				args1="artist: " + artist + " and title: " + title;
			} else {
				args1 = artist + " " + title;
			}
			
			return args1;
		}


        /// <summary>
        /// j advances for every value, including blank ones, so each shown value keeps its own
        /// heading: a blank Album with Year "1999" still shows "Year:".
        /// </summary>
        void updatefiledetails(string filename,params string []details) {
            string []heading={"Title:","Artist:","Album:","Year:","Comment:","Genre:"};
            int j=0;

            musicfiledetails.Items.Clear();
            foreach(string s in details) {
                if(s.Trim() !="") {
					ListViewItem temp=new ListViewItem(heading[j]);
            		temp.SubItems.Add(s);
					temp.SubItems[0].ForeColor=Color.Navy;
            		musicfiledetails.Items.Add(temp);
                }
				j++;
            }
			
			musicfiledetails.Refresh();
			string truncatedFilename;
			// Keeps the text after the last backslash; with none, LastIndexOf gives -1 and the
			// whole string is kept.
			truncatedFilename=filename.Substring(filename.LastIndexOf("\\")+1);

			// Names over 55 characters are cut to their first 49, so a 60-character name shows 49
			// and a 52-character one shows whole.
			if(truncatedFilename.Length>55) {
				musictitlelabel.Text=truncatedFilename.Substring(0,49);
			} else {
				musictitlelabel.Text=truncatedFilename;
			}
			
        }

        void menuItem4_Click(object sender, System.EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Draws a 2-pixel rule under the title, 5 pixels in from each side, using the current
        /// width so it follows resizing.
        /// </summary>
        void drawline(object Sender, System.Windows.Forms.PaintEventArgs e)
        {
            Pen p = new Pen(Color.Navy,2);
            e.Graphics.DrawLine(p,5,33,panel1.Size.Width - 5,33);
            p.Dispose();
        }

        void menuItem5_Click(object sender, System.EventArgs e)
        {

			// Reloading the ID here makes the next lookup use the new value.
			conf.promptConf();
			amazonID=conf.getConf();
        }

        void bplay_Click(object sender, System.EventArgs e)
        {
            // The play state is compared by its enum name as a string.
            if(wmp.playState.ToString()=="wmppsPlaying"){
                wmp.Ctlcontrols.stop();
            }
            wmp.URL =currentSelected;
            wmp.Ctlcontrols.play();
        }

        void bstop_Click(object sender, System.EventArgs e)
        {
            if(wmp.playState.ToString()=="wmppsPlaying"){
                wmp.Ctlcontrols.stop();
            }
        }

        private void menuItem9_Click(object sender, System.EventArgs e)
        {
            new aboutbox().ShowDialog();

        }

        /// <summary>
        /// The lookup runs first, and finishes, so currentSelected already holds the clicked file
        /// when playback starts.
        /// </summary>
        private void musiclist_DoubleClick(object sender, System.EventArgs e)
        {
            doSearching();

            if(wmp.playState.ToString()=="wmppsPlaying"){
                wmp.Ctlcontrols.stop();
            }
            wmp.URL =currentSelected;
            wmp.Ctlcontrols.play();
        }

        /// <summary>
        /// Each key release, including arrow keys moving the selection, starts a fresh lookup.
        /// </summary>
        private void musiclist_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            doSearching();
        }

        private void button1_Click(object sender, System.EventArgs e) {
			if(currenturl.Trim() != "") {
				Browse.openPage(currenturl);
			} else {
				MessageBox.Show("Nothing to Display from Amazon.com","No Info Found",MessageBoxButtons.OK,MessageBoxIcon.Warning);	
			}
        }


        private void pictureBox1_Click(object sender, System.EventArgs e) {
            Browse.openPage("www.amazon.com");
        }

        private void panel2_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Pen p = new Pen(Color.Navy,2);
            // The rule at y=171 falls between the list box, which ends at 164, and the Rating
            // label at 176.
            e.Graphics.DrawLine(p,5,171,panel2.Size.Width - 5,171);
            p.Dispose();

        }

        private void menuItem7_Click(object sender, System.EventArgs e)
        {
            Help helpwindow=new Help();
            helpwindow.Show();
        }

        private void albumpic_Click(object sender, System.EventArgs e) {
            if(bigAlbumPic != "") {
                Browse.openPage(bigAlbumPic,350,410);
            } else {
                // Without a large picture the hand cursor is dropped, so the picture no longer
                // looks clickable.
                albumpic.Cursor=Cursors.Default;
            }
        }
	}
}
