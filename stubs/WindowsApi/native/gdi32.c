/* Stand-in for the gdi32.dll device-context calls (Mono maps gdi32 to libgdiplus, which lacks
   them): no device contexts exist, so each call reports failure or nothing to free.
   Built as libgdi32.dll.so; quadaTro.Forms.dll.config points gdi32.dll here. */
#include <stdint.h>

intptr_t CreateCompatibleDC(intptr_t dc) { return 0; }
int DeleteDC(intptr_t dc) { return 1; }
intptr_t SelectObject(intptr_t dc, intptr_t obj) { return 0; }
int DeleteObject(intptr_t obj) { return 1; }
