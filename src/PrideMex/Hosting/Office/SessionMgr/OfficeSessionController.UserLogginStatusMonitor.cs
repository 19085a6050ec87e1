/*
 * Polls the Office login state every five seconds on a thread-pool timer and reports only changes
 * to the owning controller, driving the policy manager's tick on each poll.
 */
using System;
using System.Management;
using System.Security.Principal;
using System.Threading;

using PrideMex.Util;

using Process = System.Diagnostics.Process;

namespace PrideMex.Hosting.Office.SessionMgr
{
    internal partial class OfficeSessionController
    {
        class UserLogginStatusMonitor: IDisposable
	    {
            const Int32 TimerInterval = 5000;

            readonly System.Threading.Timer _timer;
            readonly OfficeSessionController _controller;

            bool _logged;
            readonly object _lock = new Object();

            public UserLogginStatusMonitor(OfficeSessionController controller)
            {
                // Takes the starting state up front, so the first tick reports a change only if
                // the state differs from this value.
                _logged = OfficeController.IsUserLogIn();
                _timer = new System.Threading.Timer(TimerProc, null, TimerInterval, TimerInterval);
                _controller = controller;
            }

            /// <summary>
            /// The lock stops ticks from running at the same time if one takes longer than the
            /// interval. On each tick the policy manager is ticked first, then login is checked;
            /// for example, starting false and seeing true sets _logged and calls OnUserLogin(true)
            /// once. A later tick that still sees true does nothing. Exceptions are logged so they
            /// do not escape the timer thread, and the next tick runs as usual.
            /// </summary>
            void TimerProc(object state)
            {
                lock(_lock)
                {
                    try
                    {
                        _controller._policyMgr.TimerTick();

                        Boolean logged = OfficeController.IsUserLogIn();

                        if (_logged != logged)
                        {
                            _logged = logged;
                            _controller.OnUserLogin(_logged);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.LogException(e);
                    }
                }
            }

            /// <summary>
            /// Stops further ticks; a tick already running can still finish after this returns.
            /// </summary>
            public void Dispose()
            {
                _timer.Dispose();
            }
        }
    }
}
