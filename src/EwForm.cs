/*
 * Shows a small EdgeWrite tool window and, once a hot button, hot key or screen-corner dwell
 * captures the mouse, turns pointer motion into corner hits that the Recognizer turns into
 * characters sent to the window that had the foreground. Global low-level mouse and keyboard hooks
 * drive capture and release. Each hooked move while captured is mapped to an angle and then a
 * corner, and a dwell timer ends each stroke and starts recognition. While captured the real
 * cursor is clipped to the form, warped back to the center after moves and given a new mouse
 * speed, and ReleaseMouse undoes all of this. Corner hits made much faster than the running
 * average can branch a tree of alternative sequences, and the branch whose result best follows the
 * last produced character is kept; hooks, timer and form handlers share this state under one lock
 * object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;

using WobbrockLib;
using WobbrockLib.Devices;
using WobbrockLib.Extensions;
using WobbrockLib.Types;
using WobbrockLib.Windows;

namespace EdgeWrite.Desktop
{
    /// <summary>
    /// Implements ISerializable so that only the window's Left and Top and the options are written
    /// by Serialize and read back by the protected constructor; the controls, hooks and recognizer
    /// are rebuilt by CtorCommon on each construction.
    /// </summary>
    [Serializable]
    public class EwForm : Form, ISerializable
    {
        /* Constants ************************************************* */
        private static readonly Size Offset = new Size(6, 6);
        /// <summary>
        /// Describes a dashed guide line drawn from Start toward End, covering the fraction Percent
        /// of that segment, so the user sees how far the pointer is from committing to the next
        /// corner.
        /// </summary>
        struct Projection
        {
            /// <summary>
            /// Never assigned, so it holds the all-zero default value, which is exactly what
            /// IsEmpty tests for.
            /// </summary>
            public static readonly Projection Empty;
            public PointF Start;
            public PointF End;
            public float Percent;

            /// <summary>
            /// A projection is treated as absent only when both points are (0,0) and the fraction
            /// is 0, which matches Empty.
            /// </summary>
            public bool IsEmpty
            {
                get {
                    return Start == PointF.Empty && End == PointF.Empty && Percent == 0.0f;
                }
            }
        }
        /// <summary>
        /// Used in pixels both as the distance from a primary-screen corner that arms the capture
        /// timer and as the radius of the small circle painted at the form's center.
        /// </summary>
        private const int HotCornerSize = 10;
        /// <summary>
        /// Milliseconds the pointer must rest in an enabled screen corner, because every hooked
        /// move first disables the timer and a move inside the corner re-arms it with the full
        /// interval.
        /// </summary>
        private const int HotCornerDwell = 750; // ms
        /// <summary>
        /// A corner reached sooner than 1,750,000 ticks (175 ms) after the previous one is the
        /// first of the three tests for a slip in DetectSlips.
        /// </summary>
        private const long SlipMaxTicks = 1750000L; // 1 = 100ns; 1750000 = 175ms
        /// <summary>
        /// Second slip test: the interval must also be under this fraction of the running average,
        /// e.g. 0.325 of a 400 ms average is 130 ms, so a 100 ms interval passes and a 150 ms one
        /// does not.
        /// </summary>
        private const double SlipPercent = 0.325;
        /// <summary>
        /// Initial length of the hypothesis array, enough for slip levels 0 to 4 (indices 1 to 31);
        /// DetectSlips doubles it when a deeper level is needed and ReleaseMouse or OnTimer shrink
        /// it back.
        /// </summary>
        private const int SlipTreeSize = 32;
        /// <summary>
        /// Passed to the AverageR that tracks recent times between corner hits.
        /// </summary>
        private const int RunningAvgSize = 16;
        private const uint RecenterThreshold = 32;

        /* Instance Data ********************************************* */
        Recognizer _ew;                 // EdgeWrite Recognizer
        LowLevelMouseHook _mouse;       // mouse hook
        LowLevelKeyboardHook _keyboard; // keyboard hook.
        /// <summary>
        /// Held by the hook callbacks, the timer tick, painting and the form handlers so they do
        /// not interleave; Monitor is reentrant, so CaptureMouse and ReleaseMouse can lock again
        /// when called from those handlers.
        /// </summary>
        object _lockObject;             // for locking when hooks or events
        Logger _log;                    // for logging interaction
        MainForm _mainForm;             // for controlling main form
        bool _mainFormQueryTaskbar;     // cache separately because of beta 1
        Process _noteProc;              // opened notepad process
        bool _menuHint;                 // whether to show menu hint or not
        Point _dragPt;                  // point clicked on for dragging purposes
        bool _isDrag;                   // whether or not window is being dragged

        /* Data needed when EwForm is captured */
        bool _captured;                 // are we on or off the form?
        EwCursor _vcursor;              // virtual cursor
        Point _savedPos;                // saved mouse position used on capture
        Point _center;                  // EwForm center when Plane set
        Point _pulsePt;                 // where to pulse enter point
        Projection _projector;          // point to project toward corners
        /// <summary>
        /// Goes down by one for each Cursor.Hide made while capturing, and ShowCursorFn calls
        /// Cursor.Show until it is back to zero so the system's show count is balanced.
        /// </summary>
        int _curhid;                    // cursor hiding count
        /// <summary>
        /// Read from the control panel when capture starts and written back on release, on Dispose
        /// while captured, and around a drag.
        /// </summary>
        uint _gain;                     // preserver original gain
        IntPtr _dstHwnd;                // window to which mouse movements will be directed
        /// <summary>
        /// Serves two purposes: when not captured it is the hot-corner dwell that starts capture,
        /// and when captured it is the pause after the last corner that triggers recognition.
        /// </summary>
        System.Windows.Forms.Timer _timer; // dwell to capture or recognize characters
        AverageR _avgTime;              // running average time between uphill and downhill movements
        /// <summary>
        /// Index 0 holds the time of the most recent accepted corner and index 1 the one before it;
        /// a zero means the slot is not set yet for this character.
        /// </summary>
        long[] _last2Times;             // holds the last two times
        /// <summary>
        /// Laid out like a binary heap: the hypotheses for slip level n live at indices 2^n up to
        /// 2^(n+1) - 1, each a corner sequence packed four bits per corner with the newest corner
        /// in the lowest bits.
        /// </summary>
        ulong[] _hypotheses;            // slip hypotheses
        /// <summary>
        /// Current depth of the hypothesis tree; 0 means the single sequence at index 1 is used.
        /// </summary>
        int _nSlips;                    // number of uphill/downhill slips
        /// <summary>
        /// Updated only when a recognition actually produced a character, and reset to '\0' on
        /// release; MoveToCorner ranks hypotheses by how their first character follows this one.
        /// </summary>
        char _lastChar;                 // what character an originally-made accepted character

        /* Sound arrays */
        byte[] _sndCorner;              // sound played when corner is hit
        byte[] _sndRec;                 // sound played when recognition occurs
        byte[] _sndNonrec;              // sound played when recognition does not occur

        OptionsForm.Options _o;         // options
        #region VS
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.Windows.Forms.NotifyIcon Systray;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenu MainMenu;
        private System.Windows.Forms.MenuItem About;
        private System.Windows.Forms.MenuItem Minimize;
        private System.Windows.Forms.MenuItem Exit;
        private System.Windows.Forms.MenuItem WebSite;
        private System.Windows.Forms.MenuItem CharChart;
        private System.Windows.Forms.MenuItem Notepad;
        private System.Windows.Forms.MenuItem Options;
        private System.Windows.Forms.MenuItem Separator1;
        private System.Windows.Forms.MenuItem Separator0;
        private System.Windows.Forms.MenuItem MenuTitle;
        #endregion VS

        /* Initialization and Deserialization Methods **************** */
        public EwForm() : base()
        {
            CtorCommon();
            _o = OptionsForm.DefaultPrefs;

            // The window is three radii wide and high so the drawn circle of radius Radius fits
            // with a margin around it.
            Size = new Size(_o.Radius * 3, _o.Radius * 3);
            // Only a newly created form shows the right-click hint; a deserialized form starts
            // with it off and it is turned off after the first menu closes.
            _menuHint = true;
        }

        /// <summary>
        /// Rebuilds the form from data written by GetObjectData, restoring the saved screen
        /// position and then applying the stored options to the window, the recognizer and the
        /// taskbar setting.
        /// </summary>
        protected EwForm(SerializationInfo info, StreamingContext context) : base()
        {
            CtorCommon();
            StartPosition = FormStartPosition.Manual;
            this.Left = info.GetInt32("Left");
            this.Top = info.GetInt32("Top");
            _o = new OptionsForm.Options(info, context);

            // These option assignments mirror what Options_Click applies after the dialog, so a
            // restored form behaves like one just configured.
            TopMost = _o.Topmost;
            _ew.DisableModes = _o.NoModes;
            _ew.DisableAccents = _o.NoAccents;
            MainFormQueryTaskbar = _o.Taskbar;

            Size = new Size(_o.Radius * 3, _o.Radius * 3);
        }

        /// <summary>
        /// Shared by both constructors: builds the designer controls, loads the three sounds,
        /// creates the timer, averaging, hypothesis buffers, virtual cursor and recognizer with its
        /// painter settings, then creates the hooks but does not install them, which EwForm_Load
        /// does.
        /// </summary>
        private void CtorCommon()
        {
            InitializeComponent();

            // stop flickering
            SetStyle(ControlStyles.AllPaintingInWmPaint |
                ControlStyles.UserPaint |
                ControlStyles.OptimizedDoubleBuffer, true);

            _mainForm = null;
            _mainFormQueryTaskbar = true;

            _sndCorner = SoundEx.LoadSoundResource(typeof(EwForm), "rsc.Corner.wav");
            _sndNonrec = SoundEx.LoadSoundResource(typeof(EwForm), "rsc.Nonrec.wav");
            _sndRec = SoundEx.LoadSoundResource(typeof(EwForm), "rsc.Rec.wav");

            // The timer starts disabled and is armed only by hot corners, hooked moves while
            // captured, or a mouse-up that recaptures.
            _timer = new System.Windows.Forms.Timer();
            _timer.Enabled = false;
            _timer.Tick += new EventHandler(OnTimer);
            _avgTime = new AverageR(RunningAvgSize);
            _last2Times = new long[2];
            _hypotheses = new ulong[SlipTreeSize];

            // _center is still (0,0) here; CaptureMouse moves the virtual cursor to the real
            // center before it is drawn.
            _vcursor = new EwCursor("rsc.Cross.cur", EwRegion.Center, _center.X, _center.Y);
            _curhid = 0;

            _ew = new Recognizer();
            _ew.SetPercent(EwRegion.Corner, new SizeF(.30f, .30f), false);
            _ew.LockCorners(true, false);
            _log = new Logger();

            _ew.Painter.Regions = EwRegion.None;
            _ew.Painter.PointConnection = Painter.PointConnectionStyle.ConnectLines;
            _ew.Painter.PointRadius = 4.0f;
            _ew.Painter.DrawResult = true;
            _ew.Painter.ResultFont = new Font(FontFamily.GenericSansSerif, 14.0f, FontStyle.Regular);
            _ew.Painter.ResultColor = Color.Black;
            _ew.Painter.WordFont = new Font(FontFamily.GenericSansSerif, 14.0f, FontStyle.Regular);
            _ew.Painter.LockedWordColor = Color.Red;
            _ew.Painter.UnlockedWordColor = Color.Black;

            _ew.UseContextToComplete = false;

            // The lock object must exist before the hooks are created because every hook callback
            // enters it.
            _lockObject = new object(); // for locking purposes
            _mouse = new LowLevelMouseHook("Desktop EdgeWrite mouse hook");
            _mouse.HookMouseClick += new EventHandler<MouseEventArgs>(OnHookMouseClick);
            _mouse.HookMouseMove += new EventHandler<MouseEventArgs>(OnHookMouseMove);
            _keyboard = new LowLevelKeyboardHook("Desktop EdgeWrite keyboard hook");
            _keyboard.HookKeyDown += new EventHandler<KeyEventArgs>(OnHookKeyDown);
        }

        private void EwForm_Load(object sender, EventArgs e)
        {
            // Showing and painting first lets the window appear before the possibly slow log
            // creation and word-engine loading below.
            Show();
            Update(); // make the EwForm appear now

            // A failed log or word-engine start turns its option off, so Options_Click later sees
            // it as inactive and tries again if the user re-enables it.
            if (_o.ActivateLogs && !CreateLogFiles(_o.LogFolder))
                _o.ActivateLogs = false;

            // don't pass in the context file now as it requires too much time
            if (_o.ActivateWords && !_ew.StartWordEngine(_o.VfreqFile, _o.Id3gramFile, _o.UfreqFile, true))
                _o.ActivateWords = false; // failure to load?

            // Hooks are installed last, after the options and engines are ready, because their
            // callbacks use both.
            _mouse.Install(); // hooking for desktop mode
            _keyboard.Install(); // for hot-buttons
        }

        /* Serialization Methods ************************************* */
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes the same keys the serialization constructor reads: Left, Top and whatever the
            // options object adds.
            info.AddValue("Left", this.Left);
            info.AddValue("Top", this.Top);
            _o.GetObjectData(info, context);
        }

        /// <summary>
        /// Any error, including an unwritable path, is only printed to the console; a partly
        /// written file can remain because the stream is created with FileMode.Create before
        /// serializing.
        /// </summary>
        public void Serialize(string file)
        {
            Stream stream = null;
            try {
                BinaryFormatter bf = new BinaryFormatter();
                stream = new FileStream(file, FileMode.Create, FileAccess.Write);
                bf.Serialize(stream, this);
            } catch(Exception e) {
                Console.WriteLine("{0}", e);
            } finally {
                if(stream != null) stream.Close();
            }
        }

        /// <summary>
        /// Returns null when the file is missing, unreadable or holds a type the binder rejects, so
        /// callers must check for null and fall back to a new EwForm.
        /// </summary>
        public static EwForm Deserialize(string file)
        {
            EwForm ewf = null;
            Stream stream = null;
            try {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new EwFormBinder(); // only accept the types a saved EwForm consists of
                stream = new FileStream(file, FileMode.Open, FileAccess.Read);
                ewf = (EwForm)bf.Deserialize(stream);
            } catch(FileNotFoundException e) {
                Console.WriteLine("{0}", e);
            } catch(Exception e) {
                Console.WriteLine("{0}", e);
            } finally {
                if(stream != null) stream.Close();
            }
            return ewf;
        }

        /// <summary>
        /// Resolves each type name in the stream and refuses, with a SerializationException, any
        /// type that cannot be found or fails IsAllowed, which stops Deserialize.
        /// </summary>
        private sealed class EwFormBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if(type == null || !IsAllowed(type))
                    throw new SerializationException("Type not permitted: " + typeName);
                return type;
            }

            /// <summary>
            /// Array types are unwrapped to their element type first, so for example an int[][] is
            /// judged as int; value types, strings and types defined in this form's or the options
            /// form's assembly are accepted.
            /// </summary>
            private static bool IsAllowed(Type type)
            {
                while(type.IsArray)
                    type = type.GetElementType();
                return type.IsValueType || type == typeof(string) ||
                    type.Assembly == typeof(EwForm).Assembly ||
                    type.Assembly == typeof(OptionsForm).Assembly;
            }
        }

        /* Properties ************************************************ */
        internal bool MainFormQueryTaskbar
        {
            get { return _mainFormQueryTaskbar; }
            set { _mainFormQueryTaskbar = value; }
        }

        /// <summary>
        /// The value must be a MainForm: another Form type makes the cast throw, and null fails
        /// when the event is subscribed; setting it also hooks the main form's system-menu event to
        /// pop up this form's menu.
        /// </summary>
        public new Form Owner
        {
            get { return base.Owner; }
            set {
                // right now everything is EwFormed to MainForm
                base.Owner = value;
                _mainForm = (MainForm)value;
                _mainForm.SystemMenuShown += new EventHandler(OnSystemMenuShown);
            }
        }

        /// <summary>
        /// Called when the main form's system menu opens, and shows the context menu at the current
        /// cursor position in this form's coordinates.
        /// </summary>
        private void OnSystemMenuShown(object sender, EventArgs e)
        {
            // we added the EwForm context menu to the system menu
            MainMenu.Show(this, PointToClient(Cursor.Position));
        }

        /* EwForm Event Handling ************************************* */
        private void EwForm_Paint(object sender, PaintEventArgs e)
        {
            // Painting reads _captured, _projector, _pulsePt and the recognizer, which the hook
            // and timer handlers change, so it runs under the shared lock.
            Monitor.Enter(_lockObject);

            // GDI+ pie angles run clockwise while EwAngle counts counterclockwise, so the rotation
            // is negated, and a single reflection flips the sense once more; two reflections
            // cancel.
            int vert = (_o.ReflectVert ? -1 : 1);
            int horiz = (_o.ReflectHoriz ? -1 : 1);
            float rotation = -horiz * vert * _o.Rotation;

            // color background pie shapes
            Brush brush = new SolidBrush(
                (Focused || _captured) ? Color.AliceBlue : BackColor);
            // Each pie spans Diagonals degrees centered on a 45-degree diagonal: with Diagonals 60
            // and rotation 0 the first starts at 15 degrees and sweeps to 75, the next at 105, and
            // so on.
            e.Graphics.FillPie(brush,
                (_center.X - _o.Radius), (_center.Y - _o.Radius), (_o.Radius * 2), (_o.Radius * 2),
                rotation + 0.0f + (90 - _o.Diagonals) / 2, _o.Diagonals);
            e.Graphics.FillPie(brush,
                (_center.X - _o.Radius), (_center.Y - _o.Radius), (_o.Radius * 2), (_o.Radius * 2),
                rotation + 90.0f + (90 - _o.Diagonals) / 2, _o.Diagonals);
            e.Graphics.FillPie(brush,
                (_center.X - _o.Radius), (_center.Y - _o.Radius), (_o.Radius * 2), (_o.Radius * 2),
                rotation + 180.0f + (90 - _o.Diagonals) / 2, _o.Diagonals);
            e.Graphics.FillPie(brush,
                (_center.X - _o.Radius), (_center.Y - _o.Radius), (_o.Radius * 2), (_o.Radius * 2),
                rotation + 270.0f + (90 - _o.Diagonals) / 2, _o.Diagonals);
            brush.Dispose();

            // draw pies
            e.Graphics.DrawPie(Pens.Blue,
                (_center.X - _o.Radius), (_center.Y - _o.Radius), (_o.Radius * 2), (_o.Radius * 2),
                rotation + 0.0f + (90 - _o.Diagonals) / 2, _o.Diagonals);
            e.Graphics.DrawPie(Pens.Blue,
                (_center.X - _o.Radius), (_center.Y - _o.Radius), (_o.Radius * 2), (_o.Radius * 2),
                rotation + 90.0f + (90 - _o.Diagonals) / 2, _o.Diagonals);
            e.Graphics.DrawPie(Pens.Blue,
                (_center.X - _o.Radius), (_center.Y - _o.Radius), (_o.Radius * 2), (_o.Radius * 2),
                rotation + 180.0f + (90 - _o.Diagonals) / 2, _o.Diagonals);
            e.Graphics.DrawPie(Pens.Blue,
                (_center.X - _o.Radius), (_center.Y - _o.Radius), (_o.Radius * 2), (_o.Radius * 2),
                rotation + 270.0f + (90 - _o.Diagonals) / 2, _o.Diagonals);

            // draw axes through the middle
            if(_captured && _o.ShowAxes) {
                // The axis end points are placed with the same reflections as EwAngle and then
                // rotated, so the 0, 90, 180 and 270 labels match the angles used to pick corners.
                double radians = GeotrigEx.Degrees2Radians(rotation);
                PointF p0 = new PointF(_center.X - horiz * _o.Radius, _center.Y);
                PointF p1 = new PointF(_center.X + horiz * _o.Radius, _center.Y);
                PointF p2 = new PointF(_center.X, _center.Y - vert * _o.Radius);
                PointF p3 = new PointF(_center.X, _center.Y + vert * _o.Radius);
                p0 = GeotrigEx.RotatePoint(p0, _center, radians);
                p1 = GeotrigEx.RotatePoint(p1, _center, radians);
                p2 = GeotrigEx.RotatePoint(p2, _center, radians);
                p3 = GeotrigEx.RotatePoint(p3, _center, radians);
                e.Graphics.DrawLine(Pens.Red, p0, p1);
                e.Graphics.DrawLine(Pens.Red, p2, p3);
                Font font = new Font(FontFamily.GenericMonospace, 10);
                e.Graphics.DrawString("0°", font, Brushes.Red, p1);
                e.Graphics.DrawString("90°", font, Brushes.Red, p2);
                e.Graphics.DrawString("180°", font, Brushes.Red, p0);
                e.Graphics.DrawString("270°", font, Brushes.Red, p3);
                font.Dispose();
            }

            // draw hot corner
            brush = new SolidBrush(BackColor);
            // Filled with the back color so the small center circle covers the pie edges meeting
            // at the center.
            e.Graphics.FillEllipse(brush, _center.X - HotCornerSize, _center.Y - HotCornerSize, HotCornerSize * 2, HotCornerSize * 2);
            brush.Dispose();
            e.Graphics.DrawEllipse(Pens.Blue, _center.X - HotCornerSize, _center.Y - HotCornerSize, HotCornerSize * 2, HotCornerSize * 2);

            // draw mouse-reporting radius
            e.Graphics.DrawEllipse(Pens.Black, _center.X - _o.Radius, _center.Y - _o.Radius, _o.Radius * 2, _o.Radius * 2);

            // draw recognition-boundary rectangle
            if(_captured) {
                // The thick border marks the client rectangle, which is also the region the cursor
                // is clipped to and the recognizer's plane.
                Pen pen = new Pen(Brushes.Black, 2.0f);
                e.Graphics.DrawRectangle(pen, this.ClientRectangle);
                pen.Dispose();

                // draw centers of corner regions
                for(int corner = (int)EwRegion.SW; corner <= (int)EwRegion.NW; corner <<= 1) {
                    // The loop visits every single-bit value from SW up to NW by doubling, marking
                    // the centroid of each deflated corner region with a small gray square.
                    PointF ctr = _ew.GetDeflatedCorner((EwRegion)corner).Centroid;
                    e.Graphics.FillRectangle(Brushes.LightGray, ctr.X - 3, ctr.Y - 3, 6, 6);
                }

                // draw pulse point
                if(!_pulsePt.IsEmpty) {
                    e.Graphics.FillEllipse(Brushes.Red, _pulsePt.X - 2, _pulsePt.Y - 2, 4, 4);
                }

                // draw point-of-regard to last corner connection
                _vcursor.Draw(e.Graphics);
                if(!_projector.IsEmpty) {
                    // Interpolates along the segment: Percent 0.5 puts the end of the dashed line
                    // halfway from Start to End.
                    PointF pt = new PointF(
                        _projector.Start.X + _projector.Percent * (_projector.End.X - _projector.Start.X),
                        _projector.Start.Y + _projector.Percent * (_projector.End.Y - _projector.Start.Y));
                    pen = new Pen(Color.DarkMagenta, 3.0f);
                    pen.DashStyle = DashStyle.Dash;
                    e.Graphics.DrawLine(pen, _projector.Start, pt);
                    pen.Dispose();
                }

                // perform painter-related painting
                _ew.Painter.Paint(e.Graphics);
            }

            // show menu hint
            if(_menuHint) {
                // Centered horizontally on the window's top edge.
                string s = "Right-click for menu";
                Font f = new Font(FontFamily.GenericSansSerif, 9);
                SizeF sz = e.Graphics.MeasureString(s, f);
                e.Graphics.DrawString(s, f, Brushes.Blue, Width / 2 - sz.Width / 2, 0);
                f.Dispose();
            }

            Monitor.Exit(_lockObject);
        }

        private void EwForm_Activated(object sender, EventArgs e)
        {
            BackColor = Color.White;
        }

        /// <summary>
        /// A captured form stays white even when it loses activation, since CaptureMouse hands the
        /// foreground back to the target window.
        /// </summary>
        private void EwForm_Deactivate(object sender, EventArgs e)
        {
            BackColor = _captured ? Color.White : Color.LightGray;
        }

        /// <summary>
        /// _ew is checked because the designer code sets ClientSize before CtorCommon creates the
        /// recognizer; the plane, center and result position are left alone while minimized, when
        /// the client area collapses.
        /// </summary>
        private void EwForm_Resize(object sender, EventArgs e)
        {
            if(WindowState != FormWindowState.Minimized && _ew != null) {
                _ew.Plane = this.ClientRectangle; // auto-converts
                _center = new Point((int)_ew.Plane.Center.X, (int)_ew.Plane.Center.Y);
                // The recognized result is drawn half a radius above the center.
                _ew.Painter.CenterResultAt = new PointF(_center.X, _center.Y - _o.Radius / 2.0f);
            }
        }

        /// <summary>
        /// A left press starts a window drag only when no corners have been entered for the current
        /// character, so pressing mid-stroke does not interrupt writing.
        /// </summary>
        private void EwForm_MouseDown(object sender, MouseEventArgs e)
        {
            Monitor.Enter(_lockObject);

            if(e.Button == MouseButtons.Left) {
                // Stops a pending recognition or capture dwell so it cannot fire during the drag.
                _timer.Enabled = false; // kill any pending timer
                if(!_ew.HasCorners) {
                    if(_captured) {
                        // free the mouse temporarily so the EwForm can be dragged
                        ControlPanelEx.MouseGain = _gain;
                        Cursor.Clip = Rectangle.Empty;
                        Capture = false;
                    }
                    _dragPt = new Point(e.X, e.Y); // prepare to drag until we get an upstroke
                    _isDrag = true;
                }
            }

            Monitor.Exit(_lockObject);
        }

        private void EwForm_MouseMove(object sender, MouseEventArgs e)
        {
            Monitor.Enter(_lockObject);

            if(_isDrag) {
                // if already dragging, keep it up
                Point loc = PointToScreen(new Point(e.X, e.Y));
                // Keeps the point grabbed under the cursor, less one pixel, as the window moves.
                this.Left = loc.X - _dragPt.X - 1;
                this.Top = loc.Y - _dragPt.Y - 1;
            }

            Monitor.Exit(_lockObject);
        }

        private void EwForm_MouseUp(object sender, MouseEventArgs e)
        {
            Monitor.Enter(_lockObject);

            // Ends any drag, then, if the form is captured, restores the clip, centered cursor,
            // foreground target and gain that MouseDown released.
            _isDrag = false;
            _dragPt = Point.Empty;

            if(_captured) {
                // recapture the mouse
                Capture = true;
                Cursor.Clip = RectangleToScreen(this.ClientRectangle);
                Cursor.Position = PointToScreen(_center);
                Win32.SetForegroundWindow(_dstHwnd);
                // The mouse speed is set before Invalidate so the repaint happens with the capture
                // state fully restored.
                ControlPanelEx.MouseGain = (uint)_o.MouseSpeed; // must come before Invalidate
                Invalidate(); // for pulse to appear

                // pend another dwell-timeout
                if(_ew.HasCorners) {
                    // A stroke that already has corners gets a fresh dwell; it is three times
                    // longer while words are locked, e.g. 1500 ms for a 500 ms timeout.
                    _timer.Interval = (_ew.AreWordsLocked ? _o.Timeout * 3 : _o.Timeout);
                    _timer.Enabled = true;
                }
            }
            
            Monitor.Exit(_lockObject);
        }

        /// <summary>
        /// F11 and F12, each only when its hot-button option is set, toggle capture; Escape only
        /// releases when captured.
        /// </summary>
        private void OnHookKeyDown(object sender, KeyEventArgs e)
        {
            Monitor.Enter(_lockObject);

            // only process Key-Down events here
            if((_o.HotButtons[5] && e.KeyCode == Keys.F11) ||
                (_o.HotButtons[6] && e.KeyCode == Keys.F12)) {
                if(!_captured) {
                    // obtain the foreground window
                    IntPtr hwnd = Win32.GetForegroundWindow();
                    // Before capturing, the middle of the foreground window's caption bar is
                    // clicked so that window is active and receives the characters; the form's own
                    // caption is skipped.
                    if(hwnd != this.Handle) {
                        // but don't press the title-bar of ourself
                        Win32.RECT rect = Win32.RECT.Empty;
                        Win32.GetWindowRect(hwnd, ref rect);
                        if(!Win32.IsRectEmpty(ref rect)) {
                            // The click point is the horizontal midpoint of the window rectangle
                            // and half a caption height below its top edge.
                            int x = rect.left + (rect.right - rect.left) / 2;
                            int y = rect.top + SystemInformation.CaptionHeight / 2;
                            MouseEx.MoveTo(x, y);
                            MouseEx.Click(MouseButtons.Left);
                        }
                    }
                    CaptureMouse();
                }
                else {
                    ReleaseMouse();
                }
            }
            // or Escape if we're captured
            else if(e.KeyCode == Keys.Escape) {
                // Escape is ignored when not captured, so it reaches other windows normally.
                if(_captured)
                    ReleaseMouse();
            }

            Monitor.Exit(_lockObject);
        }

        /// <summary>
        /// Hot buttons 0 to 4 correspond to left, right, middle, X1 and X2; when not captured an
        /// enabled one starts capture, and when captured any button other than left releases it.
        /// </summary>
        private void OnHookMouseClick(object sender, MouseEventArgs e)
        {
            Monitor.Enter(_lockObject);

            // on mouse up, capture and move to center
            if(!_captured) {
                if((_o.HotButtons[0] && e.Button == MouseButtons.Left) ||
                    (_o.HotButtons[1] && e.Button == MouseButtons.Right) ||
                    (_o.HotButtons[2] && e.Button == MouseButtons.Middle) ||
                    (_o.HotButtons[3] && e.Button == MouseButtons.XButton1) ||
                    (_o.HotButtons[4] && e.Button == MouseButtons.XButton2)) {
                    // obtain the foreground window
                    IntPtr hwnd = Win32.GetForegroundWindow();

                    // desktop binding to ourself - fix for X1 support
                    if(hwnd == this.Handle && e.Button == MouseButtons.Right) {
                        // A right click on the form itself is left alone so its own context menu
                        // can open; the lock is released before this early return.
                        Monitor.Exit(_lockObject);
                        return;
                    }

                    // Right and extra buttons first click the target window's caption bar, so it
                    // becomes the window that receives input.
                    if(e.Button == MouseButtons.Right ||
                        e.Button == MouseButtons.XButton1 ||
                        e.Button == MouseButtons.XButton2) {
                        // but don't press the title-bar of ourself
                        Win32.RECT rect = Win32.RECT.Empty;
                        Win32.GetWindowRect(hwnd, ref rect);
                        if(!Win32.IsRectEmpty(ref rect)) {
                            int x = rect.left + (rect.right - rect.left) / 2;
                            int y = rect.top + SystemInformation.CaptionHeight / 2;
                            MouseEx.MoveTo(x, y);
                            MouseEx.Click(MouseButtons.Left);
                        }
                    }
                    else if(e.Button == MouseButtons.Middle)
                        MouseEx.Click(MouseButtons.Middle);

                    // now we can do the capture actions since done writing to target window
                    CaptureMouse();
                }
            }
            else {
                // While captured the left button is deliberately passed over, so clicking does not
                // release capture.
                if(e.Button == MouseButtons.Left) {
                    // hit the corners with the button
                }
                else {
                    ReleaseMouse();
                }
            }

            Monitor.Exit(_lockObject);
        }

        /// <summary>
        /// Puts the form into captured mode: remembers the target window and cursor position,
        /// optionally moves the form beside the cursor, raises it, returns the foreground to the
        /// target, centers, hides and clips the cursor and changes the mouse speed.
        /// </summary>
        private void CaptureMouse()
        {
            Monitor.Enter(_lockObject);

            // show that we have captured the mouse now
            Win32.SendMessage(Handle, Win32.WM_CANCELMODE, 0, IntPtr.Zero); // allows EwForm to show context menu
            // Must be read before any foreground change here, since this is the window that will
            // receive the recognized text and be refocused on release.
            _dstHwnd = Win32.GetForegroundWindow();
            _ew.DisableScrolling = (_dstHwnd == Handle); // no scrolling the EwForm itself
            _savedPos = Cursor.Position;

            // Restores the main form if minimized so the writing window is visible during capture.
            if(_mainForm.WindowState == FormWindowState.Minimized) {
                Win32.SendMessage(_mainForm.Handle, Win32.WM_SYSCOMMAND, Win32.SC_RESTORE, IntPtr.Zero); // show the MainForm
            }

            // With ToMouse set, the form's top-left corner goes to the saved cursor position plus
            // the 6-pixel Offset.
            if(_o.ToMouse) {
                this.Left = _savedPos.X + Offset.Width;
                this.Top = _savedPos.Y + Offset.Height;
            }

            if(_o.Transparent) Opacity = 0.33;
            TopMost = true; // force into foreground temporarily
            Win32.SetForegroundWindow(_dstHwnd); // give it back to userland

            // move cursor to center
            _vcursor.MoveTo(_center);
            // The original gain has to be saved before the new speed is written, because
            // ReleaseMouse and Dispose write it back.
            _gain = WobbrockLib.Windows.ControlPanelEx.MouseGain; // record original gain
            WobbrockLib.Windows.ControlPanelEx.MouseGain = (uint)_o.MouseSpeed; // new gain
            HideCursorFn();
            BackColor = Color.White;

            Invalidate(); // to show quadrant regions and cross
            // Set only at the end so handlers that wait on the lock never see a half-built
            // capture.
            _captured = true;

            Monitor.Exit(_lockObject);
        }

        /// <summary>
        /// Leaves captured mode: stops the dwell timer, resets the recognizer and all slip-tracking
        /// state, restores opacity, topmost, cursor, clip and gain, then either minimizes the main
        /// form or refocuses the target window.
        /// </summary>
        private void ReleaseMouse()
        {
            Monitor.Enter(_lockObject);

            _timer.Enabled = false; // kill the timer if it's running now

            // reset EW
            _ew.Reset();
            _ew.ResetWordEngine(false); // cursor position is in derailment
            Array.Clear(_last2Times, 0, _last2Times.Length);
            // A hypothesis array that grew during deep slip branching is replaced by a fresh
            // default-sized one.
            if(_hypotheses.Length > SlipTreeSize) _hypotheses = new ulong[SlipTreeSize];
            Array.Clear(_hypotheses, 0, _hypotheses.Length);
            _nSlips = 0;
            _lastChar = '\0';

            if(_o.Transparent) Opacity = 1.0;
            TopMost = _o.Topmost; // restore EwForm to its proper placement

            _projector = Projection.Empty;
            _pulsePt = Point.Empty;

            ShowCursorFn();
            // Runs after ShowCursorFn so the restored cursor moves at the user's original speed.
            WobbrockLib.Windows.ControlPanelEx.MouseGain = _gain; // restore original gain

            // restore colors
            BackColor = (_dstHwnd == this.Handle) ? Color.White : Color.LightGray;
            Invalidate();

            // With MinRelease the main form is minimized instead of refocusing the target window.
            if(_o.MinRelease) {
                Win32.SendMessage(_mainForm.Handle, Win32.WM_SYSCOMMAND, Win32.SC_MINIMIZE, IntPtr.Zero); // minimize the MainForm
            }
            else {
                Win32.SetForegroundWindow(_dstHwnd);
            }

            _captured = false;

            Monitor.Exit(_lockObject);
        }

        /// <summary>
        /// Each hide is counted in _curhid; the cursor is then centered, captured by the form and
        /// clipped to its client area, so all further motion stays within the writing square.
        /// </summary>
        private void HideCursorFn()
        {
            if(_o.HideCursor) {
                Cursor.Hide();
                _curhid--;
            }
            Cursor.Position = PointToScreen(_center);
            Capture = true;
            Cursor.Clip = RectangleToScreen(this.ClientRectangle);
        }

        /// <summary>
        /// Reverses HideCursorFn in the opposite order: frees capture and clip, returns the cursor
        /// to where capture began, and shows it once for each counted hide.
        /// </summary>
        private void ShowCursorFn()
        {
            Capture = false;
            Cursor.Clip = Rectangle.Empty;
            Cursor.Position = _savedPos;
            if(_o.HideCursor) {
                while(_curhid < 0) {
                    Cursor.Show();
                    _curhid++;
                }
            }
        }

        /// <summary>
        /// The global hook calls this for every mouse move; when captured it feeds the move to
        /// DoMouseMove and re-arms the recognition dwell, otherwise it checks for hot-corner dwell.
        /// </summary>
        private void OnHookMouseMove(object sender, MouseEventArgs e)
        {
            // The timestamp is taken before the lock so waiting on the lock does not inflate the
            // interval used for slip detection.
            long now = TimeEx.NowTicks;
            if(this.IsDisposed)
                return; // fixes hanging on shutdown
            Monitor.Enter(_lockObject);
            // Disabling first means any movement cancels a pending dwell, so a dwell only fires
            // after the pointer rests for the full interval.
            _timer.Enabled = false; // kill any pending timer

            Point ptScreen = new Point(e.X, e.Y);
            Point ptClient = this.PointToClient(ptScreen);

            if(_captured) {
                DoMouseMove(now, ptClient);

                // re-pend timer according to recognition state
                if(_ew.HasCorners) {
                    _timer.Interval = (_ew.AreWordsLocked ? _o.Timeout * 3 : _o.Timeout);
                    _timer.Enabled = true;
                }
            }
            else {
                CheckHotCorners(ptScreen);
            }

            Monitor.Exit(_lockObject);
        }

        /// <summary>
        /// Tests each enabled corner of the primary screen; a point within HotCornerSize pixels of
        /// both edges, e.g. (3, 4) for the upper-left, arms the 750 ms dwell that OnTimer turns
        /// into a capture.
        /// </summary>
        private void CheckHotCorners(Point screenPt)
        {
            Rectangle screen = Screen.PrimaryScreen.Bounds;

            // upper-left
            if(_o.HotCorners[0] &&
                screenPt.X < HotCornerSize && screenPt.Y < HotCornerSize) {
                _timer.Interval = HotCornerDwell;
                _timer.Enabled = true;
            }

            // upper-right
            if(_o.HotCorners[1] &&
                screenPt.X > screen.Right - HotCornerSize &&
                screenPt.Y < HotCornerSize) {
                _timer.Interval = HotCornerDwell;
                _timer.Enabled = true;
            }

            // lower-left
            if(_o.HotCorners[2] &&
                screenPt.X < HotCornerSize &&
                screenPt.Y > screen.Bottom - HotCornerSize) {
                _timer.Interval = HotCornerDwell;
                _timer.Enabled = true;
            }

            // lower-right
            if(_o.HotCorners[3] &&
                screenPt.X > screen.Right - HotCornerSize &&
                screenPt.Y > screen.Bottom - HotCornerSize) {
                _timer.Interval = HotCornerDwell;
                _timer.Enabled = true;
            }
        }

        /// <summary>
        /// Converts the pointer's offset from the center into a distance and an EdgeWrite angle,
        /// picks a candidate corner, and either commits the move to that corner or updates the
        /// projection line that shows how close it is to committing.
        /// </summary>
        private void DoMouseMove(long now, Point clientPt)
        {
            EwRegion lastCorner = _ew.LastCorner;
            double dist = GeotrigEx.Distance(_center, clientPt);
            double angle = EwAngle(_center, clientPt, _o.Rotation, _o.ReflectHoriz, _o.ReflectVert);
            EwRegion corner = DetermineCorner(angle, _o.Diagonals, lastCorner);

            // The first corner of a character commits at half the radius; closer in, the
            // projection runs from the center toward the candidate, e.g. radius 66 gives a
            // 33-pixel threshold and 11 pixels gives 0.33.
            if(lastCorner == EwRegion.None) {
                int radius = _o.Radius / 2;
                if(dist > radius) {
                    MoveToCorner(now, corner, clientPt); // beyond pulse radius
                }
                else {
                    // use projection to indicate bending
                    _projector.Start = _center;
                    _projector.End = _ew.GetDeflatedCorner(corner).Centroid;
                    _projector.Percent = (float)dist / radius;
                }
            }
            else if(corner == lastCorner) {
                // Moving toward the corner already reached commits nothing; the cursor is warped
                // back to the center so the next move is again measured from there.
                Cursor.Position = PointToScreen(_center); // remain on corner and reset cursor's position
                _projector = Projection.Empty;
            }
            else if(dist > _o.Radius) {
                // After the first corner a move must exceed the full radius to reach a different
                // corner.
                MoveToCorner(now, corner, clientPt);
            }
            else {
                // use projection to indicate bending
                _projector.Start = _ew.GetDeflatedCorner(lastCorner).Centroid;
                // Below the radius, the projection runs from the last corner's centroid toward the
                // candidate, in proportion to distance over radius.
                _projector.End = _ew.GetDeflatedCorner(corner).Centroid;
                _projector.Percent = (float)dist / _o.Radius;
            }

            Invalidate();
        }

        /// <summary>
        /// Returns the direction from start to end in degrees, counterclockwise from the positive x
        /// axis with screen y flipped, after the optional reflections and minus the rotation,
        /// wrapped up once if negative.
        /// </summary>
        public static double EwAngle(PointF start, PointF end, double rotation, bool reflectHoriz, bool reflectVert)
        {
            int horiz = (reflectHoriz ? -1 : 1);
            int vert = (reflectVert ? -1 : 1);
            double angle = 0.0;

            // Example: with no reflections and no rotation, an end point directly to the right
            // gives 0 and one directly above gives 90.
            if(start.X != end.X) {
                // "atan2" handles divide-by-zero cases with "\pi/2" and others
                angle = Math.Atan2(vert * (start.Y - end.Y), horiz * (end.X - start.X));
            }
            else {
                if(end.Y < start.Y)
                    angle = vert * Math.PI / 2;
                else if(start.Y < end.Y)
                    angle = vert * 3 * Math.PI / 2;
            }

            // Atan2 returns values in minus pi to pi, so negatives are moved into 0 to 2 pi.
            if(angle < 0.0)
                angle += 2 * Math.PI;

            // Only one 360 is added, so the result stays in range only while the rotation lies
            // from 0 to 360 degrees.
            double deg = angle.Radians2Degrees() - rotation;
            if(deg < 0) deg += 360;

            return deg;
        }

        /// <summary>
        /// Maps an angle to a corner: with no previous corner each 90-degree quadrant is used, and
        /// otherwise only the diagonal wedges pick a corner directly while the bands around the
        /// axes keep the side shared with the last corner.
        /// </summary>
        private EwRegion DetermineCorner(double angle, double diagonal, EwRegion last)
        {
            EwRegion corner = EwRegion.None;

            // First corner: 0 to under 90 gives SE, 90 to under 180 SW, 180 to under 270 NW, 270
            // to under 360 NE.
            if(last == EwRegion.None) {
                if(0.0 <= angle && angle < 90.0) {
                    corner = EwRegion.SE;
                }
                else if(90.0 <= angle && angle < 180.0) {
                    corner = EwRegion.SW;
                }
                else if(180.0 <= angle && angle < 270) {
                    corner = EwRegion.NW;
                }
                else if(270.0 <= angle && angle < 360) {
                    corner = EwRegion.NE;
                }
            }
            else {
                // Example: Diagonals 60 gives diaghalf 15, so SE is chosen for 15 to 75, SW for
                // 105 to 165, NW for 195 to 255 and NE for 285 to 345, leaving 30-degree bands
                // around each axis.
                double diaghalf = (90.0 - diagonal) / 2.0;
                if(0.0 + diaghalf <= angle && angle <= 90.0 - diaghalf) {
                    corner = EwRegion.SE;
                }
                else if(90.0 + diaghalf <= angle && angle <= 180.0 - diaghalf) {
                    corner = EwRegion.SW;
                }
                else if(180.0 + diaghalf <= angle && angle <= 270.0 - diaghalf) {
                    corner = EwRegion.NW;
                }
                else if(270.0 + diaghalf <= angle && angle <= 360.0 - diaghalf) {
                    corner = EwRegion.NE;
                }
                else if((360.0 - diaghalf < angle) || (angle < 0.0 + diaghalf)) {
                    // In the band around 0 degrees, a last corner of SW or SE yields SE and one of
                    // NE or NW yields NE; the other bands follow the same pattern, and a last
                    // corner matching neither test leaves None.
                    if(((int)last & (int)(EwRegion.SW | EwRegion.SE)) != 0)
                        corner = EwRegion.SE;
                    else if(((int)last & (int)(EwRegion.NE | EwRegion.NW)) != 0)
                        corner = EwRegion.NE;
                }
                else if(90.0 - diaghalf < angle && angle < 90.0 + diaghalf) {
                    if(((int)last & (int)(EwRegion.SW | EwRegion.NW)) != 0)
                        corner = EwRegion.SW;
                    else if(((int)last & (int)(EwRegion.SE | EwRegion.NE)) != 0)
                        corner = EwRegion.SE;
                }
                else if(180.0 - diaghalf < angle && angle < 180.0 + diaghalf) {
                    if(((int)last & (int)(EwRegion.SW | EwRegion.SE)) != 0)
                        corner = EwRegion.SW;
                    else if(((int)last & (int)(EwRegion.NE | EwRegion.NW)) != 0)
                        corner = EwRegion.NW;
                }
                else if(270.0 - diaghalf < angle && angle < 270.0 + diaghalf) {
                    if(((int)last & (int)(EwRegion.SW | EwRegion.NW)) != 0)
                        corner = EwRegion.NW;
                    else if(((int)last & (int)(EwRegion.SE | EwRegion.NE)) != 0)
                        corner = EwRegion.NE;
                }
            }

            return corner;
        }

        /// <summary>
        /// Commits a move to a corner: while words are locked or scrolling the corner is added
        /// directly, and otherwise slip detection may branch the hypotheses, the corner is appended
        /// to every hypothesis at the current level, and the recognizer is rebuilt from the best
        /// one.
        /// </summary>
        private void MoveToCorner(long now, EwRegion corner, Point pt)
        {
            if(_ew.IsWordEngineStarted && _ew.AreWordsLocked) {
                _ew.AddCorner(corner);
            }
            else if(_ew.IsScrolling) {
                _ew.AddCorner(corner);
            }
            else {
                // detect slips
                DetectSlips(now, corner);

                if(_log.IsOpen) _log.AddCorner(corner, _avgTime.Average);

                // generate hypotheses
                int start = 1 << _nSlips;
                int stop = 1 << (_nSlips + 1); // exclusive
                EwResult[] results = new EwResult[stop - start];
                for(int i = start; i < stop; i++) {
                    // Each corner is shifted in as a new low four-bit group, and the recognizer
                    // previews the result with Peek without committing it.
                    _hypotheses[i] = (_hypotheses[i] << 4) | (byte)corner;
                    _ew.Sequence = _hypotheses[i];
                    results[i - start] = _ew.Peek();
                }

                // pick most likely hypothesis
                int best = 0;
                // The lowest digraph rank after the last produced character wins; ties keep the
                // earlier index, which is the branch that kept every corner, since even indices
                // copy their parent unchanged.
                for(int i = 1; i < results.Length; i++) {
                    if(Digraph.Rank(_lastChar, results[i].Entry[0]) < Digraph.Rank(_lastChar, results[best].Entry[0]))
                        best = i;
                }
                ulong seq = _hypotheses[start + best];

                // log all the alternatives
                if(_log.IsOpen) {
                    for(int i = 0; i < results.Length; i++) {
                        _log.AddRec(results[i].Entry[0], results[i].Sequence, results[i].Retried, results[i].Produced, i == best);
                    }
                }

                // decode best hypothesis
                int dcd = 0;
                // The ulong holds 8 bytes, so 16 four-bit slots are allowed; groups are unpacked
                // from the lowest bits until an all-zero group, so dcds ends up newest-first.
                EwRegion[] dcds = new EwRegion[Marshal.SizeOf(seq) * 2];
                while((seq & (ulong)EwRegion.Full) != 0) {
                    dcds[dcd++] = (EwRegion)(seq & (ulong)EwRegion.Full);
                    seq >>= 4;
                }

                // set recognizer sequence to best hypothesis
                EwMode mode = _ew.Mode;
                // Reset clears the mode along with the corners, so it is saved and restored, and
                // the corners are replayed oldest-first by walking dcds backward, skipping None
                // entries.
                _ew.Reset();
                _ew.Mode = mode;
                dcd = dcds.Length - 1;
                while(dcd >= 0) {
                    if(dcds[dcd] != EwRegion.None)
                        _ew.AddCorner(dcds[dcd]);
                    dcd--;
                }
            }

            // The virtual cursor jumps to the recognizer's last point, the red pulse marks where
            // the pointer crossed, and the real cursor returns to the center for the next move.
            _vcursor.MoveTo((int)_ew.LastPoint.X, (int)_ew.LastPoint.Y);
            _projector = Projection.Empty;
            _pulsePt = pt;

            if(_o.PlaySound) SoundEx.PlaySound(_sndCorner); // play corner sound

            Cursor.Position = PointToScreen(_center);
        }

        /// <summary>
        /// Updates the timing history for a new corner and reports whether it counts as a slip,
        /// which needs three things: under 175 ms since the last corner, under 0.325 of the running
        /// average, and a corner pair whose combined bits equal 0x5 or 0xA.
        /// </summary>
        private bool DetectSlips(long now, EwRegion corner)
        {
            bool slip = false;

            // have the last two times been set yet?
            if(_last2Times[1] == 0) {
                // no:
                _last2Times[1] = now;
            }
            else if(_last2Times[0] == 0) {
                // no:
                _last2Times[0] = now;
                _avgTime.Add(_last2Times[0] - _last2Times[1]);
            }
            else {
                // yes: below are our 3 conditions for slips
                long delta = now - _last2Times[0];
                if(delta < SlipMaxTicks && delta < SlipPercent * _avgTime.Average) {
                    // The corner it is compared with is taken from bits 4 to 7 of the recognizer's
                    // current sequence.
                    EwRegion lastCorner = (EwRegion)((_ew.Sequence & ((ulong)EwRegion.Full << 4)) >> 4);
                    if(((int)lastCorner | (int)corner) == 0x5 || ((int)lastCorner | (int)corner) == 0xA) {
                        // it's a slip
                        if(_log.IsOpen) _log.AddSlip(_ew.LastCorner, _avgTime.Average);
                        // On a slip the older time is kept, so the average gets the interval
                        // measured past the slipped corner, and the next interval is measured
                        // against the slip as the newer time.
                        _avgTime.Add(now - _last2Times[1]);
                        slip = true;
                    }
                    else { // not a slip
                        _avgTime.Add(now - _last2Times[0]);
                        _last2Times[1] = _last2Times[0];
                    }
                }
                else { // not a slip
                    // In the usual case the interval is averaged and the times shift along: the
                    // newer becomes the older and now becomes the newer.
                    _avgTime.Add(now - _last2Times[0]);
                    _last2Times[1] = _last2Times[0];
                }
                _last2Times[0] = now; // most recent time
            }

            // A slip adds a heap level whose slots are filled in pairs from their parent: the even
            // child keeps the parent sequence, the odd child drops its newest corner. Example: 1
            // holding A,B becomes 2 = A,B and 3 = A, and the new corner C then makes A,B,C and
            // A,C.
            if(slip) {
                _nSlips++;
                int start = 1 << _nSlips;
                int stop = 1 << (_nSlips + 1); // exclusive

                // copy existing branches if more branching needed
                if(start == _hypotheses.Length) {
                    // When the new level would start at the array length, e.g. 32 at the fifth
                    // slip, the array is doubled and the old contents copied so every parent stays
                    // at its index.
                    ulong[] temp = _hypotheses;
                    _hypotheses = new ulong[temp.Length * 2];
                    Array.Copy(temp, _hypotheses, temp.Length);
                }

                // branch the sequences
                for(int i = start; i < stop; i += 2) {
                    _hypotheses[i] = _hypotheses[i / 2];
                    _hypotheses[i + 1] = (_hypotheses[i / 2] >> 4);
                }
            }

            return slip;
        }

        /// <summary>
        /// When not captured this is the hot-corner dwell and starts capture; when captured it is
        /// the end-of-stroke pause, which either handles the two special release sequences or
        /// recognizes the stroke and resets the per-character state.
        /// </summary>
        private void OnTimer(object sender, EventArgs e)
        {
            Monitor.Enter(_lockObject);
            _timer.Enabled = false;
            if(!_captured) {
                Rectangle scrBound = Screen.PrimaryScreen.Bounds;
                // The cursor is moved so that CaptureMouse, if ToMouse is set, puts the form
                // centered on the primary screen: the 6-pixel Offset subtracted here is added back
                // there.
                Cursor.Position = new Point(
                    scrBound.Width / 2 - Width / 2 - Offset.Width,
                    scrBound.Height / 2 - Height / 2 - Offset.Height);
                CaptureMouse();
            }
            else {
                // also catch the delete-last-stroke gesture: EDGE-P-EDGE-P-EDGE (Del: 33300, Enter: 16680)
                if(_ew.Sequence == 33300 || _ew.Sequence == 16680) { // ENTER or DELETE
                    // The enter sequence opens the character chart after the lock is released,
                    // since BeginInvoke queues it; both sequences release capture and play the
                    // recognition sound.
                    if(_ew.Sequence == 16680) { // enter
                        BeginInvoke(new EventHandler(CharChart_Click));
                    }
                    ReleaseMouse();
                    if(_o.PlaySound) SoundEx.PlaySound(_sndRec);
                }
                else { // produce a character
                    // we have been on captured window, so we need to 
                    // switch back if window with focus changed.
                    IntPtr wnd = Win32.GetForegroundWindow();
                    // If the form itself has become the foreground window while the target is
                    // another window, the target is brought back before text is sent.
                    if(wnd == Handle && _dstHwnd != Handle) {
                        Win32.SetForegroundWindow(_dstHwnd);
                        wnd = Win32.GetForegroundWindow();
                    }
                    // Keys are sent only when the foreground and target windows still exist and
                    // neither is this form; otherwise the stroke is recognized without output.
                    bool sendKeys = (Win32.IsWindow(wnd) && Win32.IsWindow(_dstHwnd) &&
                        (wnd != Handle) && (_dstHwnd != Handle));

                    // A completed word logs the word and stroke; any other result logs one
                    // recognition, remembers a produced character for digraph ranking, and plays
                    // the recognized or unrecognized sound.
                    EwResult result = _ew.Recognize(sendKeys);
                    if(result.Type == EwResult.ResultType.WordComplete) {
                        if(_o.PlaySound) SoundEx.PlaySound(_sndRec); // recognized
                        if(_log.IsOpen) {
                            _log.AddWord(result.Entry, result.Sequence);
                            _log.WriteStroke(result.Entry, result.Sequence);
                        }
                    }
                    else {
                        _log.AddRec(result.Entry[0], result.Sequence, result.Retried, result.Produced, true);

                        if(result.Produced) _lastChar = result.Entry[0]; // remember last char that was sent
                        if(sendKeys && result.Entry[0] == '\u0012' && Win32.GetMenu(wnd) == IntPtr.Zero) {
                            // ALT-F4, and need to close window?  i.e., last menu is closed now
                            SendKeys.SendWait("%{F4}");
                        }

                        if(_o.PlaySound) SoundEx.PlaySound(result.Produced ? _sndRec : _sndNonrec);
                        if(_log.IsOpen) _log.WriteStroke(result.Entry[0], result.Sequence, result.Retried, result.Produced);
                    }

                    // setup cursor for next character
                    Array.Clear(_last2Times, 0, _last2Times.Length);
                    // Clears the timing history and hypothesis tree and centers both cursors, so
                    // the next character starts with no slip branches.
                    if(_hypotheses.Length > SlipTreeSize) _hypotheses = new ulong[SlipTreeSize];
                    Array.Clear(_hypotheses, 0, _hypotheses.Length);
                    _nSlips = 0;
                    _projector = Projection.Empty;
                    Cursor.Position = PointToScreen(_center);
                    _vcursor.MoveTo(_center);
                }
                Invalidate();
            }
            Monitor.Exit(_lockObject);
        }

        /// <summary>
        /// Space or the Alt key released on the uncaptured form opens the context menu at the
        /// form's top-left corner.
        /// </summary>
        private void EwForm_KeyUp(object sender, KeyEventArgs e)
        {
            Monitor.Enter(_lockObject);

            if(e.KeyCode == Keys.Space || e.KeyCode == Keys.Menu) {
                if(!_captured) {
                    MainMenu.Show(this, Point.Empty);
                }
            }

            Monitor.Exit(_lockObject);
        }

        /// <summary>
        /// While captured, WM_CANCELMODE is sent to the form when a menu opens.
        /// </summary>
        private void EwForm_MenuStart(object sender, EventArgs e)
        {
            Monitor.Enter(_lockObject);
            if(_captured) {
                // was captured before, so recapture when menu closed
                Win32.SendMessage(this.Handle, Win32.WM_CANCELMODE, 0, IntPtr.Zero);
            }
            Monitor.Exit(_lockObject);
        }

        /// <summary>
        /// After the first menu closes the hint is turned off and the form repainted.
        /// </summary>
        private void EwForm_MenuComplete(object sender, EventArgs e)
        {
            if(_menuHint) _menuHint = false; // remove menu hint
            this.Update();
        }

        /// <summary>
        /// A left click on the tray icon restores and activates the main form; a right click shows
        /// this form's menu if visible, otherwise the main form's system menu.
        /// </summary>
        private void Systray_MouseUp(object sender, MouseEventArgs e)
        {
            if(_mainForm == null || _mainForm.Handle == IntPtr.Zero)
                return;

            if(e.Button == MouseButtons.Left) {
                // restore and activate the MainForm
                Win32.SendMessage(_mainForm.Handle, Win32.WM_SYSCOMMAND, Win32.SC_RESTORE, IntPtr.Zero);
                _mainForm.Activate();
            }
            else if(e.Button == MouseButtons.Right) {
                if(Visible) {
                    MainMenu.Show(this, this.PointToClient(Cursor.Position));
                }
                else { // show the MainForm's system menu
                    Point p = Cursor.Position;
                    // TPM_RETURNCMD makes the call return the chosen command instead of posting
                    // it, and 0 means the menu was dismissed, so only a real choice is sent on as
                    // WM_SYSCOMMAND.
                    uint cmd = Win32.TrackPopupMenuEx(Win32.GetSystemMenu(_mainForm.Handle, false),
                        Win32.TPM_NONOTIFY | Win32.TPM_RETURNCMD,
                        p.X, p.Y, _mainForm.Handle, IntPtr.Zero);
                    if(cmd != 0) Win32.SendMessage(_mainForm.Handle, Win32.WM_SYSCOMMAND, cmd, IntPtr.Zero);
                }
            }
        }

        /// <summary>
        /// The disabled title item is drawn by hand in bold black so it does not appear grayed.
        /// </summary>
        private void MenuTitle_DrawItem(object sender, DrawItemEventArgs e)
        {
            SolidBrush brush = new SolidBrush(Color.Black);
            Font font = new Font(FontFamily.GenericSansSerif, 8.25f, FontStyle.Bold);
            e.Graphics.DrawString(MenuTitle.Text, font, brush, e.Bounds.X + 14, e.Bounds.Y + 1);
            font.Dispose();
            brush.Dispose();
        }

        private void MenuTitle_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            Font font = new Font(FontFamily.GenericSansSerif, 8.25f, FontStyle.Bold);
            SizeF size = e.Graphics.MeasureString(MenuTitle.Text, font);
            // Uses the same bold font as MenuTitle_DrawItem, so the measured size matches the
            // drawn text plus 10 pixels of width and 3 of height.
            e.ItemWidth = ((int)Math.Ceiling(size.Width)) + 10 /* hack for LEFTMARGIN and icon width */;
            e.ItemHeight = ((int)Math.Ceiling(size.Height)) + 3;
            font.Dispose();
        }

        /// <summary>
        /// The checkmark shows whether the Notepad process started from this menu is still running.
        /// </summary>
        private void MainMenu_Popup(object sender, EventArgs e)
        {
            Notepad.Checked = (_noteProc == null || _noteProc.HasExited) ? false : true;
        }

        /// <summary>
        /// Checking starts Notepad, or brings the running one forward; unchecking asks its main
        /// window to close and forgets the process.
        /// </summary>
        private void Notepad_Click(object sender, EventArgs e)
        {
            Notepad.Checked = !Notepad.Checked;

            if(Notepad.Checked) {
                if(_noteProc == null || _noteProc.HasExited) {
                    _noteProc = Process.Start("notepad.exe");
                }
                else {
                    Win32.SetForegroundWindow(_noteProc.MainWindowHandle);
                }
            }
            else {
                if(_noteProc != null) {
                    if(!_noteProc.HasExited)
                        _noteProc.CloseMainWindow();
                    _noteProc = null;
                }
            }
        }

        /// <summary>
        /// Minimizes the main form by sending it the minimize system command.
        /// </summary>
        private void Minimize_Click(object sender, EventArgs e)
        {
            Win32.SendMessage(_mainForm.Handle, Win32.WM_SYSCOMMAND, Win32.SC_MINIMIZE, IntPtr.Zero);
        }

        /// <summary>
        /// Ignored while captured, so the form cannot be closed in the middle of writing.
        /// </summary>
        private void Exit_Click(object sender, EventArgs e)
        {
            Monitor.Enter(_lockObject);
            if(!_captured)
                _mainForm.Close(); // in captured mode this will be dropped
            Monitor.Exit(_lockObject);
        }

        /// <summary>
        /// Shows the options dialog with both hooks removed, and on OK applies the new settings: it
        /// resets timing averages if timing-related values changed, resizes, sets topmost and
        /// taskbar, and starts or stops logging and the word engine to match.
        /// </summary>
        private void Options_Click(object sender, EventArgs e)
        {
            Monitor.Enter(_lockObject);

            // The hooks must be installed again afterward on every path, which the lines at the
            // end do whether or not OK was chosen.
            _mouse.Uninstall(); // must uninstall hook so that Options are not influenced by it
            _keyboard.Uninstall();

            OptionsForm dlog = new OptionsForm(_o); // shared by desktop and tablet
            if(dlog.ShowDialog(this /* must set to get middle alignment */) == DialogResult.OK) {
                // if timing-sensitive values have changed, reset our running average
                if(_o.Radius != dlog.Prefs.Radius ||
                    _o.Timeout != dlog.Prefs.Timeout ||
                    _o.MouseSpeed != dlog.Prefs.MouseSpeed) {
                    // Radius, timeout and mouse speed all change how long corner-to-corner moves
                    // take, so the old average would mislead slip detection.
                    _avgTime.Clear();
                }

                // determine if logging needs to be activated or deactivated
                bool startLogging = (!_o.ActivateLogs && dlog.Prefs.ActivateLogs);
                bool folderChange = _o.LogFolder != dlog.Prefs.LogFolder;
                // determine if words needs to be activated or deactivated
                bool startWords = (!_o.ActivateWords && dlog.Prefs.ActivateWords);
                bool dictChange = (_o.VfreqFile != dlog.Prefs.VfreqFile || _o.Id3gramFile != dlog.Prefs.Id3gramFile ||
                    _o.UfreqFile != dlog.Prefs.UfreqFile);
                // copy new preferences
                _o = dlog.Prefs;

                // assign remaining (not timing-sensitive) recognizer values
                _ew.DisableModes = _o.NoModes;
                _ew.DisableAccents = _o.NoAccents;

                // make sure our EwForm size is set no matter what
                Size = new Size(_o.Radius * 3, _o.Radius * 3);

                // now let's change topmost to options value (we are assuming that the EwForm is TopMost
                // at this stage, since we are not showing it in its captured form).
                TopMost = _o.Topmost;

                // assign Taskbar (Beta 1 style)
                base.Owner = null;
                _mainForm.ShowInTaskbar = _o.Taskbar; // after Owner is release; releasing changes it from false to true
                base.Owner = _mainForm;

                // change logging information based on new settings
                if(!_o.ActivateLogs) {
                    // always assume we don't ever want to log
                    if(_log.IsOpen) _log.Close();
                    if(_ew.Logger.IsOpen) _ew.Logger.Close();
                }
                else if((startLogging || folderChange) && !CreateLogFiles(_o.LogFolder)) { // user wants log file
                    _o.ActivateLogs = false; // could not open log, so do not activate
                }

                // change word-engine noting based on new settings
                if(!_o.ActivateWords) {
                    // always assume we don't ever want to activate words
                    if(_ew.IsWordEngineStarted) _ew.StopWordEngine();
                }
                else if((startWords || dictChange) && !_ew.StartWordEngine(
                    _o.VfreqFile, _o.Id3gramFile, _o.UfreqFile, true)) { // user wants word engine
                    _o.ActivateWords = false; // could not start, so do not activate
                }

                // redraw the EwForm, in case we made major changes in e.g., its shape
                Invalidate();
            }

            _mouse.Install(); // re-install hooks
            _keyboard.Install();

            Monitor.Exit(_lockObject);
        }

        /// <summary>
        /// Opens the application log and the recognizer log in the given folder under one
        /// tick-count stamp; unless both open, an error box is shown and both logs are closed, and
        /// false is returned.
        /// </summary>
        private bool CreateLogFiles(string folder)
        {
            bool openedCorners = false; // for app logging of stroke data
            bool openedRecognizer = false; // for dll logging of classes, timings, and errors
            if(folder != String.Empty) {
                int now = Environment.TickCount;
                // The two files share the tick-count prefix and differ only in their app or dll
                // part.
                openedCorners = _log.Open(folder + "\\" + now.ToString() + ".(app).xml");
                openedRecognizer = _ew.Logger.Open(folder + "\\" + now.ToString() + ".(dll).xml");
            }
            // An empty folder leaves both flags false, so it always takes this error path.
            if(!openedCorners || !openedRecognizer) {
                MessageBox.Show(this, "An error occurred when opening the logs for writing. Be sure the log folder is properly set.",
                    "Log Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                _log.Close();
                _ew.Logger.Close();
            }
            return openedCorners & openedRecognizer;
        }

        /// <summary>
        /// Shows the recognizer's character chart over this form; also used after the enter
        /// sequence in OnTimer.
        /// </summary>
        private void CharChart_Click(object sender, EventArgs e)
        {
            _ew.Painter.ShowCharset(this);
        }

        /// <summary>
        /// Opens the project website through the shell.
        /// </summary>
        private void WebSite_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("http://website.example/");
        }

        /// <summary>
        /// Shows the About dialog modally over this form.
        /// </summary>
        private void About_Click(object sender, EventArgs e)
        {
            AboutForm af = new AboutForm();
            af.ShowDialog(this);
        }

        /* Soft Destruction Methods ********************************** */
        protected override void Dispose(bool disposing)
        {
            // Hides the tray icon first so it disappears before the display is torn down.
            if(disposing) {
                Systray.Visible = false; // else Mono removes the icon from its finalizer, after the display is gone
                if(components != null) {
                    components.Dispose();
                }
                // Hooks are removed, the clip and capture cleared, and the cursor and gain restored
                // so the mouse is freed if the form closes while captured.
                if(_mouse != null && _mouse.IsActive) _mouse.Uninstall();
                if(_keyboard != null && _keyboard.IsActive) _keyboard.Uninstall();
                // Disposing the timer stops ticks that could otherwise reach this form after
                // disposal.
                if(_timer != null) {
                    _timer.Dispose();
                    _timer = null;
                }
                if(_log.IsOpen) _log.Close();
                if(_ew.Logger.IsOpen) _ew.Logger.Close();
                if(_vcursor != null) _vcursor.Dispose();
                // The cursor and gain are restored only if captured, because _curhid and _gain
                // hold meaningful values only during a capture.
                if(_captured) {
                    ShowCursorFn();
                    ControlPanelEx.MouseGain = _gain; // restore original gain
                }
                Cursor.Clip = Rectangle.Empty;
                Capture = false;
            }
            base.Dispose(disposing);
        }

        /* Windows Forms Designer generated code follows ******************* */
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EwForm));
            this.Systray = new System.Windows.Forms.NotifyIcon(this.components);
            this.MainMenu = new System.Windows.Forms.ContextMenu();
            this.MenuTitle = new System.Windows.Forms.MenuItem();
            this.Options = new System.Windows.Forms.MenuItem();
            this.Notepad = new System.Windows.Forms.MenuItem();
            this.Separator0 = new System.Windows.Forms.MenuItem();
            this.CharChart = new System.Windows.Forms.MenuItem();
            this.WebSite = new System.Windows.Forms.MenuItem();
            this.About = new System.Windows.Forms.MenuItem();
            this.Separator1 = new System.Windows.Forms.MenuItem();
            this.Minimize = new System.Windows.Forms.MenuItem();
            this.Exit = new System.Windows.Forms.MenuItem();
            //
            // Systray
            //
            this.Systray.Icon = ((System.Drawing.Icon)(resources.GetObject("Systray.Icon")));
            this.Systray.Text = "EdgeWrite";
            this.Systray.Visible = true;
            this.Systray.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Systray_MouseUp);
            //
            // MainMenu
            //
            this.MainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.MenuTitle,
            this.Options,
            this.Notepad,
            this.Separator0,
            this.CharChart,
            this.WebSite,
            this.About,
            this.Separator1,
            this.Minimize,
            this.Exit});
            this.MainMenu.Popup += new System.EventHandler(this.MainMenu_Popup);
            //
            // MenuTitle
            //
            this.MenuTitle.DefaultItem = true;
            this.MenuTitle.Enabled = false;
            this.MenuTitle.Index = 0;
            this.MenuTitle.OwnerDraw = true;
            this.MenuTitle.Text = "Main Menu";
            this.MenuTitle.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.MenuTitle_DrawItem);
            this.MenuTitle.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MenuTitle_MeasureItem);
            //
            // Options
            //
            this.Options.Index = 1;
            this.Options.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
            this.Options.Text = "Options...";
            this.Options.Click += new System.EventHandler(this.Options_Click);
            //
            // Notepad
            //
            this.Notepad.Index = 2;
            this.Notepad.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
            this.Notepad.Text = "&Notepad";
            this.Notepad.Click += new System.EventHandler(this.Notepad_Click);
            //
            // Separator0
            //
            this.Separator0.Index = 3;
            this.Separator0.Text = "-";
            //
            // CharChart
            //
            this.CharChart.Index = 4;
            this.CharChart.Shortcut = System.Windows.Forms.Shortcut.CtrlH;
            this.CharChart.Text = "&Character Chart";
            this.CharChart.Click += new System.EventHandler(this.CharChart_Click);
            //
            // WebSite
            //
            this.WebSite.Index = 5;
            this.WebSite.Text = "&Website";
            this.WebSite.Click += new System.EventHandler(this.WebSite_Click);
            //
            // About
            //
            this.About.Index = 6;
            this.About.Text = "&About";
            this.About.Click += new System.EventHandler(this.About_Click);
            //
            // Separator1
            //
            this.Separator1.Index = 7;
            this.Separator1.Text = "-";
            //
            // Minimize
            //
            this.Minimize.Index = 8;
            this.Minimize.Shortcut = System.Windows.Forms.Shortcut.CtrlM;
            this.Minimize.Text = "&Minimize";
            this.Minimize.Click += new System.EventHandler(this.Minimize_Click);
            //
            // Exit
            //
            this.Exit.Index = 9;
            this.Exit.Shortcut = System.Windows.Forms.Shortcut.AltF4;
            this.Exit.Text = "E&xit";
            this.Exit.Click += new System.EventHandler(this.Exit_Click);
            //
            // EwForm
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.LightGray;
            this.ClientSize = new System.Drawing.Size(198, 198);
            this.ContextMenu = this.MainMenu;
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(175, 175);
            this.Name = "EwForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Resize += new System.EventHandler(this.EwForm_Resize);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EwForm_MouseDown);
            this.Load += new System.EventHandler(this.EwForm_Load);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.EwForm_MouseUp);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.EwForm_KeyUp);
            this.Activated += new System.EventHandler(this.EwForm_Activated);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.EwForm_Paint);
            this.MenuStart += new System.EventHandler(this.EwForm_MenuStart);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.EwForm_MouseMove);
            this.MenuComplete += new System.EventHandler(this.EwForm_MenuComplete);
            this.Deactivate += new System.EventHandler(this.EwForm_Deactivate);

        }
    }
}
