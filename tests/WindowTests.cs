/*
 * xUnit tests that drive the windows as a user would: most open the start screen, click a caption
 * and check the window that opened. The Ui helpers read private fields by reflection, click
 * buttons by caption, point GPS_PORT at a recorded NMEA file under data beside the test assembly,
 * and pump the window loop so queued window events run while a test waits. GPS_PORT is shared by
 * the whole process, so each GPS test sets it just before the click that opens the port.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Delphi = Borland.Delphi.Units.System;

// Mono's WinForms is not safe across threads: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    static class Ui
    {
        public static T Get<T>(object form, string name)
        {
            // GetField gives null when no instance field has that name, and GetValue then throws,
            // so the name must match the field exactly, such as "Label1" or "b_Gps".
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(form);
        }

        public static void Click(Control form, string text)
        {
            // Only the form's direct child buttons are searched, and Single throws when no button
            // or more than one has the caption, so each caption must be unique there.
            form.Controls.OfType<Button>().Single(b => b.Text == text).PerformClick();
        }

        /// <summary>
        /// Handles window events until done holds or the time is up.
        /// </summary>
        public static void Pump(Func<bool> done, int milliseconds = 5000)
        {
            // done is checked before each round, so a condition that already holds returns at
            // once, and () => false simply keeps the loop running for the whole time.
            DateTime until = DateTime.Now.AddMilliseconds(milliseconds);
            while (!done() && DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static void Port(string name)
        {
            // The test's output folder is used, so the recordings must be copied there with the
            // build.
            Environment.SetEnvironmentVariable("GPS_PORT", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name));
        }

        /// <summary>
        /// Opens the start screen, clicks the button with the caption and hands the window it opened to the job.
        /// </summary>
        public static void Open<T>(string caption, Action<T> job) where T : Form
        {
            using (WinForm.TWinForm start = new WinForm.TWinForm())
            {
                start.Show();
                Click(start, caption);
                // The window opened by the click is taken to be the newest open form of type T;
                // Last throws when the click opened none.
                T form = Application.OpenForms.OfType<T>().Last();
                try
                {
                    job(form);
                }
                finally
                {
                    // Closing in finally keeps a failed assertion from leaving the window open for
                    // the next test; the start screen is disposed by the using block.
                    form.Close();
                }
            }
        }
    }

    public class StartTests
    {
        [Fact]
        public void StartScreenDrawsThePatternOnLoad()
        {
            using (WinForm.TWinForm start = new WinForm.TWinForm())
            {
                start.Show();
                Bitmap pattern = (Bitmap)Ui.Get<PictureBox>(start, "PictureBox1").Image;
                // Two pixels are checked: one that the pattern paints GreenYellow and one that
                // keeps the WhiteSmoke background.
                Assert.Equal(Color.GreenYellow.ToArgb(), pattern.GetPixel(100, 50).ToArgb());
                Assert.Equal(Color.WhiteSmoke.ToArgb(), pattern.GetPixel(150, 150).ToArgb());
            }
        }

        [Fact]
        public void TypeOfFindsTheMetaInstance()
        {
            using (WinForm.TWinForm start = new WinForm.TWinForm())
            {
                // Same checks that both are the very same object, not merely equal ones.
                Assert.Same(WinForm.TWinForm.MetaTWinForm.Instance, Delphi.TypeOf(start));
            }
        }

        [Fact]
        public void CompareTextAndLengthTakeNullAsEmptyAndShorterPrefixFirst()
        {
            // Null is taken as the empty string, so both a null length and a null-against-empty
            // comparison give 0.
            Assert.Equal(0, Delphi.Length(null));
            Assert.Equal(0, Delphi.CompareText(null, ""));
            // The results must be exactly -1 and 1, not just negative or positive; a shorter
            // prefix sorts first, and "a" against null sorts after it.
            Assert.Equal(-1, Delphi.CompareText("ab", "abc"));
            Assert.Equal(1, Delphi.CompareText("abc", "ab"));
            Assert.Equal(-1, Delphi.CompareText("abc", "abd"));
            Assert.Equal(1, Delphi.CompareText("a", null));
        }

        [Fact]
        public void GpsTestReportsTheLink()
        {
            Ui.Port("fix.nmea");
            Ui.Open<Unit1.Form1>("Test připojení GPS", test =>
            {
                Label state = Ui.Get<Label>(test, "Label1");
                Ui.Pump(() => state.Text.StartsWith("GPS OK!"));
                Assert.Equal("GPS OK! COM0, 4800", state.Text);
            });
        }

        [Fact]
        public void GpsTestShowsADeviceThatCannotBeOpened()
        {
            Ui.Port("missing");
            Ui.Open<Unit1.Form1>("Test připojení GPS", test =>
            {
                // The label keeps the message of the exception thrown when the port was enabled,
                // which names the missing file.
                Assert.Contains("missing", Ui.Get<Label>(test, "Label1").Text);
            });
        }
    }

    public class MapTests
    {
        [Fact]
        public void ZoomStepsFollowTheScaleAndStopAtTheBounds()
        {
            Ui.Open<Unit2.Form2>("Mapa", map =>
            {
                // 1:1 resets the scale to 1 so that each step is counted from a known start.
                Ui.Click(map, "1:1");
                Ui.Click(map, "+");
                Assert.Equal(2, map.aScale);
                for (int i = 0; i < 10; i++)
                {
                    Ui.Click(map, "+");
                }
                // Ten more presses after 2 must stop at 10, the upper bound.
                Assert.Equal(10, map.aScale);
                Ui.Click(map, "1:1");
                Ui.Click(map, "-");
                // Six decimal places are compared, because 0.9 reached by arithmetic may differ
                // from the literal in its last bits.
                Assert.Equal(0.9, map.aScale, 6);
                for (int i = 0; i < 30; i++)
                {
                    Ui.Click(map, "-");
                }
                double lowest = map.aScale;
                Ui.Click(map, "-");
                // At the bottom, a further "-" leaves the scale unchanged, and the bound lies
                // below 0.02.
                Assert.Equal(lowest, map.aScale);
                Assert.InRange(lowest, 0, 0.02);
                Ui.Click(map, "+");
                // From the lowest scale a "+" adds exactly 0.01.
                Assert.Equal(lowest + 0.01, map.aScale);
                Assert.Equal(map.aScale, Ui.Get<GpsViewNET.Map>(map, "Map1").Zoom);
            });
        }

        [Fact]
        public void GpsButtonOpensAndClosesThePortAndShowsAFailure()
        {
            Ui.Open<Unit2.Form2>("Mapa", map =>
            {
                Button gps = Ui.Get<Button>(map, "b_Gps");
                Label state = Ui.Get<Label>(map, "Label1");
                Ui.Port("empty.nmea");
                gps.PerformClick();
                // With a recording that gives no valid sentences the port is open but silent,
                // shown by the waiting text and the red button.
                Ui.Pump(() => state.Text == "Trying to connect...");
                Assert.Equal(Color.Red, gps.BackColor);
                gps.PerformClick();
                // The second click closes the port, and the label and grey button show the
                // disconnected state.
                Assert.Equal("Port not opened", state.Text);
                Assert.Equal(Color.LightGray, gps.BackColor);
                // The failure shows a modal message box: a timer on its loop closes it.
                Form shown = null;
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (sender, e) =>
                {
                    // PerformClick blocks while the box is shown; the timer ticks inside the box's
                    // own loop, and the first open form that is neither the map nor the start
                    // screen is taken to be the box.
                    shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is Unit2.Form2) && !(f is WinForm.TWinForm));
                    shown?.Close();
                };
                Ui.Port("missing");
                timer.Start();
                gps.PerformClick();
                timer.Dispose();
                // A non-null form shows that a box appeared, and GpsOn shows that the failed open
                // left the GPS off.
                Assert.NotNull(shown);
                Assert.False(map.GpsOn);
            });
        }

        [Fact]
        public void RecordedNmeaShowsFixMovementAndSatellites()
        {
            Ui.Open<Unit2.Form2>("Mapa", map =>
            {
                Button gps = Ui.Get<Button>(map, "b_Gps");
                Ui.Port("fix.nmea");
                gps.PerformClick();
                // The heading label is filled from the movement sentence, so waiting for it means
                // the recording is being read.
                Ui.Pump(() => Ui.Get<Label>(map, "l_Heading").Text == "84.4");
                // Leaves time for the rest of the file: a fix with a bad checksum and the satellites.
                Ui.Pump(() => false, 500);
                // Longitude comes first, then latitude, each with six decimals and its hemisphere
                // letter.
                Assert.Equal("11.516667E, 48.117300N", Ui.Get<Label>(map, "Label1").Text);
                // ToString() formats with the current culture, as the label does, so the decimal
                // separator matches on any machine.
                Assert.Equal(545.4.ToString(), Ui.Get<Label>(map, "l_Alt").Text);
                Assert.Equal(41.4848.ToString(), Ui.Get<Label>(map, "l_Speed").Text);
                // Lime is the green of the help text: a position or at least four satellites.
                Assert.Equal(Color.Lime, gps.BackColor);
                gps.PerformClick();
                Ui.Port("three.nmea");
                gps.PerformClick();
                Ui.Pump(() => Ui.Get<Label>(map, "l_Alt").Text == "300");
                Ui.Pump(() => false, 500);
                // The second recording gives data but no green state, so the button stays yellow.
                Assert.Equal(Color.Yellow, gps.BackColor);
            });
        }

        [Fact]
        public void ClickOnTheMapShowsItsPositionOnlyWithACentre()
        {
            Ui.Open<Unit2.Form2>("Mapa", map =>
            {
                GpsViewNET.Map view = Ui.Get<GpsViewNET.Map>(map, "Map1");
                CheckBox follow = Ui.Get<CheckBox>(map, "cb_Fix");
                Label state = Ui.Get<Label>(map, "Label1");
                // Control.OnMouseDown is protected, so it is invoked by reflection to raise
                // MouseDown on the view as a real press would.
                MethodInfo press = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
                press.Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 116, 143, 0) });
                // Before any fix the map has no centre, so a click reports no position.
                Assert.Equal("Invalid position.", state.Text);
                follow.Checked = true;
                Ui.Port("fix.nmea");
                Ui.Get<Button>(map, "b_Gps").PerformClick();
                Ui.Pump(() => Ui.Get<Label>(map, "l_Heading").Text == "84.4");
                // The fix writes the same coordinates to this label, so clearing it proves that
                // the text checked below comes from the click.
                state.Text = "";
                press.Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 116, 143, 0) });
                // A click into the map turns following the GPS position off.
                Assert.False(follow.Checked);
                Assert.Equal("11.516667E, 48.117300N", state.Text);
            });
        }

        [Fact]
        public void HelpButtonOpensTheMapHelp()
        {
            Ui.Open<Unit2.Form2>("Mapa", map =>
            {
                Ui.Click(map, "?");
                Unit3.mimiHelp help = Application.OpenForms.OfType<Unit3.mimiHelp>().Last();
                string text = Ui.Get<Label>(help, "Label1").Text;
                help.Close();
                // "F " has a trailing space so that it matches the follow key's entry and not some
                // other F in the text.
                foreach (string control in new[] { "mapa", "shp", "gps", "F ", "1:1", "klik do mapy" })
                {
                    Assert.Contains(control, text);
                }
            });
        }
    }
}
