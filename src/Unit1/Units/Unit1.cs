using System.Windows.Forms;

using Borland.Delphi;
using Borland.Delphi.System;
using Borland.Delphi.Units;

namespace Unit1.Units
{
    public sealed class Unit1 : Borland.Delphi.Constants
    {
        private static class _ImplementationVars
        {
            private static TForm1 Form1;
        }

        /// <summary>
        /// Empty, so Unit1 does not force the System unit's initialization itself; callers must run
        /// it first.
        /// </summary>
        static Unit1()
        {
        }

        public static void Initialize()
        {
        }
    } // Unit1
} // Unit1.Units
