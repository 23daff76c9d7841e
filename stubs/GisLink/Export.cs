// Part of the stand-in for the GIS host: themes, schemas, feature tables and the export of the
// map to a plain ASCII DXF file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using NetTopologySuite.Geometries;
using Newtonsoft.Json.Linq;

namespace Cadcorp.SIS.GisLink.Library
{
    public partial class MapManager
    {
        #region Themes
        public int IsOverlayThemeEnabled(int overlay, int theme)
        {
            return Map.Overlays[overlay].Themes[theme].Enabled ? 1 : 0;
        }

        public void GetOverlayTheme(int overlay, string name, int theme) { Map.Themes[name] = Map.Overlays[overlay].Themes[theme].Copy(); }
        public void LoadTheme(string name) { Map.LoadedTheme = Map.Themes[name].Copy(); }
        public void StoreTheme(string name) { Map.Themes[name] = Map.LoadedTheme.Copy(); }
        public void InsertOverlayTheme(int overlay, string name, int position) { Map.Overlays[overlay].Themes.Insert(position, Map.Themes[name].Copy()); }

        /// <summary>
        /// Appends an overlay of Text items: one at the label origin of each item whose label
        /// formula (a property name) gives text, as high as the height formula (a product of
        /// numbers and item properties) gives.
        /// </summary>
        public void ExplodeOverlayTheme(int overlay, int theme, double scale)
        {
            Dictionary<string, object> contents = Map.Overlays[overlay].Themes[theme].Properties;
            object heightFormula;
            contents.TryGetValue("_heightFormula$", out heightFormula);
            List<Item> text = new List<Item>();
            foreach (Item item in Map.Overlays[overlay].Dataset.Items)
            {
                string label;
                try
                {
                    label = Convert.ToString(item.Get((string)contents["_formula$"]), Invariant);
                }
                catch (KeyNotFoundException)
                {
                    continue;
                }
                if (label == "")
                {
                    continue;
                }
                Item textItem = new Item { Geometry = new Point(Convert.ToDouble(item.Get("_ox#")), Convert.ToDouble(item.Get("_oy#"))) };
                textItem.Properties["_class$"] = "Text";
                textItem.Properties["_text$"] = label;
                textItem.Properties["_height#"] = Convert.ToString(heightFormula).Split('*').Select(t => t.Trim()).Where(t => t != "")
                    .Aggregate(1.0, (product, t) => product * (Regex.IsMatch(t, @"^[\d.]+$") ? Double.Parse(t, Invariant) : Convert.ToDouble(item.Get(t))));
                foreach (string name in new[] { "_FC&", "_featureTable$", "_layer$" }.Where(item.Properties.ContainsKey))
                {
                    textItem.Properties[name] = item.Properties[name];
                }
                text.Add(textItem);
            }
            CreateInternalOverlay("Text", Map.Overlays.Count);
            Map.Overlays.Last().Dataset.Items.AddRange(text);
        }
        #endregion

        #region Schemas and feature tables
        private static List<Dictionary<string, object>> Copy(List<Dictionary<string, object>> schema)
        {
            return schema.Select(column => new Dictionary<string, object>(column)).ToList();
        }

        /// <summary>The overlay's schema; one never set has a column for each attribute its items carry.</summary>
        private List<Dictionary<string, object>> SchemaOf(Overlay overlay)
        {
            if (overlay.Schema != null)
            {
                return overlay.Schema;
            }
            return overlay.Dataset.Items.SelectMany(i => i.Properties).Where(p => !p.Key.StartsWith("_"))
                .GroupBy(p => p.Key).Select(g => new Dictionary<string, object> { ["_formula$"] = g.Key, ["_type&"] = TypeOf(g.First().Value) })
                .ToList();
        }

        private static int TypeOf(object value)
        {
            if (value is DateTime) return 7;
            if (value is bool) return 11;
            if (value is double) return 14;
            if (value is long || value is int) return 19;
            return 1;
        }

        public void GetOverlaySchema(int overlay, string name) { Map.Schemas[name] = Copy(SchemaOf(Map.Overlays[overlay])); }
        public void LoadSchema(string name) { Map.LoadedSchema = Copy(Map.Schemas[name]); }
        public void StoreSchema(string name) { Map.Schemas[name] = Copy(Map.LoadedSchema); }
        public void SetOverlaySchema(int overlay, string name) { Map.Overlays[overlay].Schema = Copy(Map.Schemas[name]); }
        public void LoadFeatureTable(string name) { Map.LoadedFeatureTable = Map.FeatureTables[name]; }
        #endregion

