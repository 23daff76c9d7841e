// A plain stand-in for the GIS host's plug-in API: the application, its ribbon and the click
// that hands a map to a plug-in. It draws nothing; the example program shows the ribbon.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Cadcorp.SIS.GisLink.Library
{
    [AttributeUsage(AttributeTargets.Class)]
    public class GisLinkProgramAttribute : Attribute
    {
        public GisLinkProgramAttribute(string name)
        {
        }
    }

    public delegate void SisClickHandler(object sender, SisClickArgs e);

    public class SisClickArgs : EventArgs
    {
        public SisClickArgs(MapManager mapManager, MapEditor mapEditor)
        {
            MapManager = mapManager;
            MapEditor = mapEditor;
        }

        public MapManager MapManager { get; }
        public MapEditor MapEditor { get; }
    }

    public class SisApplication
    {
        /// <summary>The map of the current map window; null while no map window is current.</summary>
        public Map Map { get; set; }

        public List<SisRibbonGroup> RibbonGroups { get; } = new List<SisRibbonGroup>();

        internal Dictionary<string, string> Profile { get; } = new Dictionary<string, string>();

        /// <summary>Each read adds a new group to the ribbon.</summary>
        public SisRibbonGroup RibbonGroup
        {
            get
            {
                SisRibbonGroup group = new SisRibbonGroup();
                RibbonGroups.Add(group);
                return group;
            }
        }
    }

    public class SisRibbonGroup
    {
        public string Text { get; set; }
        public Image Icon { get; set; }
        public List<SisRibbonButton> Controls { get; } = new List<SisRibbonButton>();
    }

    public class SisRibbonButton
    {
        public SisRibbonButton(string text, SisClickHandler handler)
        {
            Text = text;
            Handler = handler;
        }

        public string Text { get; }
        public SisClickHandler Handler { get; }
        public bool LargeImage { get; set; }
        public int MinSelection { get; set; }
        public int MaxSelection { get; set; }
        public string Help { get; set; }
        public string Description { get; set; }
        public Image Icon { get; set; }
    }
}
