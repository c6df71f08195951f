/* Stand-in for dwmapi.dll, the Windows desktop composition library: window attributes such as
   rounded corners are accepted and have no effect. Built as libdwmapi.dll.so. */
int DwmSetWindowAttribute(long hwnd, int attr, const void *value, int size) { return 0; }
