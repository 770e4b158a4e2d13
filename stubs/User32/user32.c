/*
 * Stand-in for the two functions of the Windows library user32 that the program imports
 * (CurtainThread.cs: ShowWindow; UI/BelegForm.cs: PeekMessage). Under Mono, Windows Forms draws
 * its windows and keeps their messages itself, so there is no Win32 window or message queue for
 * these functions to act on:
 *   ShowWindow reports the window as not shown before and shows nothing itself;
 *   PeekMessage finds no waiting message.
 * Built into libuser32.so beside lohn24.exe; lohn24.exe.config maps "User32" and "user32.dll" to it.
 */

int ShowWindow(void *hWnd, int nCmdShow)
{
    (void)hWnd;
    (void)nCmdShow;
    return 0;
}

int PeekMessage(void *msg, void *hWnd, int msgMin, int msgMax, int remove)
{
    (void)msg;
    (void)hWnd;
    (void)msgMin;
    (void)msgMax;
    (void)remove;
    return 0;
}
