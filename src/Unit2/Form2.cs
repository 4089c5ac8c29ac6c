/*
 * A map window built on the GpsViewNET map control and the GpsToolsNET NMEA parser. The
 * constructor lays out the buttons and labels, then creates the full-size map and the parser and
 * subscribes to the parser's status, fix, movement and satellite events. Buttons load map
 * libraries and shapefiles, step the zoom through aScale, and switch the GPS port on or off.
 * Parser events update the labels, recolour the GPS button (red when enabled, yellow while
 * connected or short of satellites, lime once fixed), and move a single map marker tagged with ID
 * 1.
 */
namespace Unit2 {
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using Borland.Delphi;
	
	[TUnitName("Unit2")]
	public class Form2 : Form {
		
		private Container Components = null;
		
		private Label Label1;
		
		private OpenFileDialog OpenFileDialog1;
		
		private Button Button1;
		
		private CheckBox cb_Fix;
		
		private Button b_Gps;
		
		private Label l_Speed;
		
		private Label l_Alt;
		
		private Button b_Plus;
		
		private Button b_Minus;
		
		private Button Button2;
		
		private CheckBox cb_Rotate;
		
		private Label l_Heading;
		
		private Button b_SHP;
		
		private Button Button3;
		
		internal GpsViewNET.Map Map1;
		
		public int m_Cnt;
		
		/// <summary>
		/// Created in the constructor and disposed when the form closes.
		/// </summary>
		public GpsToolsNET.NmeaParser objParser;
		
		/// <summary>
		/// Mirrors whether the parser's port was last successfully enabled.
		/// </summary>
		public bool GpsOn;
		
		/// <summary>
		/// Current zoom factor written to Map1.Zoom. It stays 0 until a map is opened or 1:1 is
		/// pressed.
		/// </summary>
		public double aScale;
		
		private void InitializeComponent() {
			this.Label1 = new System.Windows.Forms.Label();
			this.OpenFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.Button1 = new System.Windows.Forms.Button();
			this.cb_Fix = new System.Windows.Forms.CheckBox();
			this.b_Gps = new System.Windows.Forms.Button();
			this.l_Speed = new System.Windows.Forms.Label();
			this.l_Alt = new System.Windows.Forms.Label();
			this.b_Plus = new System.Windows.Forms.Button();
			this.b_Minus = new System.Windows.Forms.Button();
			this.Button2 = new System.Windows.Forms.Button();
			this.cb_Rotate = new System.Windows.Forms.CheckBox();
			this.l_Heading = new System.Windows.Forms.Label();
			this.b_SHP = new System.Windows.Forms.Button();
			this.Button3 = new System.Windows.Forms.Button();
			this.Label1.Location = new System.Drawing.Point(8, 8);
			this.Label1.Size = new System.Drawing.Size(192, 16);
			this.Label1.Text = "gps nepřipojena";
			this.Button1.Location = new System.Drawing.Point(192, 72);
			this.Button1.Size = new System.Drawing.Size(40, 23);
			this.Button1.Text = "mapa";
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.cb_Fix.Location = new System.Drawing.Point(200, 128);
			this.cb_Fix.Size = new System.Drawing.Size(32, 16);
			this.cb_Fix.Text = "F";
			this.b_Gps.Location = new System.Drawing.Point(200, 40);
			this.b_Gps.Size = new System.Drawing.Size(32, 24);
			this.b_Gps.Text = "gps";
			this.b_Gps.Click += new System.EventHandler(this.b_Gps_Click);
			this.l_Speed.Location = new System.Drawing.Point(192, 208);
			this.l_Speed.Size = new System.Drawing.Size(40, 16);
			this.l_Speed.Text = "rychlost";
			this.l_Alt.Location = new System.Drawing.Point(192, 232);
			this.l_Alt.Size = new System.Drawing.Size(40, 16);
			this.l_Alt.Text = "výška n.m.";
			this.b_Plus.Location = new System.Drawing.Point(8, 262);
			this.b_Plus.Size = new System.Drawing.Size(16, 16);
			this.b_Plus.Text = "+";
			this.b_Plus.Click += new System.EventHandler(this.b_Plus_Click);
			this.b_Minus.Location = new System.Drawing.Point(60, 261);
			this.b_Minus.Size = new System.Drawing.Size(16, 18);
			this.b_Minus.Text = "-";
			this.b_Minus.Click += new System.EventHandler(this.b_Minus_Click);
			this.Button2.Location = new System.Drawing.Point(24, 259);
			this.Button2.Size = new System.Drawing.Size(35, 21);
			this.Button2.Text = "1:1";
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.cb_Rotate.Location = new System.Drawing.Point(200, 152);
			this.cb_Rotate.Size = new System.Drawing.Size(32, 24);
			this.cb_Rotate.Text = "R";
			this.l_Heading.Location = new System.Drawing.Point(192, 256);
			this.l_Heading.Size = new System.Drawing.Size(40, 16);
			this.l_Heading.Text = "směr";
			this.b_SHP.Location = new System.Drawing.Point(192, 96);
			this.b_SHP.Size = new System.Drawing.Size(40, 19);
			this.b_SHP.Text = "shp";
			this.b_SHP.Click += new System.EventHandler(this.b_SHP_Click);
			this.Button3.Location = new System.Drawing.Point(203, 4);
			this.Button3.Size = new System.Drawing.Size(24, 24);
			this.Button3.Text = "?";
			this.Button3.Click += new System.EventHandler(this.Button3_Click1);
			this.ClientSize = new System.Drawing.Size(232, 286);
			this.Controls.Add(this.Button3);
			this.Controls.Add(this.b_SHP);
			this.Controls.Add(this.l_Heading);
			this.Controls.Add(this.cb_Rotate);
			this.Controls.Add(this.Button2);
			this.Controls.Add(this.b_Minus);
			this.Controls.Add(this.b_Plus);
			this.Controls.Add(this.l_Alt);
			this.Controls.Add(this.l_Speed);
			this.Controls.Add(this.b_Gps);
			this.Controls.Add(this.cb_Fix);
			this.Controls.Add(this.Button1);
			this.Controls.Add(this.Label1);
			this.MinimizeBox = false;
			this.Text = "Mapa";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Form2_Closing);
		}
		
