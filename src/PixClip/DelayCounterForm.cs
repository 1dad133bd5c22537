using System;
using System.Drawing;
using System.Windows.Forms;

namespace PixClip
{
	public sealed class DelayCounterForm : Form
	{
		// reference back to our owner form
		private MainForm frmOwner;

		// Seconds still shown on the counter
		private int iSecondsLeft;

		private System.Windows.Forms.Timer tmrCount;
		private Label lblCount;

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblCount = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblCount
			// 
			this.lblCount.BackColor = System.Drawing.Color.FromArgb(((Byte)(90)), ((Byte)(90)), ((Byte)(220)));
			this.lblCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblCount.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblCount.Font = new System.Drawing.Font("Tahoma", 20F, System.Drawing.FontStyle.Bold);
			this.lblCount.ForeColor = System.Drawing.Color.White;
			this.lblCount.Name = "lblCount";
			this.lblCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// DelayCounterForm
			// 
			this.ClientSize = new System.Drawing.Size(60, 60);
			this.ControlBox = false;
			this.Controls.Add(this.lblCount);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DelayCounterForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "PixClip";
			this.TopMost = true;
			this.ResumeLayout(false);
		}
		#endregion

		// class constructor
		public DelayCounterForm(MainForm frmOwner)
		{
			// save reference
			this.frmOwner = frmOwner;

			// build it
			InitializeComponent();

			// setup our count timer
			tmrCount = new Timer();
			tmrCount.Tick += new EventHandler(tmrCount_Tick);
		}

		// counts one second down, and closes the counter when the count ends
		private void tmrCount_Tick(object sender, EventArgs e)
		{
			// The first tick comes after half a second, then one every second, so the counter
			// closes half a second before the owner takes the clip and is not in it.
			tmrCount.Interval = 1000;
			iSecondsLeft--;
			if (iSecondsLeft > 0)
			{
				lblCount.Text = iSecondsLeft.ToString();
			}
			else
			{
				tmrCount.Stop();
				Close();
			}
		}

		// shows the counter with the owner's delay
		public void ShowDelayCounterForm()
		{
			iSecondsLeft = frmOwner.iDelayedCaptureTime;
			lblCount.Text = iSecondsLeft.ToString();
			tmrCount.Interval = 500;
			this.Visible = true;
			tmrCount.Start();
		}
	}
}
