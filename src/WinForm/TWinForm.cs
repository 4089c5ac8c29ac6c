/*
 * The start window. Its buttons open the GPS test form and the map form, clicking the picture box
 * loads a JPEG into it, and a hidden button's handler draws a line pattern that fills the picture
 * box when the form loads. Each form in this project has a nested meta class whose static Instance
 * serves the runtime's type lookup.
 */
namespace WinForm {
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using Borland.Delphi;
	
	[TUnitName("WinForm")]
	public class TWinForm : Form {
		
		private Container Components = null;
		
		private Button Button1;
		
		private PictureBox PictureBox1;
		
		private OpenFileDialog OpenFileDialog1;
		
		private Button Button2;
		
		private Panel Panel1;
		
		private Button Button3;
		
		private void InitializeComponent() {
			this.Button1 = new System.Windows.Forms.Button();
			this.OpenFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.Button2 = new System.Windows.Forms.Button();
			this.Panel1 = new System.Windows.Forms.Panel();
			this.PictureBox1 = new System.Windows.Forms.PictureBox();
			this.Button3 = new System.Windows.Forms.Button();
			this.Button1.Location = new System.Drawing.Point(16, 16);
			this.Button1.Size = new System.Drawing.Size(144, 23);
			this.Button1.Text = "Test připojení GPS";
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.OpenFileDialog1.Filter = "obvázky|*.jpg";
			this.Button2.Location = new System.Drawing.Point(8, 16);
			this.Button2.Size = new System.Drawing.Size(56, 23);
			this.Button2.Text = "Button2";
			this.Button2.Visible = false;
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Panel1.Controls.Add(this.PictureBox1);
			this.Panel1.Location = new System.Drawing.Point(8, 48);
			this.Panel1.Size = new System.Drawing.Size(216, 232);
			this.PictureBox1.Location = new System.Drawing.Point(8, 8);
			this.PictureBox1.Size = new System.Drawing.Size(200, 216);
			this.PictureBox1.Click += new System.EventHandler(this.PictureBox1_Click);
			this.Button3.Location = new System.Drawing.Point(176, 16);
			this.Button3.Size = new System.Drawing.Size(48, 23);
			this.Button3.Text = "Mapa";
			this.Button3.Click += new System.EventHandler(this.Button3_Click);
			this.ClientSize = new System.Drawing.Size(232, 286);
			this.Controls.Add(this.Button1);
			this.Controls.Add(this.Button3);
			this.Controls.Add(this.Button2);
			this.Controls.Add(this.Panel1);
			this.Text = "miniLED";
			this.Load += new System.EventHandler(this.TWinForm_Load);
		}
		
		private void Button1_Click(object sender, EventArgs e) {
			Unit1.Form1 F = new Unit1.Form1();
			F.Show();
		}
		
		private void PictureBox1_Click(object sender, EventArgs e) {
			if (this.OpenFileDialog1.ShowDialog() == DialogResult.OK) {
				// Disposes the old image before replacing it, so repeated loads do not keep each
				// bitmap's resources.
				if ((this.PictureBox1.Image != null)) {
					this.PictureBox1.Image.Dispose();
				}
				this.PictureBox1.Image = new Bitmap(this.OpenFileDialog1.FileName);
			}
		}
		
		private void Button2_Click(object sender, EventArgs e) {
			Bitmap bm;
			Graphics aGraphics;
			Brush aBrush;
			Pen aPen;
			int I;
			
			if ((this.PictureBox1.Image != null)) {
				this.PictureBox1.Image.Dispose();
			}
			// The bitmap is sized to the panel (216×232), so it is larger than the 200×216 picture
			// box.
			bm = new Bitmap(this.Panel1.Width, this.Panel1.Height);
			this.PictureBox1.Image = bm;
			aGraphics = Graphics.FromImage(this.PictureBox1.Image);
			aBrush = new SolidBrush(Color.WhiteSmoke);
			aGraphics.FillRectangle(aBrush, 0, 0, this.Panel1.Width, this.Panel1.Height);
			aPen = new Pen(Color.GreenYellow);
			// Draws 21 lines, for I = 200, 190, …, 0, each from (0, 100 + I) to (200 − I, 0). For
			// I = 200 this is a vertical line from (0,300) to (0,0); for I = 0 it runs from
			// (0,100) to (200,0).
			for (I = 200; (I >= 0); I += -1) {
				if (((I % 10) == 0)) {
					aGraphics.DrawLine(aPen, 0, (100 + I), (200 - I), 0);
				}
			}
			// The pen, brush and graphics are disposed, but the bitmap is not, because the picture
			// box still displays it.
			aPen.Dispose();
			aBrush.Dispose();
			aGraphics.Dispose();
		}
		
		private void Button3_Click(object sender, EventArgs e) {
			Unit2.Form2 aForm2 = new Unit2.Form2();
			aForm2.Show();
		}
		
		private void TWinForm_Load(object sender, EventArgs e) {
			// Reuses the hidden button's drawing so the picture box shows the pattern from the
			// start.
			this.Button2_Click(null, null);
		}
		
		protected override void Dispose(bool Disposing) {
			if (Disposing) {
				if ((Components != null)) {
					Components.Dispose();
				}
			}
			base.Dispose(Disposing);
		}
		
		public TWinForm() {
			this.InitializeComponent();
			this.MinimizeBox = false;
		}
		
		static TWinForm() {
			TRuntimeHelpersHelper.RunClassConstructor(typeof(WinForm.Units.WinForm).TypeHandle);
		}
		
		[System.Runtime.InteropServices.ComVisible(false)]
		[CLSCompliant(false)]
		public class MetaTWinForm : Borland.Delphi.DelphiObject {
			
			public static WinForm.TWinForm.MetaTWinForm Instance;
			
			// This constructor initializes the meta type
			public MetaTWinForm() {
				this.FInstanceTypeHandle = typeof(WinForm.TWinForm).TypeHandle;
			}
			
			static MetaTWinForm() {
				WinForm.TWinForm.MetaTWinForm.Instance = new WinForm.TWinForm.MetaTWinForm();
				// As with MetaForm2, Instance exists before TWinForm's static constructor runs.
				TRuntimeHelpersHelper.RunClassConstructor(typeof(WinForm.TWinForm).TypeHandle);
			}
			
			public virtual object CreateInstance() {
				return new WinForm.TWinForm();
			}
		}
	}
}
