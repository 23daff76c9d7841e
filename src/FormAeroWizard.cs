/*
 * Runs a five-page wizard that exports the chosen map overlays into one DXF file through the host
 * GIS's MapManager and an optional MapEditor. Each page's Commit handler checks its controls,
 * saves the choices as "GenericDxfExporter::" profile strings and preloads the next page's
 * controls from those strings, so each run starts from the last-used settings. The second page's
 * commit builds the "dbDxfExporterSpatialFilter" locus, which the export later uses to scan each
 * overlay. On finish, the checked overlays pass one by one through a temporary internal overlay,
 * where items are filtered by type, relayered, given exploded text and symbols and optionally
 * clipped. The results are merged into one internal export overlay, which is translated, scaled
 * and exported with a JSON-style option string. Overlay statuses are saved before the export and
 * restored after it, and feature codes missing from the feature table are gathered and reported at
 * the end.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Globalization;
using Cadcorp.SIS.GisLink.Library;

namespace mmToDxf
{
    public partial class FormAeroWizard : System.Windows.Forms.Form
    {
        /// <summary>
        /// Object-kind selectors passed as the first argument of GetInt, GetStr, GetFlt, SetInt and
        /// similar calls. They choose whether a property is read from the open list, the
        /// application, an overlay, a dataset, a loaded feature, a schema, a schema column or theme
        /// contents, and the index argument then picks which one.
        /// </summary>
        private const int SisOpenList = 0;
        internal const int SisApp = 4;
        private const int SisOverlay = 5;
        private const int SisDataset = 6;
        private const int SisLoadedFeature = 10;
        private const int SisSchema = 11;
        private const int SisSchemaColumn = 12;
        private const int SisThemeContents = 13;
        /// <summary>
        /// Overlay _status&amp; values. Load lists only overlays whose status is above
        /// StatusVisible, and makeJustThisOverlay uses StatusOff and StatusLive to leave a single
        /// overlay live.
        /// </summary>
        private const int StatusOff = 0;
        private const int StatusVisible = 1;
        private const int StatusLive = 3;
        /// <summary>
        /// Test and mode arguments for CreateLocusFromItem and ChangeLocusTestMode. The spatial
        /// filter uses the intersect test with full mode, and the text search boxes use the
        /// intersect test with basic mode.
        /// </summary>
        private const int LocusTestIntersects = 2;
        private const int LocusModeFull = 2;
        private const int LocusModeBasic = 1;
        /// <summary>
        /// Schema column _type&amp; codes that convertAtProperties switches on to pick a formatting
        /// wrapper. Any other code falls to the str() default.
        /// </summary>
        private const int TypeDate = 7;
        private const int TypeBoolean = 11;
        private const int TypeFloat = 14;
        private const int TypeInt = 19;
        private const int TypeShort = 20;
        private const int TypeShortInt = 21;

        /// <summary>
        /// Feature table name, read from the first matched item of the overlay being processed.
        /// setFeatureTable overwrites it for each overlay, and getLayer, reapplyFeatureTable,
        /// explodeSymbols and the text relayering all read it. Null or blank means no feature table
        /// handling.
        /// </summary>
        private string _featureTable;
        /// <summary>
        /// Editor interface, which may be null. When it is null, the page handlers disable clipping
        /// and symbol explosion, and text search boxes are built with createRectLocusByStealth.
        /// </summary>
        private MapEditor _sisEd;
        private MapManager _sisMan;
        private string _msgboxTitle = "DXF Exporter";
        /// <summary>
        /// Template DXF path, kept in step with textBoxOwnTemplateLocation and the TemplateFile$
        /// profile string. getExportParameters reads it only when the template box is ticked.
        /// </summary>
        private string _ownTemplateFile;
        /// <summary>
        /// JSON fragment such as ,"version":"2013", set on the last page's commit from the format
        /// combo box and appended by getExportParameters.
        /// </summary>
        private string _version;
        /// <summary>
        /// Copies of the transform and scale check boxes, taken at the start of wizard1_Finish.
        /// setTranslationValues returns zero offsets unless _applyTranslation is set.
        /// </summary>
        private bool _applyTranslation = false;
        private bool _applyScaling = false;
        /// <summary>
        /// Offsets that move the lower-left corner of the exported data to the origin. Each is the
        /// negated minimum coordinate, or zero when translation is off or the extent cannot be
        /// read.
        /// </summary>
        private double _translationX;
        private double _translationY;
        /// <summary>
        /// 1000 when scaling to millimetres is on, otherwise 1. It multiplies both translation
        /// offsets and is also passed as the scale argument of MoveList.
        /// </summary>
        private double _scaleFactor = 1.0;
        /// <summary>
        /// Application display scale, read on load and built into the label height formula for
        /// label themes that have no height formula.
        /// </summary>
        private double _displayScale;
        /// <summary>
        /// Overlays shown in checkedListBoxOverlays, in the same order, so row i of the list box is
        /// entry i here.
        /// </summary>
        private List<overlayPos> _validOverlays = new List<overlayPos>();
        private CultureInfo _threadCultureInfo;
        /// <summary>
        /// Ids of text source items already visited for the current overlay. It is reset before
        /// each overlay's themes and cleared afterwards, and each id is recorded once.
        /// </summary>
        private List<int> _listOfItemIds = new List<int>();
        /// <summary>
        /// Feature codes that getLayer could not find in the feature table, each stored once and
        /// shown in a single warning at the end of wizard1_Finish.
        /// </summary>
        private List<int> _listMissingFeatureCodes = new List<int>();

        /// <summary>
        /// Keeps both interfaces. The page handlers test sisEd against null to turn the editor-only
        /// features off.
        /// </summary>
        public FormAeroWizard(MapManager sisMan, MapEditor sisEd)
        {
            InitializeComponent();
            _sisMan = sisMan;
            _sisEd = sisEd;
        }

        /// <summary>
        /// Fills the overlay list from the host application's overlays and reads the display scale.
        /// </summary>
        private void FormAeroWizard_Load(object sender, System.EventArgs e)
        {
            // The retain-export-overlay box is shown only for one particular host name. Elsewhere
            // it stays hidden and unticked, so wizard1_Finish removes the export overlay.
            if (Dns.GetHostName() == "devbox.example" ) checkBoxRetainExportOverlay.Visible = true;

            checkedListBoxOverlays.Items.Clear();
            _validOverlays.Clear();

            int overlayCount = _sisMan.GetInt(SisApp, 0, "_nOverlay&");
            for (int iOverlay = 0; iOverlay < overlayCount; iOverlay++)
            {
                try
                {
                    // The value is discarded. The read matters only because an overlay without a
                    // dataset throws here and is skipped by the empty catch.
                    _sisMan.GetInt(SisOverlay, iOverlay, "_nDataset&");
                    int status = _sisMan.GetInt(SisOverlay, iOverlay, "_status&");
                    // Only overlays with a status above StatusVisible, such as StatusLive, are
                    // offered.
                    if (status > StatusVisible)
                    {
                        string overlayName = _sisMan.GetStr(SisOverlay, iOverlay, "_name$");
                        checkedListBoxOverlays.Items.Add(overlayName);
                        // Name and overlay number are stored together, so a checked row still maps
                        // to its overlay number when skipped overlays leave gaps. For example, if
                        // overlay 1 has no dataset, row 1 holds overlay 2.
                        _validOverlays.Add(new overlayPos(overlayName, iOverlay));
                    }
                }
                catch (System.Exception)
                {
                } //empty overlays are not valid
            }
            _displayScale = _sisMan.GetFlt(SisApp, 0, "_displayScale#");
            // Next stays disabled until at least one overlay is ticked. The list box and tick-all
            // handlers turn it back on.
            wizardPage1.AllowNext = false;
        }

        /// <summary>
        /// Restores the thread culture, but only when one has been saved in _threadCultureInfo.
        /// </summary>
        private void FormAeroWizard_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_threadCultureInfo != null)
            {
                Thread.CurrentThread.CurrentCulture = _threadCultureInfo;
            }
        }
        #region Easily used routines
        /// <summary>
        /// Profile strings keep the wizard choices between runs. Every key used in this class
        /// starts with GenericDxfExporter:: and holds a Yes/No flag, a path or a format name.
        /// </summary>
        private void setSisParameter(string propertyName, string propertyValue)
        {
            _sisMan.SetProfileStr(propertyName, propertyValue);
        }
  
        private string getSisParameter(string propertyName, string defaultValue)
        {
            return _sisMan.GetProfileStr(propertyName, defaultValue);
        }

        /// <summary>
        /// Builds a named locus from a rectangle. The rectangle is drawn in a new hollow-brush
        /// internal overlay made the default, that item becomes the locus, and then the overlay is
        /// removed and the previous default overlay is restored.
        /// </summary>
        private void createRectLocus(MapManager sis, string locusName, double x1, double y1, double x2, double y2)
        {
            /* Create an internal overlay and swap it with default overlay.  Necessary as you cannot create 
               items in a locked background overlay - only in the fore.  This is an internal overlay 0 so it 
               is not seen in the user interface
            */
            int defaultOverlay = sis.GetInt(SisApp, 0, "_nDefaultOverlay&");
            // The current overlay count is used as the new overlay's index, which places it after
            // the existing overlays.
            int newOverlay = sis.GetInt(SisApp, 0, "_nOverlay&");

            sis.CreateInternalOverlay("Locus", newOverlay);
            sis.SetStr(SisOverlay, newOverlay, "_brush$", "Hollow");
            sis.SetInt(SisApp, 0, "_nDefaultOverlay&", newOverlay);

            // The rectangle goes into the default overlay, which is why the default is switched
            // first. CreateLocusFromItem then works from this new item.
            sis.CreateRectangle(x1, y1, x2, y2);

            // make testLocus from this one item
            sis.CreateLocusFromItem(locusName, LocusTestIntersects, LocusModeFull);

            // tidy up 
            sis.RemoveOverlay(newOverlay);
            // Putting back the saved default leaves the caller's default overlay as it was before
            // the call.
            sis.SetInt(SisApp, 0, "_nDefaultOverlay&", defaultOverlay);
        }

        /// <summary>
        /// Turns the current display extent into the named locus. SplitExtent fills six
        /// coordinates, but only the x and y corners are used, so z plays no part.
        /// </summary>
        private void createDisplayLocus(MapManager sis, string locusName)
        {
            double x1 = 0, y1 = 0, z1 = 0, x2 = 0, y2 = 0, z2 = 0;
            
            string extent = sis.GetDisplayExtent();

            sis.SplitExtent(ref x1, ref y1, ref z1, ref x2, ref y2, ref z2, extent);

            createRectLocus(sis, locusName, x1, y1, x2, y2);
        }

        /// <summary>
        /// Returns true only when the editor exists, at least one item is selected and the first
        /// item of the opened selection has class "Area". A null editor, an empty selection or any
        /// other class returns false.
        /// </summary>
        private bool havePolygonSelected()
        {
            if (_sisEd == null)
            {
                return false;
            }
            else if (_sisEd.GetNumSelEx() == 0)
            {
                return false;
            }
            else
            {
                // Opening the selection makes the open-list read below refer to its first item.
                // Only that item is checked, even when several are selected.
                _sisMan.OpenSel(0);
                // _objClass will open at index 0
                string objClass = _sisEd.GetStr(SisOpenList, 0, "_class$");
                if (objClass != "Area")
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns false without trying when no polygon is selected, and also returns false when
        /// CreateLocusFromItem throws. It returns true only once the locus has been created.
        /// </summary>
        private bool createPolygonLocus(string locusName)
        {
            bool status;
            if (havePolygonSelected())
            {
                try
                {
                    _sisEd.CreateLocusFromItem(locusName, LocusTestIntersects, LocusModeFull);
                    status = true;
                }
                catch
                {
                    status = false;
                }
            }
            else
            {
                return false;
            }
            return status;
        }

        /// <summary>
        /// Ensures that the exported dxf file receives appropriate layers, linetypes and colors
        /// </summary>
        /// <param name="sis"></param>
        /// <param name="overlayNo"></param>
        /// <param name="featureTable"></param>
        private void reapplyFeatureTable(MapManager sis, int overlayNo, string featureTable)
        {
            // A blank feature table name does nothing. Otherwise every item in the overlay is
            // listed and given the feature table, and the list is then emptied, with any failure
            // in that step ignored.
            if (!String.IsNullOrWhiteSpace(featureTable)) //e.g. Ncas, MasterMap, Usrn, UKSEAd, CMail
            {
              // An empty filter and empty locus make ScanOverlay take every item. The property is
              // set only when the count is positive.
              if (sis.ScanOverlay("OsmmItems", overlayNo, "", "") > 0)
                {
                    sis.SetListStr("OsmmItems", "_featureTable$", featureTable);
                }    
                try
                {
                    sis.EmptyList("OsmmItems");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Gives overlayNo the passed status and every other overlay StatusOff. wizard1_Finish
        /// saves all statuses beforehand and restores them after the export.
        /// </summary>
        private void makeJustThisOverlay(MapManager sis, int overlayNo, int status)
        {
            int overlayCount = _sisMan.GetInt(SisApp, 0, "_nOverlay&");
     
          for (int iOverlay = 0; iOverlay < overlayCount; iOverlay++)
                {
                    if (iOverlay == overlayNo){
                        sis.SetInt(SisOverlay, iOverlay, "_status&", status);
                    }
                    else
                    {
                        sis.SetInt(SisOverlay, iOverlay, "_status&", StatusOff);
                    }
                }
        }

        /// <summary>
        /// Turns the label theme at position 0 into real text items. ExplodeOverlayTheme adds an
        /// overlay holding the exploded text, which may be relayered, is copied into overlayNo, and
        /// then that extra overlay is removed. Any exception is swallowed, and whatever had already
        /// been done stays in place.
        /// </summary>
        private void createTextTheme(MapManager sis, int overlayNo, string labelFormula, bool reapplyLayer)
        {
            // Comparing the overlay count before and after the explode shows whether a new overlay
            // appeared. For example, 6 before and 7 after puts the exploded text at index 6 after
            // the decrement.
            int prevNumOverlays = sis.GetInt(SisApp, 0, "_nOverlay&");
            double scale = _sisMan.GetFlt(SisOverlay, overlayNo, "_scale#");
            try
            {
                // Explodes theme 0 at the overlay's own scale. addOverlayToExport inserts each
                // label theme at position 0 just before this call, so theme 0 is the one it just
                // inserted.
                sis.ExplodeOverlayTheme(overlayNo, 0, scale);
                int newOverlay = sis.GetInt(SisApp, 0, "_nOverlay&");
                if (newOverlay > prevNumOverlays)
                {
                    newOverlay--;
                    sis.CreateListFromOverlay(newOverlay, "ExplodedText");
                    // Makes overlayNo the default, so the CopyListItems call further down places
                    // the exploded text there.
                    sis.SetInt(SisApp, 0, "_nDefaultOverlay&", overlayNo);
                    if (sis.GetListSize("ExplodedText") > 0)
                    {
                        // Keeps only source items whose label formula gives a non-empty value. For
                        // example, the formula "Name" becomes the filter "Name <> ''".
                        sis.CreatePropertyFilter("TextFilter", labelFormula + " <> ''");
                        // These are the source items in overlayNo, not the exploded text. Each
                        // item's feature code picks the layer for the text lying over its own
                        // origin.
                        int itemCount = sis.ScanOverlay("TextItems", overlayNo, "TextFilter", "");
                         if (itemCount > 0)
                        {
                            for (int i = 0; i < itemCount; i++)
                            {
                                _sisMan.OpenList("TextItems", i);
                                int id = _sisMan.GetInt(SisOpenList, 0, "_id&");
                                if (!_listOfItemIds.Contains(id))
                                {
                                    _listOfItemIds.Add(id);
                                }
                                // Relayering is done only when the caller found a feature table
                                // and the theme does not use item styles.
                                if (reapplyLayer)
                                {
                                    // An item without _FC& keeps code 0, which getLayer looks up
                                    // like any other code. If 0 is missing from the table, it is
                                    // recorded as missing and layer "0" is used.
                                    int featureCode = 0;
                                    try
                                    {
                                        featureCode = _sisMan.GetInt(SisOpenList, 0, "_FC&");
                                    }
                                    catch
                                    {
                                    } //be happy with zero feature code for a text item! (Why?)
                                    string layer = getLayer(featureCode);
                                    // A 1 by 1 square is built around the item's _ox#/_oy# origin.
                                    // For example, origin (100, 200) gives corners (99.5, 199.5)
                                    // and (100.5, 200.5), and exploded text intersecting that
                                    // square is treated as this item's label.
                                    double x = _sisMan.GetFlt(SisOpenList, 0, "_ox#");
                                    double y = _sisMan.GetFlt(SisOpenList, 0, "_oy#");
                                    // Without the editor, the box is built through a temporary
                                    // overlay. With the editor, CreateRectLocus followed by
                                    // ChangeLocusTestMode gives the same intersect/basic locus
                                    // directly.
                                    if (_sisEd == null) //how would createRectLocus know whether on not it is used within a macro?
                                    {
                                        createRectLocusByStealth(_sisMan, "SearchBox", x - 0.5, y - 0.5, x + 0.5, y + 0.5, LocusTestIntersects, LocusModeBasic); // make a testLocus around the 'label origin' of this exploded text item
                                    }
                                    else //Using Gem has notable advantages over the above!
                                    {
                                        _sisEd.CreateRectLocus("SearchBox", x - 0.5, y - 0.5, x + 0.5, y + 0.5); // make a testLocus around the 'label origin' of this exploded text item
                                        _sisEd.ChangeLocusTestMode("SearchBox", LocusTestIntersects, LocusModeBasic);
                                    }
                                    // The matching exploded text has its feature table cleared and
                                    // then gets the layer found for its source item.
                                    if (_sisMan.ScanOverlay("overlappingText", newOverlay, "", "SearchBox") > 0)
                                    {
                                        _sisMan.SetListStr("overlappingText", "_featureTable$", "");
                                        _sisMan.SetListStr("overlappingText", "_layer$", layer);
                                        _sisMan.EmptyList("overlappingText");
                                    }
                                }
                            }
                            sis.EmptyList("TextItems");
                        }     

                        // Copies the exploded text into the default overlay, which was set to
                        // overlayNo above, before the exploded overlay is removed.
                        sis.CopyListItems("ExplodedText");
                        sis.EmptyList("ExplodedText");
                    }

                    // The exploded overlay is removed whenever one appeared, even when it held no
                    // text.
                    sis.RemoveOverlay(newOverlay);
                }
            }
            catch (System.Exception)
            {
                //unclear why createTextTheme crashes on some Usrn GFC files
            }
        }

        /// <summary>
        /// Works out the translation from a list's extent as minus its lower-left corner. For
        /// example, an extent starting at (400000, 100000) gives offsets (-400000, -100000). An
        /// empty list name, translation switched off or a failed extent read all give zero.
        /// </summary>
        private void setTranslationValues(string listName)
        {
            if (String.IsNullOrEmpty(listName) || !_applyTranslation)
            {
                _translationX = 0;
                _translationY = 0;
            }
            else
            {
                string extent;
                double x1 = 0, y1 = 0, z1 = 0, x2 = 0, y2 = 0, z2 = 0;

                try
                {
                    extent = _sisMan.GetListExtent(listName);
                    _sisMan.SplitExtent(ref x1, ref y1, ref z1, ref x2, ref y2, ref z2, extent);
                    _translationX = -x1;
                    _translationY = -y1;
                }
                catch
                {
                    _translationX = 0;
                    _translationY = 0;
                }
            }
        }

        /// <summary>
        /// Same calculation from the extent of the overlay's dataset, and wizard1_Finish calls this
        /// overload with the export overlay. A negative overlay number also gives zero.
        /// </summary>
        private void setTranslationValues(int overlayNo)
        {
            if (overlayNo < 0 || !_applyTranslation)
            {
                _translationX = 0;
                _translationY = 0;
            }
            else
            {
                int datasetNo;
                string extent;
                double x1 = 0, y1 = 0, z1 = 0, x2 = 0, y2 = 0, z2 = 0;

                try
                {
                    datasetNo = _sisMan.GetInt(SisOverlay, overlayNo, "_nDataset&");
                    extent = _sisMan.GetDatasetExtent(datasetNo);
                    _sisMan.SplitExtent(ref x1, ref y1, ref z1, ref x2, ref y2, ref z2, extent);
                    _translationX = -x1;
                    _translationY = -y1;
                }
                catch
                {
                    _translationX = 0;
                    _translationY = 0;
                }
            }
        }

        /// <summary>
        /// Reads _featureTable$ from item 0 of the list, so the first item decides the table for
        /// the whole overlay. Any failure sets it to null.
        /// </summary>
        private void setFeatureTable(string listName)
        {
            try
            {
                _sisMan.OpenList(listName, 0);
                _featureTable = _sisMan.GetStr(SisOpenList, 0, "_featureTable$");
            }
            catch
            {
                _featureTable = null;
            }
        }

        /// <summary>
        /// When attributes are included, rewrites schema column formulas. A column is changed only
        /// when its formula is a word ending in a single @, such as "Theme@"; "Theme" and "Theme@x"
        /// are left alone. Dates are wrapped in FormatDate with day/month/year, booleans and
        /// unlisted types in str(), and the numeric types in FormatFlt with no decimals. The schema
        /// is written back only if something changed, and errors show a message without stopping
        /// the export.
        /// </summary>
        private void convertAtProperties(int overlayPos)
        {
            if (checkBoxIncludeAttributes.Checked)
            {
                try
                {
                    // Copies the overlay's schema into a named in-memory schema and loads it, so
                    // the SisSchema and SisSchemaColumn reads below refer to it.
                    _sisMan.GetOverlaySchema(overlayPos, "MasterMapToDxf"); // create in-memory schema
                    _sisMan.LoadSchema("MasterMapToDxf");

                    bool schemaChanged = false;
                    int columnCount = _sisMan.GetInt(SisSchema, 0, "_nColumns&");

                    for (int column = 0; column < columnCount; column++)
                    {
                        string formula = _sisMan.GetStr(SisSchemaColumn, column, "_formula$");

                        // force formatting if they are not already formatted
                        if (Regex.IsMatch(formula, @"^\w+@$")) //it is an attribute containing an at character
                        {
                            switch (_sisMan.GetInt(SisSchemaColumn, column, "_type&"))
                            {
                                case TypeDate:
                                    _sisMan.SetStr(SisSchemaColumn, column, "_formula$", String.Format("FormatDate({0}, '%d/%m/%Y')", formula));
                                    schemaChanged = true;
                                    break;
                                case TypeBoolean:
                                    _sisMan.SetStr(SisSchemaColumn, column, "_formula$", String.Format("str({0})", formula));
                                    schemaChanged = true;
                                    break;
                                case TypeFloat:
                                case TypeInt:
                                case TypeShort:
                                case TypeShortInt:
                                    _sisMan.SetStr(SisSchemaColumn, column, "_formula$", String.Format("FormatFlt({0},'%.0f')", formula));
                                    // use '%.0f' instead of 'str' as it seems to generate better values based at least on OS MasterMap
    
                                    schemaChanged = true;
                                    break;
                                default:
                                    _sisMan.SetStr(SisSchemaColumn, column, "_formula$", String.Format("str({0})", formula));
                                    schemaChanged = true;
                                    break;
                            }
                        }
                    }

                    // post the schema back into the in-memory store
                    if (schemaChanged)
                    {
                        _sisMan.StoreSchema("MasterMapToDxf");
                        _sisMan.SetOverlaySchema(overlayPos, "MasterMapToDxf");
                    }
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(new Form { TopMost = true }, String.Format("Error '{0}' in convertAtProperties", ex.Message), _msgboxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    
                }
            }
        }

        /// <summary>
        /// Loads _featureTable and reads _layer$ for the given code. If the read fails, the code is
        /// added to _listMissingFeatureCodes once and layer "0" is returned.
        /// </summary>
        private string getLayer(int featureCode)
        {
            _sisMan.LoadFeatureTable(_featureTable);

            try
            {
                return _sisMan.GetStr(SisLoadedFeature, featureCode, "_layer$");
            }
            catch
            {
                if (!_listMissingFeatureCodes.Contains(featureCode))
                {
                    _listMissingFeatureCodes.Add(featureCode);
                }
                // in the absence of an appropriate layer in the feature table, default to '0' which is safe
                return "0";
            }
        }

        /// <summary>
        /// Same steps as createRectLocus, except that the caller chooses the locus test and mode.
        /// createTextTheme calls it with intersect/basic when there is no editor.
        /// </summary>
        private void createRectLocusByStealth(MapManager sis, string locusName, double x1, double y1, double x2, double y2, int geomTest, int geomMode)
        {
            /* Create an internal overlay and swap it with default overlay.  Necessary as you cannot create 
               items in a locked background overlay - only in the fore.  This is an internal overlay 0 so it 
               is not seen in the user interface
            */
            int defaultOverlay = sis.GetInt(SisApp, 0, "_nDefaultOverlay&");
            int newOverlay = sis.GetInt(SisApp, 0, "_nOverlay&");

            sis.CreateInternalOverlay("Locus", newOverlay);
            sis.SetStr(SisOverlay, newOverlay, "_brush$", "Hollow");
            sis.SetInt(SisApp, 0, "_nDefaultOverlay&", newOverlay);

            sis.CreateRectangle(x1, y1, x2, y2);

            // make testLocus from this one item
            sis.CreateLocusFromItem(locusName, geomTest, geomMode);

            // tidy up 
            sis.RemoveOverlay(newOverlay);
            sis.SetInt(SisApp, 0, "_nDefaultOverlay&", defaultOverlay);
        }
        #endregion
        #region Event handlers
        /// <summary>
        /// Opens the dialog in the folder of the last saved template. For example, a saved
        /// "C:\maps\plan.dxf" gives "C:\maps". Cancelling clears the path, and either result is
        /// saved to the profile and shown in the text box.
        /// </summary>
        private void buttonBrowseTemplate_Click(object sender, EventArgs e)
        {
            string locnValue = getSisParameter("GenericDxfExporter::TemplateFile$", "");
            OpenFileDialog openFileDlg = new OpenFileDialog();
            if (!String.IsNullOrEmpty(locnValue) && locnValue.Contains(@"\"))
            {
                openFileDlg.InitialDirectory = locnValue.Substring(0, locnValue.LastIndexOf(@"\"));
            }
            openFileDlg.AutoUpgradeEnabled = true;
            openFileDlg.CheckFileExists = true;
            openFileDlg.CheckPathExists = true;
            openFileDlg.Multiselect = false;
            openFileDlg.Filter = "DXF template file|*.dxf";
            if ((openFileDlg.ShowDialog() == DialogResult.OK))
            {
                _ownTemplateFile = openFileDlg.FileName;
            }
            else
            {
                _ownTemplateFile = "";
            }
            setSisParameter("GenericDxfExporter::TemplateFile$", _ownTemplateFile);
            textBoxOwnTemplateLocation.Text = _ownTemplateFile;
        }

        /// <summary>
        /// Uses the same folder logic for the output file. CheckFileExists is off, so a new file
        /// name can be given. Cancelling clears both the text box and the stored export path.
        /// </summary>
        private void buttonBrowseExportFile_Click(object sender, EventArgs e)
        {
            string locnValue = getSisParameter("GenericDxfExporter::ExportFile$", "");
            SaveFileDialog saveFileDlg = new SaveFileDialog();
            if (!String.IsNullOrEmpty(locnValue) && locnValue.Contains(@"\"))
            {
                saveFileDlg.InitialDirectory = locnValue.Substring(0, locnValue.LastIndexOf(@"\"));
            }

            saveFileDlg.AutoUpgradeEnabled = true;
            saveFileDlg.CheckFileExists = false;
            saveFileDlg.CheckPathExists = true;
            saveFileDlg.Filter = "DXF file|*.dxf";
            if ((saveFileDlg.ShowDialog() == DialogResult.OK))
            {
                textBoxSingleFile.Text = saveFileDlg.FileName;
            }
            else
            {
                textBoxSingleFile.Text = "";
            }
            setSisParameter("GenericDxfExporter::ExportFile$", textBoxSingleFile.Text);
        }

        /// <summary>
        /// Wired to both Click and SelectedValueChanged. It keeps Next enabled only while at least
        /// one overlay is ticked.
        /// </summary>
        private void checkedListBoxOverlays_SelectedValueChanged(object sender, EventArgs e)
        {
            wizardPage1.AllowNext = (checkedListBoxOverlays.CheckedItems.Count > 0);
        }

        /// <summary>
        /// Sets every row to match the tick-all box, then works out again whether Next is allowed.
        /// </summary>
        private void checkBoxCheckAll_CheckedChanged(object sender, EventArgs e)
        {
            CheckState newState = CheckState.Checked;
            if (!checkBoxCheckAll.Checked)
            {
                newState = CheckState.Unchecked;
            }
            for (int i = 0; i < checkedListBoxOverlays.Items.Count; i++)
            {
                checkedListBoxOverlays.SetItemCheckState(i, newState);
            }
            // allow progress onto next stage only if they have something chosen to export
            wizardPage1.AllowNext = (checkedListBoxOverlays.CheckedItems.Count > 0);
        }

        /// <summary>
        /// Handles both radio buttons, so the clip box label follows whichever one is checked.
        /// </summary>
        private void radioButtonUseCurrentWindow_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonUseCurrentWindow.Checked)
            {
                checkBoxClip.Text = "Clip to window";
            }

            if (radioButtonUseSelectedPolygon.Checked)
            {
                checkBoxClip.Text = "Clip to selected polygon";
            }
        }

        /// <summary>
        /// The template path box and its Browse button can be used only while the template option
        /// is on.
        /// </summary>
        private void checkBoxUseTemplate_CheckedChanged(object sender, EventArgs e)
        {
            textBoxOwnTemplateLocation.Enabled = checkBoxUseTemplate.Checked;
            buttonBrowseTemplate.Enabled = checkBoxUseTemplate.Checked;
        }

        /// <summary>
        /// The choice is written to the profile on every change, not only when page four commits.
        /// </summary>
        private void checkBoxIncludeAttributes_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxIncludeAttributes.Checked)
            {
                setSisParameter("GenericDxfExporter::IncludeAttributes$", "Yes");
            }
            else
            {
                setSisParameter("GenericDxfExporter::IncludeAttributes$", "No");
            }
        }

        private void checkBoxIncludePolygons_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxIncludePolygons.Checked)
            {
                setSisParameter("GenericDxfExporter::IncludePolygons$", "Yes");
            }
            else
            {
                setSisParameter("GenericDxfExporter::IncludePolygons$", "No");
            }
        }

        /// <summary>
        /// A typed path is stored when the box loses focus, under the same key the Browse button
        /// uses.
        /// </summary>
        private void textBoxSingleFile_Leave(object sender, EventArgs e)
        {
            setSisParameter("GenericDxfExporter::ExportFile$", textBoxSingleFile.Text);
        }
		
        /// <summary>
        /// The visible combo text is stored as it is, and the last page's commit maps that same
        /// text to a version.
        /// </summary>
        private void comboBoxExportFormat_SelectedValueChanged(object sender, EventArgs e)
        {
            setSisParameter("GenericDxfExporter::ExportFormat$", comboBoxExportFormat.Text);
        }

        private void checkBoxTransform_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxTransform.Checked)
            {
                setSisParameter("GenericDxfExporter::Transform$", "Yes");
            }
            else
            {
                setSisParameter("GenericDxfExporter::Transform$", "No");
            }
        }

        private void checkBoxScale_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxScale.Checked)
            {
                setSisParameter("GenericDxfExporter::Scale$", "Yes");
            }
            else
            {
                setSisParameter("GenericDxfExporter::Scale$", "No");
            }
        }

        /// <summary>
        /// Sets the header title from the page name. Arriving at page four also hides the info box
        /// and preloads transform, scale and format from the profile. An empty stored format falls
        /// back to the last list entry, "AutoCAD 2013".
        /// </summary>
        private void wizardControl1_SelectedPageChanged(object sender, System.EventArgs e)
        {
            switch (wizardControl1.SelectedPage.Name)
            {
                case "wizardPage1":
                    wizardControl1.Title = "Overlay(s) to export";
                    break;

                case "wizardPage2":
                    wizardControl1.Title = "Spatial selection";
                    break;

                case "wizardPage3":
                    wizardControl1.Title = "Layering and/or template";
                    break;

                case "wizardPage4":
                    wizardControl1.Title = "Define content";
                    informationBoxFinish.Visible = false;
                    checkBoxTransform.Checked = (getSisParameter("GenericDxfExporter::Transform$", "No") == "Yes");
                    checkBoxScale.Checked = (getSisParameter("GenericDxfExporter::Scale$", "No") == "Yes");
                    comboBoxExportFormat.Text = getSisParameter("GenericDxfExporter::ExportFormat$", "");
                    if (String.IsNullOrEmpty(comboBoxExportFormat.Text))
                        comboBoxExportFormat.Text = comboBoxExportFormat.Items[comboBoxExportFormat.Items.Count - 1].ToString();
                    break;
                          
                case "wizardPage5":
                    // The last page's finish button reads "Export".
                    wizardControl1.Title = "Specify output";
                    wizardControl1.FinishButtonText = "Export";
                    break;

                default:
                    wizardControl1.Title = _msgboxTitle;
                    break;
            }
        }

        /// <summary>
        /// Final commit. It needs an output path and maps the combo text to a version fragment, for
        /// example "AutoCAD 2010" to ,"version":"2010", before running the export. A blank path
        /// gives a warning and cancels the move.
        /// </summary>
        private void wizardPage5_BeforeMoveNext(object sender, AeroWizard.WizardPageConfirmEventArgs e) 
        {
            informationBoxFinish.Visible = false;

            if (String.IsNullOrWhiteSpace(textBoxSingleFile.Text))
            {
                MessageBox.Show(new Form { TopMost = true }, "No export file selected", _msgboxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
                
            }
            else
            {
                switch (comboBoxExportFormat.Text)
                {
                    case "AutoCAD R12/LT2":
                        _version = ",\"version\":\"12\""; break;
                    case "AutoCAD R13/LT95":
                        _version = ",\"version\":\"13\""; break;
                    case "AutoCAD R14/LT98/LT97":
                        _version = ",\"version\":\"14\""; break;
                    case "AutoCAD 2000":
                        _version = ",\"version\":\"2000\""; break;
                    case "AutoCAD 2004/05/06":
                        _version = ",\"version\":\"2004\""; break;
                    case "AutoCAD 2007/08":
                        _version = ",\"version\":\"2007\""; break;
                    case "AutoCAD 2010":
                        _version = ",\"version\":\"2010\""; break;
                    case "AutoCAD 2013":
                        _version = ",\"version\":\"2013\""; break;
                    // For an unrecognised format, _version is cleared, the information box is
                    // shown and the page move is cancelled, without exporting.
                    default:
                        _version = null;
                        informationBoxFinish.Visible = true;
                        e.Cancel = true; //cannot proceed without selecting a DXF format
                        return;
                }
                // Runs the whole export inside the commit handler. Export errors caught inside
                // wizard1_Finish are reported there and do not set e.Cancel.
                wizard1_Finish();
            }
        }
     #endregion
        /// <summary>
        /// Copies each checked overlay into one internal export overlay, sets its scale, formats
        /// its attributes, optionally moves and scales its items, exports it, and then removes it
        /// and restores the redraw and overlay statuses.
        /// </summary>
        private void wizard1_Finish()
        {
            #region Set global variables
            // useItemSchema stays true only while every checked overlay has a scale override.
            // convertToMetres then holds their scale, so overlays at 1250 and 1250 give 1250,
            // while 1250 followed by 2500 gives -1.
            bool useItemSchema = true;
            double convertToMetres = -1;
            // Redraw is switched off during the export and switched back on, with an explicit
            // redraw, at the end.
            _sisMan.SetInt(SisApp, 0, "_bRedraw&", Convert.ToInt32(false));
            _applyTranslation = checkBoxTransform.Checked;
            _applyScaling = checkBoxScale.Checked;
            // Scaling to millimetres multiplies by 1000, for example a length of 2.5 becomes 2500.
            if (_applyScaling)
            {
            _scaleFactor = 1000.0;
            }
            else
            {
             _scaleFactor = 1.0;
            }
            #endregion

            #region Initialise
            labelIcon.Image = global::CadcorpDbDxfExporter.Properties.Resources.info;
            labelInfo.Text = "Exporting...";
            informationBoxFinish.Visible = true;
            // DoEvents lets the info panel repaint while the long export runs on the UI thread.
            Application.DoEvents();
        #endregion
            #region Export a single DXF file
            // Statuses of every overlay that exists before the export overlay is added, restored
            // by index after the export.
            List<int> OverlayStatusList = new List<int>();
            int iExportOverlay;
            int overlayCount = _sisMan.GetInt(SisApp, 0, "_nOverlay&");
            for (int iOverlay = 0; iOverlay < overlayCount; iOverlay++)
            {
                OverlayStatusList.Add(_sisMan.GetInt(SisOverlay, iOverlay, "_status&"));
            }

            #region Create export overlay
            // The export overlay is added at the current count. The temporary overlays that
            // addOverlayToExport creates later come after it and are removed again.
            iExportOverlay = _sisMan.GetInt(SisApp, 0, "_nOverlay&");
            _sisMan.CreateInternalOverlay("ExportDxf", iExportOverlay);

            for (int iOverlay = 0; iOverlay < checkedListBoxOverlays.CheckedIndices.Count; iOverlay++)
            {
                // CheckedIndices gives list rows, and _validOverlays turns each row into its
                // overlay number. The 1-based position and total drive the progress text, such as
                // "2/3".
                int mmOverlayNo = _validOverlays[checkedListBoxOverlays.CheckedIndices[iOverlay]].number;
                addOverlayToExport(mmOverlayNo, iExportOverlay, iOverlay + 1, checkedListBoxOverlays.CheckedIndices.Count);
                if (useItemSchema)
                {
                    // An overlay with _bScaleOverride& equal to -1 adds its _scale# to the
                    // comparison. An overlay without the override turns useItemSchema off for the
                    // rest of the loop.
                    if (_sisMan.GetInt(SisOverlay, mmOverlayNo, "_bScaleOverride&") == -1) //MasterMap of interest would mangle point symbols that are meant to look good at 1:1250
                        {
                            double scale = _sisMan.GetFlt(SisOverlay, mmOverlayNo, "_scale#");
                            if (convertToMetres < 0)
                            {
                                convertToMetres = scale;
                            }
                            else if (scale != convertToMetres)
                            {
                                convertToMetres = -1;
                            }
                     
                    }
                    else
                    {
                        useItemSchema = false;
                    }
                }
            }

            /* need to ensure that only the export overlay is live as each overlay has its own text theme */
            makeJustThisOverlay(_sisMan, iExportOverlay, StatusLive);

            //scale needs to be the same as was used for the original maps
            if ((useItemSchema) && (convertToMetres > 0))
            {
                 // The export overlay gets the shared scale only when every overlay had an
                 // override and they agreed.
                 _sisMan.SetInt(SisOverlay, iExportOverlay, "_bScaleOverride&", -1);
                 _sisMan.SetFlt(SisOverlay, iExportOverlay, "_scale#", convertToMetres);
            }
 
            // Attribute formatting runs once, on the merged export overlay, after all overlays
            // have been copied in.
            convertAtProperties(iExportOverlay);
        #endregion
            #region Check for transform
            // One MoveList call moves and scales every item of the export overlay. Both offsets
            // are multiplied by the scale factor, so -400000 with scaling on is passed as
            // -400000000.
            if (_applyScaling || _applyTranslation)
            {
                labelInfo.Text = "Applying transform and/or scale";
                Application.DoEvents();
                setTranslationValues(iExportOverlay);
                _sisMan.CreateListFromOverlay(iExportOverlay, "itemsToTransform");
                _sisMan.MoveList("itemsToTransform", _translationX * _scaleFactor, _translationY * _scaleFactor, 0, 0, _scaleFactor);
                _sisMan.EmptyList("itemsToTransform");
            }
            #endregion
            #region Export to DXF
            try
            {
                labelInfo.Text = "Writing DXF file";
                informationBoxFinish.Visible = true;
                Application.DoEvents();
                // getExportParameters builds the option string from the template and attribute
                // boxes and from _version.
                _sisMan.Export("DxfExporter", textBoxSingleFile.Text, getExportParameters());
            }
            catch (System.Exception ex)
            {
                labelInfo.Text = ex.Message;
                labelIcon.Image = global::CadcorpDbDxfExporter.Properties.Resources.error;
                informationBoxFinish.Visible = true;
                Application.DoEvents();
                MessageBox.Show(new Form { TopMost = true }, "Sis.Export has failed", _msgboxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // The export overlay is removed unless the retain box is ticked, even when the export
            // failed.
            if (!checkBoxRetainExportOverlay.Checked)
            {
                _sisMan.RemoveOverlay(iExportOverlay);
            }

            // Only the first overlayCount overlays are restored, which are the ones recorded
            // before the export overlay was created.
            for (int iOverlay = 0; iOverlay < overlayCount; iOverlay++)
            {
                _sisMan.SetInt(SisOverlay, iOverlay, "_status&", OverlayStatusList[iOverlay]);
            }
            _sisMan.SetInt(SisApp, 0, "_bRedraw&", Convert.ToInt32(true));
            _sisMan.Redraw(0);

            // map any missing codes
            if (_listMissingFeatureCodes.Count > 0)
            {

                // Builds a warning that lists each missing code on its own line. Two or more codes
                // are sorted first, so 10056 and 10021 are shown as 10021 then 10056.
                StringBuilder stringMessage = new StringBuilder();

                if (_listMissingFeatureCodes.Count == 1 )
                {
                    stringMessage.Append("The following feature code is not in the feature table:\n");
                }
                else
                {
                    stringMessage.Append("The following feature codes are not in the feature table:\n");
                    _listMissingFeatureCodes.Sort();
                }

                foreach (int featureCode in _listMissingFeatureCodes)
                {
                    stringMessage.Append(String.Format("\n{0}", featureCode));
                }

                MessageBox.Show(new Form { TopMost = true }, stringMessage.ToString(), _msgboxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// Deletes items of unticked geometry groups from the overlay, using one property filter
        /// per group of classes. The same filter and list name are reused for each group.
        /// </summary>
        private void deleteUnwantedItems(int overlayPos)
        {
            if (!checkBoxIncludePoints.Checked)
            {
                _sisMan.CreatePropertyFilter("itemsToDelete", "_class$='Point' Or _class$='MultiPoint' Or _class$='Node' Or _class$='TopoPoint'"); // trim these out post big cut
                if (_sisMan.ScanOverlay("itemsToDelete", overlayPos, "itemsToDelete", "") > 0)
                {
                    _sisMan.Delete("itemsToDelete");
                }

            }

            if (!checkBoxIncludeLinestrings.Checked)
            {
                _sisMan.CreatePropertyFilter("itemsToDelete", "_class$='Line' Or _class$='MultiLine' Or _class$='SeedChain' Or _class$='Link'"); // trim these out post big cut
                if (_sisMan.ScanOverlay("itemsToDelete", overlayPos, "itemsToDelete", "") > 0)
                {
                    _sisMan.Delete("itemsToDelete");
                }

            }

            if (!checkBoxIncludePolygons.Checked)
            {
                _sisMan.CreatePropertyFilter("itemsToDelete", "_class$='Area' Or _class$='MultiArea' Or _class$='SeedArea'"); // trim these out post big cut
                if (_sisMan.ScanOverlay("itemsToDelete", overlayPos, "itemsToDelete", "") > 0)
                {
                    _sisMan.Delete("itemsToDelete");
                }

            }
        }

        /// <summary>
        /// Builds the export option string. With a template: attributes false, itemlayer true, the
        /// version, the template path and CopyUsedTemplateElementsOnly false. Without one:
        /// attributes true or false from the box, itemlayer true and the version. For example, no
        /// template, attributes on and 2013 give
        /// {"attributes":"true","itemlayer":"true","version":"2013"}.
        /// </summary>
        private string getExportParameters()
        {
            StringBuilder parameters = new StringBuilder();
            if (checkBoxUseTemplate.Checked)
            {
                parameters.Append(@"{""attributes"":""false"",""itemlayer"":""true""");
                parameters.Append(_version);
                parameters.Append(@",""TemplateFile"":""");
                // Each backslash is doubled inside the quoted value, so C:\t\a.dxf becomes
                // C:\\t\\a.dxf.
                parameters.Append(_ownTemplateFile.Replace(@"\", @"\\"));
                parameters.Append(@""",""CopyUsedTemplateElementsOnly"":""false""}");
            }
            else
            {
                if (checkBoxIncludeAttributes.Checked)
                {
                    parameters.Append(@"{""attributes"":""true""");
                }
                else
                {
                    parameters.Append(@"{""attributes"":""false""");
                }
                parameters.Append(@",""itemlayer"":""true""");
                parameters.Append(_version);
                parameters.Append("}");
            }
            return parameters.ToString();
        }

        /// <summary>
        /// Copies one overlay's items that meet the spatial filter into a new temporary internal
        /// overlay, applies the content options there, copies what remains into exportOverlay and
        /// then removes the temporary overlay. An overlay whose dataset cannot be read returns at
        /// once with nothing added.
        /// </summary>
        private void addOverlayToExport(int overlayToExport, int exportOverlay, int counter, int counterMax)
        {
            int mmDataset = -1;

            try
            {
                mmDataset = _sisMan.GetInt(SisOverlay, overlayToExport, "_nDataset&");
            }
            catch (System.Exception)
            {
                return;
            }

            string overlayName = _sisMan.GetStr(SisOverlay, overlayToExport, "_name$");

            // Progress text example: counter 2, total 3 and name "Roads" give "2/3 - Roads", with
            // "Retrieving items" on the next line.
            labelInfo.Text = String.Format("{1}/{2} - {0}\nRetrieving items", overlayName, counter, counterMax);
            labelIcon.Image = global::CadcorpDbDxfExporter.Properties.Resources.info;
            informationBoxFinish.Visible = true;
            Application.DoEvents();

            int temporaryOverlay = _sisMan.GetInt(SisApp, 0, "_nOverlay&");
            _sisMan.CreateInternalOverlay(@"Temporary overlay", temporaryOverlay);

            // handle mrsid explicitly (in v2.73 this caused a nasty crash in this script, likely because it is not valid 
            // to GetFlt for the _scale# property of its dataset)
            bool isMrsid = false;
            // The scale starts at 1250 and is replaced by the overlay's override scale, or else by
            // its dataset's scale. A nonzero point scale override is copied to both the export and
            // temporary overlays, and any failure in this block leaves whatever was already set.
            double overlaysScale = 1250;
            try
            {
                if (_sisMan.GetInt(SisOverlay, overlayToExport, "_bScaleOverride&") == -1)
                {
                    overlaysScale = _sisMan.GetFlt(SisOverlay, overlayToExport, "_scale#");
                }
                else
                {
                    overlaysScale = _sisMan.GetFlt(SisDataset, mmDataset, "_scale#");
                }
                double pointScale = _sisMan.GetFlt(SisOverlay, overlayToExport, "_pointScaleOverride#");
                if (pointScale != 0)
                {
                    _sisMan.SetFlt(SisOverlay, exportOverlay, "_pointScaleOverride#", pointScale);
                    _sisMan.SetFlt(SisOverlay, temporaryOverlay, "_pointScaleOverride#", pointScale);
                }
            }
            catch //if overlay is an image, this is used to set an overlay scale attribute, _exportScale&, and the scale attribute of  the dataset for the export temporaryOverlay, mmOverlay and thus later the exportOverlay
            {
            }

            // Only items meeting the locus built on page two are scanned. A zero count sets
            // isMrsid, which skips every content step, so this overlay adds nothing.
            if (_sisMan.ScanOverlay("overlayItemsToExport", overlayToExport, "", "dbDxfExporterSpatialFilter") > 0)
            {
           
                // The feature table is taken from the first matched item before copying.
                setFeatureTable("overlayItemsToExport");
                int iDataset = _sisMan.GetInt(SisOverlay, temporaryOverlay, "_nDataset&");
                // The temporary overlay's dataset scale is set before the items are copied into
                // it.
                _sisMan.SetFlt(SisDataset, iDataset, "_scale#", overlaysScale); //needed for the mrSid image
                // Making the temporary overlay the default makes CopyListItems place the copies
                // there.
                _sisMan.SetInt(SisApp, 0, "_nDefaultOverlay&", temporaryOverlay);
                _sisMan.CopyListItems("overlayItemsToExport");
                _sisMan.EmptyList("overlayItemsToExport");
            }
            else
            {
                isMrsid = true;
            }
            // Type filtering runs on the temporary overlay after the spatial scan, so only items
            // inside the filter are tested.
            if (!isMrsid)
            {
                // check what to keep and what to reject (this is after refinement tp spatial filter to reduce calcultion times)
                deleteUnwantedItems(temporaryOverlay);

                #region Reapply feature code table

                // With a feature table, the temporary dataset gets the table name and every item
                // is tagged with it again.
                if (!String.IsNullOrWhiteSpace(_featureTable)) //e.g. Ncas, MasterMap, Usrn, UKSEAd, CMail
                {
                    _sisMan.SetStr(SisDataset, _sisMan.GetInt(SisOverlay, temporaryOverlay, "_nDataset&"), "_featureTable$", _featureTable);
                    reapplyFeatureTable(_sisMan, temporaryOverlay, _featureTable);
                }


                #endregion
                #region Apply text themes
                if (checkBoxIncludeTextThemes.Checked)
                {
                    // labelling     
                    labelInfo.Text = String.Format("{1}/{2} - {0}\nRecreating text", overlayName, counter, counterMax);
                    Application.DoEvents();
                    // Each overlay starts with a fresh id list for its text items.
                    _listOfItemIds = new List<int>();
                    int mmThemes = _sisMan.GetInt(SisOverlay, overlayToExport, "_nTheme&");

                    for (int iTheme = 0; iTheme < mmThemes; iTheme++)
                    {
                        // Only the enabled themes of the source overlay are examined. Each one is
                        // copied into a named theme and loaded, so the SisThemeContents reads
                        // below refer to it.
                        if (Convert.ToBoolean(_sisMan.IsOverlayThemeEnabled(overlayToExport, iTheme)))
                        {
                            _sisMan.GetOverlayTheme(overlayToExport, "dbDxfExporterTheme", iTheme);
                            _sisMan.LoadTheme("dbDxfExporterTheme");
                            if (_sisMan.GetStr(SisThemeContents, 0, "_classTheme$") == @"Label")
                            {
                                string labelFormula = _sisMan.GetStr(SisThemeContents, 0, "_formula$");
                                if (!String.IsNullOrEmpty(labelFormula))
                                {
                                    int bUseItemStyles = _sisMan.GetInt(SisThemeContents, 0, "_bUseItemStyles&");
                                    // Text layers come from feature codes only when there is a
                                    // feature table and the theme does not use item styles.
                                    bool reapplyLayer = ((!String.IsNullOrWhiteSpace(_featureTable)) && (bUseItemStyles == 0));
                                    if (String.IsNullOrWhiteSpace(_sisMan.GetStr(SisThemeContents, 0, "_heightFormula$")))
                                    {
                                       // A missing height formula is filled with point height
                                       // times a fixed constant times the display scale.
                                       _sisMan.SetStr(SisThemeContents, 0, "_heightFormula$", String.Format("_point_height& * 0.000352777778 * {0}", _displayScale));
                                    }
                                    _sisMan.StoreTheme("dbDxfExporterTheme");
                                    // The theme is inserted at position 0 of the temporary
                                    // overlay, which is the position createTextTheme explodes.
                                    _sisMan.InsertOverlayTheme(temporaryOverlay, "dbDxfExporterTheme", 0);
                                    createTextTheme(_sisMan, temporaryOverlay, labelFormula, reapplyLayer);
                                }
                            }
                        }
                    }
                    _listOfItemIds.Clear();
                }
                #endregion
                #region Explode symbols
                // Symbol explosion needs the editor, so it is skipped when _sisEd is null.
                if ((_sisEd != null) && (checkBoxIncludeSymbols.Checked))
                {
                    // cannot call this method if running DBTools macro, since this extension is a gisLink client itself
                    labelInfo.Text = String.Format("{1}/{2} - {0}\nRecreating symbols", overlayName, counter, counterMax);
                    Application.DoEvents();
                    explodeSymbols(_sisEd, temporaryOverlay);
                }
                #endregion
                #region Clip data
                // Clipping calls _sisEd directly. Page one's commit unticks and disables the clip
                // box when there is no editor.
                if (checkBoxClip.Checked)
                {
                    // cannot call this method if running DBTools macro, since this extension is a gisLink client itself
                    labelInfo.Text = String.Format("{1}/{2} - {0}\nClipping items", overlayName, counter, counterMax);
                    Application.DoEvents();
                    // Only lines, multilines, areas and multiareas are clipped.
                    _sisMan.CreateClassTreeFilter("LinesAndAreas", "-Item +Line +MultiLine +Area +MultiArea");
                    if (_sisEd.ScanOverlay("itemsToClip", temporaryOverlay, "LinesAndAreas", "") > 0)
                    {
                        try
                        {
                            // The spatial filter locus becomes an item, which is listed as
                            // snipItem, used to snip the listed geometry and then deleted.
                            // Multi-part items that result are then split into single parts. Any
                            // failure shows a warning and the export goes on.
                            _sisEd.CreateItemFromLocus("dbDxfExporterSpatialFilter");
                            _sisEd.AddToList("snipItem");
                            _sisEd.SnipGeometry("itemsToClip", Convert.ToInt32(false));
                            _sisEd.Delete("snipItem");
                            _sisEd.CreateClassTreeFilter("ComplexItemsFilter", "-Item +MultiLine +MultiArea +MultiGeometry");
                            if (_sisEd.ScanOverlay("complexItems", temporaryOverlay, "ComplexItemsFilter", "") > 0)
                            {
                                _sisEd.DecomposeGeometry("complexItems");
                                _sisEd.EmptyList("complexItems");
                            }
                        }
                        catch (Exception ex)
                        {
                            
                            MessageBox.Show(new Form { TopMost = true }, "Clip failed: " + ex.Message, _msgboxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
                #endregion

                // With layering by overlay, every item, including the text and symbol parts added
                // above, loses its feature table and takes the overlay name as its layer.
                if ((radioButtonLayerOverlay.Checked)&&(_sisMan.ScanOverlay("allItems", temporaryOverlay, "", "") > 0)) /* clear down feature table and specify layering by overlay name */
                {

                    _sisMan.SetListStr("allItems", "_featureTable$", "");
                    _sisMan.SetListStr("allItems", "_layer$", overlayName);
                    _sisMan.EmptyList("allItems");
                }
                #region Add remaining geometry and attributes into export overlay
                labelInfo.Text = String.Format("{1}/{2} - {0}\nAdding to export", overlayName, counter, counterMax);
                Application.DoEvents();
                // Everything left is copied into the export overlay by making it the default
                // first.
                if (_sisMan.ScanOverlay("items", temporaryOverlay, "", "") > 0)
                {
                    _sisMan.SetInt(SisApp, 0, "_nDefaultOverlay&", exportOverlay);
                    _sisMan.CopyListItems("items");
                    _sisMan.EmptyList("items");
                }
                #endregion
            }
            #region Remove temporary overlay and associated file template overlay
            // The temporary overlay is removed whether or not the content steps ran. The export
            // dataset's feature table is then cleared.
            _sisMan.RemoveOverlay(temporaryOverlay);
            _sisMan.SetStr(SisDataset, _sisMan.GetInt(SisOverlay, exportOverlay, "_nDataset&"), "_featureTable$", "");
            informationBoxFinish.Visible = false;
            Application.DoEvents();
            #endregion
        }

        /// <summary>
        /// Explode sybols on symbolised point geometry with detail held in the feature table
        /// </summary>
        /// <param name="sis">MapEditor</param>
        /// <param name="overlayNo">Overlay on which to perform action</param>
        private void explodeSymbols(MapEditor sis, int overlayNo)
        {
            #region MultiPoints with a shape defined
            // Single-part multipoints that have a shape are each opened and rebuilt with
            // CreateConvexHull. The shape, layer and, with a feature table, the feature code read
            // beforehand are put back before UpdateItem. Any failure skips that item.
            sis.CreatePropertyFilter("MultiPointsWithShapeFilter", "_class$='MultiPoint' And _shape$<>'' And _numPart&=1");
            int itemCount = sis.ScanOverlay("multiPointsWithShape", overlayNo, "MultiPointsWithShapeFilter", "");
            if (itemCount > 0)
            {
                sis.SetInt(SisApp, 0, "_nDefaultOverlay&", overlayNo);
                for (int i = 0; i < itemCount; i++)
                {
                    sis.OpenList("multiPointsWithShape", i);
                    int featureCode = 0;
                    string layer = "";
                    string shape = "";
                    try
                    {
                        shape = sis.GetStr(SisOpenList, 0, "_shape$");
                        featureCode = sis.GetInt(SisOpenList, 0, "_FC&");
                        layer = sis.GetStr(SisOpenList, 0, "_layer$");
                    }
                    catch
                    {
                    }
                    try
                    {
                        sis.CreateConvexHull();
                        sis.SetStr(SisOpenList, 0, "_shape$", shape);
                        if (!String.IsNullOrWhiteSpace(layer))
                        {
                            sis.SetStr(SisOpenList, 0, "_layer$", layer);
                        }
                        if (!String.IsNullOrWhiteSpace(_featureTable))
                        {
                            sis.SetStr(SisOpenList, 0, "_featureTable$", _featureTable);
                            sis.SetInt(SisOpenList, 0, "_FC&", featureCode);
                        }
                        sis.UpdateItem();
                    }
                    catch
                    {
                    }
                }
                sis.EmptyList("multiPointsWithShape");
            }
            #endregion
            #region Points with a shape defined
            // Handles points that have a shape. When attributes are included, the points are
            // copied first, so the original points stay alongside the exploded parts.
            sis.CreatePropertyFilter("PointsWithShapeFilter", "_class$='Point' And _shape$<>''");
            int itemCount2 = sis.ScanOverlay("pointsWithShape", overlayNo, "PointsWithShapeFilter", "");
            if (itemCount2 > 0)
            {
                if (checkBoxIncludeAttributes.Checked)
                {
                    sis.CopyListItems("pointsWithShape"); //Clone these points to document real world locations
                }
                for (int i = 0; i < itemCount2; i++)
                {
                    // Clearing the selection before each explode makes "shrapnel" hold only this
                    // point's pieces, which then take the feature table and the source point's
                    // code.
                    sis.DeselectAll();
                    sis.OpenList("pointsWithShape", i);
                    int featureCode = sis.GetInt(SisOpenList, 0, "_FC&");
                    sis.AddToList("explodeMe");
                    sis.ExplodeShape("explodeMe");
                    sis.CreateListFromSelection("shrapnel");
                    if (!String.IsNullOrWhiteSpace(_featureTable))
                    {
                        sis.SetListStr("shrapnel", "_featureTable$", _featureTable);
                        sis.SetListInt("shrapnel", "_FC&", featureCode);
                    }
                    sis.EmptyList("explodeMe");
                    sis.EmptyList("shrapnel");
                }
                sis.EmptyList("pointsWithShape");
                sis.DeselectAll();
            }
            #endregion
        }

        #region Wizard routines
        /// <summary>
        /// Page one commit, which preloads page two. A stored "Window" or "Polygon" checks the
        /// matching radio button, and any other value leaves both unchecked, which page two's
        /// commit rejects. The polygon option is unchecked and disabled when no polygon is
        /// selected. The clip box is restored from the profile only when the editor exists.
        /// </summary>
        private void wizardPage1_BeforeMoveNext(object sender, AeroWizard.WizardPageConfirmEventArgs e) 
        {
           // remove polygon option if necessary and set spatial parameters
            string area = getSisParameter("GenericDxfExporter::Area$", "Window");
            if (area == "Window")
            {
                radioButtonUseCurrentWindow.Checked = true;
                checkBoxClip.Text = "Clip to window";
            }
            if (area == "Polygon")
            {
                radioButtonUseSelectedPolygon.Checked = true;
                checkBoxClip.Text = "Clip to selected polygon";
            }
            if (havePolygonSelected())
            {
                if (_sisEd == null)
                {
                    if (radioButtonUseSelectedPolygon.Checked)
                    {
                        radioButtonUseSelectedPolygon.Checked = false;
                    }
                    radioButtonUseSelectedPolygon.Enabled = false;
                }
                else
                {
                    radioButtonUseSelectedPolygon.Enabled = true;
                }
            }
            else
            {
                if (radioButtonUseSelectedPolygon.Checked)
                {
                    radioButtonUseSelectedPolygon.Checked = false;
                }
                radioButtonUseSelectedPolygon.Enabled = false;
            }
            string clip = getSisParameter("GenericDxfExporter::Clip$", "No");
            if (_sisEd == null)
            {
                checkBoxClip.Checked = false;
                checkBoxClip.Enabled = false;
            }
            else
            {
                checkBoxClip.Checked = (clip == "Yes");
                checkBoxClip.Enabled = true;
            }
        }
 
        /// <summary>
        /// Page two commit. It builds the dbDxfExporterSpatialFilter locus from the display window
        /// or the selected polygon and stores the choice. If neither is checked, it warns and
        /// cancels. It then preloads page three.
        /// </summary>
        private void wizardPage2_BeforeMoveNext(object sender, AeroWizard.WizardPageConfirmEventArgs e) 
        {
           if (radioButtonUseCurrentWindow.Checked)
            {
                createDisplayLocus(_sisMan, "dbDxfExporterSpatialFilter");
                setSisParameter("GenericDxfExporter::Area$", "Window");
            }
            else if (radioButtonUseSelectedPolygon.Checked)
            {
                createPolygonLocus("dbDxfExporterSpatialFilter");
                setSisParameter("GenericDxfExporter::Area$", "Polygon");
            }
            else
            {
                MessageBox.Show(new Form { TopMost = true }, "Must select window or polygon", _msgboxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
                return;
            }

            if (checkBoxClip.Checked)
            {
                setSisParameter("GenericDxfExporter::Clip$", "Yes");
            }
            else
            {
                setSisParameter("GenericDxfExporter::Clip$", "No");
            }
            //set to ensure new page starts with these selections defaulted
            string templ;
            templ = getSisParameter("GenericDxfExporter::UseTemplate$", "No");
            // Any stored value other than "No" counts as on, so a missing key, which defaults to
            // "No", leaves templates off.
            checkBoxUseTemplate.Checked = (templ != "No");
            textBoxOwnTemplateLocation.Enabled = (templ != "No");
            buttonBrowseTemplate.Enabled = (templ != "No");
            templ = getSisParameter("GenericDxfExporter::LayerByItem$", "Yes");
            // LayerByItem defaults to "Yes". Any stored value other than "Yes" or "No" leaves both
            // layer options unchecked.
            radioButtonLayerItem.Checked = (templ == "Yes");
            radioButtonLayerOverlay.Checked = (templ == "No");
            textBoxOwnTemplateLocation.Text = getSisParameter("GenericDxfExporter::TemplateFile$", "");
            _ownTemplateFile = textBoxOwnTemplateLocation.Text;
        }
      /// <summary>
      /// Page three commit. With the template box ticked, the file must exist. With it unticked,
      /// one layer option must be chosen. On success it stores the choices and preloads page four,
      /// where text, points, lines, polygons and symbols default to on and attributes to off, and
      /// symbols are forced off without the editor.
      /// </summary>
      private void wizardPage3_BeforeMoveNext(object sender, AeroWizard.WizardPageConfirmEventArgs e) 
        {
            bool templateSettingValid = false;
            string message = null;
            if (checkBoxUseTemplate.Checked)
            {
                message = "Template file not found";
                if (!String.IsNullOrWhiteSpace(textBoxOwnTemplateLocation.Text) && File.Exists(textBoxOwnTemplateLocation.Text))
                {
                    templateSettingValid = true;
                }
            }

            if (radioButtonLayerItem.Checked || radioButtonLayerOverlay.Checked)
            {
                templateSettingValid = templateSettingValid || !checkBoxUseTemplate.Checked;
            }
            else
            {
                message = "Layer option not selected";
            }

            if (!templateSettingValid)
            {
                MessageBox.Show(new Form { TopMost = true }, message, _msgboxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
            else
            {
                if (checkBoxUseTemplate.Checked)
                {
                    setSisParameter("GenericDxfExporter::UseTemplate$", "Yes");
                }
                else
                {
                    setSisParameter("GenericDxfExporter::UseTemplate$", "No");
                }
                if (radioButtonLayerItem.Checked)
                {
                    setSisParameter("GenericDxfExporter::LayerByItem$", "Yes");
                }
                else
                {
                    setSisParameter("GenericDxfExporter::LayerByItem$", "No");
                }
                setSisParameter("GenericDxfExporter::TemplateFile$", textBoxOwnTemplateLocation.Text);
                _ownTemplateFile = textBoxOwnTemplateLocation.Text;

                //allows user to use defaults each time
                checkBoxIncludeTextThemes.Checked = (getSisParameter("GenericDxfExporter::IncludeText$", "Yes") == "Yes");
                checkBoxIncludeAttributes.Checked = (getSisParameter("GenericDxfExporter::IncludeAttributes$", "No") == "Yes");
                checkBoxIncludePoints.Checked = (getSisParameter("GenericDxfExporter::IncludePoints$", "Yes") == "Yes");
                checkBoxIncludeLinestrings.Checked = (getSisParameter("GenericDxfExporter::IncludeLines$", "Yes") == "Yes");
                checkBoxIncludePolygons.Checked = (getSisParameter("GenericDxfExporter::IncludePolygons$", "Yes") == "Yes");
                checkBoxIncludeSymbols.Checked = (getSisParameter("GenericDxfExporter::IncludeSymbols$", "Yes") == "Yes");
                if (_sisEd == null)
                {
                    checkBoxIncludeSymbols.Checked = false;
                    checkBoxIncludeSymbols.Enabled = false;
                }
                else
                {
                    checkBoxIncludeSymbols.Enabled = true;
                }
            }
        }

      /// <summary>
      /// Page four commit. It rejects excluding all three item types, and it rejects text or
      /// symbols without points, warning only for the first failed check. On success it stores
      /// every flag and preloads transform and scale for page five.
      /// </summary>
      private void wizardPage4_BeforeMoveNext(object sender, AeroWizard.WizardPageConfirmEventArgs e) 
        {
            if (!checkBoxIncludePoints.Checked && !checkBoxIncludeLinestrings.Checked && !checkBoxIncludePolygons.Checked)
            {
                MessageBox.Show(new Form { TopMost = true }, "Cannot exclude points, linestrings and polygons", _msgboxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
            else
            {
                if ((checkBoxIncludeTextThemes.Checked) && (!checkBoxIncludePoints.Checked))
                {
                    MessageBox.Show(new Form { TopMost = true }, "If you include annotation themes you must include point items", _msgboxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.Cancel = true;
                }
                else if ((checkBoxIncludeSymbols.Checked) && (!checkBoxIncludePoints.Checked))
                {
                    MessageBox.Show(new Form { TopMost = true }, "If you include symbols you must include point items", _msgboxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.Cancel = true;
                }
                else
                {
                    if (checkBoxIncludeTextThemes.Checked)
                    {
                        setSisParameter("GenericDxfExporter::IncludeText$", "Yes");
                    }
                    else
                    {
                        setSisParameter("GenericDxfExporter::IncludeText$", "No");
                    }
                    if (checkBoxIncludeAttributes.Checked)
                    {
                        setSisParameter("GenericDxfExporter::IncludeAttributes$", "Yes");
                    }
                    else
                    {
                        setSisParameter("GenericDxfExporter::IncludeAttributes$", "No");
                    }
                    if (checkBoxIncludePoints.Checked)
                    {
                        setSisParameter("GenericDxfExporter::IncludePoints$", "Yes");
                    }
                    else
                    {
                        setSisParameter("GenericDxfExporter::IncludePoints$", "No");
                    }
                    if (checkBoxIncludeLinestrings.Checked)
                    {
                        setSisParameter("GenericDxfExporter::IncludeLines$", "Yes");
                    }
                    else
                    {
                        setSisParameter("GenericDxfExporter::IncludeLines$", "No");
                    }
                    if (checkBoxIncludePolygons.Checked)
                    {
                        setSisParameter("GenericDxfExporter::IncludePolygons$", "Yes");
                    }
                    else
                    {
                        setSisParameter("GenericDxfExporter::IncludePolygons$", "No");
                    }
                    if (checkBoxIncludeSymbols.Checked)
                    {
                        setSisParameter("GenericDxfExporter::IncludeSymbols$", "Yes");
                    }
                    else
                    {
                        setSisParameter("GenericDxfExporter::IncludeSymbols$", "No");
                    }
                    //allowUsersToUseFairlyDefaults each time
                    checkBoxTransform.Checked = (getSisParameter("GenericDxfExporter::Transform$","No") == "Yes");
                    checkBoxScale.Checked = (getSisParameter("GenericDxfExporter::Scale$", "No") == "Yes");
                }
            }
        }
        #endregion
    }
}
