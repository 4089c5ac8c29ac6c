/*
 * Program entry point: before Main can run, the static constructor forces the static constructors
 * of the runtime unit, the main form unit and the three numbered units to run in that order.
 */
using System.Windows.Forms;

using Borland.Delphi;
using Borland.Delphi.System;
using Borland.Delphi.Units;
using Unit1.Units;
using Unit2.Units;
using WinForm.Units;
using Unit3.Units;

namespace MiniLED.Units
{
    public sealed class MiniLED
    {
        static MiniLED()
        {
            TRuntimeHelpersHelper.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
            TRuntimeHelpersHelper.RunClassConstructor(typeof(WinForm.Units.WinForm).TypeHandle);
            TRuntimeHelpersHelper.RunClassConstructor(typeof(Unit1.Units.Unit1).TypeHandle);
            TRuntimeHelpersHelper.RunClassConstructor(typeof(Unit2.Units.Unit2).TypeHandle);
            TRuntimeHelpersHelper.RunClassConstructor(typeof(Unit3.Units.Unit3).TypeHandle);
        }

        public static void Main()
        {
            // Application.Run shows the new main window and blocks on its message loop until that
            // form closes, so the program ends when the window does.
            System.Windows.Forms.Application.Run(new WinForm.TWinForm());
        }
    } // MiniLED
} // MiniLED.Units
