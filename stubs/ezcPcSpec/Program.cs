// Stand-in for ezcPcSpec.exe, another program of the system: it reports the CPU through its exit code.
// "USE_MULTICPUCORE2 ..." exits with physical cores * 100 + logical processors (the decoding of both callers);
// failures exit with the ApplicationResult codes of 011.
using System;
using System.IO;
using System.Linq;

namespace ezcPcSpec.Common
{
    static class Program
    {
        static int Main(string[] args)
        {
            try
            {
                if (args.Length == 0) return (int)ApplicationResult.NoArguments;
                if (args[0] != "USE_MULTICPUCORE2") return (int)ApplicationResult.WrongProcessingType;
                int logical = Environment.ProcessorCount;
                // A physical core is one set of thread siblings.
                int cores = Directory.GetDirectories("/sys/devices/system/cpu", "cpu*")
                    .Select(d => Path.Combine(d, "topology/thread_siblings_list"))
                    .Where(File.Exists).Select(f => File.ReadAllText(f).Trim()).Distinct().Count();
                return (cores > 0 ? cores : logical) * 100 + logical;
            }
            catch (Exception)
            {
                return (int)ApplicationResult.ExceptionOccurred;
            }
        }
    }
}
