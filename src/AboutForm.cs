// AboutForm.cs

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;

namespace EdgeWrite.Desktop
{
	/// <summary>
	/// Dialog box that shows the application icon, read-only text from the form's resources and a
	/// clickable link; the OK button closes it with DialogResult.OK.
	/// </summary>
	public class AboutForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.PictureBox Picture;
		private System.Windows.Forms.TextBox Info;
		private System.Windows.Forms.Button OK;
		private System.Windows.Forms.LinkLabel Link;

		public AboutForm()
		{
			InitializeComponent();
		}

		private void AboutForm_Load(object sender, System.EventArgs e)
		{
			// The icon comes from an embedded resource named relative to AboutForm's namespace;
			// resizing Picture to the icon's own size replaces the designer's fixed 32x32.
			Icon app = new Icon( typeof( AboutForm ), "rsc.App.ico" );
			Picture.Size = new Size( app.Width, app.Height );
			Picture.Image = app.ToBitmap();
		}

		private void Link_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
            // The link's text is the target: editing Link.Text changes what is launched.
            System.Diagnostics.Process.Start( Link.Text );
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are disposed only on explicit Dispose, not from finalization.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutForm));
			this.Picture = new System.Windows.Forms.PictureBox();
			this.Info = new System.Windows.Forms.TextBox();
			this.OK = new System.Windows.Forms.Button();
			this.Link = new System.Windows.Forms.LinkLabel();
			((System.ComponentModel.ISupportInitialize)(this.Picture)).BeginInit();
			this.SuspendLayout();
			// 
			// Picture
			// 
			this.Picture.BackColor = System.Drawing.SystemColors.Control;
			this.Picture.Location = new System.Drawing.Point(16, 8);
			this.Picture.Name = "Picture";
			this.Picture.Size = new System.Drawing.Size(32, 32);
			this.Picture.TabIndex = 0;
			this.Picture.TabStop = false;
			// 
			// Info
			// 
			this.Info.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.Info.Location = new System.Drawing.Point(56, 8);
			this.Info.Multiline = true;
			this.Info.Name = "Info";
			this.Info.ReadOnly = true;
			this.Info.Size = new System.Drawing.Size(160, 166);
			this.Info.TabIndex = 1;
			this.Info.Text = resources.GetString("Info.Text");
			// 
			// OK
			// 
			this.OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OK.Location = new System.Drawing.Point(81, 174);
			this.OK.Name = "OK";
			this.OK.Size = new System.Drawing.Size(72, 23);
			this.OK.TabIndex = 0;
			this.OK.Text = "OK";
			// 
			// Link
			// 
			this.Link.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.Link.Location = new System.Drawing.Point(40, 92);
			this.Link.Name = "Link";
			this.Link.Size = new System.Drawing.Size(180, 16);
			this.Link.TabIndex = 2;
			this.Link.TabStop = true;
			this.Link.Text = "http://edgetext.example/ewrite/";
			this.Link.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.Link_LinkClicked);
			// 
			// AboutForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(234, 204);
			this.Controls.Add(this.Link);
			this.Controls.Add(this.OK);
			this.Controls.Add(this.Info);
			this.Controls.Add(this.Picture);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "About";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.AboutForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.Picture)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
