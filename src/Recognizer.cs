// Recognizer.cs
//
// Reads a stroke, the corners of the writing square that the user moves through, as an entry of
// the corner alphabet and produces it: a character or key is typed into the foreground window,
// a mode stroke makes the next stroke be read in the punctuation or extended table, an accent
// stroke puts its accent on the character just produced. Where the whole stroke matches nothing,
// it is read again without its first corner, and so on. A stroke that keeps going round the
// square scrolls the target instead. With the word engine started, the recognizer follows the
// word being written and offers completions of it in the corners.

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using WobbrockLib;
using WobbrockLib.Types;

namespace EdgeWrite.Desktop
{
	/// <summary>
	/// Regions of the writing square; a stroke packs its corners four bits apiece.
	/// </summary>
	[Flags]
	public enum EwRegion
	{
		None = 0x0,
		SW = 0x1,
		SE = 0x2,
		NE = 0x4,
		NW = 0x8,
		Full = 0xF,
		Corner = SW | SE | NE | NW,
		Center = 0x10,
		Southwest = SW,
		Southeast = SE,
		Northeast = NE,
		Northwest = NW
	}

	public enum EwMode
	{
		Normal,
		Punctuation,
		Extended
	}

	public class EwResult
	{
		public enum ResultType
		{
			None,
			Character,
			Key,
			Mode,
			Accent,
			Scroll,
			WordComplete
		}

		public readonly string Entry;     // what the stroke makes; "\0" where nothing
		public readonly ulong Sequence;   // the stroke
		public readonly bool Retried;     // matched only without its first corners
		public readonly bool Produced;    // a character, key or word comes of it
		public readonly ResultType Type;

		public EwResult( string entry, ulong sequence, bool retried, bool produced, ResultType type )
		{
			Entry = entry;
			Sequence = sequence;
			Retried = retried;
			Produced = produced;
			Type = type;
		}
	}

	public class Recognizer
	{
		// The alphabet's named entries stand in the table as one character each.
		private const char Space = ' ', Enter = '\r', Tab = '\t', Backspace = '\b', WordBackspace = '\u007F',
			Left = '\uE000', Right = '\uE001', WordLeft = '\uE002', WordRight = '\uE003', Home = '\uE004', End = '\uE005',
			PunctuationMode = '\uE010', ExtendedMode = '\uE011', CancelMode = '\uE012';
		// Accent strokes stand as the combining accents themselves.
		private const char Grave = '\u0300', Acute = '\u0301', Circumflex = '\u0302', Tilde = '\u0303',
			Umlaut = '\u0308', Ring = '\u030A', Cedilla = '\u0327';

		/// <summary>
		/// Each named entry's name and, for keys, its SendKeys code.
		/// </summary>
		private static readonly Dictionary<char, string[]> Named = new Dictionary<char, string[]>
		{
			{ Space, new[] { "SPACE", " " } },
			{ Enter, new[] { "ENTER", "{ENTER}" } },
			{ Tab, new[] { "TAB", "{TAB}" } },
			{ Backspace, new[] { "BACKSPACE", "{BACKSPACE}" } },
			{ WordBackspace, new[] { "WORD-BACKSPACE", "^+{LEFT}{BACKSPACE}" } },
			{ Left, new[] { "LEFT", "{LEFT}" } },
			{ Right, new[] { "RIGHT", "{RIGHT}" } },
			{ WordLeft, new[] { "WORD-LEFT", "^{LEFT}" } },
			{ WordRight, new[] { "WORD-RIGHT", "^{RIGHT}" } },
			{ Home, new[] { "HOME", "{HOME}" } },
			{ End, new[] { "END", "{END}" } },
			{ PunctuationMode, new[] { "PUNCTUATION-MODE", null } },
			{ ExtendedMode, new[] { "EXTENDED-MODE", null } },
			{ CancelMode, new[] { "CANCEL-MODE", null } },
			{ Grave, new[] { "ACCENT-GRAVE", null } },
			{ Acute, new[] { "ACCENT-ACUTE", null } },
			{ Circumflex, new[] { "ACCENT-CIRCUMFLEX", null } },
			{ Tilde, new[] { "ACCENT-TILDE", null } },
			{ Umlaut, new[] { "ACCENT-UMLAUT", null } },
			{ Ring, new[] { "ACCENT-RING", null } },
			{ Cedilla, new[] { "ACCENT-CEDILLA", null } },
		};

