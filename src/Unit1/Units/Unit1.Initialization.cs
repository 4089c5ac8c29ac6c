/*
 * Initialization for this unit: the static constructor forces the runtime unit above to initialize
 * before this unit's own empty InitUnit runs.
 */
namespace Unit1.Units
{
    using System.Windows.Forms;
    using Borland.Delphi;

    public sealed partial class Unit1
    {
        static Unit1()
        {
            // Runs the runtime unit's static constructor first, so its caches and encoding exist
            // before any code in this unit uses them.
            TRuntimeHelpersHelper.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
            InitUnit();
        }

        public static void InitUnit()
        {
        }

        private sealed class TypeRefs
        {
            private Form1 Form1;
        }
    }
}
