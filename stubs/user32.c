/*
 * Stand-in for the Windows user32.dll calls the program makes (FindWindow, SendMessage,
 * RegisterDeviceNotification), for running under Mono on Linux, where no user32 exists.
 * Mapped by the dllmap in iKnow.exe.config (src/app.config). Every call answers
 * "no such window": FindWindow finds nothing, SendMessage and RegisterDeviceNotification
 * return 0. The plain names and their A/W variants are exported, as Mono may look up either.
 */
#include <stdint.h>

intptr_t FindWindow(const void *lpClassName, const void *lpWindowName) { return 0; }
intptr_t FindWindowA(const void *lpClassName, const void *lpWindowName) { return 0; }
intptr_t FindWindowW(const void *lpClassName, const void *lpWindowName) { return 0; }

intptr_t SendMessage(intptr_t hWnd, int msg, intptr_t wParam, intptr_t lParam) { return 0; }
intptr_t SendMessageA(intptr_t hWnd, int msg, intptr_t wParam, intptr_t lParam) { return 0; }
intptr_t SendMessageW(intptr_t hWnd, int msg, intptr_t wParam, intptr_t lParam) { return 0; }

intptr_t RegisterDeviceNotification(intptr_t recipient, intptr_t notificationFilter, int flags) { return 0; }
intptr_t RegisterDeviceNotificationA(intptr_t recipient, intptr_t notificationFilter, int flags) { return 0; }
intptr_t RegisterDeviceNotificationW(intptr_t recipient, intptr_t notificationFilter, int flags) { return 0; }
