using System;
using System.IO;
using Xunit;

namespace Tests
{
    // One controller booted behind its licence check (tests/ControllerBoot/boot.sh, with the peers' stand-ins) on a
    // display of its own, shared by the job tests of the "Booted controller" collection; it waits for the boot's end
    // (ControllerRun.WaitBooted). Its install folder is Run.Home (hot folder below ZENROTIX_DRIVE_D = <Home>/D).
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
            Run.WaitBooted();
        }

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
