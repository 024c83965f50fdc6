/*
 * Runs the overlay wrapper once from the command line. It creates an overlay, then adds a point,
 * line, polyline, rectangle, ellipse, text and bitmap. It changes the rectangle through each item
 * setting, sends one script line and then a script file, deletes the point and clears the overlay.
 * Every call goes through Show, so its return value is printed and can still be kept. The point
 * and rectangle IDs are kept this way for the later calls.
 */
namespace MBScreenOverlayExample
{
    using System;
    using System.Drawing;
    using MBScreenOverlaySDK;

    /// <summary>
    /// Calls each method of CMBScreenOverlaySDK once and prints what each call returns.
    /// Arguments: a bitmap file and a script file.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Returns Result unchanged, so a call can be wrapped inline and its value, such as a new
        /// item ID, can still be assigned.
        /// </summary>
        static int Show (string Call, int Result)
        {
          Console.WriteLine (Call + " returned " + Result);
          return Result;
        }

        static int Main (string[] Args)
        {
          // Exactly two arguments are needed because Args[0] is used as the bitmap path and
          // Args[1] as the script path; any other count prints usage and exits with 1.
          if (Args.Length != 2)
          {
            Console.WriteLine ("usage: MBScreenOverlayExample BITMAPFILE SCRIPTFILE");
            return 1;
          }

          // The constructor clears the overlay.
          CMBScreenOverlaySDK Overlay = new CMBScreenOverlaySDK ();

          // A console program has no window: 4242 is a made-up handle.
          Show ("SetCallBackWindowHandle", Overlay.SetCallBackWindowHandle (4242));

          int PointID = Show ("Point", Overlay.Point (new Point (10, 20), 1, Color.Red));
          Show ("Line", Overlay.Line (new Point (0, 0), new Point (100, 100), Color.Lime));
          Point[] Points = { new Point (0, 0), new Point (50, 80), new Point (100, 0) };
          Show ("Polyline", Overlay.Polyline (Points, Points.Length, Color.Blue));
          int RectangleID = Show ("Rectangle", Overlay.Rectangle (new Rectangle (10, 20, 100, 50), Color.Red));
          Show ("Ellipse", Overlay.Ellipse (new Rectangle (200, 200, 40, 30), Color.Yellow));
          Show ("Text", Overlay.Text (new Point (10, 300), "Hello overlay", "Arial", 12, true, false, Color.White));
          Show ("BitmapByFile", Overlay.BitmapByFile (new Point (300, 10), Args[0], Color.Magenta));

          // All the settings below act on the kept rectangle ID, so they must run before Clear
          // removes it.
          Show ("VisibleItem", Overlay.VisibleItem (RectangleID, false));
          Show ("LineWidth", Overlay.LineWidth (RectangleID, 3));
          Show ("IsFilled", Overlay.IsFilled (RectangleID, true));
          Show ("ChangeZOrder", Overlay.ChangeZOrder (RectangleID, 0));
          Show ("SetMouseCursor", Overlay.SetMouseCursor (RectangleID, 2));
          Show ("AutoHideItem", Overlay.AutoHideItem (RectangleID, true));

          Show ("ScriptCommand", Overlay.ScriptCommand ("a script line"));
          Show ("ScriptCommandFile", Overlay.ScriptCommandFile (Args[1]));

          // The point is deleted by its kept ID before Clear empties the overlay; Main returns 0
          // whatever these calls returned.
          Show ("DeleteItem", Overlay.DeleteItem (PointID));
          Show ("Clear", Overlay.Clear ());
          return 0;
        }
    }
}
