/* Stand-in for shcore.dll, the Windows DPI library: every monitor reports the standard 96 dpi.
   Built as libshcore.dll.so. */
int GetDpiForMonitor(long monitor, int type, unsigned *dpiX, unsigned *dpiY)
{
    if (dpiX) *dpiX = 96;
    if (dpiY) *dpiY = 96;
    return 0;
}
