// Part of the stand-in for the GIS host: the map that a map window shows, held in memory. The
// example program reads it from a JSON map file; the named lists, filters, loci and the loaded
// theme, schema and feature table that the calls work on are kept beside it.
using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;

namespace Cadcorp.SIS.GisLink.Library
{
    public class Map
    {
        /// <summary>Application properties of the map window.</summary>
        public Dictionary<string, object> Properties = new Dictionary<string, object>
        {
            ["_nDefaultOverlay&"] = 0, ["_displayScale#"] = 1250.0, ["_bRedraw&"] = 1
        };
        public List<Overlay> Overlays = new List<Overlay>();
        /// <summary>The window's extent: x1, y1, x2, y2.</summary>
        public double[] Window = { 0, 0, 0, 0 };
        /// <summary>Feature table name → feature code → layer.</summary>
        public Dictionary<string, Dictionary<int, string>> FeatureTables = new Dictionary<string, Dictionary<int, string>>();
        /// <summary>Shape name → its pieces as WKT, drawn about 0,0.</summary>
        public Dictionary<string, List<string>> Shapes = new Dictionary<string, List<string>>();

        internal readonly Dictionary<string, List<Item>> Lists = new Dictionary<string, List<Item>>();
        internal readonly Dictionary<string, Func<Item, bool>> Filters = new Dictionary<string, Func<Item, bool>>();
        internal readonly Dictionary<string, Geometry> Loci = new Dictionary<string, Geometry>();
        internal readonly Dictionary<string, Theme> Themes = new Dictionary<string, Theme>();
        internal readonly Dictionary<string, List<Dictionary<string, object>>> Schemas = new Dictionary<string, List<Dictionary<string, object>>>();
        internal Item OpenItem;
        internal Theme LoadedTheme;
        internal List<Dictionary<string, object>> LoadedSchema;
        internal Dictionary<int, string> LoadedFeatureTable;

        internal List<Dataset> Datasets
        {
            get { return Overlays.Where(o => o.Dataset != null).Select(o => o.Dataset).ToList(); }
        }

        internal List<Item> Selection
        {
            get { return Datasets.SelectMany(d => d.Items).Where(i => i.Selected).ToList(); }
        }

        internal Dataset DatasetOf(Item item)
        {
            return Datasets.First(d => d.Items.Contains(item));
        }
    }

    public class Overlay
    {
        public Dictionary<string, object> Properties = new Dictionary<string, object>
        {
            ["_status&"] = 3, ["_scale#"] = 1250.0, ["_bScaleOverride&"] = 0, ["_pointScaleOverride#"] = 0.0, ["_brush$"] = ""
        };
        /// <summary>Null for an overlay with no dataset.</summary>
        public Dataset Dataset;
        public List<Theme> Themes = new List<Theme>();
        /// <summary>Columns with _formula$ and _type&amp;; null until a schema is set.</summary>
        internal List<Dictionary<string, object>> Schema;
    }

    public class Dataset
    {
        public Dictionary<string, object> Properties = new Dictionary<string, object>
        {
            ["_class$"] = "SisMemoryDataset", ["_scale#"] = 1250.0
        };
        public List<Item> Items = new List<Item>();
    }

    public class Theme
    {
        public bool Enabled = true;
        /// <summary>_classTheme$, _formula$, _bUseItemStyles&amp;, _heightFormula$.</summary>
        public Dictionary<string, object> Properties = new Dictionary<string, object>();

        internal Theme Copy()
        {
            return new Theme { Enabled = Enabled, Properties = new Dictionary<string, object>(Properties) };
        }
    }

    public class Item
    {
        private static int _lastId;
        /// <summary>The point size of the default text style, for an item whose map file gives none.</summary>
        private const int DefaultPointHeight = 10;

        public Dictionary<string, object> Properties = new Dictionary<string, object>();
        internal Geometry Geometry;
        public bool Selected;

        public Item()
        {
            Properties["_id&"] = ++_lastId;
        }

        public string Wkt
        {
            get { return Geometry.AsText(); }
            set { Geometry = new WKTReader().Read(value); }
        }

        internal Item Copy(Geometry geometry)
        {
            Item copy = new Item { Geometry = geometry };
            foreach (KeyValuePair<string, object> property in Properties.Where(p => p.Key != "_id&"))
            {
                copy.Properties[property.Key] = property.Value;
            }
            return copy;
        }

        /// <summary>A stored property, else one the geometry or the text style gives; an unknown property throws.</summary>
        internal object Get(string name)
        {
            object value;
            if (Properties.TryGetValue(name, out value))
            {
                return value;
            }
            switch (name)
            {
                case "_class$":
                    return ClassOf(Geometry);
                case "_numPart&":
                    return Geometry.NumGeometries;
                case "_ox#":
                    return Geometry.InteriorPoint.X;
                case "_oy#":
                    return Geometry.InteriorPoint.Y;
                case "_point_height&":
                    return DefaultPointHeight;
            }
            throw new KeyNotFoundException("Unknown property " + name);
        }

        internal static string ClassOf(Geometry geometry)
        {
            switch (geometry.OgcGeometryType)
            {
                case OgcGeometryType.Point: return "Point";
                case OgcGeometryType.MultiPoint: return "MultiPoint";
                case OgcGeometryType.LineString: return "Line";
                case OgcGeometryType.MultiLineString: return "MultiLine";
                case OgcGeometryType.Polygon: return "Area";
                case OgcGeometryType.MultiPolygon: return "MultiArea";
                default: return "MultiGeometry";
            }
        }
    }
}
