// OptionsForm.cs

using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace EdgeWrite.Desktop
{
	/// <summary>
	/// Options dialog: one labelled control for each setting. It edits a copy; Prefs holds the
	/// edited options after OK.
	/// </summary>
	public class OptionsForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Every setting of the program, saved beside the window's place.
		/// </summary>
		[Serializable]
		public class Options : ISerializable
		{
			/// <summary>
			/// The field names are the keys in the saved data, because GetObjectData writes each
			/// public field under its own name and the loading constructor looks fields up by that
			/// name. A renamed field therefore loads nothing from data saved under its old name.
			/// </summary>
			public int Radius, Timeout, MouseSpeed, Diagonals, Rotation; // Timeout in ms, Rotation in degrees
			public bool ReflectHoriz, ReflectVert, ShowAxes, ToMouse, Transparent, HideCursor, PlaySound,
				MinRelease, Topmost, Taskbar, NoModes, NoAccents, ActivateLogs, ActivateWords;
			public string LogFolder, VfreqFile, Id3gramFile, UfreqFile;
			/// <summary>
			/// The index order matches HotButtonBoxes. The dialog's constructor reads one entry for
			/// each of the seven boxes, so the array must hold at least seven.
			/// </summary>
			public bool[] HotButtons = new bool[7]; // left, right, middle, X1, X2 buttons, F11, F12 keys
			/// <summary>
			/// The index order matches HotCornerBoxes. DefaultPrefs leaves all four false.
			/// </summary>
			public bool[] HotCorners = new bool[4]; // upper-left, upper-right, lower-left, lower-right

			public Options()
			{
			}

			/// <summary>
			/// Field initializers run before this body. A field with no saved entry therefore keeps
			/// its initializer value (the two arrays) or its type's default (0, false, null), not
			/// the value from DefaultPrefs.
			/// </summary>
			public Options( SerializationInfo info, StreamingContext context )
			{
				foreach( SerializationEntry entry in info )
				{
					// An entry whose name matches no public field is skipped rather than failing
					// the load.
					System.Reflection.FieldInfo field = typeof( Options ).GetField( entry.Name );
					// SetValue needs the saved value to have the field's own type.
					if( field != null )
						field.SetValue( this, entry.Value );
				}
			}

			/// <summary>
			/// Each field under its own name.
			/// </summary>
			public void GetObjectData( SerializationInfo info, StreamingContext context )
			{
				// GetFields() with no flags returns the public fields. Options has no static
				// fields, so this covers every setting. Order does not matter because the fields
				// are read back by name.
				foreach( System.Reflection.FieldInfo field in typeof( Options ).GetFields() )
					info.AddValue( field.Name, field.GetValue( this ) );
			}
		}

		/// <summary>
		/// New options with the defaults.
		/// </summary>
		public static Options DefaultPrefs
		{
			get
			{
				// The default word files sit in the folder of the running assembly.
				string folder = Path.GetDirectoryName( typeof( OptionsForm ).Assembly.Location );
				Options o = new Options();
				o.Radius = 66;
				o.Timeout = 500;
				o.MouseSpeed = 10;
				o.Diagonals = 60;
				o.Rotation = 0;
				o.ReflectVert = true; // so that a move down and to the right reaches SE
				o.HideCursor = true;
				o.PlaySound = true;
				o.Topmost = true;
				o.Taskbar = true;
				o.LogFolder = String.Empty;
				o.VfreqFile = Path.Combine( folder, "words.vfreq" );
				o.Id3gramFile = String.Empty;
				o.UfreqFile = Path.Combine( folder, "user.ufreq" );
				// In HotButtons order, this turns on the middle button, F11 and F12.
				o.HotButtons = new bool[] { false, false, true, false, false, true, true };
				return o;
			}
		}

		/// <summary>
		/// This stays null until OK is clicked, so Prefs is null after Cancel or after the dialog
		/// is closed another way.
		/// </summary>
		private Options _prefs;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.Label RadiusLabel;
		private System.Windows.Forms.NumericUpDown Radius;
		private System.Windows.Forms.Label TimeoutLabel;
		private System.Windows.Forms.NumericUpDown Timeout;
		private System.Windows.Forms.Label MouseSpeedLabel;
		private System.Windows.Forms.NumericUpDown MouseSpeed;
		private System.Windows.Forms.Label DiagonalsLabel;
		private System.Windows.Forms.NumericUpDown Diagonals;
		private System.Windows.Forms.Label RotationLabel;
		private System.Windows.Forms.NumericUpDown Rotation;
		private System.Windows.Forms.CheckBox ReflectHoriz;
		private System.Windows.Forms.CheckBox ReflectVert;
		private System.Windows.Forms.CheckBox ShowAxes;
		private System.Windows.Forms.CheckBox ToMouse;
		private System.Windows.Forms.CheckBox Transparent;
		private System.Windows.Forms.CheckBox HideCursor;
		private System.Windows.Forms.CheckBox PlaySound;
		private System.Windows.Forms.CheckBox MinRelease;
		private System.Windows.Forms.CheckBox Topmost;
		private System.Windows.Forms.CheckBox Taskbar;
		private System.Windows.Forms.CheckBox NoModes;
		private System.Windows.Forms.CheckBox NoAccents;
		private System.Windows.Forms.Label HotButtonsLabel;
		private System.Windows.Forms.CheckBox HotLeft;
		private System.Windows.Forms.CheckBox HotRight;
		private System.Windows.Forms.CheckBox HotMiddle;
		private System.Windows.Forms.CheckBox HotX1;
		private System.Windows.Forms.CheckBox HotX2;
		private System.Windows.Forms.CheckBox HotF11;
		private System.Windows.Forms.CheckBox HotF12;
		private System.Windows.Forms.Label HotCornersLabel;
		private System.Windows.Forms.CheckBox HotUpperLeft;
		private System.Windows.Forms.CheckBox HotUpperRight;
		private System.Windows.Forms.CheckBox HotLowerLeft;
		private System.Windows.Forms.CheckBox HotLowerRight;
		private System.Windows.Forms.CheckBox ActivateLogs;
		private System.Windows.Forms.CheckBox ActivateWords;
		private System.Windows.Forms.Label LogFolderLabel;
		private System.Windows.Forms.TextBox LogFolder;
		private System.Windows.Forms.Label VfreqFileLabel;
		private System.Windows.Forms.TextBox VfreqFile;
		private System.Windows.Forms.Label Id3gramFileLabel;
		private System.Windows.Forms.TextBox Id3gramFile;
		private System.Windows.Forms.Label UfreqFileLabel;
		private System.Windows.Forms.TextBox UfreqFile;
		private System.Windows.Forms.Button OK;
		private System.Windows.Forms.Button Cancel;

		/// <summary>
		/// Each NumericUpDown rejects a value outside its range: Radius 59–300, Timeout 100–5000,
		/// MouseSpeed 1–20, Diagonals 10–90, Rotation 0–359. Options loaded without one of these
		/// fields hold 0 there, which Radius, Timeout, MouseSpeed and Diagonals do not accept.
		/// </summary>
		public OptionsForm( Options o )
		{
			InitializeComponent();

			Radius.Value = o.Radius;
			Timeout.Value = o.Timeout;
			MouseSpeed.Value = o.MouseSpeed;
			Diagonals.Value = o.Diagonals;
			Rotation.Value = o.Rotation;
			ReflectHoriz.Checked = o.ReflectHoriz;
			ReflectVert.Checked = o.ReflectVert;
			ShowAxes.Checked = o.ShowAxes;
			ToMouse.Checked = o.ToMouse;
			Transparent.Checked = o.Transparent;
			HideCursor.Checked = o.HideCursor;
			PlaySound.Checked = o.PlaySound;
			MinRelease.Checked = o.MinRelease;
			Topmost.Checked = o.Topmost;
			Taskbar.Checked = o.Taskbar;
			NoModes.Checked = o.NoModes;
			NoAccents.Checked = o.NoAccents;
			ActivateLogs.Checked = o.ActivateLogs;
			ActivateWords.Checked = o.ActivateWords;
			LogFolder.Text = o.LogFolder;
			VfreqFile.Text = o.VfreqFile;
			Id3gramFile.Text = o.Id3gramFile;
			UfreqFile.Text = o.UfreqFile;
			// The loops run over the boxes, so they read the first seven and the first four
			// entries of the arrays and ignore any extra entries.
			CheckBox[] buttons = HotButtonBoxes, corners = HotCornerBoxes;
			for( int i = 0; i < buttons.Length; i++ ) buttons[i].Checked = o.HotButtons[i];
			for( int i = 0; i < corners.Length; i++ ) corners[i].Checked = o.HotCorners[i];
		}

		/// <summary>
		/// The edited options after OK.
		/// </summary>
		public Options Prefs
		{
			get { return _prefs; }
		}

		/// <summary>
		/// A new array is built on each call, in a fixed order. The constructor and OK_Click both
		/// index through it, so reordering it changes which saved flag belongs to which box.
		/// </summary>
		private CheckBox[] HotButtonBoxes
		{
			get { return new CheckBox[] { HotLeft, HotRight, HotMiddle, HotX1, HotX2, HotF11, HotF12 }; }
		}

		private CheckBox[] HotCornerBoxes
		{
			get { return new CheckBox[] { HotUpperLeft, HotUpperRight, HotLowerLeft, HotLowerRight }; }
		}

		/// <summary>
		/// The OK button's DialogResult closes the dialog after this handler runs. The handler
		/// builds a fresh Options instead of changing the one passed to the constructor, so the
		/// caller's copy is untouched whichever button is pressed.
		/// </summary>
		private void OK_Click(object sender, System.EventArgs e)
		{
			Options o = new Options();
			// Value is a decimal, and the casts keep whole numbers because the controls show no
			// decimal places. For example, a Radius of 66 stays 66.
			o.Radius = (int)Radius.Value;
			o.Timeout = (int)Timeout.Value;
			o.MouseSpeed = (int)MouseSpeed.Value;
			o.Diagonals = (int)Diagonals.Value;
			o.Rotation = (int)Rotation.Value;
			o.ReflectHoriz = ReflectHoriz.Checked;
			o.ReflectVert = ReflectVert.Checked;
			o.ShowAxes = ShowAxes.Checked;
			o.ToMouse = ToMouse.Checked;
			o.Transparent = Transparent.Checked;
			o.HideCursor = HideCursor.Checked;
			o.PlaySound = PlaySound.Checked;
			o.MinRelease = MinRelease.Checked;
			o.Topmost = Topmost.Checked;
			o.Taskbar = Taskbar.Checked;
			o.NoModes = NoModes.Checked;
			o.NoAccents = NoAccents.Checked;
			o.ActivateLogs = ActivateLogs.Checked;
			o.ActivateWords = ActivateWords.Checked;
			o.LogFolder = LogFolder.Text;
			o.VfreqFile = VfreqFile.Text;
			o.Id3gramFile = Id3gramFile.Text;
			o.UfreqFile = UfreqFile.Text;
			CheckBox[] buttons = HotButtonBoxes, corners = HotCornerBoxes;
			// new Options() supplies arrays of seven and four entries, which matches the box
			// counts, so these indexes stay in range.
			for( int i = 0; i < buttons.Length; i++ ) o.HotButtons[i] = buttons[i].Checked;
			for( int i = 0; i < corners.Length; i++ ) o.HotCorners[i] = corners[i].Checked;
			// _prefs is set only here, and Prefs returns it.
			_prefs = o;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// The base form disposes its own child controls. This method adds only the components
			// container.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.RadiusLabel = new System.Windows.Forms.Label();
			this.Radius = new System.Windows.Forms.NumericUpDown();
			this.TimeoutLabel = new System.Windows.Forms.Label();
			this.Timeout = new System.Windows.Forms.NumericUpDown();
			this.MouseSpeedLabel = new System.Windows.Forms.Label();
			this.MouseSpeed = new System.Windows.Forms.NumericUpDown();
			this.DiagonalsLabel = new System.Windows.Forms.Label();
			this.Diagonals = new System.Windows.Forms.NumericUpDown();
			this.RotationLabel = new System.Windows.Forms.Label();
			this.Rotation = new System.Windows.Forms.NumericUpDown();
			this.ReflectHoriz = new System.Windows.Forms.CheckBox();
			this.ReflectVert = new System.Windows.Forms.CheckBox();
			this.ShowAxes = new System.Windows.Forms.CheckBox();
			this.ToMouse = new System.Windows.Forms.CheckBox();
			this.Transparent = new System.Windows.Forms.CheckBox();
			this.HideCursor = new System.Windows.Forms.CheckBox();
			this.PlaySound = new System.Windows.Forms.CheckBox();
			this.MinRelease = new System.Windows.Forms.CheckBox();
			this.Topmost = new System.Windows.Forms.CheckBox();
			this.Taskbar = new System.Windows.Forms.CheckBox();
			this.NoModes = new System.Windows.Forms.CheckBox();
			this.NoAccents = new System.Windows.Forms.CheckBox();
			this.HotButtonsLabel = new System.Windows.Forms.Label();
			this.HotLeft = new System.Windows.Forms.CheckBox();
			this.HotRight = new System.Windows.Forms.CheckBox();
			this.HotMiddle = new System.Windows.Forms.CheckBox();
			this.HotX1 = new System.Windows.Forms.CheckBox();
			this.HotX2 = new System.Windows.Forms.CheckBox();
			this.HotF11 = new System.Windows.Forms.CheckBox();
			this.HotF12 = new System.Windows.Forms.CheckBox();
			this.HotCornersLabel = new System.Windows.Forms.Label();
			this.HotUpperLeft = new System.Windows.Forms.CheckBox();
			this.HotUpperRight = new System.Windows.Forms.CheckBox();
			this.HotLowerLeft = new System.Windows.Forms.CheckBox();
			this.HotLowerRight = new System.Windows.Forms.CheckBox();
			this.ActivateLogs = new System.Windows.Forms.CheckBox();
			this.ActivateWords = new System.Windows.Forms.CheckBox();
			this.LogFolderLabel = new System.Windows.Forms.Label();
			this.LogFolder = new System.Windows.Forms.TextBox();
			this.VfreqFileLabel = new System.Windows.Forms.Label();
			this.VfreqFile = new System.Windows.Forms.TextBox();
			this.Id3gramFileLabel = new System.Windows.Forms.Label();
			this.Id3gramFile = new System.Windows.Forms.TextBox();
			this.UfreqFileLabel = new System.Windows.Forms.Label();
			this.UfreqFile = new System.Windows.Forms.TextBox();
			this.OK = new System.Windows.Forms.Button();
			this.Cancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.Radius)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Timeout)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.MouseSpeed)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Diagonals)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Rotation)).BeginInit();
			this.SuspendLayout();
			// 
			// RadiusLabel
			// 
			this.RadiusLabel.Text = "Radius (pixels)";
			this.RadiusLabel.Location = new System.Drawing.Point(12, 14);
			this.RadiusLabel.Name = "RadiusLabel";
			this.RadiusLabel.Size = new System.Drawing.Size(120, 16);
			this.RadiusLabel.TabIndex = 1;
			// 
			// Radius
			// 
			this.Radius.Maximum = new decimal(new int[] {300, 0, 0, 0});
			this.Radius.Minimum = new decimal(new int[] {59, 0, 0, 0});
			this.Radius.Location = new System.Drawing.Point(136, 12);
			this.Radius.Name = "Radius";
			this.Radius.Size = new System.Drawing.Size(64, 20);
			this.Radius.TabIndex = 2;
			// 
			// TimeoutLabel
			// 
			this.TimeoutLabel.Text = "Dwell timeout (ms)";
			this.TimeoutLabel.Location = new System.Drawing.Point(12, 40);
			this.TimeoutLabel.Name = "TimeoutLabel";
			this.TimeoutLabel.Size = new System.Drawing.Size(120, 16);
			this.TimeoutLabel.TabIndex = 3;
			// 
			// Timeout
			// 
			this.Timeout.Maximum = new decimal(new int[] {5000, 0, 0, 0});
			this.Timeout.Minimum = new decimal(new int[] {100, 0, 0, 0});
			this.Timeout.Location = new System.Drawing.Point(136, 38);
			this.Timeout.Name = "Timeout";
			this.Timeout.Size = new System.Drawing.Size(64, 20);
			this.Timeout.TabIndex = 4;
			// 
			// MouseSpeedLabel
			// 
			this.MouseSpeedLabel.Text = "Mouse speed";
			this.MouseSpeedLabel.Location = new System.Drawing.Point(12, 66);
			this.MouseSpeedLabel.Name = "MouseSpeedLabel";
			this.MouseSpeedLabel.Size = new System.Drawing.Size(120, 16);
			this.MouseSpeedLabel.TabIndex = 5;
			// 
			// MouseSpeed
			// 
			this.MouseSpeed.Maximum = new decimal(new int[] {20, 0, 0, 0});
			this.MouseSpeed.Minimum = new decimal(new int[] {1, 0, 0, 0});
			this.MouseSpeed.Location = new System.Drawing.Point(136, 64);
			this.MouseSpeed.Name = "MouseSpeed";
			this.MouseSpeed.Size = new System.Drawing.Size(64, 20);
			this.MouseSpeed.TabIndex = 6;
			// 
			// DiagonalsLabel
			// 
			this.DiagonalsLabel.Text = "Diagonals (degrees)";
			this.DiagonalsLabel.Location = new System.Drawing.Point(12, 92);
			this.DiagonalsLabel.Name = "DiagonalsLabel";
			this.DiagonalsLabel.Size = new System.Drawing.Size(120, 16);
			this.DiagonalsLabel.TabIndex = 7;
			// 
			// Diagonals
			// 
			this.Diagonals.Maximum = new decimal(new int[] {90, 0, 0, 0});
			this.Diagonals.Minimum = new decimal(new int[] {10, 0, 0, 0});
			this.Diagonals.Location = new System.Drawing.Point(136, 90);
			this.Diagonals.Name = "Diagonals";
			this.Diagonals.Size = new System.Drawing.Size(64, 20);
			this.Diagonals.TabIndex = 8;
			// 
			// RotationLabel
			// 
			this.RotationLabel.Text = "Rotation (degrees)";
			this.RotationLabel.Location = new System.Drawing.Point(12, 118);
			this.RotationLabel.Name = "RotationLabel";
			this.RotationLabel.Size = new System.Drawing.Size(120, 16);
			this.RotationLabel.TabIndex = 9;
			// 
			// Rotation
			// 
			this.Rotation.Maximum = new decimal(new int[] {359, 0, 0, 0});
			this.Rotation.Minimum = new decimal(new int[] {0, 0, 0, 0});
			this.Rotation.Location = new System.Drawing.Point(136, 116);
			this.Rotation.Name = "Rotation";
			this.Rotation.Size = new System.Drawing.Size(64, 20);
			this.Rotation.TabIndex = 10;
			// 
			// ReflectHoriz
			// 
			this.ReflectHoriz.Text = "Reflect horizontally";
			this.ReflectHoriz.Location = new System.Drawing.Point(12, 142);
			this.ReflectHoriz.Name = "ReflectHoriz";
			this.ReflectHoriz.Size = new System.Drawing.Size(190, 20);
			this.ReflectHoriz.TabIndex = 11;
			// 
			// ReflectVert
			// 
			this.ReflectVert.Text = "Reflect vertically";
			this.ReflectVert.Location = new System.Drawing.Point(12, 164);
			this.ReflectVert.Name = "ReflectVert";
			this.ReflectVert.Size = new System.Drawing.Size(190, 20);
			this.ReflectVert.TabIndex = 12;
			// 
			// ShowAxes
			// 
			this.ShowAxes.Text = "Show axes";
			this.ShowAxes.Location = new System.Drawing.Point(12, 186);
			this.ShowAxes.Name = "ShowAxes";
			this.ShowAxes.Size = new System.Drawing.Size(190, 20);
			this.ShowAxes.TabIndex = 13;
			// 
			// ToMouse
			// 
			this.ToMouse.Text = "Move to the mouse on capture";
			this.ToMouse.Location = new System.Drawing.Point(12, 208);
			this.ToMouse.Name = "ToMouse";
			this.ToMouse.Size = new System.Drawing.Size(190, 20);
			this.ToMouse.TabIndex = 14;
			// 
			// Transparent
			// 
			this.Transparent.Text = "Transparent while captured";
			this.Transparent.Location = new System.Drawing.Point(12, 230);
			this.Transparent.Name = "Transparent";
			this.Transparent.Size = new System.Drawing.Size(190, 20);
			this.Transparent.TabIndex = 15;
			// 
			// HideCursor
			// 
			this.HideCursor.Text = "Hide the cursor while captured";
			this.HideCursor.Location = new System.Drawing.Point(12, 252);
			this.HideCursor.Name = "HideCursor";
			this.HideCursor.Size = new System.Drawing.Size(190, 20);
			this.HideCursor.TabIndex = 16;
			// 
			// PlaySound
			// 
			this.PlaySound.Text = "Play sounds";
			this.PlaySound.Location = new System.Drawing.Point(12, 274);
			this.PlaySound.Name = "PlaySound";
			this.PlaySound.Size = new System.Drawing.Size(190, 20);
			this.PlaySound.TabIndex = 17;
			// 
			// MinRelease
			// 
			this.MinRelease.Text = "Minimize on release";
			this.MinRelease.Location = new System.Drawing.Point(220, 12);
			this.MinRelease.Name = "MinRelease";
			this.MinRelease.Size = new System.Drawing.Size(190, 20);
			this.MinRelease.TabIndex = 18;
			// 
			// Topmost
			// 
			this.Topmost.Text = "Always on top";
			this.Topmost.Location = new System.Drawing.Point(220, 34);
			this.Topmost.Name = "Topmost";
			this.Topmost.Size = new System.Drawing.Size(190, 20);
			this.Topmost.TabIndex = 19;
			// 
			// Taskbar
			// 
			this.Taskbar.Text = "Show in the taskbar";
			this.Taskbar.Location = new System.Drawing.Point(220, 56);
			this.Taskbar.Name = "Taskbar";
			this.Taskbar.Size = new System.Drawing.Size(190, 20);
			this.Taskbar.TabIndex = 20;
			// 
			// NoModes
			// 
			this.NoModes.Text = "No modes";
			this.NoModes.Location = new System.Drawing.Point(220, 78);
			this.NoModes.Name = "NoModes";
			this.NoModes.Size = new System.Drawing.Size(190, 20);
			this.NoModes.TabIndex = 21;
			// 
			// NoAccents
			// 
			this.NoAccents.Text = "No accents";
			this.NoAccents.Location = new System.Drawing.Point(220, 100);
			this.NoAccents.Name = "NoAccents";
			this.NoAccents.Size = new System.Drawing.Size(190, 20);
			this.NoAccents.TabIndex = 22;
			// 
			// HotButtonsLabel
			// 
			this.HotButtonsLabel.Text = "Hot buttons:";
			this.HotButtonsLabel.Location = new System.Drawing.Point(220, 128);
			this.HotButtonsLabel.Name = "HotButtonsLabel";
			this.HotButtonsLabel.Size = new System.Drawing.Size(120, 16);
			this.HotButtonsLabel.TabIndex = 23;
			// 
			// HotLeft
			// 
			this.HotLeft.Text = "Left";
			this.HotLeft.Location = new System.Drawing.Point(220, 148);
			this.HotLeft.Name = "HotLeft";
			this.HotLeft.Size = new System.Drawing.Size(60, 20);
			this.HotLeft.TabIndex = 24;
			// 
			// HotRight
			// 
			this.HotRight.Text = "Right";
			this.HotRight.Location = new System.Drawing.Point(280, 148);
			this.HotRight.Name = "HotRight";
			this.HotRight.Size = new System.Drawing.Size(60, 20);
			this.HotRight.TabIndex = 25;
			// 
			// HotMiddle
			// 
			this.HotMiddle.Text = "Middle";
			this.HotMiddle.Location = new System.Drawing.Point(340, 148);
			this.HotMiddle.Name = "HotMiddle";
			this.HotMiddle.Size = new System.Drawing.Size(60, 20);
			this.HotMiddle.TabIndex = 26;
			// 
			// HotX1
			// 
			this.HotX1.Text = "X1";
			this.HotX1.Location = new System.Drawing.Point(400, 148);
			this.HotX1.Name = "HotX1";
			this.HotX1.Size = new System.Drawing.Size(60, 20);
			this.HotX1.TabIndex = 27;
			// 
			// HotX2
			// 
			this.HotX2.Text = "X2";
			this.HotX2.Location = new System.Drawing.Point(220, 170);
			this.HotX2.Name = "HotX2";
			this.HotX2.Size = new System.Drawing.Size(60, 20);
			this.HotX2.TabIndex = 28;
			// 
			// HotF11
			// 
			this.HotF11.Text = "F11";
			this.HotF11.Location = new System.Drawing.Point(280, 170);
			this.HotF11.Name = "HotF11";
			this.HotF11.Size = new System.Drawing.Size(60, 20);
			this.HotF11.TabIndex = 29;
			// 
			// HotF12
			// 
			this.HotF12.Text = "F12";
			this.HotF12.Location = new System.Drawing.Point(340, 170);
			this.HotF12.Name = "HotF12";
			this.HotF12.Size = new System.Drawing.Size(60, 20);
			this.HotF12.TabIndex = 30;
			// 
			// HotCornersLabel
			// 
			this.HotCornersLabel.Text = "Hot corners:";
			this.HotCornersLabel.Location = new System.Drawing.Point(220, 202);
			this.HotCornersLabel.Name = "HotCornersLabel";
			this.HotCornersLabel.Size = new System.Drawing.Size(120, 16);
			this.HotCornersLabel.TabIndex = 31;
			// 
			// HotUpperLeft
			// 
			this.HotUpperLeft.Text = "Upper-left";
			this.HotUpperLeft.Location = new System.Drawing.Point(220, 222);
			this.HotUpperLeft.Name = "HotUpperLeft";
			this.HotUpperLeft.Size = new System.Drawing.Size(110, 20);
			this.HotUpperLeft.TabIndex = 32;
			// 
			// HotUpperRight
			// 
			this.HotUpperRight.Text = "Upper-right";
			this.HotUpperRight.Location = new System.Drawing.Point(330, 222);
			this.HotUpperRight.Name = "HotUpperRight";
			this.HotUpperRight.Size = new System.Drawing.Size(110, 20);
			this.HotUpperRight.TabIndex = 33;
			// 
			// HotLowerLeft
			// 
			this.HotLowerLeft.Text = "Lower-left";
			this.HotLowerLeft.Location = new System.Drawing.Point(220, 244);
			this.HotLowerLeft.Name = "HotLowerLeft";
			this.HotLowerLeft.Size = new System.Drawing.Size(110, 20);
			this.HotLowerLeft.TabIndex = 34;
			// 
			// HotLowerRight
			// 
			this.HotLowerRight.Text = "Lower-right";
			this.HotLowerRight.Location = new System.Drawing.Point(330, 244);
			this.HotLowerRight.Name = "HotLowerRight";
			this.HotLowerRight.Size = new System.Drawing.Size(110, 20);
			this.HotLowerRight.TabIndex = 35;
			// 
			// ActivateLogs
			// 
			this.ActivateLogs.Text = "Activate logs";
			this.ActivateLogs.Location = new System.Drawing.Point(12, 304);
			this.ActivateLogs.Name = "ActivateLogs";
			this.ActivateLogs.Size = new System.Drawing.Size(190, 20);
			this.ActivateLogs.TabIndex = 36;
			// 
			// ActivateWords
			// 
			this.ActivateWords.Text = "Activate words";
			this.ActivateWords.Location = new System.Drawing.Point(220, 304);
			this.ActivateWords.Name = "ActivateWords";
			this.ActivateWords.Size = new System.Drawing.Size(190, 20);
			this.ActivateWords.TabIndex = 37;
			// 
			// LogFolderLabel
			// 
			this.LogFolderLabel.Text = "Log folder";
			this.LogFolderLabel.Location = new System.Drawing.Point(12, 332);
			this.LogFolderLabel.Name = "LogFolderLabel";
			this.LogFolderLabel.Size = new System.Drawing.Size(120, 16);
			this.LogFolderLabel.TabIndex = 38;
			// 
			// LogFolder
			// 
			this.LogFolder.Location = new System.Drawing.Point(136, 330);
			this.LogFolder.Name = "LogFolder";
			this.LogFolder.Size = new System.Drawing.Size(300, 20);
			this.LogFolder.TabIndex = 39;
			// 
			// VfreqFileLabel
			// 
			this.VfreqFileLabel.Text = "Word file";
			this.VfreqFileLabel.Location = new System.Drawing.Point(12, 358);
			this.VfreqFileLabel.Name = "VfreqFileLabel";
			this.VfreqFileLabel.Size = new System.Drawing.Size(120, 16);
			this.VfreqFileLabel.TabIndex = 40;
			// 
			// VfreqFile
			// 
			this.VfreqFile.Location = new System.Drawing.Point(136, 356);
			this.VfreqFile.Name = "VfreqFile";
			this.VfreqFile.Size = new System.Drawing.Size(300, 20);
			this.VfreqFile.TabIndex = 41;
			// 
			// Id3gramFileLabel
			// 
			this.Id3gramFileLabel.Text = "Context file";
			this.Id3gramFileLabel.Location = new System.Drawing.Point(12, 384);
			this.Id3gramFileLabel.Name = "Id3gramFileLabel";
			this.Id3gramFileLabel.Size = new System.Drawing.Size(120, 16);
			this.Id3gramFileLabel.TabIndex = 42;
			// 
			// Id3gramFile
			// 
			this.Id3gramFile.Location = new System.Drawing.Point(136, 382);
			this.Id3gramFile.Name = "Id3gramFile";
			this.Id3gramFile.Size = new System.Drawing.Size(300, 20);
			this.Id3gramFile.TabIndex = 43;
			// 
			// UfreqFileLabel
			// 
			this.UfreqFileLabel.Text = "User word file";
			this.UfreqFileLabel.Location = new System.Drawing.Point(12, 410);
			this.UfreqFileLabel.Name = "UfreqFileLabel";
			this.UfreqFileLabel.Size = new System.Drawing.Size(120, 16);
			this.UfreqFileLabel.TabIndex = 44;
			// 
			// UfreqFile
			// 
			this.UfreqFile.Location = new System.Drawing.Point(136, 408);
			this.UfreqFile.Name = "UfreqFile";
			this.UfreqFile.Size = new System.Drawing.Size(300, 20);
			this.UfreqFile.TabIndex = 45;
			// 
			// OK
			// 
			this.OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OK.Text = "OK";
			this.OK.Click += new System.EventHandler(this.OK_Click);
			this.OK.Location = new System.Drawing.Point(280, 442);
			this.OK.Name = "OK";
			this.OK.Size = new System.Drawing.Size(75, 23);
			this.OK.TabIndex = 46;
			// 
			// Cancel
			// 
			this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Cancel.Text = "Cancel";
			this.Cancel.Location = new System.Drawing.Point(362, 442);
			this.Cancel.Name = "Cancel";
			this.Cancel.Size = new System.Drawing.Size(75, 23);
			this.Cancel.TabIndex = 47;
			// 
			// OptionsForm
			// 
			this.AcceptButton = this.OK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.Cancel;
			this.ClientSize = new System.Drawing.Size(450, 477);
			this.Controls.Add(this.Cancel);
			this.Controls.Add(this.OK);
			this.Controls.Add(this.UfreqFile);
			this.Controls.Add(this.UfreqFileLabel);
			this.Controls.Add(this.Id3gramFile);
			this.Controls.Add(this.Id3gramFileLabel);
			this.Controls.Add(this.VfreqFile);
			this.Controls.Add(this.VfreqFileLabel);
			this.Controls.Add(this.LogFolder);
			this.Controls.Add(this.LogFolderLabel);
			this.Controls.Add(this.ActivateWords);
			this.Controls.Add(this.ActivateLogs);
			this.Controls.Add(this.HotLowerRight);
			this.Controls.Add(this.HotLowerLeft);
			this.Controls.Add(this.HotUpperRight);
			this.Controls.Add(this.HotUpperLeft);
			this.Controls.Add(this.HotCornersLabel);
			this.Controls.Add(this.HotF12);
			this.Controls.Add(this.HotF11);
			this.Controls.Add(this.HotX2);
			this.Controls.Add(this.HotX1);
			this.Controls.Add(this.HotMiddle);
			this.Controls.Add(this.HotRight);
			this.Controls.Add(this.HotLeft);
			this.Controls.Add(this.HotButtonsLabel);
			this.Controls.Add(this.NoAccents);
			this.Controls.Add(this.NoModes);
			this.Controls.Add(this.Taskbar);
			this.Controls.Add(this.Topmost);
			this.Controls.Add(this.MinRelease);
			this.Controls.Add(this.PlaySound);
			this.Controls.Add(this.HideCursor);
			this.Controls.Add(this.Transparent);
			this.Controls.Add(this.ToMouse);
			this.Controls.Add(this.ShowAxes);
			this.Controls.Add(this.ReflectVert);
			this.Controls.Add(this.ReflectHoriz);
			this.Controls.Add(this.Rotation);
			this.Controls.Add(this.RotationLabel);
			this.Controls.Add(this.Diagonals);
			this.Controls.Add(this.DiagonalsLabel);
			this.Controls.Add(this.MouseSpeed);
			this.Controls.Add(this.MouseSpeedLabel);
			this.Controls.Add(this.Timeout);
			this.Controls.Add(this.TimeoutLabel);
			this.Controls.Add(this.Radius);
			this.Controls.Add(this.RadiusLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Options";
			((System.ComponentModel.ISupportInitialize)(this.Radius)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Timeout)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.MouseSpeed)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Diagonals)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Rotation)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
