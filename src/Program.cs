using System;
using System.Windows.Forms;

namespace SysClearAddWhitebox
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // Only a lone "on" or "off" argument skips the dialog; any other arguments open it.
            if (args.Length == 1 && (args[0] == "on" || args[0] == "off"))
            {
                new Register().start_with_windows(args[0] == "on");
                return;
            }
            Application.Run(new CRUpDownrules());
        }
    }
}
