// Stand-in for the GpsShapeNET shapefile library, which no package registry serves. It reads the
// shapefile through the package NetTopologySuite.IO.Esri.Shapefile.
using System.IO;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.IO.Esri.Shapefiles.Readers;

namespace GpsShapeNET
{
    public enum FileMode { Read }

    public class ShapeFile
    {
        private Envelope FBox;
        private readonly double[] FZM = new double[4];

        /// <summary>
        /// Null when no .prj file lies beside the .shp; keeps what the caller sets.
        /// </summary>
        public GpsToolsNET.Position DatumGridTemplate { get; set; }

        /// <summary>
        /// Throws when the file is missing or is no shapefile.
        /// </summary>
        public void Open(string path, FileMode mode)
        {
            using (ShapefileReader reader = Shapefile.OpenRead(path))
            {
                FBox = reader.BoundingBox;
            }
            DatumGridTemplate = File.Exists(Path.ChangeExtension(path, ".prj")) ? new GpsToolsNET.Position() : null;
            // The header keeps the Z and M ranges as four doubles from byte 68.
            using (BinaryReader header = new BinaryReader(File.OpenRead(path)))
            {
                header.BaseStream.Position = 68;
                for (int i = 0; i < 4; i++)
                {
                    FZM[i] = header.ReadDouble();
                }
            }
        }

        public void GetBoundingBox(ref double XMin, ref double XMax, ref double YMin, ref double YMax, ref double ZMin, ref double ZMax, ref double MMin, ref double MMax)
        {
            XMin = FBox.MinX;
            XMax = FBox.MaxX;
            YMin = FBox.MinY;
            YMax = FBox.MaxY;
            ZMin = FZM[0];
            ZMax = FZM[1];
            MMin = FZM[2];
            MMax = FZM[3];
        }
    }
}
