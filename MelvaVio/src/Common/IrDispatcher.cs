/*
 * Sleeps the calling thread, then runs a nested dispatcher loop that processes queued work until
 * its own Background-priority callback ends that loop.
 */
using System;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Threading;

namespace MelvaVio.Common
{/// <summary>
 /// 线程调度
 /// </summary>
    public   class IrDispatcher
    {
        [SecurityPermission(SecurityAction.Demand, Flags=SecurityPermissionFlag.UnmanagedCode)]
        public static void DoEvents(int millisecond = 500)
        {
            if (millisecond>0)
                Thread.Sleep(millisecond);
            var frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                new DispatcherOperationCallback(ExitFrames), frame);
            try
            {
                // An InvalidOperationException from pushing the frame is swallowed, and the call
                // simply returns.
                Dispatcher.PushFrame(frame);
            }
            catch (InvalidOperationException)
            {
            }
        }

        private static object ExitFrames(object frame)
        {
            ((DispatcherFrame)frame).Continue = false;
            return null;
        }
    }
}
