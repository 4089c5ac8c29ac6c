/*
 * On first use, the static constructor initializes the runtime unit and then calls this unit's
 * empty Initialize; importing Unit1 and Unit2 does not make either of them load.
 */
using System.Windows.Forms;

using Borland.Delphi;
using Borland.Delphi.System;
using Borland.Delphi.Units;
using Unit2.Units;
using Unit1.Units;

namespace Unit3.Units
{
    public sealed class Unit3
    {
        private static class _ImplementationVars
        {
            private static mimiHelp mimiHelp;
        }

        static Unit3()
        {
            // Initialization
            TRuntimeHelpersHelper.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
            Initialize();
        }

        public static void Initialize()
        {
        }
    } // Unit3
} // Unit3.Units
