/*
 * Shows WinForms message boxes and, when an owner window is passed, moves the box to the centre of
 * that owner. Each ShowMessage overload records the owner in the static OWNER field and calls
 * hook() before MessageBox.Show, which blocks until the box closes. hook() installs a Windows hook
 * for the current thread, so messageBoxHookProc sees the box's window messages while the box is
 * being created. On the first message with id 5, the procedure centres that window over OWNER,
 * removes the hook and clears hHook, which lets the next call hook again.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

internal sealed class CenteredMessageBox
    {
        #region Fields
        /// <summary>
        /// Owner window for the box being shown; the overloads without an owner set it to null,
        /// which keeps hook() from installing anything.
        /// </summary>
        private static IWin32Window OWNER;

        /// <summary>
        /// Kept in a static field so the delegate stays reachable while native code holds a pointer
        /// to it; a collected delegate would make the callback fail.
        /// </summary>
        private static HookProcedure hookProc;
        /// <summary>
        /// Handle of the installed hook, or IntPtr.Zero when none is installed; hook() also checks
        /// it as a busy flag.
        /// </summary>
        private static IntPtr hHook;
        #endregion Fields

        #region Native Methods
        [DllImport("kernel32.dll", EntryPoint = "GetCurrentThreadId")]
        private static extern uint GetCurrentThreadId();

        [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
        private static extern bool GetWindowRect(IntPtr hWnd, ref Rectangle rect);

        [DllImport("user32.dll", EntryPoint = "MoveWindow")]
        private static extern int MoveWindow(IntPtr hWnd, int x, int y, int width, int height, bool repaint);

        [DllImport("User32.dll", EntryPoint = "SetTimer")]
        public static extern UIntPtr SetTimer(IntPtr hWnd, UIntPtr idEvent, uint elapse, TimerProcedure timerProc);

        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "SetWindowsHookEx")]
        public static extern IntPtr SetWindowsHookEx(int idHook, HookProcedure proc, IntPtr hInstance, int threadId);

        [DllImport("user32.dll", EntryPoint = "UnhookWindowsHookEx")]
        public static extern int UnhookWindowsHookEx(IntPtr hHook);

        [DllImport("user32.dll", EntryPoint = "CallNextHookEx")]
        public static extern IntPtr CallNextHookEx(IntPtr hHook, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "GetWindowTextLength")]
        public static extern int GetWindowTextLength(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "GetWindowText")]
        public static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int maxLength);

        [DllImport("user32.dll", EntryPoint = "EndDialog")]
        public static extern int EndDialog(IntPtr hDlg, IntPtr result);
        #endregion Native Methods

        #region Construction
        static CenteredMessageBox()
        {
            hookProc = new HookProcedure(messageBoxHookProc);
            hHook = IntPtr.Zero;
        }
        #endregion Construction

        #region Own Methods
        public static DialogResult ShowMessage(string text)
        {
            OWNER = null;
            hook();
            return MessageBox.Show(text);
        }

        public static DialogResult ShowMessage(string text, string caption)
        {
            OWNER = null;
            hook();
            return MessageBox.Show(text, caption);
        }

        public static DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons)
        {
            OWNER = null;
            hook();
            return MessageBox.Show(text, caption, buttons);
        }

        public static DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            OWNER = null;
            hook();
            return MessageBox.Show(text, caption, buttons, icon);
        }

        public static DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defButton)
        {
            OWNER = null;
            hook();
            return MessageBox.Show(text, caption, buttons, icon, defButton);
        }

        public static DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defButton, MessageBoxOptions options)
        {
            OWNER = null;
            hook();
            return MessageBox.Show(text, caption, buttons, icon, defButton, options);
        }

        public static DialogResult ShowMessage(IWin32Window owner, string text)
        {
            OWNER = owner;
            hook();
            return MessageBox.Show(owner, text);
        }

        public static DialogResult ShowMessage(IWin32Window owner, string text, string caption)
        {
            OWNER = owner;
            hook();
            return MessageBox.Show(owner, text, caption);
        }

        public static DialogResult ShowMessage(IWin32Window owner, string text, string caption, MessageBoxButtons buttons)
        {
            OWNER = owner;
            hook();
            return MessageBox.Show(owner, text, caption, buttons);
        }

        public static DialogResult ShowMessage(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            OWNER = owner;
            hook();
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }

        public static DialogResult ShowMessage(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defButton)
        {
            OWNER = owner;
            hook();
            return MessageBox.Show(owner, text, caption, buttons, icon, defButton);
        }

        public static DialogResult ShowMessage(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defButton, MessageBoxOptions options)
        {
            OWNER = owner;
            hook();
            return MessageBox.Show(owner, text, caption, buttons, icon, defButton, options);
        }

        private static void hook()
        {
            // A non-zero handle means an earlier call's hook has not yet met the message that
            // removes it; with a single static handle and owner, a second box cannot be tracked at
            // the same time.
            if (hHook != IntPtr.Zero)
                throw new NotSupportedException("Multiple calls are not supported");

            if (OWNER != null)
            {
                // The hook needs the Windows API; without it, as under Mono, the box opens uncentered.
                try
                {
                    // Passing the current thread's id limits the hook to the thread that calls
                    // MessageBox.Show next.
                    hHook = SetWindowsHookEx(12, hookProc, IntPtr.Zero, (int)GetCurrentThreadId());
                }
                catch (EntryPointNotFoundException)
                {
                }
                catch (DllNotFoundException)
                {
                }
            }
        }

        static IntPtr messageBoxHookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            // Negative codes are passed on untouched, as the hook API requires.
            if (nCode < 0)
                return CallNextHookEx(hHook, nCode, wParam, lParam);

            var msg = (HookMessage)Marshal.PtrToStructure(lParam, typeof(HookMessage));

            // The handle is copied before the finally block below zeroes hHook, so CallNextHookEx
            // still gets the hook that is being removed.
            IntPtr hook = hHook;

            // Only message id 5 triggers centring; every other message passes through, and the
            // hook stays installed.
            if (msg.messageId == 5u)
            {
                try
                {
                    IntPtr hMessageBox = msg.windowHandle;

                    SetWindowCenterToMessageBox(hMessageBox);
                }
                finally
                {
                    // Unhooking in finally removes the hook even if centring throws, so hHook
                    // cannot stay set and block every later ShowMessage.
                    UnhookWindowsHookEx(hHook);
                    hHook = IntPtr.Zero;
                }
            }

            return CallNextHookEx(hook, nCode, wParam, lParam);
        }

        private static void SetWindowCenterToMessageBox(IntPtr hMessageBox)
        {
            Rectangle rcMsg = new Rectangle();
            // GetWindowRect writes a native RECT (left, top, right, bottom) into the Rectangle's
            // X, Y, Width and Height fields, so Width and Height hold right and bottom;
            // subtracting X and Y gives the real size.
            GetWindowRect(hMessageBox, ref rcMsg);
            int msgW = rcMsg.Width - rcMsg.X;
            int msgH = rcMsg.Height - rcMsg.Y;

            Rectangle rcOwn = new Rectangle();
            // OWNER is non-null here because hook() installs the hook only when an owner is set.
            GetWindowRect(OWNER.Handle, ref rcOwn);

            Point ownCenter = new Point();
            // Worked example: an owner at left 100, top 50, right 900, bottom 650 has its centre
            // at (500, 350); a 300 by 200 box then starts at (350, 250).
            ownCenter.X = rcOwn.X + ((rcOwn.Width - rcOwn.X) / 2);
            ownCenter.Y = rcOwn.Y + ((rcOwn.Height - rcOwn.Y) / 2);

            Point msgStrt = new Point();
            msgStrt.X = ownCenter.X - (msgW / 2);
            msgStrt.Y = ownCenter.Y - (msgH / 2);

            // Only the left and top edges are clamped, at 0; a box centred over an owner near the
            // top-left screen corner starts at the corner instead of off-screen.
            msgStrt.X = (msgStrt.X < 0) ? 0 : (msgStrt.X);
            msgStrt.Y = (msgStrt.Y < 0) ? 0 : (msgStrt.Y);

            MoveWindow(hMessageBox, msgStrt.X, msgStrt.Y, msgW, msgH, false);
        }
        #endregion Own Methods

        #region Types
        /// <summary>
        /// Field order must match the native structure behind lParam, because C# structs default to
        /// sequential layout and PtrToStructure fills the fields in that order; reordering them
        /// changes what each field reads.
        /// </summary>
        public struct HookMessage
        {
            public IntPtr result;
            public IntPtr lParam;
            public IntPtr wParam;
            public uint messageId;
            public IntPtr windowHandle;
        }

        public delegate IntPtr HookProcedure(int nCode, IntPtr wParam, IntPtr lParam);

        public delegate void TimerProcedure(IntPtr hWnd, uint msg, UIntPtr idEvent, uint time);
        #endregion Types
    }
