/*
 * Wraps a native screen-overlay library through P/Invoke declarations and a public class that
 * turns managed arguments into the ints, points, rectangles and null-terminated char arrays its
 * entry points take. Callers use CMBScreenOverlaySDK. Each of its drawing and script methods makes
 * one native call and returns that int result unchanged. Per-element changes all go through the
 * single MBScreenOverlay_Operation entry, with an OVERLAYELEMENT_OPERATION code, an element ID and
 * up to three values. The class keeps no managed state, and constructing an instance calls Clear
 * first.
 */
namespace MBScreenOverlaySDK
{
	using System;
    using System.Drawing;
    using System.Runtime.InteropServices;

    /// <summary>
    // helper for Message handling
    /// </summary>
    public enum WM_OVERLAYELEMENT : int
    {
        WM_USER = 0x0400,
        /// <summary>
        /// Members after CLICK count up by one: DBLCLK 0x1F59, MOUSEDOWN 0x1F5A, MOUSEMOVE 0x1F5B,
        /// MOUSEUP 0x1F5C, STATUSCHANGED 0x1F5D, so inserting a member here shifts every later
        /// value.
        /// </summary>
        CLICK = 0x1F58,
        DBLCLK,
        MOUSEDOWN,
        MOUSEMOVE,
        MOUSEUP,
        STATUSCHANGED
    }

    /// <summary>
    // operation with Overlay Element  
    /// </summary>
    public enum OVERLAYELEMENT_OPERATION : int
    {
        DELETE = 0x0001,
        /// <summary>
        /// Members after DELETE count up from 1 (SHOW 2, LINEWIDTH 3, ISFILLED 4, SETCOLOR 5,
        /// SETAUTOHIDE 6, SETZORDER 7, SETMOUSECURSOR 8); the wrapper methods below send these
        /// values, so renumbering here changes what they send.
        /// </summary>
        SHOW,
        LINEWIDTH,
        ISFILLED,
        SETCOLOR,
        SETAUTOHIDE,
        SETZORDER,
        SETMOUSECURSOR
    }

    /// <summary>
    // status message from Overlay Element  
    /// </summary>
    public enum OVERLAYSDK_STATUSCHANGED : int
    {
        /// <summary>
        /// Values come in pairs sharing the high nibble, with low bit 1 for the true or on state
        /// and 0 for false or off, e.g. SET_VISIBLE_TRUE 0x11 and SET_VISIBLE_FALSE 0x10.
        /// </summary>
        SET_VISIBLE_TRUE = 0x0011,
        SET_VISIBLE_FALSE = 0x0010,
        AUTOSHOW = 0x0021,
        AUTOHIDE = 0x0020,
        SET_AUTOHIDE_TRUE = 0x0031,
        SET_AUTOHIDE_FALSE = 0x0030,
        INSERT = 0x0041,
        DELETE = 0x0040
    }


    //Low-level wrapper for DLL - TELDAFEN-ScreenOverlay.dll

    class MBScreenOverlaySDK_LIB
    {
        /// <summary>
        /// Each declaration binds the native export of the same name, and types and argument order
        /// are not checked across the boundary, so a managed signature must match its native one
        /// exactly.
        /// </summary>
        [DllImport("TELDAFEN-ScreenOverlay.dll", CharSet = CharSet.Auto)]
        public static extern int MBScreenOverlay_Clear();

        [DllImport("TELDAFEN-ScreenOverlay.dll", CharSet = CharSet.Auto)]
        public static extern int MBScreenOverlay_SetCallBackWindowHandle(int Handle);

        [DllImport("TELDAFEN-ScreenOverlay.dll", CharSet = CharSet.Auto)]
        public static extern int MBScreenOverlay_Operation(int Operation, int ID, int Value1, int Value2, int Value3);

        /// <summary>
        /// Point and Rectangle go by value as structs of ints in field order: X, Y, or X, Y, Width,
        /// Height.
        /// </summary>
        [DllImport("TELDAFEN-ScreenOverlay.dll", CharSet = CharSet.Auto)]
        public static extern int MBScreenOverlay_Point(Point Position, int Style, int Color);

        [DllImport("TELDAFEN-ScreenOverlay.dll", CharSet = CharSet.Auto)]
        public static extern int MBScreenOverlay_Line(Point StartPoint, Point EndPoint, int Color);

        [DllImport("TELDAFEN-ScreenOverlay.dll", CharSet = CharSet.Auto)]
        public static extern int MBScreenOverlay_Polyline(Point[] Points, int NumPoint, int Color);

        [DllImport("TELDAFEN-ScreenOverlay.dll", CharSet = CharSet.Auto)]
        public static extern int MBScreenOverlay_Rectangle(Rectangle Rect, int Color);

        [DllImport("TELDAFEN-ScreenOverlay.dll", CharSet = CharSet.Auto)]
        public static extern int MBScreenOverlay_Ellipse(Rectangle Rect, int Color);