		private void Button1_Click(object sender, EventArgs e) {
			this.OpenFileDialog1.Filter = "maplib|*.maplib";
			if (this.OpenFileDialog1.ShowDialog() == DialogResult.OK) {
				this.Map1.Open(this.OpenFileDialog1.FileName);
				// Every newly opened map starts at zoom 1.
				this.aScale = 1;
				this.Map1.Zoom = this.aScale;
				this.Map1.Update();
			}
		}
		
		private void TrackBar1_Scroll(object sender, EventArgs e) {
		}
		
		private void b_Plus_Click(object sender, EventArgs e) {
			// The step size depends on the current scale: below 0.1 it is 0.01, below 1 it is 0.1,
			// otherwise 1. For example, 0.05 becomes 0.06, 0.5 becomes 0.6, and 3 becomes 4. The
			// check happens before the step, so 9 can still rise to 10, the highest value reached.
			if (!(this.aScale > 9)) {
				if (this.aScale < 1) {
					if (this.aScale < 0.1) {
						this.aScale = (this.aScale + 0.01);
					}
					else {
						this.aScale = (this.aScale + 0.1);
					}
				}
				else {
					this.aScale = (this.aScale + 1);
				}
				this.Map1.Zoom = this.aScale;
				this.Map1.Update();
			}
		}
		
		private void b_Minus_Click(object sender, EventArgs e) {
			// This mirrors b_Plus, but with <= at the boundaries, so 1 drops to 0.9 and 0.1 drops
			// to 0.09. Nothing happens below 0.02, so the smallest scale reached is about 0.01.
			if (!(this.aScale < 0.02)) {
				if (this.aScale <= 1) {
					if (this.aScale <= 0.1) {
						this.aScale = (this.aScale - 0.01);
					}
					else {
						this.aScale = (this.aScale - 0.1);
					}
				}
				else {
					this.aScale = (this.aScale - 1);
				}
				this.Map1.Zoom = this.aScale;
				this.Map1.Update();
			}
		}
		
		private void Button2_Click(object sender, EventArgs e) {
			this.aScale = 1;
			this.Map1.Zoom = this.aScale;
			this.Map1.Update();
		}
		
		private void b_Gps_Click(object sender, EventArgs e) {
			if (!this.GpsOn) {
				try {
					// GpsOn and the button colour change only after PortEnabled is set without
					// throwing. A failure shows the message and leaves the state as it was.
					this.objParser.PortEnabled = true;
					this.GpsOn = true;
					this.b_Gps.BackColor = Color.Red;
				}
				catch (Exception ex) {
					MessageBox.Show(ex.Message);
				}
			}
			else {
				try {
					this.objParser.PortEnabled = false;
					this.GpsOn = false;
					this.Label1.Text = "Port not opened";
					this.b_Gps.BackColor = Color.LightGray;
				}
				catch (Exception ex) {
					MessageBox.Show(ex.Message);
				}
			}
		}
		
		private void Form2_Closing(object sender, CancelEventArgs e) {
			// Releases the parser, which holds the serial connection, when the window closes.
			this.objParser.Dispose();
		}
		
