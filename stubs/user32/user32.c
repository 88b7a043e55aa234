/* Stand-in for the Windows user32.dll calls that DwgTool makes (built into libuser32.so beside the exe).
 * BlockInput: there is no system-wide input to block under X11, so the call succeeds and does nothing. */
int BlockInput(int block)
{
    (void)block;
    return 1;
}
