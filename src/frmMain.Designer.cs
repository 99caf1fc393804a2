namespace iBrainer
{
    partial class frmMain
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.lblYearBrainz = new System.Windows.Forms.Label();
            this.lblYear = new System.Windows.Forms.Label();
            this.lblGenre = new System.Windows.Forms.Label();
            this.lblAlbumBrainz = new System.Windows.Forms.Label();
            this.lblArtistBrainz = new System.Windows.Forms.Label();
            this.lblResult = new System.Windows.Forms.Label();
            this.notify = new System.Windows.Forms.NotifyIcon(this.components);
            this.context = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.syncToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.autosyncToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changeTrackAfterSyncToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.syncoptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.trackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.artistToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.albumToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.genreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.yearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.visitMusicBrainzPageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.generatePUIDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lblNameBrainz = new System.Windows.Forms.Label();
            this.lblBrainz = new System.Windows.Forms.Label();
            this.lblAlbum = new System.Windows.Forms.Label();
            this.lblArtist = new System.Windows.Forms.Label();
            this.lblPUID = new System.Windows.Forms.Label();
            this.artwork = new System.Windows.Forms.PictureBox();
            this.lblName = new System.Windows.Forms.Label();
            this.lblGenreBrainz = new System.Windows.Forms.Label();
            this.tmrNoEvent = new System.Windows.Forms.Timer(this.components);
            this.context.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.artwork)).BeginInit();
            this.SuspendLayout();
            // 
            // lblYearBrainz
            // 
            this.lblYearBrainz.AccessibleDescription = null;
            this.lblYearBrainz.AccessibleName = null;
            resources.ApplyResources(this.lblYearBrainz, "lblYearBrainz");
            this.lblYearBrainz.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.lblYearBrainz.Name = "lblYearBrainz";
            // 
            // lblYear
            // 
            this.lblYear.AccessibleDescription = null;
            this.lblYear.AccessibleName = null;
            resources.ApplyResources(this.lblYear, "lblYear");
            this.lblYear.Name = "lblYear";
            // 
            // lblGenre
            // 
            this.lblGenre.AccessibleDescription = null;
            this.lblGenre.AccessibleName = null;
            resources.ApplyResources(this.lblGenre, "lblGenre");
            this.lblGenre.Name = "lblGenre";
            // 
            // lblAlbumBrainz
            // 
            this.lblAlbumBrainz.AccessibleDescription = null;
            this.lblAlbumBrainz.AccessibleName = null;
            resources.ApplyResources(this.lblAlbumBrainz, "lblAlbumBrainz");
            this.lblAlbumBrainz.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.lblAlbumBrainz.Name = "lblAlbumBrainz";
            // 
            // lblArtistBrainz
            // 
            this.lblArtistBrainz.AccessibleDescription = null;
            this.lblArtistBrainz.AccessibleName = null;
            resources.ApplyResources(this.lblArtistBrainz, "lblArtistBrainz");
            this.lblArtistBrainz.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.lblArtistBrainz.Name = "lblArtistBrainz";
            // 
            // lblResult
            // 
            this.lblResult.AccessibleDescription = null;
            this.lblResult.AccessibleName = null;
            resources.ApplyResources(this.lblResult, "lblResult");
            this.lblResult.Name = "lblResult";
            // 
            // notify
            // 
            resources.ApplyResources(this.notify, "notify");
            this.notify.ContextMenuStrip = this.context;
            this.notify.BalloonTipClicked += new System.EventHandler(this.notify_BalloonTipClicked);
            this.notify.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notify_MouseDoubleClick);
            // 
            // context
            // 
            this.context.AccessibleDescription = null;
            this.context.AccessibleName = null;
            resources.ApplyResources(this.context, "context");
            this.context.BackgroundImage = null;
            this.context.Font = null;
            this.context.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.syncToolStripMenuItem,
            this.autosyncToolStripMenuItem,
            this.changeTrackAfterSyncToolStripMenuItem,
            this.syncoptionsToolStripMenuItem,
            this.visitMusicBrainzPageToolStripMenuItem,
            this.generatePUIDToolStripMenuItem,
            this.toolStripMenuItem1,
            this.aboutToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.context.Name = "context";
            // 
            // syncToolStripMenuItem
            // 
            this.syncToolStripMenuItem.AccessibleDescription = null;
            this.syncToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.syncToolStripMenuItem, "syncToolStripMenuItem");
            this.syncToolStripMenuItem.BackgroundImage = null;
            this.syncToolStripMenuItem.Name = "syncToolStripMenuItem";
            this.syncToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.syncToolStripMenuItem.Click += new System.EventHandler(this.syncToolStripMenuItem_Click);
            // 
            // autosyncToolStripMenuItem
            // 
            this.autosyncToolStripMenuItem.AccessibleDescription = null;
            this.autosyncToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.autosyncToolStripMenuItem, "autosyncToolStripMenuItem");
            this.autosyncToolStripMenuItem.BackgroundImage = null;
            this.autosyncToolStripMenuItem.CheckOnClick = true;
            this.autosyncToolStripMenuItem.Name = "autosyncToolStripMenuItem";
            this.autosyncToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.autosyncToolStripMenuItem.Click += new System.EventHandler(this.autosyncToolStripMenuItem_Click);
            // 
            // changeTrackAfterSyncToolStripMenuItem
            // 
            this.changeTrackAfterSyncToolStripMenuItem.AccessibleDescription = null;
            this.changeTrackAfterSyncToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.changeTrackAfterSyncToolStripMenuItem, "changeTrackAfterSyncToolStripMenuItem");
            this.changeTrackAfterSyncToolStripMenuItem.BackgroundImage = null;
            this.changeTrackAfterSyncToolStripMenuItem.CheckOnClick = true;
            this.changeTrackAfterSyncToolStripMenuItem.Name = "changeTrackAfterSyncToolStripMenuItem";
            this.changeTrackAfterSyncToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // syncoptionsToolStripMenuItem
            // 
            this.syncoptionsToolStripMenuItem.AccessibleDescription = null;
            this.syncoptionsToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.syncoptionsToolStripMenuItem, "syncoptionsToolStripMenuItem");
            this.syncoptionsToolStripMenuItem.BackgroundImage = null;
            this.syncoptionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.trackToolStripMenuItem,
            this.artistToolStripMenuItem,
            this.albumToolStripMenuItem,
            this.genreToolStripMenuItem,
            this.yearToolStripMenuItem});
            this.syncoptionsToolStripMenuItem.Name = "syncoptionsToolStripMenuItem";
            this.syncoptionsToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // trackToolStripMenuItem
            // 
            this.trackToolStripMenuItem.AccessibleDescription = null;
            this.trackToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.trackToolStripMenuItem, "trackToolStripMenuItem");
            this.trackToolStripMenuItem.BackgroundImage = null;
            this.trackToolStripMenuItem.Checked = true;
            this.trackToolStripMenuItem.CheckOnClick = true;
            this.trackToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.trackToolStripMenuItem.Name = "trackToolStripMenuItem";
            this.trackToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // artistToolStripMenuItem
            // 
            this.artistToolStripMenuItem.AccessibleDescription = null;
            this.artistToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.artistToolStripMenuItem, "artistToolStripMenuItem");
            this.artistToolStripMenuItem.BackgroundImage = null;
            this.artistToolStripMenuItem.Checked = true;
            this.artistToolStripMenuItem.CheckOnClick = true;
            this.artistToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.artistToolStripMenuItem.Name = "artistToolStripMenuItem";
            this.artistToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // albumToolStripMenuItem
            // 
            this.albumToolStripMenuItem.AccessibleDescription = null;
            this.albumToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.albumToolStripMenuItem, "albumToolStripMenuItem");
            this.albumToolStripMenuItem.BackgroundImage = null;
            this.albumToolStripMenuItem.Checked = true;
            this.albumToolStripMenuItem.CheckOnClick = true;
            this.albumToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.albumToolStripMenuItem.Name = "albumToolStripMenuItem";
            this.albumToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // genreToolStripMenuItem
            // 
            this.genreToolStripMenuItem.AccessibleDescription = null;
            this.genreToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.genreToolStripMenuItem, "genreToolStripMenuItem");
            this.genreToolStripMenuItem.BackgroundImage = null;
            this.genreToolStripMenuItem.Checked = true;
            this.genreToolStripMenuItem.CheckOnClick = true;
            this.genreToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.genreToolStripMenuItem.Name = "genreToolStripMenuItem";
            this.genreToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // yearToolStripMenuItem
            // 
            this.yearToolStripMenuItem.AccessibleDescription = null;
            this.yearToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.yearToolStripMenuItem, "yearToolStripMenuItem");
            this.yearToolStripMenuItem.BackgroundImage = null;
            this.yearToolStripMenuItem.Checked = true;
            this.yearToolStripMenuItem.CheckOnClick = true;
            this.yearToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.yearToolStripMenuItem.Name = "yearToolStripMenuItem";
            this.yearToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // visitMusicBrainzPageToolStripMenuItem
            // 
            this.visitMusicBrainzPageToolStripMenuItem.AccessibleDescription = null;
            this.visitMusicBrainzPageToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.visitMusicBrainzPageToolStripMenuItem, "visitMusicBrainzPageToolStripMenuItem");
            this.visitMusicBrainzPageToolStripMenuItem.BackgroundImage = null;
            this.visitMusicBrainzPageToolStripMenuItem.Name = "visitMusicBrainzPageToolStripMenuItem";
            this.visitMusicBrainzPageToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.visitMusicBrainzPageToolStripMenuItem.Click += new System.EventHandler(this.visitMusicBrainzPageToolStripMenuItem_Click);
            // 
            // generatePUIDToolStripMenuItem
            // 
            this.generatePUIDToolStripMenuItem.AccessibleDescription = null;
            this.generatePUIDToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.generatePUIDToolStripMenuItem, "generatePUIDToolStripMenuItem");
            this.generatePUIDToolStripMenuItem.BackgroundImage = null;
            this.generatePUIDToolStripMenuItem.Name = "generatePUIDToolStripMenuItem";
            this.generatePUIDToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.generatePUIDToolStripMenuItem.Click += new System.EventHandler(this.generatePUIDToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.AccessibleDescription = null;
            this.toolStripMenuItem1.AccessibleName = null;
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.AccessibleDescription = null;
            this.aboutToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.BackgroundImage = null;
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.AccessibleDescription = null;
            this.exitToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.BackgroundImage = null;
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // lblNameBrainz
            // 
            this.lblNameBrainz.AccessibleDescription = null;
            this.lblNameBrainz.AccessibleName = null;
            resources.ApplyResources(this.lblNameBrainz, "lblNameBrainz");
            this.lblNameBrainz.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.lblNameBrainz.Name = "lblNameBrainz";
            // 
            // lblBrainz
            // 
            this.lblBrainz.AccessibleDescription = null;
            this.lblBrainz.AccessibleName = null;
            resources.ApplyResources(this.lblBrainz, "lblBrainz");
            this.lblBrainz.Name = "lblBrainz";
            // 
            // lblAlbum
            // 
            this.lblAlbum.AccessibleDescription = null;
            this.lblAlbum.AccessibleName = null;
            resources.ApplyResources(this.lblAlbum, "lblAlbum");
            this.lblAlbum.Name = "lblAlbum";
            // 
            // lblArtist
            // 
            this.lblArtist.AccessibleDescription = null;
            this.lblArtist.AccessibleName = null;
            resources.ApplyResources(this.lblArtist, "lblArtist");
            this.lblArtist.Name = "lblArtist";
            // 
            // lblPUID
            // 
            this.lblPUID.AccessibleDescription = null;
            this.lblPUID.AccessibleName = null;
            resources.ApplyResources(this.lblPUID, "lblPUID");
            this.lblPUID.Name = "lblPUID";
            // 
            // artwork
            // 
            this.artwork.AccessibleDescription = null;
            this.artwork.AccessibleName = null;
            resources.ApplyResources(this.artwork, "artwork");
            this.artwork.BackgroundImage = null;
            this.artwork.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.artwork.Font = null;
            this.artwork.ImageLocation = null;
            this.artwork.Name = "artwork";
            this.artwork.TabStop = false;
            // 
            // lblName
            // 
            this.lblName.AccessibleDescription = null;
            this.lblName.AccessibleName = null;
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // lblGenreBrainz
            // 
            this.lblGenreBrainz.AccessibleDescription = null;
            this.lblGenreBrainz.AccessibleName = null;
            resources.ApplyResources(this.lblGenreBrainz, "lblGenreBrainz");
            this.lblGenreBrainz.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.lblGenreBrainz.Name = "lblGenreBrainz";
            // 
            // tmrNoEvent
            // 
            this.tmrNoEvent.Enabled = true;
            this.tmrNoEvent.Interval = 1000;
            this.tmrNoEvent.Tick += new System.EventHandler(this.tmrNoEvent_Tick);
            // 
            // frmMain
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.lblYearBrainz);
            this.Controls.Add(this.lblYear);
            this.Controls.Add(this.lblGenre);
            this.Controls.Add(this.lblAlbumBrainz);
            this.Controls.Add(this.lblArtistBrainz);
            this.Controls.Add(this.lblResult);
            this.Controls.Add(this.lblNameBrainz);
            this.Controls.Add(this.lblBrainz);
            this.Controls.Add(this.lblAlbum);
            this.Controls.Add(this.lblArtist);
            this.Controls.Add(this.lblPUID);
            this.Controls.Add(this.artwork);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblGenreBrainz);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frmMain";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.Shown += new System.EventHandler(this.frmMain_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Resize += new System.EventHandler(this.frmMain_Resize);
            this.context.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.artwork)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblYearBrainz;
        private System.Windows.Forms.Label lblYear;
        private System.Windows.Forms.Label lblGenre;
        private System.Windows.Forms.Label lblAlbumBrainz;
        private System.Windows.Forms.Label lblArtistBrainz;
        private System.Windows.Forms.Label lblResult;
        private System.Windows.Forms.NotifyIcon notify;
        private System.Windows.Forms.ContextMenuStrip context;
        private System.Windows.Forms.ToolStripMenuItem syncToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem autosyncToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem changeTrackAfterSyncToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem syncoptionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem trackToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem artistToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem albumToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem genreToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem yearToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem visitMusicBrainzPageToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.Label lblNameBrainz;
        private System.Windows.Forms.Label lblBrainz;
        private System.Windows.Forms.Label lblAlbum;
        private System.Windows.Forms.Label lblArtist;
        private System.Windows.Forms.Label lblPUID;
        private System.Windows.Forms.PictureBox artwork;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblGenreBrainz;
        private System.Windows.Forms.Timer tmrNoEvent;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem generatePUIDToolStripMenuItem;
    }
}