		private void b_SHP_Click(object sender, EventArgs e) {
			this.OpenFileDialog1.Filter = "shapefile|*.shp";
			if (this.OpenFileDialog1.ShowDialog() == DialogResult.OK) {
				GpsShapeNET.ShapeFile objShapeFile;
				GpsViewNET.Brush b;
				GpsViewNET.MapShapeFile objMapShapeFile;
				GpsToolsNET.Position datumGridTemplate;
				double MinLon = 0;
				double MaxLon = 0;
				double MinLat = 0;
				double MaxLat = 0;
				double MinZ = 0;
				double MaxZ = 0;
				double MinM = 0;
				double MaxM = 0;
				
				objShapeFile = new GpsShapeNET.ShapeFile();
				objShapeFile.Open(this.OpenFileDialog1.FileName, GpsShapeNET.FileMode.Read);
				// A file without projection data gets a guessed one. A bounding box that fits
				// within latitude ±90 and longitude ±180 is treated as WGS 84 degrees. Anything
				// else, such as a minimum longitude of 500000, is treated as UTM north zone 15.
				if (objShapeFile.DatumGridTemplate == null) {
					objShapeFile.GetBoundingBox(ref MinLon, ref MaxLon, ref MinLat, ref MaxLat, ref MinZ, ref MaxZ, ref MinM, ref MaxM);
					string projType = "";
					datumGridTemplate = new GpsToolsNET.Position();
					if (((MaxLat <= 90) 
								&& ((MinLat >= -90) 
								&& ((MaxLon <= 180) && (MinLon >= -180))))) {
						datumGridTemplate.Datum = GpsToolsNET.Datum.WGS_84;
						projType = "WGS_84";
					}
					else {
						datumGridTemplate.Grid = GpsToolsNET.Grid.UTM_NORTH;
						datumGridTemplate.Zone = "15";
						projType = "UTM_NORTH";
					}
					objShapeFile.DatumGridTemplate = datumGridTemplate;
					MessageBox.Show(("No projection data was found. Guessing the projection of this file as a " 
									+ projType));
				}
				objMapShapeFile = this.Map1.NewMapShapeFile(objShapeFile);
				// The layer is drawn at resolution 2 with an opaque pure-green background brush.
				objMapShapeFile.Resolution = 2;
				b = new GpsViewNET.Brush();
				b.Green = 255;
				b.Transparent = false;
				objMapShapeFile.Background = b;
				this.Map1.Update();
			}
		}
		
		private void Button3_Click(object sender, EventArgs e) {
			MessageBox.Show("Elements");
		}
		
		private void Button3_Click1(object sender, EventArgs e) {
			// Opens a non-modal help window on each click.
			Unit3.mimiHelp aHelp = new Unit3.mimiHelp();
			aHelp.Show();
		}
		
		protected override void Dispose(bool Disposing) {
			if (Disposing) {
				if ((Components != null)) {
					Components.Dispose();
				}
			}
			base.Dispose(Disposing);
		}
		
		internal void map1_OnMouseDown(MouseButtons Button, short Shift, GpsToolsNET.Position objPosition, GpsViewNET.Point objPoint) {
			// Clearing the follow box stops the next GPS fix from recentring the map away from the
			// point the user clicked.
			this.cb_Fix.Checked = false;
			if ((objPosition == null)) {
				this.Label1.Text = "Invalid position.";
			}
			else {
				this.Label1.Text = (objPosition.LongitudeString(0) 
							+ (", " + objPosition.LatitudeString(0)));
				// Centres the map on the clicked position.
				this.Map1.Position = objPosition;
				this.Map1.Update();
			}
		}
		
		public Form2() {
			this.InitializeComponent();
			GpsToolsNET.License objLicense = null;
			try {
				this.Label1.Text = "OK !";
				objLicense = new GpsToolsNET.License();
			}
			catch (Exception) {
				this.Label1.Text = "Component is not installed !";
			}
			objLicense.LicenseKey = "<GPSTOOLS-LICENSE-KEY>";
			this.Map1 = new GpsViewNET.Map();
			this.Map1.Location = new System.Drawing.Point(0, 0);
			this.Map1.Size = new System.Drawing.Size(232, 286);
			// Setting Parent appends the map to Controls after the buttons and labels. Because it
			// covers the whole 232×286 client area at (0,0), it lies beneath them in z-order.
			this.Map1.Parent = this;
			this.Map1.Enabled = true;
			this.Map1.OnMouseDown += new GpsViewNET.OnMouseDown(this.map1_OnMouseDown);
			this.objParser = new GpsToolsNET.NmeaParser();
			this.objParser.Parent = this;
			this.b_Gps.Enabled = true;
			this.objParser.OnComStatus += new GpsToolsNET.OnComStatus(this.objParser_OnComStatus);
			this.objParser.OnGpsFix += new GpsToolsNET.OnGpsFix(this.objParser_OnGpsFix);
			this.objParser.OnMovement += new GpsToolsNET.OnMovement(this.objParser_OnMovement);
			this.objParser.OnSatellites += new GpsToolsNET.OnSatellites(this.objParser_OnSatellites);
		}
		
