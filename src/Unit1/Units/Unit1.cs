/*
 * Declares a private static slot for a Form1 instance and an Initialize method whose body is
 * empty, so calling it has no effect.
 */
using System.Windows.Forms;

using Borland.Delphi;
using Borland.Delphi.System;
using Borland.Delphi.Units;

namespace Unit1.Units
{
    public sealed partial class Unit1 : Borland.Delphi.Constants
    {
        private static class _ImplementationVars
        {
            private static Form1 Form1;
        }

        public static void Initialize()
        {
        }
    } // Unit1
} // Unit1.Units
