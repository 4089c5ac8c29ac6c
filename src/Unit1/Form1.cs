/*
 * Window that tests the GPS link. On load it creates the NMEA parser, hooks the parser's status
 * event and enables the port, and Label1 then shows the failure message, the waiting text or, once
 * valid NMEA arrives, the port and baud rate. Closing the window disposes the parser, and the
 * static constructor first runs the class constructor of the Unit1 unit class.
 */
namespace Unit1 {
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using Borland.Delphi;
	
	/// <summary>
	/// GPS connection test: opens the GPS port on load and shows the state of the link.
	/// </summary>
	[TUnitName("Unit1")]
	public class Form1 : Form {
		
		private Container Components = null;
		
		private Label Label1;
		
		public GpsToolsNET.NmeaParser objParser;
		
		private void InitializeComponent() {
			this.Label1 = new System.Windows.Forms.Label();
			this.Label1.Location = new System.Drawing.Point(8, 8);
			this.Label1.Size = new System.Drawing.Size(216, 48);
			this.Label1.Text = "gps nepřipojena";
			this.ClientSize = new System.Drawing.Size(232, 64);
			this.Controls.Add(this.Label1);
			this.MinimizeBox = false;
			this.Text = "Test připojení GPS";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
		}
		
		private void Form1_Load(object sender, EventArgs e) {
			this.objParser = new GpsToolsNET.NmeaParser();
			this.objParser.Parent = this;
			this.objParser.OnComStatus += new GpsToolsNET.OnComStatus(this.objParser_OnComStatus);
			try {
				this.objParser.PortEnabled = true;
			}
			catch (Exception ex) {
				this.Label1.Text = ex.Message;
			}
		}
		
		private void Form1_Closing(object sender, CancelEventArgs e) {
			this.objParser.Dispose();
		}
		
		public void objParser_OnComStatus(GpsToolsNET.ComStatus objComStatus) {
			if (objComStatus.ValidNmea) {
				// For port 0 at 4800 baud the label reads "GPS OK! COM0, 4800".
				this.Label1.Text = ("GPS OK! COM" 
							+ (objComStatus.ComPort + (", " + objComStatus.BaudRate)));
			}
			else {
				this.Label1.Text = "Trying to connect...";
			}
		}
		
		protected override void Dispose(bool Disposing) {
			if (Disposing) {
				if ((Components != null)) {
					Components.Dispose();
				}
			}
			base.Dispose(Disposing);
		}
		
		public Form1() {
			this.InitializeComponent();
		}
		
		/// <summary>
		/// Runs the unit's class constructor before Form1 is first used.
		/// </summary>
		static Form1() {
			TRuntimeHelpersHelper.RunClassConstructor(typeof(Unit1.Units.Unit1).TypeHandle);
		}
	}
}