		/// <summary>
		/// The alphabet, one table a mode, indexed by EwMode: packed stroke to entry.
		/// </summary>
		internal static readonly Dictionary<ulong, char>[] Alphabet =
		{
			new Dictionary<ulong, char>(), new Dictionary<ulong, char>(), new Dictionary<ulong, char>()
		};

		private const int ScrollCorners = 7; // a ring this long starts scrolling
		private static readonly EwRegion[] WordCorners = { EwRegion.NW, EwRegion.NE, EwRegion.SW, EwRegion.SE };

		static Recognizer()
		{
			// normal mode
			Add( EwMode.Normal, 'a', 0x142, 0x1421, 0x182, 0x1821, 0x481242 );
			Add( EwMode.Normal, 'b', 0x8121, 0x81421, 0x81821, 0x12181, 0x142181, 0x18121, 0x184821, 0x184121, 0x8184821, 0x8184121, 0x848121 );
			Add( EwMode.Normal, 'c', 0x4812, 0x2184 );
			Add( EwMode.Normal, 'd', 0x4212, 0x42812, 0x42412, 0x281242, 0x21242, 0x18421, 0x818421 );
			Add( EwMode.Normal, 'e', 0x84812, 0x8482, 0x14812, 0x21841, 0x48412, 0x48212, 0x482, 0x412 );
			Add( EwMode.Normal, 'f', 0x481 );
			Add( EwMode.Normal, 'g', 0x48421, 0x4841, 0x484212, 0x481212, 0x4812421, 0x48124212, 0x482421, 0x4824212, 0x412421, 0x4124212, 0x418421, 0x4184212 );
			Add( EwMode.Normal, 'h', 0x8142, 0x81842, 0x8182 );
			Add( EwMode.Normal, 'i', 0x81 );
			Add( EwMode.Normal, 'j', 0x421 );
			Add( EwMode.Normal, 'k', 0x81412, 0x8141, 0x81812, 0x81212, 0x81482 );
			Add( EwMode.Normal, 'l', 0x812 );
			Add( EwMode.Normal, 'm', 0x18242, 0x818242, 0x18142, 0x818142, 0x14242, 0x814242, 0x18182, 0x818182, 0x184242, 0x8184242, 0x181842, 0x8181842 );
			Add( EwMode.Normal, 'n', 0x1824, 0x1842, 0x81824, 0x18424, 0x1424 );
			Add( EwMode.Normal, 'o', 0x48124, 0x42184 );
			Add( EwMode.Normal, 'p', 0x8481, 0x1841, 0x81841, 0x84181 );
			Add( EwMode.Normal, 'q', 0x48424, 0x42484, 0x2482, 0x42482, 0x48242, 0x4812484, 0x4812482, 0x812484, 0x812482, 0x842184, 0x842182, 0x184212, 0x124812 );
			Add( EwMode.Normal, 'r', 0x184, 0x8184, 0x18482, 0x818482, 0x18412, 0x818412 );
			Add( EwMode.Normal, 's', 0x4821 );
			Add( EwMode.Normal, 't', 0x842 );
			Add( EwMode.Normal, 'u', 0x8124 );
			Add( EwMode.Normal, 'v', 0x814, 0x824 );
			Add( EwMode.Normal, 'w', 0x81424, 0x82424, 0x812424, 0x818124 );
			Add( EwMode.Normal, 'x', 0x8241, 0x4182, 0x8214 );
			Add( EwMode.Normal, 'y', 0x8242, 0x82421, 0x812421 );
			Add( EwMode.Normal, 'z', 0x8412 );
			Add( EwMode.Normal, '0', 0x481241, 0x421841 );
			Add( EwMode.Normal, '1', 0x42 );
			Add( EwMode.Normal, '2', 0x84212, 0x1412, 0x84182, 0x842812 );
			Add( EwMode.Normal, '3', 0x8421, 0x84821, 0x84121, 0x848421, 0x842121 );
			Add( EwMode.Normal, '4', 0x81242, 0x41242, 0x4124, 0x2142 );
			Add( EwMode.Normal, '5', 0x48121, 0x2821, 0x48241, 0x481421 );
			Add( EwMode.Normal, '6', 0x4121 );
			Add( EwMode.Normal, '7', 0x841, 0x8424 );
			Add( EwMode.Normal, '8', 0x48214, 0x41284, 0x484121, 0x848212 );
			Add( EwMode.Normal, '9', 0x4842 );
			Add( EwMode.Normal, Space, 0x84, 0x12 );
			Add( EwMode.Normal, Enter, 0x41 );
			Add( EwMode.Normal, Tab, 0x82 );
			Add( EwMode.Normal, Backspace, 0x48 );
			Add( EwMode.Normal, WordBackspace, 0x21 );
			Add( EwMode.Normal, PunctuationMode, 0x18, 0x24 );
			Add( EwMode.Normal, ExtendedMode, 0x28 );
			Add( EwMode.Normal, Left, 0x484 );
			Add( EwMode.Normal, Right, 0x848 );
			Add( EwMode.Normal, WordLeft, 0x212 );
			Add( EwMode.Normal, WordRight, 0x121 );
			Add( EwMode.Normal, Home, 0x2121 );
			Add( EwMode.Normal, End, 0x1212 );
			Add( EwMode.Normal, Grave, 0x828 );
			Add( EwMode.Normal, Acute, 0x414 );
			Add( EwMode.Normal, Circumflex, 0x241, 0x281 );
			Add( EwMode.Normal, Tilde, 0x4281 );
			Add( EwMode.Normal, Umlaut, 0x24218 );
			Add( EwMode.Normal, Ring, 0x24812, 0x21842 );
			Add( EwMode.Normal, Cedilla, 0x128, 0x124 );
			// punctuation mode
			Add( EwMode.Punctuation, '.', 0x2 );
			Add( EwMode.Punctuation, ',', 0x1 );
			Add( EwMode.Punctuation, '"', 0x18 );
			Add( EwMode.Punctuation, '\'', 0x24 );
			Add( EwMode.Punctuation, '/', 0x41, 0x14 );
			Add( EwMode.Punctuation, '\\', 0x82, 0x28 );
			Add( EwMode.Punctuation, '?', 0x842 );
			Add( EwMode.Punctuation, '!', 0x81 );
			Add( EwMode.Punctuation, '|', 0x818 );
			Add( EwMode.Punctuation, ':', 0x42 );
			Add( EwMode.Punctuation, ';', 0x421 );
			Add( EwMode.Punctuation, '(', 0x4812 );
			Add( EwMode.Punctuation, ')', 0x8421 );
			Add( EwMode.Punctuation, '[', 0x2184 );
			Add( EwMode.Punctuation, ']', 0x1248 );
			Add( EwMode.Punctuation, '<', 0x412 );
			Add( EwMode.Punctuation, '>', 0x821 );
			Add( EwMode.Punctuation, '{', 0x4182 );
			Add( EwMode.Punctuation, '}', 0x8241 );
			Add( EwMode.Punctuation, '&', 0x48214, 0x41284, 0x21482, 0x28412 );
			Add( EwMode.Punctuation, '@', 0x48124, 0x42184, 0x481248, 0x421841, 0x412481, 0x4124812 );
			Add( EwMode.Punctuation, '#', 0x8142, 0x4141 );
			Add( EwMode.Punctuation, '$', 0x4821 );
			Add( EwMode.Punctuation, '%', 0x841, 0x8412 );
			Add( EwMode.Punctuation, '^', 0x142, 0x182 );
			Add( EwMode.Punctuation, '*', 0x4128, 0x8214 );
			Add( EwMode.Punctuation, '-', 0x84 );
			Add( EwMode.Punctuation, '_', 0x12 );
			Add( EwMode.Punctuation, '+', 0x8184, 0x81848 );
			Add( EwMode.Punctuation, '=', 0x8484 );
			Add( EwMode.Punctuation, '~', 0x1824 );
			Add( EwMode.Punctuation, '`', 0x828 );
			Add( EwMode.Punctuation, CancelMode, 0x48, 0x21 );
			// extended mode
			Add( EwMode.Extended, '·', 0x2 );
			Add( EwMode.Extended, '°', 0x24812, 0x21842 );
			Add( EwMode.Extended, '®', 0x18482, 0x818482, 0x18412, 0x818412 );
			Add( EwMode.Extended, '¬', 0x842 );
			Add( EwMode.Extended, '©', 0x4812 );
			Add( EwMode.Extended, '¢', 0x2184 );
			Add( EwMode.Extended, '×', 0x8241, 0x4182 );
			Add( EwMode.Extended, '÷', 0x41, 0x14 );
			Add( EwMode.Extended, '€', 0x84812, 0x8482, 0x14812, 0x21841, 0x48412, 0x48212 );
			Add( EwMode.Extended, '¥', 0x8242, 0x82421, 0x812421 );
			Add( EwMode.Extended, 'ð', 0x4212, 0x42812, 0x42412, 0x281242, 0x21242, 0x24212, 0x18421, 0x818421 );
			Add( EwMode.Extended, 'æ', 0x142, 0x182, 0x1421, 0x1821, 0x481242 );
			Add( EwMode.Extended, 'ß', 0x8121, 0x81421, 0x81821, 0x12181, 0x142181, 0x18121, 0x184821, 0x184121, 0x8184821, 0x8184121, 0x848121 );
			Add( EwMode.Extended, '£', 0x812 );
			Add( EwMode.Extended, 'µ', 0x8124, 0x81242, 0x18124, 0x181242 );
			Add( EwMode.Extended, 'ø', 0x481241, 0x421841 );
			Add( EwMode.Extended, '¿', 0x218 );
			Add( EwMode.Extended, '¡', 0x81 );
			Add( EwMode.Extended, '¦', 0x42 );
			Add( EwMode.Extended, '±', 0x8184, 0x81848 );
			Add( EwMode.Extended, '¤', 0x4128, 0x8214 );
			Add( EwMode.Extended, '«', 0x412 );
			Add( EwMode.Extended, '»', 0x821 );
			Add( EwMode.Extended, CancelMode, 0x48, 0x21 );
		}