        /// <summary>
        /// CharSet.Ansi makes the marshaler convert these char[] arguments to single-byte buffers;
        /// the wrappers below append '\0' so each buffer ends in a terminator.
        /// </summary>
        [DllImport("TELDAFEN-ScreenOverlay.dll", CharSet = CharSet.Ansi)]
        public static extern int MBScreenOverlay_Text(Point Position, char[] text, char[] FontName, int Size, int Bold, int Italic, int Color);

        [DllImport("TELDAFEN-ScreenOverlay.dll", CharSet = CharSet.Ansi)]
        public static extern int MBScreenOverlay_BitmapByFile(Point Position, char[] FileName, int TransparentColor);

        [DllImport("TELDAFEN-ScreenOverlay.dll", CharSet = CharSet.Ansi)]
        public static extern int MBScreenOverlay_BitmapByResource(Point Position, int Instance, char[] ResourceName, int TransparentColor);

        [DllImport("TELDAFEN-ScreenOverlay.dll", CharSet = CharSet.Ansi)]
        public static extern int MBScreenOverlay_ScriptCommand(char[] ScriptLine);

        [DllImport("TELDAFEN-ScreenOverlay.dll", CharSet = CharSet.Ansi)]
        public static extern int MBScreenOverlay_ScriptCommandFile(char[] ScriptCommandFile);
    }

    /// <summary>
    /// Class containing MBScreenOverlay methods
    /// </summary>
    public class CMBScreenOverlaySDK
    {
        /// <summary>
        /// The native Clear result is discarded here, so a failing Clear during construction is not
        /// reported.
        /// </summary>
        public CMBScreenOverlaySDK ()
        {
          Clear();
        }

        /// <summary>
        /// The native result comes back unchanged, as in every public wrapper here; none of them
        /// raises an error from it.
        /// </summary>
        public int Clear()
        {
          return MBScreenOverlaySDK_LIB.MBScreenOverlay_Clear();
        }
        
        public int SetCallBackWindowHandle(int Handle)
        {
          return MBScreenOverlaySDK_LIB.MBScreenOverlay_SetCallBackWindowHandle (Handle);
        }

        public int DeleteItem(int ID)
        {
          // The last three values are unused for this
          // operation and sent as 0.
          return MBScreenOverlaySDK_LIB.MBScreenOverlay_Operation ((int)OVERLAYELEMENT_OPERATION.DELETE, ID, 0, 0, 0);
        }

        /// <summary>
        /// Visible is sent as 1 or 0 in the first value slot; AutoHideItem and IsFilled follow the
        /// same pattern with their own operation codes.
        /// </summary>
        public int VisibleItem(int ID, bool Visible)
        {
          int VisibleInt;
          if(Visible == true ) VisibleInt = 1 ;
          else VisibleInt = 0;

          return MBScreenOverlaySDK_LIB.MBScreenOverlay_Operation ((int)OVERLAYELEMENT_OPERATION.SHOW, ID, VisibleInt, 0, 0);
        }

        public int AutoHideItem(int ID, bool AutoHide)
        {
          int AutoHideInt;
          if(AutoHide == true ) AutoHideInt = 1 ;
          else AutoHideInt = 0;

          return MBScreenOverlaySDK_LIB.MBScreenOverlay_Operation ((int)OVERLAYELEMENT_OPERATION.SETAUTOHIDE, ID, AutoHideInt, 0, 0);
        }

        public int ChangeZOrder(int ID, int Position)
        {
          // Position goes through unchanged as the first value.
          return MBScreenOverlaySDK_LIB.MBScreenOverlay_Operation ((int)OVERLAYELEMENT_OPERATION.SETZORDER, ID, Position, 0, 0);
        }

        public int SetMouseCursor(int ID, int MouseCursorID)
        {
          return MBScreenOverlaySDK_LIB.MBScreenOverlay_Operation ((int)OVERLAYELEMENT_OPERATION.SETMOUSECURSOR, ID, MouseCursorID, 0, 0);
        }

        /// <summary>
        /// Width goes through unchanged, with no range check on the managed side.
        /// </summary>
        public int LineWidth(int ID, int Width)
        {
          return MBScreenOverlaySDK_LIB.MBScreenOverlay_Operation ((int)OVERLAYELEMENT_OPERATION.LINEWIDTH, ID, Width, 0, 0);
        }

        public int IsFilled(int ID, bool Filled)
        {
          int FilledInt;
          if(Filled == true ) FilledInt = 1 ;
          else FilledInt = 0;

          return MBScreenOverlaySDK_LIB.MBScreenOverlay_Operation ((int)OVERLAYELEMENT_OPERATION.ISFILLED, ID, FilledInt, 0, 0);
        }


        public int Point (Point Position, int Style, Color Col)
        {
          int ColorRGB;
            
          // ToArgb packs alpha into the top byte, so an opaque colour gives a negative int, e.g.
          // Color.Red becomes 0xFFFF0000, which is -65536; every drawing wrapper converts its
          // colour this way.
          ColorRGB = Col.ToArgb ();
          return MBScreenOverlaySDK_LIB.MBScreenOverlay_Point(Position, Style, ColorRGB);
        }