		static Form2() {
			// Ensures this unit's initialization has run before any Form2 is created.
			TRuntimeHelpersHelper.RunClassConstructor(typeof(Unit2.Units.Unit2).TypeHandle);
		}
		
		public void objParser_OnComStatus(GpsToolsNET.ComStatus objComStatus) {
			if (objComStatus.ValidNmea) {
				int aBaud;
				int aPort;
				
				aBaud = objComStatus.BaudRate;
				aPort = objComStatus.ComPort;
				// A ComPort of -1 gets its own message instead of a COM number. Otherwise port 4
				// at 4800 baud shows "GPS OK! COM4, 4800".
				if ((aPort == -1)) {
					this.Label1.Text = "GpsGate Direct!";
				}
				else {
					this.Label1.Text = ("GPS OK! COM" 
								+ (aPort + (", " + aBaud)));
					this.b_Gps.BackColor = Color.Yellow;
				}
			}
			else {
				// Shown while the data received is not yet valid NMEA.
				this.Label1.Text = "Trying to connect...";
			}
		}
		
		public void objParser_OnGpsFix(GpsToolsNET.GpsFix objFix) {
			GpsViewNET.Rectangle objRectangle;
			GpsToolsNET.Position aPos;
			
			aPos = objFix.Position;
			this.b_Gps.BackColor = Color.Lime;
			this.Label1.Text = (aPos.LongitudeString(0) 
						+ (", " + aPos.LatitudeString(0)));
			// Altitude is shown only for fix type 3, the 3D fix in NMEA terms.
			if ((objFix.FixType == 3)) {
				this.l_Alt.Text = aPos.Altitude(0).ToString();
			}
			// The marker is looked up by ID 1 and created only once, as a 10×10 rectangle with a
			// pen of width 3. Later fixes then move that same object rather than adding new ones.
			objRectangle = (this.Map1.GetByID(1) as GpsViewNET.Rectangle);
			if ((objRectangle == null)) {
				objRectangle = this.Map1.NewRectangle();
				objRectangle.Width = 10;
				objRectangle.Height = 10;
				GpsViewNET.Pen aPen = new GpsViewNET.Pen();
				aPen.Width = 3;
				objRectangle.Pen = aPen;
				objRectangle.ID = 1;
			}
			objRectangle.Position = aPos;
			// The map follows the GPS position only while the F box is checked.
			if (this.cb_Fix.Checked) {
				this.Map1.Position = aPos;
			}
			this.Map1.Update();
		}
		
		public void objParser_OnMovement(GpsToolsNET.Movement objMove) {
			this.l_Speed.Text = objMove.Speed(2).ToString();
			this.l_Heading.Text = objMove.Heading.ToString();
		}
		
		public void objParser_OnSatellites(GpsToolsNET.Satellites objSats) {
			int i;
			int n;
			GpsToolsNET.Satellite objSat;
			int aFixed;
			
			n = objSats.Count;
			aFixed = 0;
			for (i = 0; i < n; i++) {
				// The parser's Item takes a short index.
				objSat = objSats.Item(((short)(i)));
				if (objSat.UsedForFix) {
					aFixed++;
				}
			}
			// Four or more satellites used for the fix turn the button lime; fewer turn it yellow.
			if ((aFixed >= 4)) {
				this.b_Gps.BackColor = Color.Lime;
			}
			else {
				this.b_Gps.BackColor = Color.Yellow;
			}
		}
		
		[System.Runtime.InteropServices.ComVisible(false)]
		[CLSCompliant(false)]
		public class MetaForm2 : Borland.Delphi.DelphiObject {
			
			/// <summary>
			/// GetMetaObject reads this field by reflection when it resolves Form2's meta object.
			/// </summary>
			public static Unit2.Form2.MetaForm2 Instance;
			
			// This constructor initializes the meta type
			public MetaForm2() {
				this.FInstanceTypeHandle = typeof(Unit2.Form2).TypeHandle;
			}
			
			static MetaForm2() {
				Unit2.Form2.MetaForm2.Instance = new Unit2.Form2.MetaForm2();
				// Creating Instance first and then running Form2's static constructor keeps both
				// initialized before either is used.
				TRuntimeHelpersHelper.RunClassConstructor(typeof(Unit2.Form2).TypeHandle);
			}
			
			public virtual object CreateInstance() {
				return new Unit2.Form2();
			}
		}
	}
}
