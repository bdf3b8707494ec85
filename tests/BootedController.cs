using System;
using System.IO;
using System.Threading;
using Xunit;

namespace Tests
{
    // One controller booted behind its licence check (tests/ControllerBoot/boot.sh, with the peers' stand-ins) on a
    // display of its own, shared by the job tests of the "Booted controller" collection; it waits for the operation
    // screen, then for the boot's end (the whole state running): the screen may show before, and an order taken
    // meanwhile is dropped (its NHF+ notice reaches the whole state while it boots). A start-of-day check, which the
    // boot shows when the whole state knows its printers, is closed as an operator does. Its install folder is
    // Run.Home (hot folder below ZENROTIX_DRIVE_D = <Home>/D).
    public class BootedController : IDisposable
    {
        public readonly XDisplay X = new XDisplay();
        internal readonly ControllerRun Run;

        public BootedController() : this(null)
        {
        }

        // prepare: called with the install folder before the start (ControllerRun).
        protected BootedController(Action<string> prepare)
        {
            Run = new ControllerRun(X, "tests/ControllerBoot/boot.sh", null, prepare);
            Run.WaitWindow("^M5001 ", 180);
            for (int i = 0; i < 120 && !Run.Log("ManageOrder").Contains(Booted); i++)
            {
                OperationScreenTests.CloseStartOfDayCheck(Run);
                Thread.Sleep(500);
            }
            Run.WaitLog("ManageOrder", Booted, 1);
        }

        // The whole state's boot has ended (WholeStateMachine.47): until then it drops the input's new orders, and the
        // operation screen can already be seen.
        internal const string Booted = "WholeState Change [0,0] BOOT => RUN";

        // Looked up at each use: Mono makes a new X window when the shown screen leaves the taskbar.
        public string OperationScreen { get { return Run.WaitWindow("^M5001 ", 30); } }

        public string Ctl { get { return Path.Combine(Run.Home, "EZ_Controller", "Controller"); } }

        public void Dispose()
        {
            Run.Dispose();
            X.Dispose();
        }
    }

    [CollectionDefinition("Booted controller")]
    public class BootedControllerCollection : ICollectionFixture<BootedController>
    {
    }
}
