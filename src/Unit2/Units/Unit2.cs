/*
 * On first use, the static constructor makes the runtime unit and Unit3 initialize before this
 * unit and then calls Initialize, whose body is empty.
 */
using System.Windows.Forms;

using Borland.Delphi;
using Borland.Delphi.System;
using Borland.Delphi.Units;
using Unit3.Units;

namespace Unit2.Units
{
    public sealed class Unit2
    {
        private static class _ImplementationVars
        {
            private static Form2 Form2;
        }

        static Unit2()
        {
            // Initialization
            TRuntimeHelpersHelper.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
            TRuntimeHelpersHelper.RunClassConstructor(typeof(Unit3.Units.Unit3).TypeHandle);
            // Initialize is called last, after the units it depends on have run their static
            // constructors.
            Initialize();
        }

        public static void Initialize()
        {
        }
    } // Unit2
} // Unit2.Units