		private static void Add( EwMode mode, char entry, params ulong[] sequences )
		{
			foreach( ulong sequence in sequences )
				Alphabet[(int)mode].Add( sequence, entry );
		}

		// Recognizer instance data
		private RectangleR _plane;
		private SizeF _percent;
		private EwRegion _locked;        // regions not added twice in a row
		private ulong _sequence;         // the stroke, newest corner in the low nibble
		private PointF _lastPoint;
		private EwMode _mode;
		private bool _scrolling;
		private char _lastProduced;      // the character an accent goes on
		private readonly Painter _painter;
		private readonly Logger _logger = new Logger();

		// word engine
		private Dictionary<string, int> _vocabulary; // word to frequency; null while stopped
		private string _word = "";                   // the word being written
		private string[] _words = new string[0];     // its completions, most frequent first
		private bool _wordsLocked;                   // the stroke began in a corner holding a word

		public Recognizer()
		{
			_painter = new Painter( this );
		}

		public Painter Painter { get { return _painter; } }
		public Logger Logger { get { return _logger; } }
		public bool DisableModes { get; set; }
		public bool DisableAccents { get; set; }
		public bool DisableScrolling { get; set; }
		public bool UseContextToComplete { get; set; } // no context completion is written

		/* Geometry ************************************************** */
		public RectangleR Plane
		{
			get { return _plane; }
			set { _plane = value; }
		}

