/*
 * Shows a borderless About box filled with the owner MainForm's version, author, website and
 * contact strings, and fades it in and out with a single timer. ShowAboutForm sets the opacity to
 * zero, makes the form visible and starts the timer, and each tick then raises the opacity until
 * it reaches 0.9. HideAboutForm restarts the same timer in closing mode, and each tick lowers the
 * opacity until it reaches zero; the last tick then hides and closes the form. The Close button
 * does not hide the form itself but hands the request to the owner.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PixClip
{
	public sealed class AboutForm : Form
	{
		/// <summary>
		/// Milliseconds between fade ticks, so a smaller value gives a quicker fade.
		/// </summary>
		private int iFadeSpeed = 10;
		private bool bOpening = true;

		// reference back to our owner form
		private MainForm frmOwner;

		// Control closing
		private bool bClosing = false;

		private System.Windows.Forms.Timer tmrRefresh;
		private Label lblTitle;
		private PictureBox pbLogo;
		private Label lblVersion;
		private Label lblAuthor;
		private LinkLabel llWebsite;
		private LinkLabel llContactEmail;
		private Button btClose;
		private Label lblBackground;

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.pbLogo = new System.Windows.Forms.PictureBox();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblAuthor = new System.Windows.Forms.Label();
			this.llWebsite = new System.Windows.Forms.LinkLabel();
			this.llContactEmail = new System.Windows.Forms.LinkLabel();
			this.btClose = new System.Windows.Forms.Button();
			this.lblBackground = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.BackColor = System.Drawing.Color.FromArgb(((Byte)(90)), ((Byte)(90)), ((Byte)(220)));
			this.lblTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblTitle.ForeColor = System.Drawing.Color.White;
			this.lblTitle.Location = new System.Drawing.Point(2, 2);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(293, 22);
			this.lblTitle.Text = " About PixClip";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pbLogo
			// 
			this.pbLogo.Image = PixClip.Properties.Resources.pixclip_logo;
			this.pbLogo.Location = new System.Drawing.Point(12, 32);
			this.pbLogo.Name = "pbLogo";
			this.pbLogo.Size = new System.Drawing.Size(273, 48);
			this.pbLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			// 
			// lblVersion
			// 
			this.lblVersion.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
			this.lblVersion.Location = new System.Drawing.Point(12, 86);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(273, 18);
			this.lblVersion.Text = "Version";
			this.lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblAuthor
			// 
			this.lblAuthor.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
			this.lblAuthor.Location = new System.Drawing.Point(12, 106);
			this.lblAuthor.Name = "lblAuthor";
			this.lblAuthor.Size = new System.Drawing.Size(273, 18);
			this.lblAuthor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// llWebsite
			// 
			this.llWebsite.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
			this.llWebsite.Location = new System.Drawing.Point(12, 126);
			this.llWebsite.Name = "llWebsite";
			this.llWebsite.Size = new System.Drawing.Size(273, 18);
			this.llWebsite.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.llWebsite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llLink_LinkClicked);
			// 
			// llContactEmail
			// 
			this.llContactEmail.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
			this.llContactEmail.Location = new System.Drawing.Point(12, 146);
			this.llContactEmail.Name = "llContactEmail";
			this.llContactEmail.Size = new System.Drawing.Size(273, 18);
			this.llContactEmail.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.llContactEmail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llLink_LinkClicked);
			// 
			// btClose
			// 
			this.btClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btClose.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
			this.btClose.Location = new System.Drawing.Point(217, 174);
			this.btClose.Name = "btClose";
			this.btClose.Size = new System.Drawing.Size(72, 18);
			this.btClose.Text = "Close";
			this.btClose.Click += new System.EventHandler(this.btClose_Click);
			// 
			// lblBackground
			// 
			this.lblBackground.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblBackground.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblBackground.Name = "lblBackground";
			// 
			// AboutForm
			// 
			this.AcceptButton = this.btClose;
			this.CancelButton = this.btClose;
			this.ClientSize = new System.Drawing.Size(297, 200);
			this.ControlBox = false;
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.pbLogo);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.lblAuthor);
			this.Controls.Add(this.llWebsite);
			this.Controls.Add(this.llContactEmail);
			this.Controls.Add(this.btClose);
			this.Controls.Add(this.lblBackground);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "PixClip";
			this.ResumeLayout(false);
		}
		#endregion

		// class constructor
		public AboutForm(MainForm frmOwner)
		{
			// save reference
			this.frmOwner = frmOwner;

			// build it
			InitializeComponent();

			// display what the owner holds about the program
			lblVersion.Text = "Version: v" + frmOwner.sVersion;
			lblAuthor.Text = frmOwner.sAuthor;
			llWebsite.Text = frmOwner.sWebsiteURL;
			llContactEmail.Text = frmOwner.sContactEmail;

			// setup our refresh timer
			tmrRefresh = new Timer();
			// The timer is created here but not started; only ShowAboutForm and HideAboutForm
			// start it.
			tmrRefresh.Interval = iFadeSpeed;
			tmrRefresh.Tick += new EventHandler(tmrRefresh_Tick);
		}

		// occurs when the 'close' button is clicked
		private void btClose_Click(object sender, System.EventArgs e)
		{
			// The owner clears its own About state and takes back the tray menu before the
			// fade-out begins.
			frmOwner.HideAboutForm();
		}

		// opens the clicked address, the website or a new mail
		private void llLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The link's shown text is passed unchanged to Process.Start, so what the label shows
			// and what gets launched are the same string.
			System.Diagnostics.Process.Start(((LinkLabel) sender).Text);
		}

		// timer responsible for opacity adjustment
		private void tmrRefresh_Tick(object sender, EventArgs e)
		{
			if (bOpening)
			{
				// Starting from 0, about thirty steps of 0.03 reach 0.9, so the fade-in lasts
				// roughly thirty timer intervals.
				if (Opacity < .9)
				{
					Opacity += .03;
				}
				else
				{
					bOpening = false;
					tmrRefresh.Stop();
				}
			}
			else if (bClosing)
			{
				if (Opacity > 0)
				{
					Opacity -= .03;
				}
				else
				{
					// Close disposes this form, so showing About again needs a new instance.
					Opacity = 0;
					this.Visible = false;
					bClosing = false;
					tmrRefresh.Stop();
					Close();
				}
			}
		}

		// does a series of things to show the about form
		public void ShowAboutForm()
		{
			bOpening = true;
			// The opacity drops to zero before the form becomes visible, so it never flashes at
			// full strength.
			Opacity = 0;
			this.Visible = true;
			TopMost = true;
			tmrRefresh.Start();
		}

		// does a series of things to hide the about form
		public void HideAboutForm()
		{
			// A fade-in still under way would stop the timer before the fade-out ran.
			bOpening = false;
			bClosing = true;
			tmrRefresh.Start();
		}
	}
}
