/*
 * Imports Win32 SendMessage from user32.dll for use within Module1.
 */
using System;
using System.Runtime.InteropServices;

partial class Module1
{
    [DllImport("user32.dll")]
    static extern IntPtr SendMessage(IntPtr hWnd, int msg, bool wParam, int lParam);
}
