/*
 * Stand-in for the native overlay library, so that the wrapper CMBScreenOverlaySDK can run on Linux.
 * The real library is a renderer that draws on top of the screen; it can't be had here and is not
 * rebuilt: this file draws nothing. It keeps the ids of the elements now on the overlay, prints
 * each call with the values it received as one line to stdout, and keeps that line for
 * StandIn_LastCall. stubs/StandIn.targets builds it.
 */
#define _POSIX_C_SOURCE 200809L
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct { int x, y; } OverlayPoint;
typedef struct { int left, top, right, bottom; } OverlayRect;

static unsigned char *Present;  /* Present[id] is 1 while the element with that id is on the overlay */
static int Capacity;
static int NextId = 1;
static char LastCall[4096];
static size_t LastCallLength;

static void Append(const char *Format, ...)
{
    va_list Args;
    int Written;

    va_start(Args, Format);
    Written = vsnprintf(LastCall + LastCallLength, sizeof LastCall - LastCallLength, Format, Args);
    va_end(Args);
    LastCallLength += Written > 0 ? (size_t)Written : 0;
    if (LastCallLength >= sizeof LastCall)
        LastCallLength = sizeof LastCall - 1;
}

static void Begin(const char *Name)
{
    LastCallLength = 0;
    LastCall[0] = '\0';
    Append("%s", Name);
}

static int Finish(int Result)
{
    Append(" -> %d", Result);
    printf("%s\n", LastCall);
    fflush(stdout);
    return Result;
}

static int AddElement(void)
{
    int Id = NextId++;

    if (Id >= Capacity)
    {
        int NewCapacity = Capacity ? Capacity * 2 : 64;
        unsigned char *Grown;

        while (Id >= NewCapacity)
            NewCapacity *= 2;
        Grown = realloc(Present, NewCapacity);
        if (!Grown)
            return -1;
        memset(Grown + Capacity, 0, NewCapacity - Capacity);
        Present = Grown;
        Capacity = NewCapacity;
    }
    Present[Id] = 1;
    return Id;
}

int MBScreenOverlay_Clear(void)
{
    if (Present)
        memset(Present, 0, Capacity);
    Begin("Clear");
    return Finish(0);
}

int MBScreenOverlay_SetCallBackWindowHandle(int Handle)
{
    Begin("SetCallBackWindowHandle");
    Append(" %d", Handle);
    return Finish(0);
}

int MBScreenOverlay_Operation(int Operation, int ID, int Value1, int Value2, int Value3)
{
    int Result = -1;

    if (Operation >= 1 && Operation <= 8 && ID > 0 && ID < Capacity && Present[ID])
    {
        if (Operation == 1)
            Present[ID] = 0;
        Result = 0;
    }
    Begin("Operation");
    Append(" %d %d %d %d %d", Operation, ID, Value1, Value2, Value3);
    return Finish(Result);
}

int MBScreenOverlay_Point(OverlayPoint Position, int Style, int Color)
{
    Begin("Point");
    Append(" %d %d %d %08x", Position.x, Position.y, Style, (unsigned)Color);
    return Finish(AddElement());
}

int MBScreenOverlay_Line(OverlayPoint StartPoint, OverlayPoint EndPoint, int Color)
{
    Begin("Line");
    Append(" %d %d %d %d %08x", StartPoint.x, StartPoint.y, EndPoint.x, EndPoint.y, (unsigned)Color);
    return Finish(AddElement());
}

int MBScreenOverlay_Polyline(const OverlayPoint *Points, int NumPoint, int Color)
{
    int Index;

    Begin("Polyline");
    Append(" %d", NumPoint);
    for (Index = 0; Index < NumPoint; Index++)
        Append(" %d %d", Points[Index].x, Points[Index].y);
    Append(" %08x", (unsigned)Color);
    return Finish(AddElement());
}

static int AddBoxedShape(const char *Name, OverlayRect Rect, int Color)
{
    Begin(Name);
    Append(" %d %d %d %d %08x", Rect.left, Rect.top, Rect.right, Rect.bottom, (unsigned)Color);
    return Finish(AddElement());
}

int MBScreenOverlay_Rectangle(OverlayRect Rect, int Color)
{
    return AddBoxedShape("Rectangle", Rect, Color);
}

int MBScreenOverlay_Ellipse(OverlayRect Rect, int Color)
{
    return AddBoxedShape("Ellipse", Rect, Color);
}

int MBScreenOverlay_Text(OverlayPoint Position, const char *Text, const char *FontName, int Size, int Bold, int Italic, int Color)
{
    Begin("Text");
    Append(" %d %d \"%s\" \"%s\" %d %d %d %08x", Position.x, Position.y, Text, FontName, Size, Bold, Italic, (unsigned)Color);
    return Finish(AddElement());
}

int MBScreenOverlay_BitmapByFile(OverlayPoint Position, const char *FileName, int TransparentColor)
{
    FILE *File = fopen(FileName, "rb");
    int Result = -1;

    if (File)
    {
        fclose(File);
        Result = AddElement();
    }
    Begin("BitmapByFile");
    Append(" %d %d \"%s\" %08x", Position.x, Position.y, FileName, (unsigned)TransparentColor);
    return Finish(Result);
}

int MBScreenOverlay_ScriptCommand(const char *ScriptLine)
{
    Begin("ScriptCommand");
    Append(" \"%s\"", ScriptLine);
    return Finish(0);
}

int MBScreenOverlay_ScriptCommandFile(const char *ScriptCommandFile)
{
    FILE *File = fopen(ScriptCommandFile, "r");
    char *Line = NULL;
    size_t Size = 0;
    ssize_t Length;
    int Result = -1;

    if (File)
    {
        while ((Length = getline(&Line, &Size, File)) != -1)
        {
            while (Length > 0 && (Line[Length - 1] == '\n' || Line[Length - 1] == '\r'))
                Line[--Length] = '\0';
            MBScreenOverlay_ScriptCommand(Line);
        }
        free(Line);
        fclose(File);
        Result = 0;
    }
    Begin("ScriptCommandFile");
    Append(" \"%s\"", ScriptCommandFile);
    return Finish(Result);
}

const char *StandIn_LastCall(void)
{
    return LastCall;
}
