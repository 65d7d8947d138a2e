// Stand-in for LicenseRegister.exe, the licence registration tool that FormMain's licence button
// (BTN_LICENSETOOL_Click) runs as "LicenseRegister.exe iKnow" from the program's folder. The real
// tool registers the scanner licence with the maker's licence service, which is not here: this one
// always refuses, writes nothing and ends with exit code 1.
using System;

namespace LicenseRegister
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string szProduct = args.Length > 0 ? args[0] : "";
            Console.WriteLine("License registration for \"" + szProduct + "\" refused: no licence service is reachable. Nothing was registered.");
            return 1;
        }
    }
}
