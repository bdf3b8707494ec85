// Stand-in for nkcpdfacc.exe, another program of the system: the PDF converter that 024 PDFPrint starts as
//   nkcpdfacc.exe -p "<outdir>/convprm.txt" -l "<logdir>" -i "<file.pdf>"
// convprm.txt holds key=value lines: extract="image", outdir=<folder>, outpage=<pages separated by spaces>,
// dpi=<resolution>, maxpixel=1. The n-th requested page is written as <outdir>/o<nnn>_p00.tif (three digits
// up to 999, then unpadded). Pages are rendered by Ghostscript (gs). Exit 0 on success.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace nkcpdfacc
{
    static class Program
    {
        static int Main(string[] args)
        {
            string param = null, log = null, pdf = null;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "-p") param = args[++i];
                else if (args[i] == "-l") log = args[++i];
                else if (args[i] == "-i") pdf = args[++i];
            }
            if (param == null || pdf == null || !File.Exists(param) || !File.Exists(pdf))
            {
                return 2;
            }

            var conf = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string line in File.ReadAllLines(param))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) conf[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Trim('"');
            }
            string outdir;
            if (!conf.TryGetValue("outdir", out outdir) || outdir.Length == 0) outdir = Path.GetDirectoryName(param);
            int dpi;
            if (!conf.ContainsKey("dpi") || !int.TryParse(conf["dpi"], out dpi) || dpi <= 0) dpi = 300;
            string pages = conf.ContainsKey("outpage") ? conf["outpage"] : "1";
            Directory.CreateDirectory(outdir);

            int n = 0;
            foreach (string p in pages.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int page;
                if (!int.TryParse(p, out page) || page <= 0) return 3;
                n++;
                string name = n <= 999 ? string.Format("o{0:000}_p00.tif", n) : string.Format("o{0}_p00.tif", n);
                string target = Path.Combine(outdir, name);
                var psi = new ProcessStartInfo("gs", string.Format(
                    "-q -dNOPAUSE -dBATCH -dSAFER -sDEVICE=tiff24nc -r{0} -dFirstPage={1} -dLastPage={1} -sOutputFile=\"{2}\" \"{3}\"",
                    dpi, page, target, pdf));
                psi.UseShellExecute = false;
                using (Process gs = Process.Start(psi))
                {
                    gs.WaitForExit();
                    if (gs.ExitCode != 0 || !File.Exists(target))
                    {
                        Log(log, string.Format("page {0} of {1} not converted (gs exit {2})", page, pdf, gs.ExitCode));
                        return 4;
                    }
                }
            }
            Log(log, string.Format("{0}: {1} page(s) converted to {2}", pdf, n, outdir));
            return 0;
        }

        static void Log(string dir, string text)
        {
            if (string.IsNullOrEmpty(dir)) return;
            try
            {
                Directory.CreateDirectory(dir);
                File.AppendAllText(Path.Combine(dir, "nkcpdfacc.log"), DateTime.Now.ToString("s") + " " + text + Environment.NewLine);
            }
            catch (Exception)
            {
            }
        }
    }
}