        #region Export
        /// <summary>
        /// Writes the items of the overlays whose status is not off as DXF entities, one for
        /// each part, after a 999 comment that holds the parameters.
        /// </summary>
        public void Export(string filter, string file, string parameters)
        {
            // The filter argument is ignored, and only the attributes flag is read from the
            // parameters, so this stub always writes ASCII DXF. The host's Export chooses the
            // output format by its filter.
            bool attributes = (string)JObject.Parse(parameters)["attributes"] == "true";
            StringBuilder dxf = new StringBuilder();
            dxf.Pair(999, parameters).Pair(0, "SECTION").Pair(2, "ENTITIES");
            foreach (Overlay overlay in Map.Overlays.Where(o => o.Dataset != null && Convert.ToInt32(o.Properties["_status&"]) != 0))
            {
                List<Dictionary<string, object>> columns = attributes ? SchemaOf(overlay) : new List<Dictionary<string, object>>();
                foreach (Item item in overlay.Dataset.Items)
                {
                    string layer = LayerOf(item);
                    string[] values = columns.Select(c => Evaluate((string)c["_formula$"], item)).ToArray();
                    for (int part = 0; part < item.Geometry.NumGeometries; part++)
                    {
                        Geometry geometry = item.Geometry.GetGeometryN(part);
                        Polygon polygon = geometry as Polygon;
                        IEnumerable<Geometry> rings = polygon == null ? new[] { geometry } : new Geometry[] { polygon.Shell }.Concat(polygon.Holes);
                        foreach (Geometry ring in rings)
                        {
                            Entity(dxf, item, ring, polygon != null, layer, values);
                        }
                    }
                }
            }
            dxf.Pair(0, "ENDSEC").Pair(0, "EOF");
            File.WriteAllText(file, dxf.ToString(), Encoding.ASCII);
        }

        private void Entity(StringBuilder dxf, Item item, Geometry geometry, bool closed, string layer, string[] values)
        {
            Point point = geometry as Point;
            bool text = (string)item.Get("_class$") == "Text";
            dxf.Pair(0, point == null ? "POLYLINE" : text ? "TEXT" : "POINT").Pair(8, layer);
            if (point != null)
            {
                dxf.Pair(10, point.X).Pair(20, point.Y).Pair(30, 0.0);
                if (text)
                {
                    dxf.Pair(40, item.Get("_height#")).Pair(1, item.Get("_text$"));
                }
            }
            else
            {
                dxf.Pair(66, 1).Pair(70, closed ? 1 : 0);
            }
            if (values.Length > 0)
            {
                dxf.Pair(1001, "ATTRIBUTES");
                foreach (string value in values)
                {
                    dxf.Pair(1000, value);
                }
            }
            if (point == null)
            {
                Coordinate[] vertices = geometry.Coordinates;
                foreach (Coordinate vertex in closed ? vertices.Take(vertices.Length - 1) : vertices)
                {
                    dxf.Pair(0, "VERTEX").Pair(8, layer).Pair(10, vertex.X).Pair(20, vertex.Y).Pair(30, 0.0);
                }
                dxf.Pair(0, "SEQEND");
            }
        }

        /// <summary>From the item's feature table by feature code, else its own layer, else "0".</summary>
        private string LayerOf(Item item)
        {
            object table, code, layer;
            Dictionary<int, string> layers;
            string tableLayer;
            if (item.Properties.TryGetValue("_featureTable$", out table) && item.Properties.TryGetValue("_FC&", out code)
                && Map.FeatureTables.TryGetValue(Convert.ToString(table), out layers) && layers.TryGetValue(Convert.ToInt32(code), out tableLayer))
            {
                return tableLayer;
            }
            return item.Properties.TryGetValue("_layer$", out layer) && Convert.ToString(layer) != "" ? Convert.ToString(layer) : "0";
        }

        /// <summary>A bare attribute name, str(a), FormatFlt(a,'%.Nf') or FormatDate(a, '%d/%m/%Y').</summary>
        private static string Evaluate(string formula, Item item)
        {
            // A formula of any other shape is looked up as a whole property name, and gives empty
            // text when the item has no such property. A call with any other function name gives
            // the plain value of its argument. The host evaluates such formulas in its full
            // expression language.
            Match call = Regex.Match(formula, @"^(\w+)\(([\w@]+)\s*(?:,\s*'([^']*)')?\)$");
            object value;
            if (!item.Properties.TryGetValue(call.Success ? call.Groups[2].Value : formula, out value))
            {
                return "";
            }
            switch (call.Groups[1].Value)
            {
                case "FormatFlt":
                    return Convert.ToDouble(value, Invariant).ToString("F" + Regex.Match(call.Groups[3].Value, @"\d+").Value, Invariant);
                case "FormatDate":
                    return Convert.ToDateTime(value, Invariant).ToString(call.Groups[3].Value.Replace("%d", "dd").Replace("%m", "MM").Replace("%Y", "yyyy"), Invariant);
                default:
                    return Convert.ToString(value, Invariant);
            }
        }
        #endregion
    }

    internal static class Dxf
    {
        /// <summary>Appends one group code and its value.</summary>
        internal static StringBuilder Pair(this StringBuilder dxf, int code, object value)
        {
            return dxf.Append(code).Append('\n').Append(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)).Append('\n');
        }
    }
}
