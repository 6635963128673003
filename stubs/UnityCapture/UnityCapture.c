/* Stand-in for the native video-capture plug-in "UnityCapture" that CaptureConnection imports.
 * It keeps the game's three callbacks, plays the part of the plug-in's capture window with two
 * settings (UNITYCAPTURE_FPS, 30 when unset; UNITYCAPTURE_SIZE as WxH, unset keeps the window's
 * size) and says what it does, a line a call, on standard output or in the file UNITYCAPTURE_LOG. */
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>

typedef void (*start_callback)(int fps);
typedef void (*end_callback)(void);
typedef void (*resolution_callback)(int width, int height);

static start_callback on_start;
static end_callback on_end;
static resolution_callback on_resolution;
static int ready, capturing, frames, window_width, window_height;

static void say(const char *format, ...) {
    const char *path = getenv("UNITYCAPTURE_LOG");
    FILE *out = path ? fopen(path, "a") : stdout;
    va_list args;
    va_start(args, format);
    vfprintf(out, format, args);
    va_end(args);
    fputc('\n', out);
    if (path) fclose(out); else fflush(out);
}

static int frame_rate(void) {
    const char *fps = getenv("UNITYCAPTURE_FPS");
    return fps ? atoi(fps) : 30;
}

void RegisterCaptureStartCallback(start_callback callback) { on_start = callback; }
void RegisterCaptureEndCallback(end_callback callback) { on_end = callback; }
void RegisterChangeResolutionCallback(resolution_callback callback) { on_resolution = callback; }

void StartUnityCapture(int openWindow) {
    const char *size = getenv("UNITYCAPTURE_SIZE");
    ready = 1;
    if (!openWindow) return;
    if (size) say("capture window open: %d fps, size %s", frame_rate(), size);
    else say("capture window open: %d fps, size of the window, %dx%d", frame_rate(), window_width, window_height);
}

void StartStopCapture(void) {
    int width, height, fps = frame_rate();
    const char *size = getenv("UNITYCAPTURE_SIZE");
    if (!ready) return;
    if (!capturing) {
        capturing = 1;
        frames = 0;
        if (size && sscanf(size, "%dx%d", &width, &height) == 2 && on_resolution) on_resolution(width, height);
        say("capture started at %d fps", fps);
        if (on_start) on_start(fps);
    } else {
        capturing = 0;
        say("capture ended: %d frames", frames);
        if (on_end) on_end();
    }
}

void CaptureFrame(float time) {
    if (capturing) say("frame %d at %.4f", ++frames, time);
}

void ResolutionDidChange(int width, int height) {
    window_width = width;
    window_height = height;
    say("resolution %dx%d", width, height);
}

void CleanUp(void) {
    on_start = 0;
    on_end = 0;
    on_resolution = 0;
    ready = capturing = 0;
    say("cleaned up");
}
