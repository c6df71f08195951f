/* Stand-in for user32.dll, the Windows window manager library: the entry points the program's
   files DllImport, with neutral answers. Windows is the program's host; under Mono the windows
   belong to Mono's own X11 driver, so nothing here reaches them. Built as libuser32.dll.so. */
typedef long HANDLE; /* pointer-sized on the LP64 systems Mono runs on */
typedef unsigned short WCHAR;

/* Registered message names get the numbers Windows hands out (0xC000 to 0xFFFF), one per name. */
#define MAX_MESSAGES 64
#define MAX_NAME 128
static WCHAR names[MAX_MESSAGES][MAX_NAME];
static int count;

static int same(const WCHAR *a, const WCHAR *b, int n)
{
    for (int i = 0; i < n; i++) if (a[i] != b[i]) return 0;
    return a[n] == 0;
}

int RegisterWindowMessageW(const WCHAR *name)
{
    if (name == 0) return 0;
    int n = 0;
    while (name[n] && n < MAX_NAME - 1) n++;
    for (int i = 0; i < count; i++)
        if (same(names[i], name, n)) return 0xC000 + i;
    if (count == MAX_MESSAGES) return 0;
    for (int i = 0; i < n; i++) names[count][i] = name[i];
    names[count][n] = 0;
    return 0xC000 + count++;
}
int RegisterWindowMessage(const WCHAR *name) { return RegisterWindowMessageW(name); }

/* No other window of this session can be reached: messages go nowhere. */
int PostMessage(HANDLE hwnd, int msg, HANDLE wParam, HANDLE lParam) { return 1; }
int PostMessageW(HANDLE hwnd, int msg, HANDLE wParam, HANDLE lParam) { return 1; }
HANDLE SendMessage(HANDLE hwnd, int msg, HANDLE wParam, HANDLE lParam) { return 0; }
HANDLE SendMessageW(HANDLE hwnd, int msg, HANDLE wParam, HANDLE lParam) { return 0; }
int AllowSetForegroundWindow(int processId) { return 1; }
int ChangeWindowMessageFilterEx(HANDLE hwnd, unsigned msg, unsigned action, HANDLE filter) { return 1; }
int SetForegroundWindow(HANDLE hwnd) { return 0; }
int ReleaseCapture(void) { return 1; }

/* Extended window styles are Mono's business; reads give none and writes change nothing. */
HANDLE GetWindowLongPtrW(HANDLE hwnd, int index) { return 0; }
HANDLE SetWindowLongPtrW(HANDLE hwnd, int index, HANDLE value) { return 0; }
int SetLayeredWindowAttributes(HANDLE hwnd, int key, unsigned char alpha, int flags) { return 1; }
int SetWindowPos(HANDLE hwnd, HANDLE after, int x, int y, int cx, int cy, unsigned flags) { return 1; }
int UpdateLayeredWindow(HANDLE hwnd, HANDLE dst, void *pt, void *size, HANDLE src, void *srcPt,
    int key, void *blend, int flags) { return 0; }
int IsWindowVisible(HANDLE hwnd) { return hwnd != 0; }
int IsWindowEnabled(HANDLE hwnd) { return hwnd != 0; }

/* No native top-level windows to list or find. */
typedef int (*EnumWindowsProc)(HANDLE hwnd, HANDLE lParam);
int EnumWindows(EnumWindowsProc proc, HANDLE lParam) { return 1; }
unsigned GetWindowThreadProcessId(HANDLE hwnd, unsigned *processId) { if (processId) *processId = 0; return 0; }
HANDLE FindWindow(const WCHAR *cls, const WCHAR *name) { return 0; }
HANDLE FindWindowW(const WCHAR *cls, const WCHAR *name) { return 0; }

/* One monitor; no device contexts. */
typedef struct { int x, y; } POINT;
HANDLE MonitorFromWindow(HANDLE hwnd, unsigned flags) { return 1; }
HANDLE MonitorFromPoint(POINT pt, unsigned flags) { return 1; }
HANDLE GetDC(HANDLE hwnd) { return 0; }
int ReleaseDC(HANDLE hwnd, HANDLE dc) { return 0; }

/* No touch gestures arrive. */
int GetGestureInfo(HANDLE info, void *out) { return 0; }
int CloseGestureInfoHandle(HANDLE info) { return 1; }