        public int Line (Point StartPoint, Point EndPoint, Color Col)
        {
          int ColorRGB;
            
          ColorRGB = Col.ToArgb ();
          return MBScreenOverlaySDK_LIB.MBScreenOverlay_Line(StartPoint, EndPoint, ColorRGB);
        }


        /// <summary>
        /// NumPoint is passed exactly as given and is not compared with Points.Length.
        /// </summary>
        public int Polyline (Point[] Points, int NumPoint, Color Col)
        {
          int ColorRGB;
            
          ColorRGB = Col.ToArgb ();
          return MBScreenOverlaySDK_LIB.MBScreenOverlay_Polyline(Points, NumPoint, ColorRGB);
        }


        public int Rectangle (Rectangle Rect, Color Col)
        {
          int ColorRGB;
          Rectangle Rctl;
          
          // Rctl starts as a copy of the struct, then Width and Height are replaced by the right
          // and bottom edges, so the native call receives left, top, right, bottom; e.g. X=10,
          // Y=20, Width=30, Height=40 is sent as 10, 20, 40, 60.
          Rctl = Rect;
          Rctl.Width = Rect.Left + Rect.Width;
          Rctl.Height = Rect.Top + Rect.Height;
          ColorRGB = Col.ToArgb ();
          return MBScreenOverlaySDK_LIB.MBScreenOverlay_Rectangle(Rctl, ColorRGB);
        }


        public int Ellipse (Rectangle Rect, Color Col)
        {
          int ColorRGB;
          Rectangle Rctl;
          
          // Uses the same edge conversion as Rectangle: the bounding box goes out as left, top,
          // right, bottom.
          Rctl = Rect;
          Rctl.Width = Rect.Left + Rect.Width;
          Rctl.Height = Rect.Top + Rect.Height;
          ColorRGB = Col.ToArgb ();
          return MBScreenOverlaySDK_LIB.MBScreenOverlay_Ellipse(Rctl, ColorRGB);
        }


        public int Text (Point Position, string text, string FontName, int Size, bool Bold, bool Italic, Color Col)
        {
          // Each string is copied into an array one char longer, with the last slot set to '\0'.
          // An empty string yields a one-element array holding only the terminator. A null text or
          // FontName throws on .Length before any native call.
          char[] cText = new char [text.Length + 1];
          text.CopyTo (0, cText, 0, text.Length);
          cText [text.Length] = '\0';
          char[] cFontName = new char [FontName.Length + 1];
          FontName.CopyTo (0, cFontName, 0, FontName.Length);
          cFontName [FontName.Length] = '\0';
          int ColorRGB;
            
          ColorRGB = Col.ToArgb ();
          int BoldInt;
          int ItalicInt;
		
          // Bold and Italic become 1 or 0 for the native int parameters; Size passes through
          // unchanged.
          if(Bold == true ) BoldInt = 1 ;
          else BoldInt = 0;
          if(Italic == true ) ItalicInt = 1 ;
          else ItalicInt = 0;
          

          return MBScreenOverlaySDK_LIB.MBScreenOverlay_Text(Position, cText, cFontName, Size, BoldInt, ItalicInt, ColorRGB);
        }


        public int BitmapByFile (Point Position, string FileName, Color TransparentColor)
        {
          // Uses the same terminated copy as Text; TransparentColor is converted with ToArgb like
          // the drawing colours.
          char[] cFileName = new char [FileName.Length + 1];
          FileName.CopyTo (0, cFileName, 0, FileName.Length);
          cFileName [FileName.Length] = '\0';
          int TransparentColorRGB;
            
          TransparentColorRGB = TransparentColor.ToArgb ();
          return MBScreenOverlaySDK_LIB.MBScreenOverlay_BitmapByFile(Position, cFileName, TransparentColorRGB);
        }


        public int ScriptCommand (string ScriptLine)
        {
          // The script line is sent as one terminated buffer, and its content is not parsed or
          // checked on the managed side.
          char[] cScriptLine = new char [ScriptLine.Length + 1];
          ScriptLine.CopyTo (0, cScriptLine, 0, ScriptLine.Length);
          cScriptLine [ScriptLine.Length] = '\0';
          return MBScreenOverlaySDK_LIB.MBScreenOverlay_ScriptCommand(cScriptLine);
        }


        public int ScriptCommandFile (string ScriptCommandFile)
        {
          // Only the file name is copied, with a terminator like the other strings; reading the
          // file is left to the native call.
          char[] cScriptCommandFile = new char [ScriptCommandFile.Length + 1];
          ScriptCommandFile.CopyTo (0, cScriptCommandFile, 0, ScriptCommandFile.Length);
          cScriptCommandFile [ScriptCommandFile.Length] = '\0';
          return MBScreenOverlaySDK_LIB.MBScreenOverlay_ScriptCommandFile(cScriptCommandFile);
        }
    }
}