		/// <summary>
		/// The corner regions take percent of the plane's width and height in each corner; the
		/// last argument is not used here.
		/// </summary>
		public void SetPercent( EwRegion regions, SizeF percent, bool square )
		{
			if( ( regions & EwRegion.Corner ) != 0 )
				_percent = percent;
		}

		public void LockCorners( bool corners, bool center )
		{
			_locked = ( corners ? EwRegion.Corner : EwRegion.None ) | ( center ? EwRegion.Center : EwRegion.None );
		}

		/// <summary>
		/// The corner's region shrunk inward by a quarter of its size on each side.
		/// </summary>
		public RectangleR GetDeflatedCorner( EwRegion corner )
		{
			float w = _plane.Width * _percent.Width;
			float h = _plane.Height * _percent.Height;
			float x = ( corner == EwRegion.SW || corner == EwRegion.NW ) ? _plane.X : _plane.Right - w;
			float y = ( corner == EwRegion.NW || corner == EwRegion.NE ) ? _plane.Y : _plane.Bottom - h;
			return new RectangleR( x, y, w, h ).Deflate( w / 4, h / 4 );
		}

		/* The stroke ************************************************ */
		public ulong Sequence
		{
			get { return _sequence; }
			set
			{
				_sequence = value;
				if( HasCorners ) _lastPoint = GetDeflatedCorner( LastCorner ).Centroid;
			}
		}

