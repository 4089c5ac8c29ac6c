/*
 * Help window for the map: one label lists in Czech what each map button does, what the GPS
 * button's colours mean and what a click into the map does, and the static constructor first runs
 * the Unit3 unit's class constructor.
 */
namespace Unit3 {
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using Borland.Delphi;
	
	/// <summary>
	/// Help for the map window: what each of its working controls does.
	/// </summary>
	[TUnitName("Unit3")]
	public class mimiHelp : Form {
		
		private Container Components = null;
		
		private Label Label1;
		
		private void InitializeComponent() {
			this.Label1 = new System.Windows.Forms.Label();
			this.Label1.Location = new System.Drawing.Point(8, 8);
			this.Label1.Size = new System.Drawing.Size(216, 270);
			this.Label1.Text = "mapa - otevře knihovnu map (.maplib)\n\n"
						+ "shp - otevře shapefile (.shp)\n\n"
						+ "gps - připojí / odpojí GPS; červená: port otevřen, žlutá: data z GPS, "
						+ "zelená: poloha nebo aspoň 4 satelity, šedá: odpojeno\n\n"
						+ "F - mapa sleduje polohu z GPS\n\n"
						+ "+ / - / 1:1 - přiblíží, oddálí, vrátí měřítko 1\n\n"
						+ "klik do mapy - ukáže souřadnice místa a posune na ně mapu";
			this.ClientSize = new System.Drawing.Size(232, 286);
			this.Controls.Add(this.Label1);
			this.MinimizeBox = false;
			this.Text = "Nápověda";
		}
		
		protected override void Dispose(bool Disposing) {
			if (Disposing) {
				if ((Components != null)) {
					Components.Dispose();
				}
			}
			base.Dispose(Disposing);
		}
		
		public mimiHelp() {
			this.InitializeComponent();
		}
		
		/// <summary>
		/// Runs the unit's class constructor before mimiHelp is first used.
		/// </summary>
		static mimiHelp() {
			TRuntimeHelpersHelper.RunClassConstructor(typeof(Unit3.Units.Unit3).TypeHandle);
		}
	}
}
