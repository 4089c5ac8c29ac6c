/*
 * On first use, the static constructor readies the runtime unit, Unit1 and Unit2 in that order,
 * then calls this unit's empty Initialize.
 */
using System.Windows.Forms;

using Borland.Delphi;
using Borland.Delphi.System;
using Borland.Delphi.Units;
using Unit1.Units;
using Unit2.Units;

namespace WinForm.Units
{
    public sealed class WinForm
    {
        private static class _ImplementationVars
        {
            private static TWinForm TWinForm;
        }

        static WinForm()
        {
            // Initialization
            TRuntimeHelpersHelper.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
            TRuntimeHelpersHelper.RunClassConstructor(typeof(Unit1.Units.Unit1).TypeHandle);
            // Unit2's own static constructor loads Unit3, so Unit3 is ready after this call
            // without an explicit call here.
            TRuntimeHelpersHelper.RunClassConstructor(typeof(Unit2.Units.Unit2).TypeHandle);
            Initialize();
        }

        public static void Initialize()
        {
        }
    } // WinForm
} // WinForm.Units