		public bool HasCorners { get { return _sequence != 0; } }
		public EwRegion LastCorner { get { return (EwRegion)( _sequence & (ulong)EwRegion.Full ); } }
		public PointF LastPoint { get { return _lastPoint; } }
		public bool IsScrolling { get { return _scrolling; } }

		public EwMode Mode
		{
			get { return _mode; }
			set { _mode = value; }
		}

		public void AddCorner( EwRegion corner )
		{
			EwRegion last = LastCorner;
			if( corner == last && ( _locked & corner ) != 0 )
				return;
			if( !HasCorners )
				_wordsLocked = ( _mode == EwMode.Normal && WordAt( corner ) != null );
			_sequence = ( _sequence << 4 ) | (ulong)corner;
			_lastPoint = GetDeflatedCorner( corner ).Centroid;

			if( !_scrolling && !DisableScrolling && Count( _sequence ) == ScrollCorners && IsRing( _sequence ) )
				_scrolling = true;
			if( _scrolling )
			{
				if( Turns( last, corner ) )
					SendKeys.SendWait( "{DOWN}" );
				else if( Turns( corner, last ) )
					SendKeys.SendWait( "{UP}" );
			}
		}

		/// <summary>
		/// Clears the stroke and puts the mode back to normal.
		/// </summary>
		public void Reset()
		{
			_sequence = 0;
			_scrolling = false;
			_wordsLocked = false;
			_mode = EwMode.Normal;
		}

		private static int Count( ulong sequence )
		{
			int n = 0;
			for( ; sequence != 0; sequence >>= 4 )
				n++;
			return n;
		}

		/// <summary>
		/// Whether 'to' is the next corner after 'from' going clockwise on the screen: SW, NW, NE, SE.
		/// </summary>
		private static bool Turns( EwRegion from, EwRegion to )
		{
			return to == ( from == EwRegion.SW ? EwRegion.NW : (EwRegion)( (int)from >> 1 ) );
		}

		/// <summary>
		/// Whether each corner of the sequence is the next one in the same turning direction.
		/// </summary>
		private static bool IsRing( ulong sequence )
		{
			bool clockwise = Turns( (EwRegion)( ( sequence >> 4 ) & 0xF ), (EwRegion)( sequence & 0xF ) );
			for( ; ( sequence >> 4 ) != 0; sequence >>= 4 )
			{
				EwRegion newer = (EwRegion)( sequence & 0xF ), older = (EwRegion)( ( sequence >> 4 ) & 0xF );
				if( clockwise ? !Turns( older, newer ) : !Turns( newer, older ) )
					return false;
			}
			return true;
		}

