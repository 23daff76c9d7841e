// Part of the stand-in for the GIS host: the editing calls. A MapEditor works on the same map,
// lists and open item as the MapManager handed to the same click.
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Utilities;
using NetTopologySuite.IO;

namespace Cadcorp.SIS.GisLink.Library
{
    public class MapEditor : MapManager
    {
        public MapEditor(SisApplication app) : base(app)
        {
        }

        public int GetNumSelEx() { return Map.Selection.Count; }
        public void DeselectAll() { Map.Selection.ForEach(i => i.Selected = false); }
        public void CreateListFromSelection(string list) { Map.Lists[list] = Map.Selection; }
        public void AddToList(string list) { List(list).Add(Map.OpenItem); }
        public void CreateRectLocus(string name, double x1, double y1, double x2, double y2) { Map.Loci[name] = Rectangle(x1, y1, x2, y2); }
        public void CreateItemFromLocus(string name) { AddItem(new Item { Geometry = Map.Loci[name].Copy() }); }
        public void CreateConvexHull() { AddItem(new Item { Geometry = Map.OpenItem.Geometry.ConvexHull() }); }

        public void ChangeLocusTestMode(string name, int test, int mode)
        {
            // Every locus here tests for intersection, the one test the plug-in asks for.
        }

        public void UpdateItem()
        {
            // Changes to the open item take effect at once.
        }

        /// <summary>Cuts each item of the list to the open item; an item left with nothing is deleted.</summary>
        public void SnipGeometry(string list, int mode)
        {
            foreach (Item item in List(list))
            {
                item.Geometry = item.Geometry.Intersection(Map.OpenItem.Geometry);
                if (item.Geometry.IsEmpty)
                {
                    Map.DatasetOf(item).Items.Remove(item);
                }
            }
        }

        /// <summary>Replaces each multi item of the list by one item for each of its parts.</summary>
        public void DecomposeGeometry(string list)
        {
            foreach (Item item in List(list).Where(i => i.Geometry is GeometryCollection))
            {
                Dataset dataset = Map.DatasetOf(item);
                dataset.Items.Remove(item);
                for (int part = 0; part < item.Geometry.NumGeometries; part++)
                {
                    dataset.Items.Add(item.Copy(item.Geometry.GetGeometryN(part)));
                }
            }
        }

        /// <summary>Replaces each shaped point of the list by its shape's pieces at that point, and selects them.</summary>
        public void ExplodeShape(string list)
        {
            foreach (Item item in List(list))
            {
                Dataset dataset = Map.DatasetOf(item);
                dataset.Items.Remove(item);
                Point at = (Point)item.Geometry;
                AffineTransformation move = AffineTransformation.TranslationInstance(at.X, at.Y);
                foreach (string piece in Map.Shapes[(string)item.Get("_shape$")])
                {
                    dataset.Items.Add(new Item { Geometry = move.Transform(new WKTReader().Read(piece)), Selected = true });
                }
            }
        }
    }
}
