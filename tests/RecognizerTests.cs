// RecognizerTests.cs
//
// The recognizer as EwForm drives it: corners added, the stroke peeked at and recognized, keys
// sent to the foreground window (a form of the test's own with a text box and a list).

using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using static EdgeWrite.Desktop.EwRegion;

namespace EdgeWrite.Desktop.Tests
{
	/// <summary>
	/// Tests of the recognizer used directly, without EwForm: corners are added one at a time, then
	/// the stroke is peeked at or recognized, and produced keys go to whichever window is in front.
	/// SetUp shows a form with a focused text box and a list, so typed characters, edits and
	/// scrolling can be checked on real controls. The recognizer gets a 198 by 198 plane with
	/// corner regions of 30 percent each way. Mode, accent and word state carry from one stroke to
	/// the next, so the order of Write calls in each test matters.
	/// </summary>
	[TestFixture]
	public class RecognizerTests
	{
		Form _target;
		TextBox _text;
		ListBox _list;
		Recognizer _ew;

		[SetUp]
		public void SetUp()
		{
			_target = new Form();
			_text = new TextBox();
			_list = new ListBox();
			_list.Items.AddRange( new object[] { "one", "two", "three", "four" } );
			// Moving the list down keeps it from covering the text box.
			_list.Top = 40;
			_target.Controls.Add( _text );
			_target.Controls.Add( _list );
			_target.Show();
			_target.Activate();
			_text.Focus();
			Reach.Pump();

			_ew = new Recognizer();
			_ew.Plane = new Rectangle( 0, 0, 198, 198 );
			_ew.SetPercent( EwRegion.Corner, new SizeF( .30f, .30f ), false );
		}

		[TearDown]
		public void TearDown()
		{
			_target.Dispose();
		}

		EwResult Write( params EwRegion[] corners )
		{
			return Write( true, corners );
		}

		/// <summary>
		/// A stroke whose result lies outside ASCII is recognized without sending keys: Mono's
		/// SendKeys mishandles such characters and can crash the process.
		/// </summary>
		EwResult Write( bool sendKeys, params EwRegion[] corners )
		{
			foreach( EwRegion corner in corners )
				_ew.AddCorner( corner );
			EwResult result = _ew.Recognize( sendKeys );
			// Pumping lets the sent keys reach the focused control before the test reads it.
			Reach.Pump( 3 );
			return result;
		}

		[Test]
		public void StrokesTypeTheirCharactersAndKeys()
		{
			_ew.AddCorner( SW );
			_ew.AddCorner( NE );
			_ew.AddCorner( SE );
			Assert.AreEqual( "a", _ew.Peek().Entry );
			Assert.AreEqual( 0x142UL, _ew.Sequence );
			Assert.AreEqual( _ew.GetDeflatedCorner( SE ).Centroid, _ew.LastPoint );

			EwResult a = Write();
			Assert.IsTrue( a.Produced );
			Assert.AreEqual( EwResult.ResultType.Character, a.Type );
			Assert.IsFalse( _ew.HasCorners );
			Write( NW, SW, SE ); // l
			Write( SW, SE );     // space
			Write( SW, NE, SE );
			Write( NW, SW, SE );
			// Before this stroke the text is "al al"; the word-backspace removes the second "al",
			// leaving "al ".
			Write( SE, SW );     // word-backspace
			Assert.AreEqual( "al ", _text.Text );
			EwResult backspace = Write( NE, NW );
			Assert.AreEqual( EwResult.ResultType.Key, backspace.Type );
			// After the backspace the text is "al"; the left key puts the caret between a and l,
			// so the i makes "ail".
			Write( NE, NW, NE ); // left
			Write( NW, SW );     // i
			Assert.AreEqual( "ail", _text.Text );
		}

		[Test]
		public void NothingMatchedProducesNothingAndRanksLast()
		{
			_ew.AddCorner( SE );
			EwResult peek = _ew.Peek();
			Assert.AreEqual( "\0", peek.Entry );
			Assert.IsFalse( peek.Produced );
			// The empty entry ranks after every character, so it never wins a digraph choice.
			Assert.AreEqual( int.MaxValue, Digraph.Rank( 'a', peek.Entry[0] ) );
			Assert.IsFalse( Write().Produced );
			Assert.AreEqual( "", _text.Text );
		}

		[Test]
		public void UnmatchedStrokeIsReadAgainWithoutItsFirstCorners()
		{
			_ew.Sequence = 0x4142; // NE, then a
			// The leading NE matches nothing, so the stroke is read again from its remaining
			// corners, while the reported sequence still holds all four.
			EwResult peek = _ew.Peek();
			Assert.AreEqual( "a", peek.Entry );
			Assert.IsTrue( peek.Retried );
			Assert.AreEqual( 0x4142UL, peek.Sequence );
			_ew.Reset();
			Assert.IsFalse( Write( SW, NE, SE ).Retried );
		}

