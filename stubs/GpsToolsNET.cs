// Stand-in for the GpsToolsNET library (licence check, NMEA 0183 parser, positions), which no
// package registry serves. Written from the calls that MiniLED makes: the licence check refuses
// every key; the parser reads real NMEA sentences from the device or file named by GPS_PORT.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace GpsToolsNET
{
    public enum Datum { WGS_84 }

    public enum Grid { UTM_NORTH }

    public delegate void OnComStatus(ComStatus objComStatus);

    public delegate void OnGpsFix(GpsFix objFix);

    public delegate void OnMovement(Movement objMove);

    public delegate void OnSatellites(Satellites objSats);

    /// <summary>
    /// Stand-in for the vendor's licence check: it refuses every key and keeps none.
    /// </summary>
    public class License
    {
        public string LicenseKey
        {
            set { Console.Error.WriteLine("GpsToolsNET: the licence key was refused."); }
        }
    }

    public class Position
    {
        internal double Latitude;
        internal double Longitude;
        internal double Height;

        public Datum Datum { get; set; }

        public Grid Grid { get; set; }

        public string Zone { get; set; }

        /// <summary>
        /// Decimal degrees with the hemisphere letter; 0 is the only format the program asks for.
        /// </summary>
        public string LatitudeString(short format) => Degrees(Latitude, "N", "S");

        public string LongitudeString(short format) => Degrees(Longitude, "E", "W");

        /// <summary>
        /// Metres, unit 0.
        /// </summary>
        public double Altitude(short unit) => Height;

        private static string Degrees(double value, string positive, string negative)
        {
            return Math.Abs(value).ToString("0.000000", CultureInfo.InvariantCulture) + (value < 0 ? negative : positive);
        }
    }

    public class ComStatus
    {
        public bool ValidNmea { get; internal set; }

        public int ComPort { get; internal set; }

        public int BaudRate { get; internal set; }
    }

    public class GpsFix
    {
        public Position Position { get; internal set; }

        /// <summary>
        /// The mode of the latest GSA sentence: 2 for a 2D fix, 3 for a 3D fix.
        /// </summary>
        public int FixType { get; internal set; }
    }

    public class Movement
    {
        internal double Knots;

        public double Heading { get; internal set; }

        /// <summary>
        /// Kilometres per hour, unit 2.
        /// </summary>
        public double Speed(short unit) => Knots * 1.852;
    }

    public class Satellite
    {
        public bool UsedForFix { get; internal set; }
    }

    public class Satellites
    {
        private readonly List<Satellite> FList;

        internal Satellites(List<Satellite> AList)
        {
            FList = AList;
        }

        public int Count => FList.Count;

        public Satellite Item(short index) => FList[index];
    }

    /// <summary>
    /// Reads NMEA 0183 sentences from the device named by GPS_PORT (a serial device, a pty or a
    /// file of recorded sentences) on a background thread and raises the events on the thread of
    /// Parent when it is set.
    /// </summary>
    public class NmeaParser : IDisposable
    {
        public Control Parent { get; set; }

        public event OnComStatus OnComStatus;

        public event OnGpsFix OnGpsFix;

        public event OnMovement OnMovement;

        public event OnSatellites OnSatellites;

        private Stream FPort;
        private string FPortName;
        private bool FValid;
        private int FFixType;
        private List<int> FUsedPrns = new List<int>();
        private List<Satellite> FInView = new List<Satellite>();

        /// <summary>
        /// Setting it opens the device, or throws when it can't be opened; clearing it closes it.
        /// </summary>
        public bool PortEnabled
        {
            get { return FPort != null; }
            set
            {
                if (!value)
                {
                    Stream port = FPort;
                    FPort = null;
                    port?.Dispose();
                }
                else if (FPort == null)
                {
                    FPortName = Environment.GetEnvironmentVariable("GPS_PORT");
                    if (FPortName == null)
                    {
                        throw new IOException("GPS_PORT names no GPS device.");
                    }
                    FPort = File.OpenRead(FPortName);
                    Stream port = FPort;
                    Thread reader = new Thread(() => Read(port));
                    reader.IsBackground = true;
                    reader.Start();
                }
            }
        }

        public void Dispose()
        {
            PortEnabled = false;
        }

        private void Raise(MethodInvoker AHandler)
        {
            if (Parent == null)
            {
                AHandler();
            }
            else
            {
                Parent.BeginInvoke(AHandler);
            }
        }

        private void Read(Stream port)
        {
            try
            {
                FValid = false;
                Raise(() => OnComStatus?.Invoke(new ComStatus()));
                StreamReader reader = new StreamReader(port, Encoding.ASCII);
                string line;
                while (FPort == port && (line = reader.ReadLine()) != null)
                {
                    Parse(line.Trim());
                }
            }
            catch (Exception)
            {
                // The port was closed under the reader, or its window is gone: the reading ends.
            }
        }

        /// <summary>
        /// The fields of a sentence whose checksum is right, else null.
        /// </summary>
        private static string[] Fields(string line)
        {
            int star = line.LastIndexOf('*');
            if (!line.StartsWith("$") || star < 0)
            {
                return null;
            }
            int sum = 0;
            for (int i = 1; i < star; i++)
            {
                sum ^= line[i];
            }
            int given;
            if (!int.TryParse(line.Substring(star + 1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out given) || given != sum)
            {
                return null;
            }
            return line.Substring(1, star - 1).Split(',');
        }

        private static double Number(string field)
        {
            return field == "" ? 0 : double.Parse(field, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Degrees from NMEA's (d)ddmm.mmmm and its hemisphere letter.
        /// </summary>
        private static double Degrees(string field, string hemisphere)
        {
            double value = Number(field);
            double degrees = Math.Floor(value / 100) + (value % 100) / 60;
            return (hemisphere == "S" || hemisphere == "W") ? -degrees : degrees;
        }

        private void Parse(string line)
        {
            string[] f = Fields(line);
            if (f == null)
            {
                return;
            }
            if (!FValid)
            {
                FValid = true;
                Match number = Regex.Match(FPortName, @"\d+$");
                ComStatus status = new ComStatus
                {
                    ValidNmea = true,
                    ComPort = number.Success ? int.Parse(number.Value) : 0,
                    BaudRate = int.Parse(Environment.GetEnvironmentVariable("GPS_BAUD") ?? "4800")
                };
                Raise(() => OnComStatus?.Invoke(status));
            }
            switch (f[0].Substring(Math.Max(0, f[0].Length - 3)))
            {
                case "GSA":
                    FFixType = (int)Number(f[2]);
                    FUsedPrns.Clear();
                    for (int i = 3; i < 15; i++)
                    {
                        if (f[i] != "")
                        {
                            FUsedPrns.Add((int)Number(f[i]));
                        }
                    }
                    break;
                case "GGA":
                    if (Number(f[6]) > 0)
                    {
                        GpsFix fix = new GpsFix
                        {
                            Position = new Position { Latitude = Degrees(f[2], f[3]), Longitude = Degrees(f[4], f[5]), Height = Number(f[9]) },
                            FixType = FFixType
                        };
                        Raise(() => OnGpsFix?.Invoke(fix));
                    }
                    break;
                case "RMC":
                    if (f[2] == "A")
                    {
                        Movement move = new Movement { Knots = Number(f[7]), Heading = Number(f[8]) };
                        Raise(() => OnMovement?.Invoke(move));
                    }
                    break;
                case "GSV":
                    if (f[2] == "1")
                    {
                        FInView = new List<Satellite>();
                    }
                    for (int i = 4; i < f.Length; i += 4)
                    {
                        FInView.Add(new Satellite { UsedForFix = FUsedPrns.Contains((int)Number(f[i])) });
                    }
                    if (f[1] == f[2])
                    {
                        Satellites sats = new Satellites(FInView);
                        Raise(() => OnSatellites?.Invoke(sats));
                    }
                    break;
            }
        }
    }
}
