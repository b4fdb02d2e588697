// Logger.cs
//
// Writes an XML log of the user's writing: one element an event, each with the time in ticks.
// The program's log holds corners, slips, recognition hypotheses, words and strokes; the
// recognizer's log holds its recognitions. A Logger that is not open writes nothing.

using System;
using System.Xml;

using WobbrockLib;

namespace EdgeWrite.Desktop
{
	public class Logger
	{
		private XmlTextWriter _writer;

		public bool IsOpen
		{
			get { return _writer != null; }
		}

		/// <summary>
		/// Creates the file and starts the document; false where it cannot.
		/// </summary>
		public bool Open( string path )
		{
			Close();
			try
			{
				_writer = new XmlTextWriter( path, System.Text.Encoding.UTF8 );
				_writer.Formatting = Formatting.Indented;
				_writer.WriteStartDocument();
				_writer.WriteStartElement( "log" );
				return true;
			}
			catch( Exception e )
			{
				Console.WriteLine( "{0}", e );
				_writer = null;
				return false;
			}
		}

		public void Close()
		{
			if( _writer != null )
			{
				_writer.WriteEndDocument(); // closes the open elements
				_writer.Close();
				_writer = null;
			}
		}

		public void AddCorner( EwRegion corner, double average )
		{
			Write( "corner", "region", corner, "average", average );
		}

		public void AddSlip( EwRegion corner, double average )
		{
			Write( "slip", "region", corner, "average", average );
		}

		public void AddRec( char entry, ulong sequence, bool retried, bool produced, bool chosen )
		{
			Write( "rec", "entry", Text( entry.ToString() ), "sequence", Hex( sequence ), "retried", retried, "produced", produced, "chosen", chosen );
		}

		public void AddWord( string word, ulong sequence )
		{
			Write( "word", "entry", word, "sequence", Hex( sequence ) );
		}

		public void WriteStroke( char entry, ulong sequence, bool retried, bool produced )
		{
			Write( "stroke", "entry", Text( entry.ToString() ), "sequence", Hex( sequence ), "retried", retried, "produced", produced );
		}

		public void WriteStroke( string word, ulong sequence )
		{
			Write( "stroke", "entry", word, "sequence", Hex( sequence ) );
		}

		/// <summary>
		/// A recognition and how long it took, in ticks.
		/// </summary>
		public void AddRecognition( string entry, ulong sequence, bool retried, bool produced, long ticks )
		{
			Write( "recognize", "entry", Text( entry ), "sequence", Hex( sequence ), "retried", retried, "produced", produced, "duration", ticks );
		}

		/// <summary>
		/// Writes an element with the time and the given attribute names and values.
		/// </summary>
		private void Write( string element, params object[] attributes )
		{
			if( _writer == null )
				return;
			_writer.WriteStartElement( element );
			_writer.WriteAttributeString( "ticks", TimeEx.NowTicks.ToString() );
			for( int i = 0; i < attributes.Length; i += 2 )
				_writer.WriteAttributeString( (string)attributes[i], Convert.ToString( attributes[i + 1], System.Globalization.CultureInfo.InvariantCulture ) );
			_writer.WriteEndElement();
			_writer.Flush();
		}

		private static string Hex( ulong sequence )
		{
			return "0x" + sequence.ToString( "X" );
		}

		/// <summary>
		/// Control characters, which XML cannot hold, are written as their code.
		/// </summary>
		private static string Text( string entry )
		{
			return entry.Length == 1 && Char.IsControl( entry[0] ) ? "U+" + ( (int)entry[0] ).ToString( "X4" ) : entry;
		}
	}
}
