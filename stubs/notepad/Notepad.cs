// Notepad.cs
//
// Stand-in for Windows' Notepad (see README.md): a small window with a text box.

using System;
using System.Windows.Forms;

static class Notepad
{
	[STAThread]
	static void Main()
	{
		Form form = new Form();
		form.Text = "Untitled - Notepad";
		TextBox text = new TextBox();
		text.Multiline = true;
		text.Dock = DockStyle.Fill;
		form.Controls.Add( text );
		Application.Run( form );
	}
}
