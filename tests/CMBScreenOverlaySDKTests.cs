/*
 * Checks what CMBScreenOverlaySDK passes to its native library by reading back a text record of
 * the last call: the name, the arguments, then "-> result". A static constructor points the test's
 * StandIn import at the same library the wrapper loads, so both see one native state. Each test
 * builds a new overlay, whose constructor records a Clear, then compares LastCall after each
 * wrapper call. The script file test also captures native stdout with libc descriptor calls,
 * because the record holds only the final call.
 */
namespace MBScreenOverlaySDK.Tests
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using Xunit;

    /// <summary>
    /// Tests of what CMBScreenOverlaySDK sends, read back from the stand-in for the native
    /// overlay library. The stand-in is one shared state, so all tests stay in this one class,
    /// whose tests xunit runs one after another.
    /// </summary>
    public class CMBScreenOverlaySDKTests
    {
        /// <summary>
        /// Reads the library name from the wrapper's DllImport on MBScreenOverlay_Clear by
        /// reflection, so the tests follow whatever name the wrapper uses. The resolver handles
        /// only the name StandIn and loads that library as the wrapper's assembly would. Returning
        /// IntPtr.Zero for other names leaves default probing, which the libc imports rely on. A
        /// static constructor runs once, and that matters because a resolver can be set only once
        /// per assembly.
        /// </summary>
        static CMBScreenOverlaySDKTests ()
        {
          // StandIn_LastCall lives in the library that the wrapper's own DllImport names.
          string WrapperLibrary = typeof (CMBScreenOverlaySDK).Assembly
            .GetType ("MBScreenOverlaySDK.MBScreenOverlaySDK_LIB")
            .GetMethod ("MBScreenOverlay_Clear")
            .GetCustomAttribute<DllImportAttribute> ().Value;
          NativeLibrary.SetDllImportResolver (typeof (CMBScreenOverlaySDKTests).Assembly, (Name, Assembly, SearchPath) =>
            Name == "StandIn" ? NativeLibrary.Load (WrapperLibrary, typeof (CMBScreenOverlaySDK).Assembly, null) : IntPtr.Zero);
        }

        /// <summary>
        /// Returns a pointer to a UTF-8 string that describes the latest call the library received.
        /// </summary>
        [DllImport ("StandIn")]
        static extern IntPtr StandIn_LastCall ();

        /// <summary>
        /// These libc imports tie the tests to Linux with glibc; only the script file test uses
        /// them, to redirect descriptor 1.
        /// </summary>
        [DllImport ("libc.so.6")]
        static extern int dup (int FileDescriptor);

        [DllImport ("libc.so.6")]
        static extern int dup2 (int FileDescriptor, int NewFileDescriptor);

        [DllImport ("libc.so.6")]
        static extern int close (int FileDescriptor);

        static string LastCall ()
        {
          return Marshal.PtrToStringUTF8 (StandIn_LastCall ());
        }

        [Fact]
        public void ClearWipesTheOverlay ()
        {
          CMBScreenOverlaySDK Overlay = new CMBScreenOverlaySDK ();
          // Constructing the overlay is enough to record Clear with result 0.
          Assert.Equal ("Clear -> 0", LastCall ());

          int ID = Overlay.Point (new Point (1, 2), 0, Color.Red);
          Assert.Equal (0, Overlay.Clear ());
          Assert.Equal ("Clear -> 0", LastCall ());
          // After Clear the point's ID no longer exists, so deleting it returns -1.
          Assert.Equal (-1, Overlay.DeleteItem (ID));
        }

        [Fact]
        public void SetCallBackWindowHandleSendsTheHandle ()
        {
          CMBScreenOverlaySDK Overlay = new CMBScreenOverlaySDK ();

          Assert.Equal (0, Overlay.SetCallBackWindowHandle (4242));
          Assert.Equal ("SetCallBackWindowHandle 4242 -> 0", LastCall ());
        }

        [Fact]
        public void ShapesSendTheirGeometryAndReturnNewIds ()
        {
          CMBScreenOverlaySDK Overlay = new CMBScreenOverlaySDK ();

          int RectangleID = Overlay.Rectangle (new Rectangle (10, 20, 100, 50), Color.Red);
          // A rectangle is sent as left, top, right, bottom: X 10 plus width 100 gives 110, and Y
          // 20 plus height 50 gives 70. Colors appear as ARGB hex, so Red is ffff0000.
          Assert.Equal ("Rectangle 10 20 110 70 ffff0000 -> " + RectangleID, LastCall ());
          int EllipseID = Overlay.Ellipse (new Rectangle (10, 20, 100, 50), Color.Red);
          Assert.Equal ("Ellipse 10 20 110 70 ffff0000 -> " + EllipseID, LastCall ());
          int PointID = Overlay.Point (new Point (1, 2), 3, Color.Red);
          Assert.Equal ("Point 1 2 3 ffff0000 -> " + PointID, LastCall ());
          int LineID = Overlay.Line (new Point (1, 2), new Point (3, 4), Color.Red);
          Assert.Equal ("Line 1 2 3 4 ffff0000 -> " + LineID, LastCall ());
          int PolylineID = Overlay.Polyline (new Point[] { new Point (1, 2), new Point (3, 4), new Point (5, 6) }, 3, Color.Red);
          // The count comes first, then each X and Y pair in order.
          Assert.Equal ("Polyline 3 1 2 3 4 5 6 ffff0000 -> " + PolylineID, LastCall ());

          // IDs are positive and grow with each new item, in creation order.
          Assert.True (RectangleID > 0 && RectangleID < EllipseID && EllipseID < PointID && PointID < LineID && LineID < PolylineID);
        }

        [Fact]
        public void TextSendsTextFontAndFlags ()
        {
          CMBScreenOverlaySDK Overlay = new CMBScreenOverlaySDK ();

          int ID = Overlay.Text (new Point (5, 6), "Hello", "Arial", 12, true, false, Color.Red);
          // Booleans are sent as 1 and 0, and strings are sent in quotes.
          string Sent = "Text 5 6 \"Hello\" \"Arial\" 12 1 0 ffff0000 -> " + ID;
          Assert.Equal (Sent, LastCall ());

          // A null text or font throws before anything reaches the library, and the unchanged
          // LastCall below proves it.
          Assert.Throws<NullReferenceException> (() => Overlay.Text (new Point (5, 6), null, "Arial", 12, true, false, Color.Red));
          Assert.Throws<NullReferenceException> (() => Overlay.Text (new Point (5, 6), "Hello", null, 12, true, false, Color.Red));
          Assert.Equal (Sent, LastCall ());
        }

        [Fact]
        public void BitmapByFileSendsPathAndTransparentColor ()
        {
          CMBScreenOverlaySDK Overlay = new CMBScreenOverlaySDK ();
          string FileName = Path.GetTempFileName ();

          int ID = Overlay.BitmapByFile (new Point (7, 8), FileName, Color.Magenta);
          Assert.True (ID > 0);
          Assert.Equal ("BitmapByFile 7 8 \"" + FileName + "\" ffff00ff -> " + ID, LastCall ());
          File.Delete (FileName);
        }

        [Fact]
        public void OperationsSendTheirCodeIdAndValue ()
        {
          CMBScreenOverlaySDK Overlay = new CMBScreenOverlaySDK ();
          int ID = Overlay.Rectangle (new Rectangle (10, 20, 100, 50), Color.Red);

          Assert.Equal (0, Overlay.VisibleItem (ID, false));
          // Every item setting travels as one Operation call made of a code, the ID, the value and
          // two zeros. The codes here are 2 visibility, 3 line width, 4 fill, 6 auto hide, 7 Z
          // order, 8 cursor and 1 delete.
          Assert.Equal ("Operation 2 " + ID + " 0 0 0 -> 0", LastCall ());
          Overlay.LineWidth (ID, 3);
          Assert.Equal ("Operation 3 " + ID + " 3 0 0 -> 0", LastCall ());
          Overlay.IsFilled (ID, true);
          Assert.Equal ("Operation 4 " + ID + " 1 0 0 -> 0", LastCall ());
          Overlay.AutoHideItem (ID, true);
          Assert.Equal ("Operation 6 " + ID + " 1 0 0 -> 0", LastCall ());
          Overlay.ChangeZOrder (ID, 5);
          Assert.Equal ("Operation 7 " + ID + " 5 0 0 -> 0", LastCall ());
          Overlay.SetMouseCursor (ID, 9);
          Assert.Equal ("Operation 8 " + ID + " 9 0 0 -> 0", LastCall ());
          Assert.Equal (0, Overlay.DeleteItem (ID));
          Assert.Equal ("Operation 1 " + ID + " 0 0 0 -> 0", LastCall ());

          // A deleted ID is refused with -1, and the call is still recorded with that result.
          Assert.Equal (-1, Overlay.VisibleItem (ID, true));
          Assert.Equal ("Operation 2 " + ID + " 1 0 0 -> -1", LastCall ());
        }

        [Fact]
        public void ScriptCommandsHandOnTheirLines ()
        {
          CMBScreenOverlaySDK Overlay = new CMBScreenOverlaySDK ();
          string ScriptFile = Path.GetTempFileName ();
          string Captured = Path.GetTempFileName ();
          File.WriteAllText (ScriptFile, "first line\nsecond line\n");

          Assert.Equal (0, Overlay.ScriptCommand ("one line"));
          Assert.Equal ("ScriptCommand \"one line\" -> 0", LastCall ());

          // The stand-in prints every call it gets to stdout; the file's lines are read there.
          int SavedStdout = dup (1);
          // dup keeps a copy of the real stdout first so that it can be put back afterwards.
          using (FileStream Capture = File.OpenWrite (Captured))
          {
            // While descriptor 1 is the capture file, everything the library prints goes into it.
            // Stdout is restored inside the using block, before Capture is disposed.
            dup2 ((int) Capture.SafeFileHandle.DangerousGetHandle (), 1);
            Overlay.ScriptCommandFile (ScriptFile);
            dup2 (SavedStdout, 1);
          }
          close (SavedStdout);
          // Each script line is expected as its own ScriptCommand in file order, followed by the
          // ScriptCommandFile call with its result.
          Assert.Equal ("ScriptCommand \"first line\" -> 0\nScriptCommand \"second line\" -> 0\nScriptCommandFile \"" + ScriptFile + "\" -> 0\n", File.ReadAllText (Captured));
          File.Delete (ScriptFile);
          File.Delete (Captured);
        }
    }
}