		[Test]
		public void ModeStrokesReadTheNextStrokeInTheirTable()
		{
			EwResult mode = Write( SW, NW );
			Assert.IsFalse( mode.Produced );
			Assert.AreEqual( EwMode.Punctuation, _ew.Mode );
			Write( SE );                   // '.'
			// A mode lasts for one stroke only, then falls back to normal.
			Assert.AreEqual( EwMode.Normal, _ew.Mode );
			Assert.IsFalse( Write( SE ).Produced ); // nothing in normal mode
			Write( SE, NW );
			// This result lies outside ASCII, so it is recognized without sending keys.
			Assert.AreEqual( "·", Write( false, SE ).Entry );
			Write( SW, NW );
			Assert.IsFalse( Write( SE, SW ).Produced ); // cancel
			Assert.AreEqual( EwMode.Normal, _ew.Mode );
			Assert.IsFalse( Write( SE ).Produced );
			Write( SW, NW );
			Assert.AreEqual( "#", Write( NE, SW, NE, SW ).Entry ); // Mono's SendKeys types no '#'
			Write( SW, NW );
			Write( SW, NE );               // '/' only in punctuation mode
			StringAssert.StartsWith( ".", _text.Text );
			StringAssert.EndsWith( "/", _text.Text );

			_ew.DisableModes = true;
			Assert.IsFalse( Write( SW, NW ).Produced );
			Assert.AreEqual( EwMode.Normal, _ew.Mode );
		}

		[Test]
		public void AccentsGoOnTheCharacterJustProducedWhereTheyCan()
		{
			Write( SW, NE, SE );           // a
			// Reset clears the corners but keeps the word state, so the next stroke still knows
			// the a just produced.
			_ew.Reset();                   // as replaying a slip does: the a stays
			EwResult grave = Write( false, NW, SE, NW );
			Assert.IsTrue( grave.Produced );
			Assert.AreEqual( EwResult.ResultType.Accent, grave.Type );
			Assert.AreEqual( "à", grave.Entry );
			Write( NW, SW, SE );           // l has no grave: the l stays
			Assert.IsFalse( Write( NW, SE, NW ).Produced );
			StringAssert.EndsWith( "l", _text.Text );
			Write( NE, NW, SW, SE );       // c
			Assert.AreEqual( "ç", Write( false, SW, SE, NW ).Entry );
			Write( SW, NE, SE );
			_ew.Reset();                   // as releasing the capture does
			// Resetting the word engine forgets the last character, so the grave that follows has
			// nothing to go on.
			_ew.ResetWordEngine( false );
			Assert.IsFalse( Write( false, NW, SE, NW ).Produced );

			_ew.DisableAccents = true;
			Write( SW, NE, SE );
			Assert.IsFalse( Write( NW, SE, NW ).Produced );
			StringAssert.EndsWith( "a", _text.Text );
		}

		[Test]
		public void RingOfSevenCornersScrollsTheTarget()
		{
			_list.SelectedIndex = 0;
			_list.Focus();
			Reach.Pump( 3 );
			foreach( EwRegion corner in new[] { SW, NW, NE, SE, SW, NW } )
				_ew.AddCorner( corner );
			Assert.IsFalse( _ew.IsScrolling );
			_ew.AddCorner( NE );           // seventh: scrolls down
			_ew.AddCorner( SE );           // clockwise: down
			_ew.AddCorner( SW );           // clockwise: down
			_ew.AddCorner( SE );           // counter-clockwise: up
			Assert.IsTrue( _ew.IsScrolling );
			Reach.Pump( 3 );
			// The seventh corner and two clockwise ones move down three, the counter-clockwise one
			// up one: from index 0 to 2.
			Assert.AreEqual( 2, _list.SelectedIndex );
			// Recognizing ends the scroll without producing anything, and the selection stays
			// where scrolling left it.
			EwResult end = Write();
			Assert.IsFalse( end.Produced );
			Assert.IsFalse( _ew.IsScrolling );
			Assert.AreEqual( 2, _list.SelectedIndex );

			_ew.DisableScrolling = true;
			foreach( EwRegion corner in new[] { SW, NW, NE, SE, SW, NW, NE, SE } )
				_ew.AddCorner( corner );
			Assert.IsFalse( _ew.IsScrolling );
		}

		[Test]
		public void WordEngineOffersAndCompletesWords()
		{
			Assert.IsFalse( _ew.StartWordEngine( "missing.vfreq", "", "", true ) );
			OptionsForm.Options o = OptionsForm.DefaultPrefs;
			Assert.IsTrue( _ew.StartWordEngine( o.VfreqFile, o.Id3gramFile, o.UfreqFile, true ) );
			Write( NW, NE, SE );           // t
			// Reaching a corner right after a character locks the word offered there.
			_ew.AddCorner( NW );           // the word there locks...
			Assert.IsTrue( _ew.AreWordsLocked );
			_ew.AddCorner( SW );           // ...and moving on unlocks it: h
			Assert.AreEqual( "h", Write( NE, SE ).Entry );
			string[] words = new[] { NW, NE, SW, SE }.Select( c => _ew.WordAt( c ) ).ToArray();
			Assert.AreEqual( "the", words[0] );
			Assert.IsTrue( words.All( w => w.StartsWith( "th" ) ) );

			// Ending on NE takes the word shown at NE; it is typed whole with a trailing space,
			// and the next word starts from nothing.
			_ew.AddCorner( NE );
			EwResult word = Write();
			Assert.AreEqual( EwResult.ResultType.WordComplete, word.Type );
			Assert.AreEqual( words[1], word.Entry );
			Assert.AreEqual( words[1] + " ", _text.Text );
			Assert.IsNull( _ew.WordAt( NW ) ); // the word starts anew

			Write( NW, NE, SE );
			// After stopping, no corner offers a word and the engine reports itself stopped.
			_ew.StopWordEngine();
			Assert.IsNull( _ew.WordAt( NW ) );
			Assert.IsFalse( _ew.IsWordEngineStarted );
		}
	}
}
