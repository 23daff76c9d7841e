// Part of the stand-in for the GIS host: the calls that read and change the current map.
// NetTopologySuite does the geometry.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Utilities;

namespace Cadcorp.SIS.GisLink.Library
{
    public partial class MapManager : IDisposable
    {
        private const int OpenItem = 0, App = 4, OverlayType = 5, DatasetType = 6, LoadedFeature = 10, Schema = 11, SchemaColumn = 12, ThemeContents = 13;
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
        private readonly SisApplication _app;
        private bool _disposed;

        public MapManager(SisApplication app)
        {
            _app = app;
        }

        public void Dispose()
        {
            _disposed = true;
        }

        protected Map Map
        {
            get
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException("MapManager");
                }
                return _app.Map;
            }
        }

        #region Properties
        private object Get(int type, int index, string name)
        {
            if (type == App && name == "_class$")
            {
                return Map == null ? "" : "SisWndDisplay";
            }
            switch (type)
            {
                case OpenItem:
                    return Map.OpenItem.Get(name);
                case App:
                    if (name == "_nOverlay&") return Map.Overlays.Count;
                    break;
                case OverlayType:
                    Overlay overlay = Map.Overlays[index];
                    if (name == "_nDataset&")
                    {
                        if (overlay.Dataset == null) throw new InvalidOperationException("The overlay has no dataset");
                        return Map.Datasets.IndexOf(overlay.Dataset);
                    }
                    if (name == "_nTheme&") return overlay.Themes.Count;
                    break;
                case LoadedFeature:
                    return Map.LoadedFeatureTable[index];
                case Schema:
                    return Map.LoadedSchema.Count;
            }
            return Bag(type, index)[name];
        }

        private Dictionary<string, object> Bag(int type, int index)
        {
            switch (type)
            {
                case OpenItem: return Map.OpenItem.Properties;
                case App: return Map.Properties;
                case OverlayType: return Map.Overlays[index].Properties;
                case DatasetType: return Map.Datasets[index].Properties;
                case SchemaColumn: return Map.LoadedSchema[index];
                case ThemeContents: return Map.LoadedTheme.Properties;
            }
            throw new ArgumentException("Unknown object type " + type);
        }

        public string GetStr(int type, int index, string name) { return Convert.ToString(Get(type, index, name), Invariant); }
        public int GetInt(int type, int index, string name) { return Convert.ToInt32(Get(type, index, name), Invariant); }
        public double GetFlt(int type, int index, string name) { return Convert.ToDouble(Get(type, index, name), Invariant); }
        public void SetStr(int type, int index, string name, string value) { Bag(type, index)[name] = value; }
        public void SetInt(int type, int index, string name, int value) { Bag(type, index)[name] = value; }
        public void SetFlt(int type, int index, string name, double value) { Bag(type, index)[name] = value; }

        public string GetProfileStr(string name, string defaultValue)
        {
            string value;
            return _app.Profile.TryGetValue(name, out value) ? value : defaultValue;
        }

        public void SetProfileStr(string name, string value)
        {
            _app.Profile[name] = value;
        }
        #endregion

        #region Overlays and items
        public void CreateInternalOverlay(string name, int index)
        {
            Overlay overlay = new Overlay { Dataset = new Dataset() };
            overlay.Properties["_name$"] = name;
            Map.Overlays.Insert(index, overlay);
        }

        public void RemoveOverlay(int index)
        {
            Map.Overlays.RemoveAt(index);
        }

        private Dataset DefaultDataset
        {
            get { return Map.Overlays[Convert.ToInt32(Map.Properties["_nDefaultOverlay&"])].Dataset; }
        }

        /// <summary>Adds an item to the default overlay and opens it.</summary>
        protected void AddItem(Item item)
        {
            DefaultDataset.Items.Add(item);
            Map.OpenItem = item;
        }

        public void CreateRectangle(double x1, double y1, double x2, double y2)
        {
            AddItem(new Item { Geometry = Rectangle(x1, y1, x2, y2) });
        }

        public void Redraw(int mode)
        {
            // The stand-in draws nothing.
        }
        #endregion

        #region Lists
        protected List<Item> List(string list)
        {
            List<Item> items;
            if (!Map.Lists.TryGetValue(list, out items))
            {
                Map.Lists[list] = items = new List<Item>();
            }
            return items;
        }

        public int ScanOverlay(string list, int overlay, string filter, string locus)
        {
            Func<Item, bool> passes = String.IsNullOrEmpty(filter) ? (i => true) : Map.Filters[filter];
            Geometry area = String.IsNullOrEmpty(locus) ? null : Map.Loci[locus];
            // A locus is always tested by intersection here, whatever test it was created with or
            // changed to. The host applies the locus's own spatial test.
            Map.Lists[list] = Map.Overlays[overlay].Dataset.Items.Where(i => passes(i) && (area == null || area.Intersects(i.Geometry))).ToList();
            return Map.Lists[list].Count;
        }

        public void CreateListFromOverlay(int overlay, string list)
        {
            Map.Lists[list] = Map.Overlays[overlay].Dataset.Items.ToList();
        }

        public int GetListSize(string list) { return List(list).Count; }
        public void EmptyList(string list) { Map.Lists.Remove(list); }
        public void OpenList(string list, int index) { Map.OpenItem = List(list)[index]; }
        public void OpenSel(int index) { Map.OpenItem = Map.Selection[index]; }
        public void SetListStr(string list, string name, string value) { List(list).ForEach(i => i.Properties[name] = value); }
        public void SetListInt(string list, string name, int value) { List(list).ForEach(i => i.Properties[name] = value); }

        /// <summary>Copies the list's items into the default overlay.</summary>
        public void CopyListItems(string list)
        {
            DefaultDataset.Items.AddRange(List(list).Select(i => i.Copy(i.Geometry.Copy())).ToList());
        }

        public void Delete(string list)
        {
            foreach (Dataset dataset in Map.Datasets)
            {
                dataset.Items.RemoveAll(List(list).Contains);
            }
            Map.Lists.Remove(list);
        }

        public void MoveList(string list, double dx, double dy, double dz, double angle, double scale)
        {
            // This stub ignores dz and angle, so items are only scaled about the origin and then
            // shifted by dx, dy. For example, with scale 2 and dx 10, the point 1,1 goes to 12,2.
            // The host's MoveList also rotates the items by the angle.
            AffineTransformation move = new AffineTransformation().Scale(scale, scale).Translate(dx, dy);
            foreach (Item item in List(list))
            {
                item.Geometry = move.Transform(item.Geometry);
                if (item.Properties.ContainsKey("_height#"))
                {
                    item.Properties["_height#"] = Convert.ToDouble(item.Properties["_height#"]) * scale;
                }
            }
        }
        #endregion

        #region Filters
        /// <summary>Terms "property = 'text'", "property &lt;&gt; ''" or "property = number", joined by And / Or.</summary>
        public void CreatePropertyFilter(string name, string expression)
        {
            // The expression is split on Or first and each part then on And, so And binds tighter
            // and brackets are not understood. For example, "a = 1 And b = 2 Or c = 'x'" passes an
            // item whose a and b both match, or whose c matches. The host's property filters take
            // its full expression language.
            List<List<Func<Item, bool>>> alternatives = Regex.Split(expression, @"\s+Or\s+")
                .Select(a => Regex.Split(a, @"\s+And\s+").Select(Term).ToList()).ToList();
            Map.Filters[name] = item => alternatives.Any(terms => terms.All(term => term(item)));
        }

        private static Func<Item, bool> Term(string term)
        {
            Match m = Regex.Match(term, @"^\s*(\S+?)\s*(=|<>)\s*(?:'([^']*)'|(\S+))\s*$");
            string property = m.Groups[1].Value;
            bool equal = m.Groups[2].Value == "=";
            return item =>
            {
                object value;
                try
                {
                    value = item.Get(property);
                }
                catch (KeyNotFoundException)
                {
                    return false;
                }
                bool same = m.Groups[3].Success
                    ? Convert.ToString(value, Invariant) == m.Groups[3].Value
                    : Convert.ToDouble(value, Invariant) == Double.Parse(m.Groups[4].Value, Invariant);
                return same == equal;
            };
        }

        /// <summary>Only the classes named with a "+".</summary>
        public void CreateClassTreeFilter(string name, string classes)
        {
            // Only items whose own class name appears with a + pass here, and a name with - is
            // simply dropped. A + on a class does not take in the classes below it in the tree, as
            // it does in the host's class tree filter.
            List<string> wanted = classes.Split(' ').Where(c => c.StartsWith("+")).Select(c => c.Substring(1)).ToList();
            Map.Filters[name] = item => wanted.Contains((string)item.Get("_class$"));
        }
        #endregion

        #region Loci and extents
        public void CreateLocusFromItem(string name, int test, int mode)
        {
            Map.Loci[name] = Map.OpenItem.Geometry;
        }

        protected static Geometry Rectangle(double x1, double y1, double x2, double y2)
        {
            return new GeometryFactory().ToGeometry(new Envelope(x1, x2, y1, y2));
        }

        private static string Extent(Envelope e)
        {
            return String.Format(Invariant, "{0:R},{1:R},0,{2:R},{3:R},0", e.MinX, e.MinY, e.MaxX, e.MaxY);
        }

        private static string Extent(IEnumerable<Item> items)
        {
            Envelope extent = new Envelope();
            foreach (Item item in items)
            {
                extent.ExpandToInclude(item.Geometry.EnvelopeInternal);
            }
            return Extent(extent);
        }

        public string GetDisplayExtent()
        {
            return Extent(new Envelope(Map.Window[0], Map.Window[2], Map.Window[1], Map.Window[3]));
        }

        public string GetListExtent(string list)
        {
            return Extent(List(list));
        }

        public string GetDatasetExtent(int dataset)
        {
            return Extent(Map.Datasets[dataset].Items);
        }

        public void SplitExtent(ref double x1, ref double y1, ref double z1, ref double x2, ref double y2, ref double z2, string extent)
        {
            double[] v = extent.Split(',').Select(s => Double.Parse(s, Invariant)).ToArray();
            x1 = v[0]; y1 = v[1]; z1 = v[2]; x2 = v[3]; y2 = v[4]; z2 = v[5];
        }
        #endregion
    }
}
