/*
 * Builds a trace-line prefix: wall-clock time to the millisecond, then the high-resolution
 * performance counter in seconds, in brackets.
 */
using System.Runtime.InteropServices;

public class TraceTime
{
    [DllImport("kernel32.dll")]
    private static extern short QueryPerformanceCounter(ref long x);
    [DllImport("kernel32.dll")]
    private static extern short QueryPerformanceFrequency(ref long x);

    public static string Now
    {
        get
        {
		long cnt = 0, freq = 0;
		QueryPerformanceCounter( ref cnt );
		QueryPerformanceFrequency( ref freq );
		// Ticks divided by ticks per second give seconds, e.g. 30,000,000 at 10,000,000/s is 3.0.
		double sec = ( double )cnt / ( double )freq;
            return System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff") +
                                " [" + sec.ToString("#0.0000000000") + "] ";
        }
    }
}
