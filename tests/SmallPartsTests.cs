using System.IO;
using Xunit;

namespace Tests
{
    public class SmallPartsTests
    {
        [Fact]
        public void WERCreateReg_writes_the_three_dump_values()
        {
            string reg = TestSupport.NewTempDir();
            string output;
            int rc = TestSupport.Run(TestSupport.Exe("WERCreateReg"), "", out output,
                i => i.EnvironmentVariables["MONO_REGISTRY_PATH"] = reg);
            Assert.Equal(0, rc);
            string values = File.ReadAllText(Path.Combine(reg, "LocalMachine", "software", "microsoft", "windows",
                "windows error reporting", "localdumps", "values.xml"));
            Assert.Contains("<value name=\"DumpCount\"\ntype=\"int\">10</value>", values);
            Assert.Contains("<value name=\"DumpType\"\ntype=\"int\">2</value>", values);
            Assert.Contains("type=\"expand\">C:\\Talnovex\\Common\\LogData</value>", values);
        }

        static int EzcPcSpec(params string[] args)
        {
            var main = System.Reflection.Assembly.LoadFrom(TestSupport.Exe("ezcPcSpec")).GetType("ezcPcSpec.Common.Program")
                .GetMethod("Main", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            return (int)main.Invoke(null, new object[] { args });
        }

        [Fact]
        public void EzcPcSpec_answers_cores_and_logical_processors_or_its_failure_codes()
        {
            int result = EzcPcSpec("USE_MULTICPUCORE2", "C", "C", "/tmp/");
            Assert.Equal(System.Environment.ProcessorCount, result % 100);
            Assert.InRange(result / 100, 1, System.Environment.ProcessorCount);
            Assert.Equal(-2, EzcPcSpec());             // NoArguments
            Assert.Equal(-1, EzcPcSpec("OTHER"));      // WrongProcessingType
        }

        [Fact]
        public void DriveInfo_lists_drives_and_asks_the_reader_for_each()
        {
            var drives = new TALMEVEX.CTGenericLib.DriveInfo();
            drives.executionReadDriveInfo();
            Assert.True(drives.getDriveListLength() > 0);
            Assert.Equal("/", drives.getDriveletter(0));
            Assert.InRange(drives.getDriveType(0), 0, 6);
            Assert.Contains("drive /", drives.getInquiry(0));
            Assert.Throws<InvalidDataException>(() => drives.getDriveletter(drives.getDriveListLength()));
        }
    }
}
