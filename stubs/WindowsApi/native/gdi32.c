/* Stand-in for the gdi32.dll device-context calls (Mono maps gdi32 to libgdiplus, which lacks
   them): no device contexts exist, so each call reports failure or nothing to free.
   Built as libgdi32.dll.so; quadaTro.Forms.dll.config points gdi32.dll here. */
long CreateCompatibleDC(long dc) { return 0; }
int DeleteDC(long dc) { return 1; }
long SelectObject(long dc, long obj) { return 0; }
int DeleteObject(long obj) { return 1; }