		/* Recognition *********************************************** */
		/// <summary>
		/// What the stroke so far makes in the current mode; changes nothing and sends nothing.
		/// </summary>
		public EwResult Peek()
		{
			if( !_scrolling )
			{
				bool retried = false;
				for( ulong seq = _sequence; seq != 0; retried = true )
				{
					char entry;
					if( Alphabet[(int)_mode].TryGetValue( seq, out entry ) )
						return Result( entry, retried );
					seq &= ~( 0xFUL << ( 4 * ( Count( seq ) - 1 ) ) ); // without its first corner
				}
			}
			return new EwResult( "\0", _sequence, false, false, _scrolling ? EwResult.ResultType.Scroll : EwResult.ResultType.None );
		}

		private EwResult Result( char entry, bool retried )
		{
			EwResult.ResultType type = TypeOf( entry );
			if( ( type == EwResult.ResultType.Mode && DisableModes ) || ( type == EwResult.ResultType.Accent && DisableAccents ) )
				return new EwResult( "\0", _sequence, false, false, EwResult.ResultType.None );
			if( type == EwResult.ResultType.Accent )
			{
				// the accented form of the character just produced, where one exists
				string accented = ( _lastProduced.ToString() + entry ).Normalize( NormalizationForm.FormC );
				if( accented.Length == 1 )
					return new EwResult( accented, _sequence, retried, true, type );
			}
			return new EwResult( entry.ToString(), _sequence, retried, type != EwResult.ResultType.Mode && type != EwResult.ResultType.Accent, type );
		}

		private static EwResult.ResultType TypeOf( char entry )
		{
			if( entry == PunctuationMode || entry == ExtendedMode || entry == CancelMode )
				return EwResult.ResultType.Mode;
			if( Char.GetUnicodeCategory( entry ) == System.Globalization.UnicodeCategory.NonSpacingMark )
				return EwResult.ResultType.Accent;
			return Named.ContainsKey( entry ) ? EwResult.ResultType.Key : EwResult.ResultType.Character;
		}

		/// <summary>
		/// Produces what the stroke makes, sending it to the foreground window when sendKeys, and
		/// clears the stroke.
		/// </summary>
		public EwResult Recognize( bool sendKeys )
		{
			long start = TimeEx.NowTicks;
			EwResult result;
			if( IsWordChosen )
			{
				string word = WordAt( LastCorner );
				if( sendKeys ) SendKeys.SendWait( Escape( word.Substring( _word.Length ) ) + " " );
				result = new EwResult( word, _sequence, false, true, EwResult.ResultType.WordComplete );
				_lastProduced = Space;
				FollowWord( Space );
			}
			else
			{
				result = Peek();
				char entry = result.Entry[0];
				EwMode mode = EwMode.Normal; // a mode lasts one stroke
				if( result.Type == EwResult.ResultType.Mode && entry != CancelMode )
					mode = ( entry == PunctuationMode ) ? EwMode.Punctuation : EwMode.Extended;
				else if( result.Produced )
				{
					string[] named;
					string keys = Named.TryGetValue( entry, out named ) ? named[1] : Escape( result.Entry );
					if( result.Type == EwResult.ResultType.Accent )
					{
						keys = "{BACKSPACE}" + keys;
						FollowWord( Backspace );
					}
					if( sendKeys ) SendKeys.SendWait( keys );
					_lastProduced = entry;
					FollowWord( entry );
				}
				_mode = mode;
			}
			_logger.AddRecognition( result.Entry, result.Sequence, result.Retried, result.Produced, TimeEx.NowTicks - start );
			_sequence = 0;
			_scrolling = false;
			_wordsLocked = false;
			return result;
		}

		/// <summary>
		/// SendKeys' special characters go in braces.
		/// </summary>
		private static string Escape( string text )
		{
			StringBuilder sb = new StringBuilder();
			foreach( char c in text )
				sb.Append( "+^%~(){}[]".IndexOf( c ) >= 0 ? "{" + c + "}" : c.ToString() );
			return sb.ToString();
		}

		/// <summary>
		/// The alphabet's name of a named entry, else the entry itself.
		/// </summary>
		internal static string NameOf( char entry )
		{
			string[] named;
			return Named.TryGetValue( entry, out named ) ? named[0] : entry.ToString();
		}

		/* Word engine *********************************************** */
		/// <summary>
		/// Loads the vocabulary: the vfreq file's words with their frequencies, and the user's own
		/// from the ufreq file where it exists. The id3gram file would serve context completion,
		/// which is not loaded. False where the vocabulary cannot be read.
		/// </summary>
		public bool StartWordEngine( string vfreqFile, string id3gramFile, string ufreqFile, bool deferContext )
		{
			Dictionary<string, int> vocabulary = new Dictionary<string, int>();
			try
			{
				LoadWords( vocabulary, vfreqFile );
				if( File.Exists( ufreqFile ) ) LoadWords( vocabulary, ufreqFile );
			}
			catch( Exception e )
			{
				Console.WriteLine( "{0}", e );
				return false;
			}
			_vocabulary = vocabulary;
			ResetWordEngine( false );
			return true;
		}

		private static void LoadWords( Dictionary<string, int> vocabulary, string file )
		{
			foreach( string line in File.ReadAllLines( file ) )
			{
				string[] parts = line.Split( (char[])null, StringSplitOptions.RemoveEmptyEntries );
				if( parts.Length == 2 )
				{
					int frequency;
					vocabulary.TryGetValue( parts[0], out frequency );
					vocabulary[parts[0]] = frequency + Int32.Parse( parts[1] );
				}
			}
		}

		public void StopWordEngine()
		{
			_vocabulary = null;
			ResetWordEngine( false );
		}

		/// <summary>
		/// Forgets the word being written, and the character an accent would go on, unless
		/// keepWord; then offers its completions anew.
		/// </summary>
		public void ResetWordEngine( bool keepWord )
		{
			if( !keepWord )
			{
				_word = "";
				_lastProduced = '\0';
			}
			FollowWord( '\0' );
		}

		public bool IsWordEngineStarted { get { return _vocabulary != null; } }

		/// <summary>
		/// In normal mode, a stroke that begins in a corner holding a word locks the words: its
		/// corners are not tracked for slips and its dwell is longer. While the stroke is that
		/// one corner, the dwell completes the word; moving on to another corner unlocks the
		/// word, and the stroke goes on as a character.
		/// </summary>
		public bool AreWordsLocked
		{
			get { return _wordsLocked; }
		}

		internal bool IsWordChosen
		{
			get { return _wordsLocked && ( _sequence >> 4 ) == 0; }
		}

		/// <summary>
		/// The completion offered in the corner, or null.
		/// </summary>
		internal string WordAt( EwRegion corner )
		{
			int i = Array.IndexOf( WordCorners, corner );
			return ( i >= 0 && i < _words.Length ) ? _words[i] : null;
		}

		/// <summary>
		/// Letters produced extend the word, backspace shortens it, any other character ends it;
		/// then up to four completions are offered, most frequent first.
		/// </summary>
		private void FollowWord( char produced )
		{
			if( Char.IsLetter( produced ) )
				_word += produced;
			else if( produced == Backspace && _word.Length > 0 )
				_word = _word.Substring( 0, _word.Length - 1 );
			else if( produced != '\0' )
				_word = "";

			_words = ( _vocabulary == null || _word.Length == 0 ) ? new string[0] : _vocabulary
				.Where( w => w.Key.Length > _word.Length && w.Key.StartsWith( _word, StringComparison.Ordinal ) )
				.OrderByDescending( w => w.Value ).Take( WordCorners.Length ).Select( w => w.Key ).ToArray();
		}
	}
}
