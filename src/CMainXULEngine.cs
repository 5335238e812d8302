/*
 * Builds Windows Forms panels, one per tree node, from a controls layout file filtered by a view
 * file. XULEngineInit loads resources and both files, then ProcessFile walks the tree nodes.
 * Process builds each node's panel through HandleVBox and HandleHBox, which recurse over the
 * shared reader and call HandleControl or HandleGrid for each control. Created controls wait in
 * allPanelsControls, and child box panels wait in storage, until VboxControlLayout,
 * HboxControlLayout and ProcessPanels place them. The walk leaves panels, tree XML strings,
 * field-id and search documents and grid column lists in fields that the public getters read; the
 * constructors separately build controlsFile for the custom-view queries.
 */
using System;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace xul_engine
{
    /// <summary>
    /// XUL Engine that builds the panels described by the controls file.
    /// </summary>
    public class CMainXULEngine : IXULEngine,IDisposable
    {
        #region Global Members

        /// <summary>
        /// Shared by every instance of the engine. Each constructor replaces all four with the
        /// default family and 8, 12 and 16 point sizes when the family is unset or any size is not
        /// positive. SetFontProperties writes them from outside.
        /// </summary>
        public static string FONT_FAMILY;
        public static float FONT_SIZE;
        public static float TOPIC_FONT_SIZE;
        public static float TITLE_FONT_SIZE;
        /// <summary>
        /// Set by XULEngineInit from the MIRRORED resource string: "0" gives false and any other
        /// value gives true. It is handed to every box and control created during the walk, so it
        /// must be set before CtrlCreation runs.
        /// </summary>
        private bool isRight2Left;
        private bool isNegativeSign;
        /// <summary>
        /// True from the grid's own control after an XULGRID start tag until the XULGRID end tag.
        /// While it is set, HandleGrid turns each CONTROL element into a column in
        /// structGridControls instead of a panel control.
        /// </summary>
        private bool isGrid;
        /// <summary>
        /// Per-control flag set from READONLY="Y". HandleControl and the grid column path both
        /// reset it to false before they read each control, so it never carries over between
        /// controls.
        /// </summary>
        private bool isReadOnly;
        /// <summary>
        /// Set from COLUMNHEADER="Y" and reset to false at the start of every HandleControl call;
        /// it is passed only to CreateLabel.
        /// </summary>
        private bool isColHeader;
        /// <summary>
        /// Set before each HandleControl call: false from vertical boxes and grids, true from
        /// horizontal boxes and their group boxes. It is passed on to the control creators.
        /// </summary>
        private bool isHorizontal;
        /// <summary>
        /// Value received by XULEngineInit and handed unchanged to the controller's availability
        /// and image lookups.
        /// </summary>
        private uint handle2Database;
        private string currentView;
        /// <summary>
        /// Tree XML returned by GetTreeNode. XULEngineInit resets it to an opening &lt;Tree&gt;,
        /// Process appends a &lt;TreeNode&gt; entry for each kept node whose TREE_NODE is "Y", and
        /// ProcessFile appends the closing tag. The treeNode field is built in step with it.
        /// </summary>
        private string treeNodes;
        private string header;
        private string label;
        /// <summary>
        /// Field id of the control being read. HandleControl and HandleGrid overwrite it for each
        /// control, and HandleControl may prefix it with "LBL_" for labels. SetSearchXMLAttributes
        /// reads this field for FIELD_ID, so a search entry carries the id as modified.
        /// </summary>
        private string tag;
        /// <summary>
        /// Resource caption of the current control. HandleControl clears it first, so a control
        /// with SRC="NONE", or with an id ending in TITLE or ICON, gets an empty caption.
        /// </summary>
        private string text;
        /// <summary>
        /// SRC attribute of the current control. "NONE" skips the resource lookup in HandleControl,
        /// "RSC" turns the lookup on for grid columns, and "CP" makes a picture box ask the
        /// controller for its image.
        /// </summary>
        private string source;
        /// <summary>
        /// TYPE attribute of the current control; FLOAT requires a DECIMAL attribute. For grid
        /// columns with APPLICABLE="CP" it is replaced for a while by the derived availability
        /// type.
        /// </summary>
        private string type;
        private string currentLanguage;
        /// <summary>
        /// Empty, "Y", "N" or "READONLY" from the ENABLED attribute. It is reset to empty for each
        /// control and passed only to CreateEditBox.
        /// </summary>
        private string enabled;
        /// <summary>
        /// Field id of the grid's own control, taken from tag right after the XULGRID start tag. It
        /// keys the grid's CGridControlContainer in gridControls, is written to search entries as
        /// GRID_NAME, and is cleared at the end tag when the grid has columns.
        /// </summary>
        private string gridName;
        /// <summary>
        /// APPLICABLE attribute: "CP" asks the controller whether the field is available, "ALWAYS"
        /// keeps the control, and any other value skips it.
        /// </summary>
        private string applicable;
        /// <summary>
        /// Name of the tree node element whose panel is being built. It decides the CP availability
        /// type and is written to each search entry as TREE_NODE.
        /// </summary>
        private string treeName;
        private Controller.IController controller;
        /// <summary>
        /// Queue of label/control containers that the CXULCtrlCreate methods receive by reference
        /// while HandleControl runs. VboxControlLayout and HboxControlLayout place the queued items
        /// and clear the queue, and the XULGRID end tag adjusts or drops its last item.
        /// </summary>
        private DisposableArrayList allPanelsControls;
        /// <summary>
        /// One CControlContainer per kept tree node, pairing the node's panel with its name.
        /// PaintPanel and IsValidNode search it by node name.
        /// </summary>
        private DisposableArrayList allControls;
        /// <summary>
        /// Child box panels waiting to be placed. ProcessPanels adds them to a parent panel and
        /// then clears the list.
        /// </summary>
        private DisposableArrayList storage;
        /// <summary>
        /// Column controls of the grid being read. It is replaced with a new list at every XULGRID
        /// start tag, so each grid container keeps its own list.
        /// </summary>
        private DisposableArrayList structGridControls;
        /// <summary>
        /// One CGridControlContainer per grid that has columns. GetGridControls looks grids up here
        /// by name.
        /// </summary>
        private DisposableArrayList gridControls;
        /// <summary>
        /// Last CControlContainer created by Process; it is disposed directly in Dispose.
        /// </summary>
        private CControlContainer container;
        /// <summary>
        /// Last grid container created at an XULGRID end tag; it is also added to gridControls and
        /// disposed directly in Dispose.
        /// </summary>
        private CGridControlContainer gridcontainer;
        private System.Collections.ArrayList tempArray;
        private CXULVBox vBox;
        private CXULHBox hBox;
        /// <summary>
        /// View document loaded by LoadDoc. ControlVisible treats a field as present when an
        /// element with the field's id exists anywhere in it.
        /// </summary>
        private System.Xml.XmlDocument currentViewDoc;
        private panel_template.CPanelTemplate templatePanel;
        /// <summary>
        /// Control factory. CtrlCreation replaces it with a new instance on each run, before any
        /// control is built.
        /// </summary>
        private CXULCtrlCreate xulCtrlCreate;
        /// <summary>
        /// LENGTH attribute used as the maximum input length. HandleControl sets it to 0 when the
        /// attribute is absent, while grid columns keep the previous control's value.
        /// </summary>
        private int length;
        /// <summary>
        /// Decimal places for FLOAT controls. HandleControl resets it to 0 for each control, and
        /// FLOAT without DECIMAL is an error.
        /// </summary>
        private int decimalValue;
        /// <summary>
        /// Control and label sizes come from the resources by field id before each control is
        /// created. Label sizes are read only when LABEL is "Y"; otherwise they keep the values of
        /// an earlier control.
        /// </summary>
        private int controlWidth;
        private int controlHeight;
        private int labelWidth;
        private int labelHeight;
        /// <summary>
        /// TAB attribute; a control without TAB keeps the tab index of the previous control.
        /// </summary>
        private int tabOrder;
        /// <summary>
        /// Spacer resource of the current control as an integer, or 0 when the resource string is
        /// empty.
        /// </summary>
        private int spacerValue;
        /// <summary>
        /// During a layout pass these hold the widest label and the widest paired control. Both are
        /// reset at the start of each layout call.
        /// </summary>
        private int maxLeftValue;
        private int maxRightValue;
        /// <summary>
        /// Gap in pixels. The layouts add it twice per row, so consecutive rows sit 10 pixels apart
        /// beyond the taller of label and control.
        /// </summary>
        private const int MARGIN = 5;
        /// <summary>
        /// WILD_CHAR attribute. A non-empty value becomes the PasswordChar of grid edit boxes
        /// through Convert.ToChar, which requires exactly one character, and it is also passed to
        /// CreateEditBox.
        /// </summary>
        private string wildCharacter;
        /// <summary>
        /// CTRL_TXT_ALIGN and LBL_TXT_ALIGN values. "LEFT" and "RIGHT" align to that side and
        /// anything else centres; HandleControl uses "CENTER" when an attribute is absent.
        /// </summary>
        private string controlTextAlignment;
        private string labelTextAlignment;
        /// <summary>
        /// Scratch sums for the two layout methods, reset at the start of each call.
        /// </summary>
        private int panelHeight;
        private int panelWidth;
        /// <summary>
        /// Extra pixels added to a computed panel width.
        /// </summary>
        private const int WIDTH_CONSTRAINT = 20;
        private string currentBox;
        /// <summary>
        /// Source of captions, sizes, spacers and settings. It is given to the five-argument
        /// constructor and replaced by every XULEngineInit call.
        /// </summary>
        private resource_handler.CResourceHandler resourceManager;
        /// <summary>
        /// Built in step with treeNodes and holds the same text.
        /// </summary>
        private string treeNode;
        /// <summary>
        /// MULTIPLESELECT="Y" gives extended multi-selection in list boxes. A control without the
        /// attribute keeps the previous control's setting.
        /// </summary>
        private bool isMultipleSelection;
        /// <summary>
        /// Name of the tree node whose PARENT_NODE is empty.
        /// </summary>
        private string rootNode;
        /// <summary>
        /// PARENT_NODE of the tree node being processed; every search entry created inside that
        /// node records it.
        /// </summary>
        private string parentNode;
        /// <summary>
        /// ProcessFile clears it before each Process call. Process builds its tree entries in a
        /// local variable of the same name, not in this field.
        /// </summary>
        private string tempTreeNode;
        private string lastTreeNode;
        /// <summary>
        /// Captions from the mnuEditCut, mnuEditCopy, mnuEditPaste, mnuEditDelete and mnuEditUndo
        /// resources. XULEngineInit loads them, and they are passed to LoadMenuText of the
        /// edit-type controls.
        /// </summary>
        private string cut;
        private string copy;
        private string paste;
        private string delete;
        private string undo;
        /// <summary>
        /// Field-id document parsed from programmableIds after ProcessFile; GetIDs reads it.
        /// </summary>
        private System.Xml.XmlDocument controls;
        private DisposableArrayList tempNodes;
        /// <summary>
        /// Custom tree XML built once by ProcessFileCustomView and returned from this cache on
        /// later calls.
        /// </summary>
        private string customTreeViewNodes;
        /// <summary>
        /// SUB_FIELD1 to SUB_FIELD4 values of the current control, cleared at the start of each
        /// HandleControl call and passed to CreateIPAddress.
        /// </summary>
        private DisposableArrayList subFieldIds;
        /// <summary>
        /// XML text built during the walk. Each tree node element opens and closes a tag, and
        /// HandleControl writes an empty element for every applicable field id between them.
        /// CtrlCreation wraps it in &lt;Tree&gt; and parses it into controls.
        /// </summary>
        private string programmableIds;
        /// <summary>
        /// Element-name tree of controls.lmx without box tags, built by CreateDocument in each
        /// constructor; GetCustomViewIDs reads it.
        /// </summary>
        private System.Xml.XmlDocument controlsFile;
        bool isDisposed;
        /// <summary>
        /// UPPERCASE="Y" sets it, and any other value or a missing attribute clears it; it is
        /// passed to CreateEditBox.
        /// </summary>
        private bool isUpperCaseOnly;
        /// <summary>
        /// Folder that is joined with a backslash to controls.lmx, expert_view.lmx and to the file
        /// names of CP picture boxes.
        /// </summary>
        private string installPath;
        /// <summary>
        /// When key and iv are both non-empty, LoadXML and LoadDoc decrypt each file using their
        /// ASCII bytes before parsing.
        /// </summary>
        private string key;
        private string iv;
        /// <summary>
        /// Created anew by each XULEngineInit call; it holds one SEARCH element whose SEARCH_XML
        /// children describe the searchable controls. GetCurrentViewControlXML returns its content.
        /// </summary>
        private System.Xml.XmlDocument searchXMLDoc;

        #endregion Global Members

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CMainXULEngine"/> class.
        /// </summary>
        public CMainXULEngine()
        {
            // The fields are assigned before CreateDocument runs, and installPath must be set by
            // then because CreateDocument reads controls.lmx from it and throws when the file is
            // absent. key and iv stay empty here, so LoadXML takes its unencrypted branch. The
            // controller stays unset; only the five-argument constructor stores one.
            try
            {
                currentView = string.Empty;
                treeNodes = string.Empty;
                currentLanguage = string.Empty;
                header = string.Empty;
                label = string.Empty;
                tag = string.Empty;
                text = string.Empty;
                source = string.Empty;
                type = string.Empty;
                enabled = string.Empty;
                gridName = string.Empty;
                applicable = string.Empty;
                treeName = string.Empty;
                controlTextAlignment = string.Empty;
                labelTextAlignment = string.Empty;
                rootNode = string.Empty;
                parentNode = string.Empty;
                customTreeViewNodes = string.Empty;
                cut = copy = paste = delete = undo = string.Empty;
                storage = new DisposableArrayList();
                structGridControls = new DisposableArrayList();
                gridControls = new DisposableArrayList();
                vBox = null;
                hBox = null;
                currentViewDoc = null;
                templatePanel = null;
                xulCtrlCreate = null;
                isNegativeSign = false;
                tempArray = new System.Collections.ArrayList();
                allPanelsControls = new DisposableArrayList();
                allControls = new DisposableArrayList();
                vBox = new CXULVBox(false);
                hBox = new CXULHBox(false);
                templatePanel = new panel_template.CPanelTemplate();
                xulCtrlCreate = null;
                isRight2Left = false;
                isGrid = false;
                isReadOnly = false;
                isColHeader = false;
                isHorizontal = false;
                handle2Database = 0;
                length = 0;
                decimalValue = 0;
                controlWidth = 0;
                controlHeight = 0;
                labelWidth = 0;
                labelHeight = 0;
                tabOrder = 0;
                spacerValue = 0;
                maxLeftValue = 0;
                maxRightValue = 0;
                panelHeight = 0;
                panelWidth = 0;
                currentBox = string.Empty;
                resourceManager = null;
                treeNode = string.Empty;
                isMultipleSelection = false;
                tempTreeNode = string.Empty;
                lastTreeNode = string.Empty;
                tempNodes = new DisposableArrayList();
                subFieldIds = new DisposableArrayList();
                programmableIds = string.Empty;
                controls = new System.Xml.XmlDocument();
                isDisposed = false;
                isUpperCaseOnly = false;
                wildCharacter = string.Empty;
                key = string.Empty;
                iv = string.Empty;
                searchXMLDoc = null;
                // Without an install path, the files are read from the working folder.
                installPath = System.IO.Directory.GetCurrentDirectory();

                // controlsFile is built here and not in XULEngineInit, so GetControlIDs works
                // before any initialization.
                CreateDocument();

                if (tempArray == null || allPanelsControls == null || storage == null || vBox == null || hBox == null
                    || gridControls == null || templatePanel == null || structGridControls == null || controls == null || tempNodes == null
                    || subFieldIds == null)
                {
                    throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_INITIALIZATION_FAILED, this.GetType().ToString(), "CMainXULEngine", Environment.StackTrace);
                }

                // Example: FONT_SIZE 10 set earlier while TOPIC_FONT_SIZE is still 0 resets all
                // four values, so the 10 is lost too.
                if (FONT_FAMILY == null || FONT_SIZE <= 0 || TOPIC_FONT_SIZE <= 0 || TITLE_FONT_SIZE <= 0)
                {
                    FONT_FAMILY = "Arial Unicode MS";
                    FONT_SIZE = 8;
                    TOPIC_FONT_SIZE = 12;
                    TITLE_FONT_SIZE = 16;
                }
               
            }
            catch (custom_exception.CCustomException exc)
            {
                // Exceptions that already carry an engine error code pass through unchanged.
                throw exc;
            }
            catch (Exception exc)
            {
                // Any other exception gets the initialization error code placed before its Source,
                // as "code|source", unless CheckErrorIDExsists finds a code already there;
                // CCustomException.Rethrow then raises it again.
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    exc.Source = ((uint)errorCodes.xulENGINE_INITIALIZATION_FAILED).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CMainXULEngine"/> class.
        /// </summary>
        /// <param name="installationPath">The installation path.</param>
        /// <param name="encryptionKey">The encryption key.</param>
        /// <param name="encryptionIV">The encryption IV.</param>
        public CMainXULEngine(string installationPath,string encryptionKey,string encryptionIV)
        {
            // Same setup as the parameterless constructor, but with the given folder and the
            // decryption key and IV. All three are stored before CreateDocument, so controls.lmx
            // is decrypted when key and IV are both non-empty. An empty path is rejected before
            // any field is set.
            try
            {
                if (installationPath == string.Empty)
                {
                    throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_METHOD_INVALID_PARAMETERS, this.GetType().ToString(), "CMainXULEngine", Environment.StackTrace);
                }

                installPath = installationPath;
                currentView = string.Empty;
                treeNodes = string.Empty;
                currentLanguage = string.Empty;
                header = string.Empty;
                label = string.Empty;
                tag = string.Empty;
                text = string.Empty;
                source = string.Empty;
                type = string.Empty;
                enabled = string.Empty;
                gridName = string.Empty;
                applicable = string.Empty;
                treeName = string.Empty;
                controlTextAlignment = string.Empty;
                labelTextAlignment = string.Empty;
                rootNode = string.Empty;
                parentNode = string.Empty;
                customTreeViewNodes = string.Empty;
                cut = copy = paste = delete = undo = string.Empty;
                storage = new DisposableArrayList();
                structGridControls = new DisposableArrayList();
                gridControls = new DisposableArrayList();
                vBox = null;
                hBox = null;
                currentViewDoc = null;
                templatePanel = null;
                xulCtrlCreate = null;
                isNegativeSign = false;
                tempArray = new System.Collections.ArrayList();
                allPanelsControls = new DisposableArrayList();
                allControls = new DisposableArrayList();
                vBox = new CXULVBox(false);
                hBox = new CXULHBox(false);
                templatePanel = new panel_template.CPanelTemplate();
                xulCtrlCreate = null;
                isRight2Left = false;
                isGrid = false;
                isReadOnly = false;
                isColHeader = false;
                isHorizontal = false;
                handle2Database = 0;
                length = 0;
                decimalValue = 0;
                controlWidth = 0;
                controlHeight = 0;
                labelWidth = 0;
                labelHeight = 0;
                tabOrder = 0;
                spacerValue = 0;
                maxLeftValue = 0;
                maxRightValue = 0;
                panelHeight = 0;
                panelWidth = 0;
                currentBox = string.Empty;
                resourceManager = null;
                treeNode = string.Empty;
                isMultipleSelection = false;
                tempTreeNode = string.Empty;
                lastTreeNode = string.Empty;
                tempNodes = new DisposableArrayList();
                subFieldIds = new DisposableArrayList();
                programmableIds = string.Empty;
                controls = new System.Xml.XmlDocument();
                isDisposed = false;
                isUpperCaseOnly = false;
                wildCharacter = string.Empty;
                key = encryptionKey;
                iv = encryptionIV;
                searchXMLDoc = null;

                // Needs installPath, key and iv already assigned above.
                CreateDocument();

                if (tempArray == null || allPanelsControls == null || storage == null || vBox == null || hBox == null
                    || gridControls == null || templatePanel == null || structGridControls == null || controls == null || tempNodes == null
                    || subFieldIds == null)
                {
                    throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_INITIALIZATION_FAILED, this.GetType().ToString(), "CMainXULEngine", Environment.StackTrace);
                }

                if (FONT_FAMILY == null || FONT_SIZE <= 0 || TOPIC_FONT_SIZE <= 0 || TITLE_FONT_SIZE <= 0)
                {
                    FONT_FAMILY = "Arial Unicode MS";
                    FONT_SIZE = 8;
                    TOPIC_FONT_SIZE = 12;
                    TITLE_FONT_SIZE = 16;
                }
            }
            catch (custom_exception.CCustomException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    exc.Source = ((uint)errorCodes.xulENGINE_INITIALIZATION_FAILED).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CMainXULEngine"/> class.
        /// </summary>
        /// <param name="iController">The IController.</param>
        /// <param name="resourceMgr">The resource MGR.</param>
        /// <param name="installationPath">The installation path.</param>
        /// <param name="encryptionKey">The encryption key.</param>
        /// <param name="encryptionIV">The encryption IV.</param>
        public CMainXULEngine(Controller.IController iController, resource_handler.CResourceHandler resourceMgr,string installationPath,string encryptionKey,string encryptionIV)
        {
            // The only constructor that stores a controller, which the CP availability and image
            // lookups call. Unlike the other two, it checks the path after allocating the lists,
            // and it checks controller, resources and controlsFile after CreateDocument has
            // already parsed the control file.
            try
            {
                currentView = string.Empty;
                treeNodes = string.Empty;
                currentLanguage = string.Empty;
                header = string.Empty;
                label = string.Empty;
                tag = string.Empty;
                text = string.Empty;
                source = string.Empty;
                type = string.Empty;
                enabled = string.Empty;
                gridName = string.Empty;
                applicable = string.Empty;
                treeName = string.Empty;
                controlTextAlignment = string.Empty;
                labelTextAlignment = string.Empty;
                rootNode = string.Empty;
                parentNode = string.Empty;
                customTreeViewNodes = string.Empty;
                cut = copy = paste = delete = undo = string.Empty;
                allControls = new DisposableArrayList();
                storage = new DisposableArrayList();
                structGridControls = new DisposableArrayList();
                gridControls = new DisposableArrayList();
                vBox = null;
                hBox = null;
                currentViewDoc = null;
                templatePanel = null;
                xulCtrlCreate = null;
                isNegativeSign = false;
                tempArray = new System.Collections.ArrayList();
                allPanelsControls = new DisposableArrayList();
                vBox = new CXULVBox(false);
                hBox = new CXULHBox(false);
                templatePanel = new panel_template.CPanelTemplate();
                xulCtrlCreate = null;
                isRight2Left = false;
                isGrid = false;
                isReadOnly = false;
                isColHeader = false;
                isHorizontal = false;
                handle2Database = 0;
                length = 0;
                decimalValue = 0;
                controlWidth = 0;
                controlHeight = 0;
                labelWidth = 0;
                labelHeight = 0;
                tabOrder = 0;
                spacerValue = 0;
                maxLeftValue = 0;
                maxRightValue = 0;
                panelHeight = 0;
                panelWidth = 0;
                currentBox = string.Empty;
                treeNode = string.Empty;
                isMultipleSelection = false;
                tempTreeNode = string.Empty;
                lastTreeNode = string.Empty;
                tempNodes = new DisposableArrayList();
                subFieldIds = new DisposableArrayList();
                programmableIds = string.Empty;
                controls = new System.Xml.XmlDocument();
                isDisposed = false;
                isUpperCaseOnly = false;
                key = encryptionKey;
                iv = encryptionIV;
                searchXMLDoc = null;

                if (tempArray == null || allPanelsControls == null || storage == null || vBox == null || hBox == null
                    || gridControls == null || templatePanel == null || structGridControls == null || tempNodes == null
                    || subFieldIds == null || controls == null)
                {
                    throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_INITIALIZATION_FAILED, this.GetType().ToString(), "CMainXULEngine", Environment.StackTrace);
                }

                if (installationPath == string.Empty)
                {
                    throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_METHOD_INVALID_PARAMETERS, this.GetType().ToString(), "CMainXULEngine", Environment.StackTrace);
                }
                // installPath must be set before CreateDocument below reads controls.lmx from it.
                installPath = installationPath;
                controller = iController;
                resourceManager = resourceMgr;

                if (FONT_FAMILY == null || FONT_SIZE <= 0 || TOPIC_FONT_SIZE <= 0 || TITLE_FONT_SIZE <= 0)
                {
                    FONT_FAMILY = "Arial Unicode MS";
                    FONT_SIZE = 8;
                    TOPIC_FONT_SIZE = 12;
                    TITLE_FONT_SIZE = 16;
                }

                CreateDocument();

                // A null controller or resource handler is reported here with the initialization
                // error, after the control file has been parsed.
                if (controller == null || resourceManager == null || controlsFile == null)
                {
                    throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_INITIALIZATION_FAILED, this.GetType().ToString(), "CMainXULEngine", Environment.StackTrace);
                }
            }
            catch (custom_exception.CCustomException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    exc.Source = ((uint)errorCodes.xulENGINE_INITIALIZATION_FAILED).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
            }
        }

        #endregion Constructor

        #region Destructor

        /// <summary>
        /// Runs only when Dispose was not called, because Dispose suppresses finalization.
        /// Dispose(false) releases nothing and only marks the instance as disposed.
        /// </summary>
        ~CMainXULEngine()
        {
            Dispose(false);
        }

        #endregion Destructor

        #region IXULEngine Members

        /// <summary>
        /// XULs the engine init.
        /// </summary>
        /// <param name="currentView">The current view.</param>
        /// <param name="currentViewXML">The current view XML.</param>
        /// <param name="resource">The resource.</param>
        /// <param name="handleToDatabase">The handle to database.</param>
        public void XULEngineInit(string currentView, string currentViewXML, resource_handler.CResourceHandler resource, uint handleToDatabase)
        {
            // Must run before the panel, tree, grid and search getters return anything. Each call
            // rebuilds everything: validate, store handle and resources, read language, mirroring
            // and menu captions, dispose the previous run's lists, start new tree strings and a
            // new search document, check both files exist, load them, check the view's
            // TEMPLATEVERSION, then build.
            try
            {
                if (currentView == null || currentViewXML == null || resource == null)
                {
                    throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_METHOD_INVALID_PARAMETERS, this.GetType().ToString(), "XULEngineInit", Environment.StackTrace);
                }

                handle2Database = handleToDatabase;
                resourceManager = resource;

                currentLanguage = resourceManager.GetString("CURRENT_LANGUAGE");
                
                // Example: "1" selects right-to-left layout, while only "0" gives left-to-right.
                if (resourceManager.GetString("MIRRORED").Equals("0"))
                    isRight2Left = false;
                else
                    isRight2Left = true;

                cut = resourceManager.GetString("mnuEditCut");
                copy = resourceManager.GetString("mnuEditCopy");
                paste = resourceManager.GetString("mnuEditPaste");
                delete = resourceManager.GetString("mnuEditDelete");
                undo = resourceManager.GetString("mnuEditUndo");

                // Disposing the previous run's containers and controls keeps panels from an
                // earlier call out of the new lookups when the engine is initialized again.
                allPanelsControls.ClearAndDispose();
                allControls.ClearAndDispose();
                storage.ClearAndDispose();
                if (structGridControls != null)
                {
                    structGridControls.ClearAndDispose();
                }
                gridControls.ClearAndDispose();
                tempNodes.ClearAndDispose();
                subFieldIds.ClearAndDispose();

                // Only opening tags here; ProcessFile appends the closing </Tree> when it reaches
                // the end of TREE_NODE_TYPES.
                treeNodes = "<Tree>";
                treeNode = "<Tree>";
                programmableIds = string.Empty;

                XmlTextReader expert = null;
                // Search document layout: declaration, SEARCHXML root and one SEARCH element.
                // SetSearchXMLAttributes appends every SEARCH_XML entry under that SEARCH element,
                // which it finds as the root's first child.
                searchXMLDoc = new System.Xml.XmlDocument();
                XmlDeclaration declaration = searchXMLDoc.CreateXmlDeclaration("1.0", "utf-8", string.Empty);
                XmlElement element = searchXMLDoc.CreateElement("SEARCHXML");
                searchXMLDoc.AppendChild(element);
                searchXMLDoc.InsertBefore(declaration, element);

                XmlNode node = searchXMLDoc.CreateNode(XmlNodeType.Element, "SEARCH", string.Empty);
                searchXMLDoc.DocumentElement.AppendChild(node);

                // A missing view file is reported as a missing control file for Basic_View and
                // Expert_View, and as a missing custom file for any other view name.
                if (System.IO.File.Exists(currentViewXML) == false)
                {
                    if (currentView.Equals("Basic_View") == true || currentView.Equals("Expert_View") == true)
                    {
                        throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_CONTROL_FILE_NOT_FOUND, this.GetType().ToString(), "XULEngineInit", Environment.StackTrace);
                    }
                    else
                    {
                        throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_CUSTOM_FILE_NOT_FOUND, this.GetType().ToString(), "XULEngineInit", Environment.StackTrace);
                    }
                }

                // controls.lmx must be in the install folder; its path is built with a backslash
                // separator.
                if (System.IO.File.Exists(installPath + "\\controls.lmx") == false)
                {
                    throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_CONTROL_FILE_NOT_FOUND, this.GetType().ToString(), "XULEngineInit", Environment.StackTrace);
                }

                // LoadXML returns an open reader. MoveToContent skips the declaration and other
                // leading nodes, so CtrlCreation starts on the CONTROLS element.
                this.LoadXML(installPath + "\\controls.lmx", ref expert);
                expert.MoveToContent();

                // The view must be loaded before CtrlCreation, because ControlVisible searches
                // this document for every field id during the build.
                LoadDoc(currentViewXML);
                System.Xml.XmlElement root = currentViewDoc.DocumentElement;
                // View templates newer than version 1 are refused, which matches the value
                // GetViewVersion reports.
                int templateVersion = System.Convert.ToInt32(root.GetAttribute("TEMPLATEVERSION"));
                if (templateVersion > 1)
                {
                    throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_VIEW_INVALID, this.GetType().ToString(), "XULEngineInit", Environment.StackTrace);
                }

                CtrlCreation(currentView, isRight2Left, expert);
                expert.Close();
            }
            catch (custom_exception.CCustomException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                // Failures without an engine code are tagged as initialization failures, whichever
                // step above raised them.
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    exc.Source = ((uint)errorCodes.xulENGINE_XULENGINEINIT_FAILED).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
            }
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public void Close()
        {
            // Same as Dispose: the lists are cleared and disposed, and a second call does nothing.
            Dispose();
        }

        /// <summary>
        /// Gets the tree node.
        /// </summary>
        /// <param name="tNodes">The t nodes.</param>
        public void GetTreeNode(ref string tNodes)
        {
            try
            {
                // Returns the string from the last XULEngineInit, for example
                // "<Tree><TreeNode><NodeID>NODE_A</NodeID><NodeParent></NodeParent></TreeNode></Tree>".
                // Before any initialization it is an empty string.
                tNodes = treeNodes;
            }
            catch (custom_exception.CCustomException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    // Errors here are tagged with the tree-node-not-found code.
                    exc.Source = ((uint)errorCodes.xulENGINE_TREENODE_NOT_FOUND).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
            }
        }

        /// <summary>
        /// Paints the panel.
        /// </summary>
        /// <param name="currentTreeNode">The current tree node.</param>
        /// <param name="panel">The panel.</param>
        public void PaintPanel(string currentTreeNode, ref System.Windows.Forms.Panel panel)
        {
            // Checked outside the try block, so this invalid-parameter exception is thrown exactly
            // as created.
            if (currentTreeNode == null || panel == null)
            {
                throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_METHOD_INVALID_PARAMETERS, this.GetType().ToString(), "PaintPanel", Environment.StackTrace);
            }

            try
            {
                // Linear search of the per-node panels. Node names are compared exactly and
                // case-sensitively, and the first match replaces the caller's panel reference.
                for (int i = 0; i < allControls.Count; i++)
                {
                    CControlContainer temp = (CControlContainer)allControls[i];
                    if (temp.controlContainerTreenode.Equals(currentTreeNode) == true)
                    {
                        panel = temp.controlContainerPanel;
                        return;
                    }
                }

                // When no node matches, a caller panel whose exact type is CPanelTemplate is left
                // in place and the method returns quietly. Any other panel type, subclasses
                // included since FullName is compared, raises the panel-not-found error.
                if (panel.GetType().FullName != "panel_template.CPanelTemplate")
                {
                    throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_PANEL_NOT_FOUND, this.GetType().ToString(), "PaintPanel", Environment.StackTrace);
                }



            }
            catch (custom_exception.CCustomException exc)
            {
                throw exc;
            }

            catch (Exception exc)
            {
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    // Non-engine failures here carry the panel-invalid code.
                    exc.Source = ((uint)errorCodes.xulENGINE_PANEL_INVALID).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
            }
        }

        /// <summary>
        /// Gets the programmable I ds.
        /// </summary>
        /// <param name="currentTreeNode">The current tree node.</param>
        /// <param name="id">The id.</param>
        public void GetProgrammableIDs(string currentTreeNode, ref string[] id)
        {
            try
            {
                if (currentTreeNode == null)
                {
                    throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_METHOD_INVALID_PARAMETERS, this.GetType().ToString(), "GetProgrammableIDs", Environment.StackTrace);
                }

                // Reads the field-id document built during XULEngineInit; GetIDs decides which
                // names are left out.
                id = GetIDs(currentTreeNode);
            }
            catch (custom_exception.CCustomException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    exc.Source = ((uint)errorCodes.xulENGINE_IDS_NOT_FOUND_FOR_TREENODE).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
            }

        }

        /// <summary>
        /// Gets the grid controls.
        /// </summary>
        /// <param name="fieldId">The field id.</param>
        /// <param name="list">The list.</param>
        public void GetGridControls(string fieldId, ref System.Collections.ArrayList list)
        {
            try
            {
                if (fieldId == null || list == null)
                {
                    throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_METHOD_INVALID_PARAMETERS, this.GetType().ToString(), "GetGridControls", Environment.StackTrace);
                }

                // Grids are found by the field id of their own control, and the caller's list
                // reference is replaced by the matching container's storage list. When no grid
                // matches, list keeps the caller's value.
                for (int i = 0; i < gridControls.Count; i++)
                {
                    CGridControlContainer temp = (CGridControlContainer)gridControls[i];
                    if (temp.gridName.Equals(fieldId) == true)
                    {
                        list = temp.storage.List;
                        return;
                    }
                }
                if (list == null)
                {
                    throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_GRIDCONTROLS_NOT_FOUND, this.GetType().ToString(), "GetGridControls", Environment.StackTrace);
                }

            }
            catch (custom_exception.CCustomException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    // Tagged with the grid-controls failure code when no engine code is present.
                    exc.Source = ((uint)errorCodes.xulENGINE_GET_GRIDCONTROLS_FAILED).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
            }
        }

        /// <summary>
        /// Gets the expert tree view.
        /// </summary>
        /// <param name="treenodes">The treenodes.</param>
        public void GetExpertTreeView(ref string treenodes)
        {
            try
            {
                // The tree is built on the first call and cached, so later calls, even after
                // another XULEngineInit, return the same string.
                treenodes = ProcessFileCustomView();
            }
            catch (custom_exception.CCustomException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    // Parse failures of the custom tree are tagged with their own code.
                    exc.Source = ((uint)errorCodes.xulENGINE_CUSTOM_TREEVIEW_PARSE_FAILED).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
            }
        }

        /// <summary>
        /// Gets the control I ds.
        /// </summary>
        /// <param name="currentTreeNode">The current tree node.</param>
        /// <param name="id">The id.</param>
        public void GetControlIDs(string currentTreeNode, ref string[] id)
        {
            try
            {
                if (currentTreeNode == null)
                {
                    throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_METHOD_INVALID_PARAMETERS, this.GetType().ToString(), "GetControlIDs", Environment.StackTrace);
                }

                // Uses controlsFile from the constructor, so this works before XULEngineInit.
                id = GetCustomViewIDs(currentTreeNode);
            }
            catch (custom_exception.CCustomException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    exc.Source = ((uint)errorCodes.xulENGINE_CUSTOM_IDS_NOT_FOUND_FOR_TREENODE).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
            }
        }

        /// <summary>
        /// Gets the view version.
        /// </summary>
        /// <param name="version">The version.</param>
        public void GetViewVersion(ref int version)
        {
            try
            {
                // Fixed at 1, the highest TEMPLATEVERSION that XULEngineInit, CtrlCreation and
                // ProcessFileCustomView accept.
                version = 1;
            }
            catch (custom_exception.CCustomException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    exc.Source = ((uint)errorCodes.xulENGINE_VIEW_VERSION_NOT_FOUND).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
            }
        }

        /// <summary>
        /// Gets the expert view.
        /// </summary>
        /// <param name="xml">The XML.</param>
        public void GetExpertView(ref System.Xml.XmlDocument xml)
        {
            try
            {
                System.Xml.XmlTextReader expert = null;
                // expert_view.lmx goes through LoadXML, so the same key and IV decide whether it
                // is decrypted. The caller's document must already exist, because it is loaded in
                // place.
                LoadXML(installPath + "\\expert_view.lmx", ref expert);
                xml.Load(expert);
                expert.Close();
            }
            catch (custom_exception.CCustomException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    exc.Source = ((uint)errorCodes.xulENGINE_PARSE_FAILED_FOR_EXPERT_VIEW).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
            }
        }

        /// <summary>
        /// Determines whether [is valid node] [the specified current tree node].
        /// </summary>
        /// <param name="currentTreeNode">The current tree node.</param>
        /// <param name="valid">if set to <c>true</c> [valid].</param>
        public void IsValidNode(string currentTreeNode, ref bool valid)
        {
            if (currentTreeNode == null)
            {
                throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_METHOD_INVALID_PARAMETERS, this.GetType().ToString(), "IsValidNode", Environment.StackTrace);
            }
            try
            {
                // valid starts false and becomes true only when a kept node's panel has exactly
                // this name. Nodes that Process dropped for lacking content report false.
                valid = false;
                for (int i = 0; i < allControls.Count; i++)
                {
                    CControlContainer temp = (CControlContainer)allControls[i];
                    if (temp.controlContainerTreenode.Equals(currentTreeNode) == true)
                    {
                        valid = true; return;
                    }
                }
            }
            catch (custom_exception.CCustomException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    exc.Source = ((uint)errorCodes.xulENGINE_CHECK_TREENODE_VALIDITY_FAILED).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
            }
        }

        /// <summary>
        /// Gets the current view control XML.
        /// </summary>
        /// <param name="xmlBuffer">The XML buffer.</param>
        public void GetCurrentViewControlXML(ref string xmlBuffer)
        {
            // Returns the SEARCH element and its SEARCH_XML entries as markup. searchXMLDoc is
            // created by XULEngineInit, so a call needs an earlier initialization.
            xmlBuffer = searchXMLDoc.DocumentElement.InnerXml;
        }

        #endregion IXULEngine Members

        #region Private Methods

        /// <summary>
        /// LoadXML Function
        /// </summary>
        /// <param name="file"></param>
        /// <param name="doc"></param>
        private void LoadXML(string file, ref System.Xml.XmlTextReader doc)
        {
            // The caller owns the reader returned through doc and must Close it.
            try
            {
                // With key and IV both non-empty, DecryptFile turns the file into one string using
                // their ASCII bytes, and the reader parses that string from memory. Otherwise the
                // reader opens the file by path.
                if (key != string.Empty && iv != string.Empty)
                {
                    secure.ISecure encDec = new secure.CEncodeDecode();
                    string xmlBuffer = string.Empty;
                    encDec.DecryptFile(file, ref xmlBuffer, System.Text.Encoding.ASCII.GetBytes(key), System.Text.Encoding.ASCII.GetBytes(iv));
                    doc = new System.Xml.XmlTextReader(new System.IO.StringReader(xmlBuffer));
                    if (doc == null)
                    {
                        throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_INVALID_XML_FILE, this.GetType().ToString(), "LoadXML", Environment.StackTrace);
                    }
                    // With no resolver, the reader does not fetch external resources, such as
                    // DTDs, named in the file.
                    doc.XmlResolver = null;
                }
                else
                {
                    doc = new System.Xml.XmlTextReader(file);
                    if (doc == null)
                    {
                        throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_INVALID_XML_FILE, this.GetType().ToString(), "LoadXML", Environment.StackTrace);
                    }
                    doc.XmlResolver = null;
                }
            }
            catch (custom_exception.CCustomException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    // Any failure to open or decrypt is tagged as an invalid XML file.
                    exc.Source = ((uint)errorCodes.xulENGINE_INVALID_XML_FILE).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
            }
        }

        /// <summary>
        /// LoadDoc Function
        /// </summary>
        /// <param name="doc"></param>
        private void LoadDoc(string doc)
        {
            try
            {
                // currentViewDoc is replaced before loading, so a failed load leaves an empty
                // document rather than the previous view.
                currentViewDoc = new XmlDocument();
                XmlTextReader reader = null;
                if (key != string.Empty && iv != string.Empty)
                {
                    secure.ISecure encDec = new secure.CEncodeDecode();
                    string xmlBuffer = string.Empty;
                    encDec.DecryptFile(doc, ref xmlBuffer, System.Text.Encoding.ASCII.GetBytes(key), System.Text.Encoding.ASCII.GetBytes(iv));
                    reader = new System.Xml.XmlTextReader(new System.IO.StringReader(xmlBuffer));
                }
                else
                {
                    reader = new System.Xml.XmlTextReader(doc);
                }
                // Set before Load so the view is parsed without resolving external resources.
                reader.XmlResolver = null;

                currentViewDoc.Load(reader);
                // Load has read the whole document into memory, so the reader can be closed at
                // once.
                reader.Close();

                if (currentViewDoc == null)
                {
                    throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_CURRENT_VIEW_FILE, this.GetType().ToString(), "LoadDoc", Environment.StackTrace);
                }
            }
            catch (custom_exception.CCustomException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    exc.Source = ((uint)errorCodes.xulENGINE_CURRENT_VIEW_FILE).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
            }
        }

        /// <summary>
        /// Method that processes the controls xml file and creates
        /// the required controls.
        /// </summary>
        /// <param name="currentView"></param>
        /// <param name="isRight2Left"></param>
        /// <param name="expert"></param>
        private void CtrlCreation(string currentView, bool isRight2Left, System.Xml.XmlTextReader expert)
        {
            // A fresh factory for each run. It is created before the try, so it is assigned even
            // when reading fails below.
            xulCtrlCreate = new CXULCtrlCreate();

            try
            {
                this.currentView = currentView;
                // Whitespace nodes are dropped so that each Read lands on an element, text or end
                // tag, which the Name and NodeType checks in Process and the box handlers rely on.
                expert.WhitespaceHandling = WhitespaceHandling.None;
                // The reader must sit on a CONTROLS start tag that has at least one attribute. A
                // TEMPLATEVERSION above 1 is refused, while a missing TEMPLATEVERSION is accepted.
                if (expert.IsStartElement("CONTROLS") && expert.HasAttributes == true)
                {
                    if (expert.GetAttribute("TEMPLATEVERSION") != null)
                    {
                        System.Int32 templateVersion = Convert.ToInt32(expert.GetAttribute("TEMPLATEVERSION"));
                        if (templateVersion > 1)
                        {
                            throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_TEMPLATE_VERSION_INVALID, this.GetType().ToString(), "CtrlCreation", Environment.StackTrace);
                        }

                    }

                    // The first child of CONTROLS must be TREE_NODE_TYPES; anything else fails
                    // with the processing error.
                    expert.Read();
                    if (expert.IsStartElement() && expert.Name.Equals("TREE_NODE_TYPES"))
                    {
                        // ProcessFile appends tags for every tree node and applicable field id
                        // between these wrappers, and LoadXml then parses the result. Example:
                        // "<Tree><NODE_A><F1/><F2/></NODE_A></Tree>".
                        programmableIds += "<Tree>";
                        ProcessFile(ref expert);
                        programmableIds += "</Tree>";

                        this.controls.LoadXml(programmableIds);
                    }
                    else
                    {
                        throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_XML_PROCESSING_FAILED, this.GetType().ToString(), "CtrlCreation", Environment.StackTrace);
                    }
                }
                else
                {
                    throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_XML_PROCESSING_FAILED, this.GetType().ToString(), "CtrlCreation", Environment.StackTrace);
                }
            }
            catch (custom_exception.CCustomException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    // Failures below the top level that carry no code are tagged as
                    // control-creation failures.
                    exc.Source = ((uint)errorCodes.xulENGINE_CTRLCREATION_FAILED).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
            }
        }

        /// <summary>
        /// This function processes the Controls.xml file and
        /// creates all the different panels which make the xul
        /// panels.
        /// </summary>
        /// <param name="expert"></param>
        private void ProcessFile(ref System.Xml.XmlTextReader expert)
        {
            try
            {
                // Each Read moves to the next top-level node inside TREE_NODE_TYPES, and Process
                // reads on through that node's end tag. The loop stops at </TREE_NODE_TYPES> or at
                // end of input, where both tree strings are closed.
                while (expert.Read())
                {
                    tempTreeNode = string.Empty;
                    if (expert.EOF == true || (expert.NodeType == XmlNodeType.EndElement && expert.Name.Equals("TREE_NODE_TYPES")))
                    {
                        this.treeNodes += "</Tree>";
                        this.treeNode += "</Tree>";
                        break;
                    }
                    // Each top-level node starts with no panel and uses its own name as the
                    // end-tag name that stops its recursion.
                    Process(ref expert, expert.Name, null, string.Empty,expert.Name);                    
                }
            }
            catch (custom_exception.CCustomException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    exc.Source = ((uint)errorCodes.xulENGINE_PROCESSFILE_FAILED).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
            }
        }


        /// <summary>
        /// Function that processes the xml nde depending on the type
        /// </summary>
        /// <param name="expert"></param>
        /// <param name="name"></param>
        /// <param name="cpanel"></param>
        /// <param name="treeNode"></param>
        /// <param name="treeNodeName"></param>
        private bool Process(ref System.Xml.XmlTextReader expert, string name,panel_template.CPanelTemplate cpanel, string treeNode,string treeNodeName)
        {
             try
            {
                // Returns true when the node is kept, that is when it or any descendant has
                // controls or when it is the root. A kept node adds its panel to allControls and
                // its tree entry to both tree strings.
                String parentNodeName = string.Empty;
                bool anyChildKept = false;
                bool childKept = false;
                // tempTreeNode here is a local that hides the field of the same name. It ends up
                // either empty or holding this node's <TreeNode> entry.
                string tempTreeNode = treeNode;
                bool isNestedVBox = false;
                bool cpanelControlExists = false;
                tempTreeNode = string.Empty;


                if (expert.NodeType == XmlNodeType.Element)
                {
                    // Opens this node's element in the field-id XML. HandleControl adds field ids
                    // inside it while the box is read, and child nodes nest inside it before it is
                    // closed.
                    programmableIds = programmableIds + "<" + name + ">";
                    if (expert.HasAttributes == true)
                    {
                        // A tree node element needs PARENT_NODE, LAYOUT and TREE_NODE. An empty
                        // PARENT_NODE marks the root, which is kept even without content.
                        if (expert.GetAttribute("PARENT_NODE") != null && expert.GetAttribute("LAYOUT") != null && expert.GetAttribute("TREE_NODE") != null)
                        {
                            parentNodeName = expert.GetAttribute("PARENT_NODE");
                            this.parentNode = parentNodeName;
                            if (parentNodeName == string.Empty)
                            {
                                rootNode = name;
                            }
                            treeName = name;
                            string treeNodeValue = expert.GetAttribute("TREE_NODE");
                            // Example: NODE_B with PARENT_NODE "NODE_A" and TREE_NODE "Y" produces
                            // "<TreeNode><NodeID>NODE_B</NodeID><NodeParent>NODE_A</NodeParent></TreeNode>".
                            // Any other TREE_NODE value leaves no entry, though the panel is still
                            // built.
                            if (treeNodeValue == "Y")
                            {
                                tempTreeNode += @"<TreeNode>";
                                tempTreeNode = tempTreeNode + @"<NodeID>" + expert.Name;
                                tempTreeNode = tempTreeNode + @"</NodeID><NodeParent>" + parentNodeName + @"</NodeParent></TreeNode>";

                            }
                        }
                        else
                        {
                            throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_XML_PROCESSING_FAILED, this.GetType().ToString(), "Process", Environment.StackTrace);
                        }

                        // Moves to the node's first child, which must carry attributes. An XULVBOX
                        // or XULHBOX there builds the node's panel; any other name leaves the
                        // panel unset.
                        expert.Read();

                        if (expert.HasAttributes == true)
                        {
                            switch (expert.Name)
                            {
                                case "XULVBOX":
                                    CXULVBox tempV = new CXULVBox(isRight2Left);
                                    cpanel = HandleVBox(ref expert, ref tempV, ref isNestedVBox);
                                    // Trailing TOPIC controls are removed from the end until the
                                    // first control whose name does not end in TOPIC. Example:
                                    // [F1, A_TOPIC, B_TOPIC] becomes [F1].
                                    for (int i = cpanel.Controls.Count - 1; i >= 0; i--)
                                    {
                                        if (cpanel.Controls[i].Name.EndsWith("TOPIC") == false)
                                            break;
                                        cpanel.Controls.RemoveAt(i);
                                    }

                                    this.currentBox = string.Empty;
                                    break;

                                case "XULHBOX":
                                    CXULHBox tempH = new CXULHBox(isRight2Left);
                                    cpanel = HandleHBox(ref expert, ref tempH);
                                    for (int i = cpanel.Controls.Count - 1; i >= 0; i--)
                                    {
                                        if (cpanel.Controls[i].Name.EndsWith("TOPIC") == false)
                                            break;
                                        cpanel.Controls.RemoveAt(i);
                                    }
                                    break;
                            }

                        }
                        else
                        {
                            throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_XML_PROCESSING_FAILED, this.GetType().ToString(), "Process", Environment.StackTrace);
                        }

                    }
                    else
                    {
                        throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_XML_PROCESSING_FAILED, this.GetType().ToString(), "Process", Environment.StackTrace);
                    }
                }
                else if (expert.Name == name && expert.NodeType == XmlNodeType.EndElement && expert.Name == treeNodeName)
                {
                    // Reached on this node's own end tag before any box was read. Nothing was
                    // built, so the node reports no content.
                    return anyChildKept;
                }

                // Steps past the box's end tag; any elements that follow inside the node are child
                // tree nodes and are processed recursively.
                expert.Read();

                while (expert.NodeType == XmlNodeType.Element)
                {
                    childKept = Process(ref expert, expert.Name, cpanel, treeNode,treeNodeName);
                    // The flag is an OR over the children: once any child returns true it stays
                    // true. A node with no controls of its own is therefore still kept when any
                    // descendant has content.
                    anyChildKept = anyChildKept ? true : childKept;
                    expert.Read();
                }

                programmableIds = programmableIds + "</" + name + ">";

                // Setting AutoScrollMinSize to the built size makes the panel scroll when it is
                // shown in a smaller host.
                cpanel.BackColor = SystemColors.Window;
                cpanel.AutoScroll = true;
                cpanel.BorderStyle = BorderStyle.Fixed3D;
                cpanel.AutoScrollMinSize = new Size(cpanel.Width, cpanel.Height);

                // Pairs the built panel with the node name for PaintPanel and IsValidNode.
                container = new CControlContainer(cpanel, name);

                if (cpanel.Controls.Count > 0)
                {
                    cpanelControlExists = true;
                }
                else
                {
                    cpanelControlExists = false;
                }
                // A panel whose only control is a sub-panel whose first control is a TITLE counts
                // as empty. A node holding just a title is therefore dropped unless a child or the
                // root rule keeps it.
                if (cpanel.Controls.Count == 1 && cpanel.Controls[0].GetType().ToString().Equals("panel_template.CPanelTemplate") && cpanel.Controls[0].Controls[0].Name.EndsWith("TITLE"))
                {
                    cpanelControlExists = false;
                }

                if (anyChildKept == true || cpanelControlExists == true || (parentNodeName.Equals(string.Empty)))
                {
                    // Appended after the children were processed, so child entries come before the
                    // parent in allControls and in the tree strings. Example: parent P with child
                    // C yields C's <TreeNode> entry first.
                    this.allControls.Add(container);
                    treeNodes += tempTreeNode;
                    this.treeNode += tempTreeNode;
                    return true; //to notify that the control within this node has some processed data
                }

                return false; //to notify that the node has no data.

            }
            catch (custom_exception.CCustomException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    // Failures inside a node carry the process-failed code.
                    exc.Source = ((uint)errorCodes.xulENGINE_PROCESS_FAILED).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
                // The compiler needs a value on this path because it cannot tell whether Rethrow
                // returns.
                return false;
            }
        }

        /// <summary>
        /// Handles vertical boxes
        /// </summary>
        /// <param name="expert"></param>
        /// <param name="tempVBox"></param>
        /// <param name="isNestedVBox"></param>
        private panel_template.CPanelTemplate HandleVBox(ref System.Xml.XmlTextReader expert, ref CXULVBox tempVBox, ref bool isNestedVBox)
        {
            // Each call handles the node under the reader and then calls itself for the next node,
            // so recursion depth grows with the number of nodes in the box. vBoxCount and
            // hBoxCount on the panel count open boxes, and the method returns at a closing tag
            // once they are back to zero. isNestedVBox tells whether an XULVBOX start tag is the
            // box's own (false) or a nested one (true).
            try
            {

            // Nameless nodes such as comments are skipped to the next content node before the
            // checks below.
            if (expert.Name == string.Empty)
            {
                expert.MoveToContent();
            }

            // Closing XULVBOX: the queued child panels are placed first and the queued controls
            // below them, since both advance LocationY.
            if (expert.NodeType == XmlNodeType.EndElement && expert.Name.Equals("XULVBOX"))
            {
                if (tempVBox.panel.vBoxCount >= 1)
                {
                    tempVBox.panel.vBoxCount = tempVBox.panel.vBoxCount - 1;
                }

                this.ProcessPanels(ref tempVBox.panel, false);
                this.VboxControlLayout(ref tempVBox.panel);

                // All boxes opened on this panel are closed, so the panel is finished and goes
                // back to the caller.
                if (tempVBox.panel.vBoxCount == 0 && tempVBox.panel.hBoxCount == 0)
                {
                    // A box left with a single TOPIC control is emptied, and the topic's search
                    // entry removed, when that control has a Tag, and LocationY is wound back by
                    // the topic's height. With Tag "Label" the height is taken off a second time.
                    if (tempVBox.panel.Controls.Count == 1 && tempVBox.panel.Controls[0].Name.EndsWith("TOPIC"))
                    {

                        tempVBox.panel.LocationY = tempVBox.panel.LocationY - tempVBox.panel.Controls[0].Height;

                        if (tempVBox.panel.Controls[0].Tag != null)
                        {
                            this.RemoveSearchXmlElement(tempVBox.panel.Controls[0].Name);
                            if (tempVBox.panel.Controls[0].Tag.Equals("Label"))
                            {
                                tempVBox.panel.LocationY = tempVBox.panel.LocationY - tempVBox.panel.Controls[0].Height;
                                tempVBox.panel.Controls.Clear();

                            }
                            tempVBox.panel.Controls.Clear();
                        }



                    }
                    this.CleanUpPanel(ref tempVBox.panel);

                    return tempVBox.panel;
                }

                // An outer box is still open: clean up, step past the end tag and keep reading
                // into the same panel.
                this.CleanUpPanel(ref tempVBox.panel);
                expert.Read();

                isNestedVBox = true;
                // A box whose only control is a topic or a column header gives that height back
                // and is emptied.
                if (tempVBox.panel.Controls.Count == 1)
                {
                    if (tempVBox.panel.Controls[0].Name.EndsWith("TOPIC") == true || tempVBox.panel.Controls[0].Name.EndsWith("COLUMNHEADER") == true)
                    {
                        tempVBox.panel.LocationY = tempVBox.panel.LocationY - tempVBox.panel.Controls[0].Height;
                        tempVBox.panel.Controls.Clear();
                    }
                }
                tempVBox.panel = HandleVBox(ref expert, ref tempVBox, ref isNestedVBox);
                return tempVBox.panel;
            }
            else if (expert.NodeType == XmlNodeType.Element && expert.Name.Equals("XULVBOX"))
            {

                // First XULVBOX on this panel: its attributes configure the panel. OFFSET sets the
                // starting y, SPACER the shift ProcessPanels adds when placing this panel, and
                // HEADER="Y" tags it for the cleanup routines. Example: OFFSET="15" puts the first
                // row at y 15.
                if (isNestedVBox == false)
                {
                    tempVBox.panel.vBoxCount = tempVBox.panel.vBoxCount + 1;
                    tempVBox.SetLayout(expert.GetAttribute("LAYOUT"));
                    if (expert.GetAttribute("OFFSET") != null)
                    {
                        tempVBox.panel.offset = Convert.ToInt32(expert.GetAttribute("OFFSET"));
                        tempVBox.panel.LocationY = tempVBox.panel.offset;
                    }

                    if (expert.GetAttribute("SPACER") != null)
                    {
                        tempVBox.panel.spacer = Convert.ToInt32(expert.GetAttribute("SPACER"));
                    }


                    if (expert.GetAttribute("HEADER") != null)
                    {
                        if (expert.GetAttribute("HEADER").Equals("Y"))
                        {
                            tempVBox.panel.Tag = "HEADER";
                        }
                    }
                    tempVBox.SetBorderStyle(expert.GetAttribute("BORDER"));
                    expert.Read();

                    // From here on an XULVBOX start tag is treated as a nested box, not this
                    // panel's own.
                    isNestedVBox = true;

                    tempVBox.panel = HandleVBox(ref expert, ref tempVBox, ref isNestedVBox);

                    return tempVBox.panel;
                }
                else
                {
                    // Nested XULVBOX: controls queued so far are laid out first so they sit above
                    // the nested box. The nested box is then built on its own panel by a recursive
                    // call that reads through its end tag.
                    tempVBox.panel.vBoxCount = tempVBox.panel.vBoxCount + 1;
                    isNestedVBox = false;
                    this.VboxControlLayout(ref tempVBox.panel);

                    CXULVBox newPanel = new CXULVBox(isRight2Left);

                    newPanel.panel = HandleVBox(ref expert, ref newPanel, ref isNestedVBox);

                    // Both counts are brought back down after the nested box returns; the guards
                    // keep them from dropping below zero.
                    if (tempVBox.panel.vBoxCount > 0)
                        tempVBox.panel.vBoxCount = tempVBox.panel.vBoxCount - 1;

                    if (newPanel.panel.vBoxCount > 0)
                        newPanel.panel.vBoxCount = newPanel.panel.vBoxCount - 1;

                    // An empty nested box is dropped. Otherwise it is queued in storage, and
                    // ProcessPanels places it at once at the current y.
                    if (newPanel.panel.Controls.Count > 0)
                    {
                        this.storage.Add(newPanel.panel);
                        tempVBox.panel.Dock = DockStyle.None;
                        this.ProcessPanels(ref tempVBox.panel, false);
                    }

                    expert.Read();
                    isNestedVBox = true;
                    tempVBox.panel = HandleVBox(ref expert, ref tempVBox, ref isNestedVBox);
                    return tempVBox.panel;
                }

            }
            else if (expert.NodeType == XmlNodeType.Element && expert.Name.Equals("XULHBOX"))
            {

                // A nested horizontal box follows the same pattern. HandleHBox builds it on its
                // own panel and returns after reading its end tag.
                tempVBox.panel.hBoxCount = tempVBox.panel.hBoxCount + 1;
                this.VboxControlLayout(ref tempVBox.panel);

                CXULHBox tempHBox = new CXULHBox(isRight2Left);

                tempHBox.panel = HandleHBox(ref expert, ref tempHBox);

                tempVBox.panel.hBoxCount = tempVBox.panel.hBoxCount - 1;

                // A box holding only a PictureBox is dropped, as is an empty one; any other box is
                // queued and placed.
                if (tempHBox.panel.Controls.Count > 0)
                {
                    if (tempHBox.panel.Controls.Count == 1)
                    {
                        if (!(tempHBox.panel.Controls[0].GetType().FullName.Equals("System.Windows.Forms.PictureBox")))
                        {
                            this.storage.Add(tempHBox.panel);
                            this.ProcessPanels(ref tempVBox.panel, false);
                        }
                    }
                    else
                    {
                        this.storage.Add(tempHBox.panel);
                        this.ProcessPanels(ref tempVBox.panel, false);
                    }
                }

                expert.Read();
                isNestedVBox = true;
                tempVBox.panel = HandleVBox(ref expert, ref tempVBox, ref isNestedVBox);
                return tempVBox.panel;
            }
            else if (expert.NodeType == XmlNodeType.EndElement && expert.Name.Equals("XULHBOX"))
            {
                // End of a horizontal box met in vertical mode. When no horizontal box is left
                // open, the panel is returned. Otherwise reading continues with the flag false, so
                // a following XULVBOX start counts as this panel's own.
                tempVBox.panel.hBoxCount = tempVBox.panel.hBoxCount - 1;
                this.VboxControlLayout(ref tempVBox.panel);

                if (tempVBox.panel.hBoxCount == 0)
                {
                    return tempVBox.panel;
                }

                expert.Read();
                isNestedVBox = false;
                tempVBox.panel = HandleVBox(ref expert, ref tempVBox, ref isNestedVBox);
                return tempVBox.panel;

            }
            else if (expert.Name.Equals("CONTROL"))
            {
                // Controls in a vertical box are created in vertical mode. HandleControl consumes
                // the whole CONTROL element, so the reader is already on the next node.
                isHorizontal = false;
                this.HandleControl(ref expert, ref tempVBox.panel);
                expert.MoveToContent();
                isNestedVBox = true;
                tempVBox.panel = HandleVBox(ref expert, ref tempVBox, ref isNestedVBox);
                return tempVBox.panel;
            }
            else if (expert.Name.Equals("XULGRID"))
            {

                // Dangling topics and headers are removed before the grid is added. HandleGrid
                // reads through the XULGRID end tag, and the panel is returned when no vertical
                // box remains open.
                this.CleanUpPanel(ref tempVBox.panel);
                tempVBox.panel = HandleGrid(ref expert, ref tempVBox.panel);
                this.VboxControlLayout(ref tempVBox.panel);
                if (tempVBox.panel.vBoxCount == 0)
                {
                    return tempVBox.panel;
                }

                isNestedVBox = true;
                tempVBox.panel = HandleVBox(ref expert, ref tempVBox, ref isNestedVBox);
                return tempVBox.panel;

            }
            else if (expert.Name.Equals("GROUPBOX"))
            {
                // A group box gathers the controls up to its end tag into an inner vertical panel.
                // The box is sized to that panel plus 20 in width and 25 in height.
                expert.Read();
                this.VboxControlLayout(ref tempVBox.panel);

                System.Windows.Forms.GroupBox groupBox = new GroupBox();
                CXULVBox xulvbox = new CXULVBox(isRight2Left);

                // Each HandleControl call consumes one CONTROL element, so the loop advances until
                // </GROUPBOX>.
                while (!(expert.Name.Equals("GROUPBOX") && expert.NodeType == XmlNodeType.EndElement))
                {
                    isHorizontal = false;
                    this.HandleControl(ref expert, ref xulvbox.panel);
                    expert.MoveToContent();

                }
                xulvbox.AdjustSize();
                VboxControlLayout(ref xulvbox.panel);
                groupBox.Width = xulvbox.panel.Width + 20;
                groupBox.Height = xulvbox.panel.Height + 25;
                // The inner panel sits at (10, 20) inside the group box.
                xulvbox.panel.Location = new Point(10, 20);
                if (xulvbox.panel.Controls.Count > 0)
                {
                    groupBox.Controls.Add(xulvbox.panel);
                    if (tempVBox.panel.Width < groupBox.Width)
                    {
                        tempVBox.panel.Width = groupBox.Width + 20;
                    }
                    // Centred horizontally at the current y. Example: panel width 300 and box
                    // width 200 give x 50. A panel narrower than the box is first widened to the
                    // box width plus 20. LocationY then moves down by the box height plus 10.
                    groupBox.Location = new Point((tempVBox.panel.Width - groupBox.Width) / 2, tempVBox.panel.LocationY);
                    groupBox.Anchor = AnchorStyles.Top;

                }
                if (groupBox.Controls.Count > 0)
                {
                    tempVBox.panel.Controls.Add(groupBox);
                    tempVBox.panel.LocationY = tempVBox.panel.LocationY + groupBox.Height + 10;
                    isNestedVBox = true;
                    tempVBox.AdjustSize();
                }
                expert.Read();
                tempVBox.panel = HandleVBox(ref expert, ref tempVBox, ref isNestedVBox);
                return tempVBox.panel;
            }
            // Any other node leaves the panel unchanged and ends this recursion.
            return tempVBox.panel;

            }
            catch (custom_exception.CCustomException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    // Box-building failures carry the box-creation code.
                    exc.Source = ((uint)errorCodes.xulENGINE_VARIOUS_BOX_CONTROL_CREATION_FAILED).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
                // The compiler needs a value on this path because it cannot tell whether Rethrow
                // returns.
                return null;
            }
        }

        /// <summary>
        /// Handles horizontal boxes
        /// </summary>
        /// <param name="expert"></param>
        /// <param name="tempHBox"></param>
        private panel_template.CPanelTemplate HandleHBox(ref System.Xml.XmlTextReader expert, ref CXULHBox tempHBox)
        {
            // Recursive like HandleVBox, but controls and child boxes go left to right. OFFSET
            // sets the starting x instead of y, every control is created in horizontal mode, and
            // the two counts decide when the box is finished.
            try
            {
            if (expert.Name == string.Empty)
            {
                expert.MoveToContent();
            }
            if (expert.NodeType == XmlNodeType.EndElement && expert.Name.Equals("XULHBOX"))
            {

                if (tempHBox.panel.hBoxCount >= 1)
                {
                    tempHBox.panel.hBoxCount = tempHBox.panel.hBoxCount - 1;
                }

                // AdjustSize runs before the child panels and controls are placed. The panel is
                // returned once no box of either kind remains open.
                tempHBox.AdjustSize();
                this.ProcessPanels(ref tempHBox.panel, true);
                this.HboxControlLayout(ref tempHBox.panel);

                if (tempHBox.panel.hBoxCount == 0 && tempHBox.panel.vBoxCount == 0)
                {
                    
                    return tempHBox.panel;
                }
                expert.Read();
                tempHBox.panel = HandleHBox(ref expert, ref tempHBox);
                return tempHBox.panel;
            }
            // The XULHBOX start tag is counted and configures the panel; BORDER is applied both
            // before and after the other attributes. Example: OFFSET="20" puts the first control
            // at x 20.
            if (expert.NodeType == XmlNodeType.Element && expert.Name.Equals("XULHBOX"))
            {
                tempHBox.panel.hBoxCount = tempHBox.panel.hBoxCount + 1;
                tempHBox.SetLayout(expert.GetAttribute("LAYOUT"));
                tempHBox.SetBorderStyle(expert.GetAttribute("BORDER"));

                if (expert.GetAttribute("OFFSET") != null)
                {
                    tempHBox.panel.offset = Convert.ToInt32(expert.GetAttribute("OFFSET"));
                    tempHBox.panel.LocationX = tempHBox.panel.offset;
                }

                if (expert.GetAttribute("SPACER") != null)
                {
                    tempHBox.panel.spacer = Convert.ToInt32(expert.GetAttribute("SPACER"));
                }


                if (expert.GetAttribute("HEADER") != null)
                {
                    if (expert.GetAttribute("HEADER").Equals("Y"))
                    {
                        tempHBox.panel.Tag = "HEADER";
                    }
                }
                tempHBox.SetBorderStyle(expert.GetAttribute("BORDER"));

                expert.Read();
                tempHBox.panel = HandleHBox(ref expert, ref tempHBox);
                return tempHBox.panel;
            }
            else if (expert.NodeType == XmlNodeType.Element && expert.Name.Equals("XULVBOX"))
            {

                // A new flag of false makes HandleVBox treat this XULVBOX start tag as its own
                // box. The built panel is queued and placed beside the others when it has
                // controls.
                tempHBox.panel.vBoxCount = tempHBox.panel.vBoxCount + 1;
                this.HboxControlLayout(ref tempHBox.panel);

                CXULVBox tempVBox = new CXULVBox(isRight2Left);
                Boolean isNestedVBox = false;

                tempVBox.panel = HandleVBox(ref expert, ref tempVBox, ref isNestedVBox);

                tempHBox.panel.vBoxCount = tempHBox.panel.vBoxCount - 1;

                if (tempVBox.panel.Controls.Count > 0)
                {
                    this.storage.Add(tempVBox.panel);
                    this.ProcessPanels(ref tempHBox.panel, true);
                }

                expert.Read();
                tempHBox.panel = HandleHBox(ref expert, ref tempHBox);
                return tempHBox.panel;
            }
            else if (expert.NodeType == XmlNodeType.EndElement && expert.Name.Equals("XULVBOX"))
            {
                // Closing XULVBOX in horizontal mode: the panel is returned once no vertical box
                // remains open.
                if (tempHBox.panel.vBoxCount >= 1)
                {
                    tempHBox.panel.vBoxCount = tempHBox.panel.vBoxCount - 1;
                }
                this.HboxControlLayout(ref tempHBox.panel);
                if (tempHBox.panel.vBoxCount == 0)
                {

                    return tempHBox.panel;

                }

                expert.Read();
                tempHBox.panel = HandleHBox(ref expert, ref tempHBox);
                return tempHBox.panel;
            }
            else if (expert.Name.Equals("CONTROL"))
            {
                // Controls in a horizontal box are created in horizontal mode and consumed whole
                // by HandleControl.
                isHorizontal = true;
                this.HandleControl(ref expert, ref tempHBox.panel);
                expert.MoveToContent();
                tempHBox.panel = HandleHBox(ref expert, ref tempHBox);
                return tempHBox.panel;
            }
            else if (expert.Name.Equals("XULGRID"))
            {
                // Grid columns are read through the XULGRID end tag, then reading continues in the
                // same box without a count check.
                tempHBox.panel = HandleGrid(ref expert, ref tempHBox.panel);
                tempHBox.panel = HandleHBox(ref expert, ref tempHBox);
                return tempHBox.panel;
            }
            else if (expert.Name.Equals("GROUPBOX"))
            {
                // A horizontal group box collects the controls up to its end tag into an inner
                // horizontal panel. The box is sized to that panel plus 20 in each direction.
                expert.Read();
                this.HboxControlLayout(ref tempHBox.panel);

                GroupBox groupBox = new GroupBox();
                CXULHBox xulhbox = new CXULHBox(isRight2Left);

                while (!(expert.Name.Equals("GROUPBOX") && expert.NodeType == XmlNodeType.EndElement))
                {
                    isHorizontal = true;
                    this.HandleControl(ref expert, ref xulhbox.panel);
                    expert.MoveToContent();
                }

                xulhbox.AdjustSize();
                HboxControlLayout(ref xulhbox.panel);
                groupBox.Width = xulhbox.panel.Width + 20;
                groupBox.Height = xulhbox.panel.Height + 20;

                xulhbox.panel.Location = new Point(0, 5);

                groupBox.Controls.Add(xulhbox.panel);

                // Placed 10 pixels right of and below the current position. Example: LocationX 0
                // and box width 120 put the box at x 10, and LocationX becomes 130.
                groupBox.Location = new Point(tempHBox.panel.LocationX + 10, tempHBox.panel.LocationY + 10);
                groupBox.Anchor = AnchorStyles.Top;

                tempHBox.panel.Controls.Add(groupBox);
                tempHBox.panel.LocationX = tempHBox.panel.LocationX + groupBox.Width + 10;
                expert.Read();
                tempHBox.panel = HandleHBox(ref expert, ref tempHBox);
            }
            return tempHBox.panel;

            }
            catch (custom_exception.CCustomException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    // Horizontal box failures carry their own code.
                    exc.Source = ((uint)errorCodes.xulENGINE_HORIZONTAL_BOX_CONTROL_CREATION_FAILED).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
                return null;
            }
        }

        /// <summary>
        /// Method that handles Grid
        /// </summary>
        /// <param name="expert"></param>
        /// <param name="panel"></param>
        private panel_template.CPanelTemplate HandleGrid(ref System.Xml.XmlTextReader expert, ref panel_template.CPanelTemplate panel)
        {
            try
            {
                if (expert.Name == string.Empty)
                {
                    expert.MoveToContent();
                }

                // End tag: column widths are summed and the grid control queued last, which the
                // start branch created, is widened to that sum plus 50. Example: columns of 60, 80
                // and 100 pixels give 290. The columns are then registered under gridName for
                // GetGridControls.
                if (expert.Name.Equals("XULGRID") && expert.NodeType == XmlNodeType.EndElement)
                {
                    int tempstructGridwidth = 0;
                    isGrid = false;
                    if (structGridControls.Count > 0)
                    {
                        gridcontainer = new CGridControlContainer(structGridControls, gridName);
                        for (int i = 0; i < structGridControls.Count; i++)
                        {
                            System.Windows.Forms.Control temp = (System.Windows.Forms.Control)structGridControls[i];
                            tempstructGridwidth += temp.Width;
                        }
                        if (allPanelsControls.Count > 0)
                        {
                            CCtrlContainer tempCtrlContainer = (CCtrlContainer)allPanelsControls[allPanelsControls.Count - 1];
                            tempCtrlContainer.ctrlContainerControl.Width = tempstructGridwidth + 15 + 35;
                            // Removing and re-adding keeps the widened container at the end of the
                            // queue.
                            allPanelsControls.RemoveAt(allPanelsControls.Count - 1);
                            allPanelsControls.Add(tempCtrlContainer);
                        }
                        gridControls.Add(gridcontainer);
                        gridName = string.Empty;
                    }
                    else
                    {
                        // A grid with no visible columns loses its queued grid control, so nothing
                        // is laid out for it.
                        if (allPanelsControls.Count > 0)
                        {
                            allPanelsControls.RemoveAt(allPanelsControls.Count - 1);
                        }
                    }
                    // Steps past the end tag so the caller continues after the grid.
                    expert.Read();
                    return panel;

                }

                else if (expert.Name.Equals("XULGRID") && expert.NodeType == XmlNodeType.Element)
                {
                    // Start tag: a fresh column list is created, then the first child is read as
                    // the grid's own CONTROL through HandleControl while isGrid is still false.
                    // Its field id, left in tag, becomes gridName, and only later elements are
                    // read as columns.
                    isHorizontal = false;
                    structGridControls = new DisposableArrayList();
                    expert.Read();
                    this.HandleControl(ref expert, ref panel);
                    isGrid = true;
                    gridName = tag;
                    expert.MoveToContent();
                    panel = HandleGrid(ref expert, ref panel);
                    return panel;
                }

                else
                {
                    if (isGrid == true)
                    {
                        // A column element is checked for presence in the view, then READONLY is
                        // read, then applicability is checked. A failed check skips the element
                        // with Skip and recurses to the next one. After that, attributes and
                        // resources are read and the element text picks the control type.
                        bool position = false;
                        isReadOnly = false;
                        tag = expert.GetAttribute("FIELD_ID");
                        source = expert.GetAttribute("SRC");
                        this.type = expert.GetAttribute("TYPE");
                        this.applicable = expert.GetAttribute("APPLICABLE");

                        // A column whose field id appears nowhere in the view document is skipped.
                        if (!this.ControlVisible(tag))
                        {
                            expert.Skip();

                            panel = HandleGrid(ref expert, ref panel);
                            return panel;
                        }

                        if (expert.GetAttribute("READONLY") != null)
                        {
                            if (expert.GetAttribute("READONLY").Equals("Y"))
                            {
                                isReadOnly = true;
                            }
                        }
                        else
                        {
                            isReadOnly = false;
                        }
                        // With APPLICABLE="CP", type takes the availability type derived from the
                        // tree name for the controller lookup; TYPE replaces it further down when
                        // present.
                        if (applicable.Equals("CP"))
                        {
                            if (treeName.StartsWith("ANLGCONV"))
                            {
                                this.type = "Analog";
                            }
                            else if (treeName.StartsWith("DGTLCONV"))
                            {
                                this.type = "Digital";
                            }
                            else
                            {
                                this.type = "NA";
                            }
                            if (tag.StartsWith("LBL_"))
                            {
                                // For labels the "LBL_" prefix is removed before the lookup.
                                // Example: "LBL_F1" is looked up as "F1".
                                if (false == this.RetrieveAvailabilityFromCP(tag.Remove(0, 4), this.type))
                                {
                                    expert.Skip();
                                    panel = HandleGrid(ref expert, ref panel);
                                    return panel;
                                }
                            }
                            else if (false == this.RetrieveAvailabilityFromCP(tag, this.type))
                            {
                                expert.Skip();
                                panel = HandleGrid(ref expert, ref panel);
                                return panel;
                            }

                        }
                        else if (!applicable.Equals("ALWAYS"))
                        {
                            expert.Skip();
                            panel = HandleGrid(ref expert, ref panel);
                            return panel;
                        }


                        // Without LENGTH, CTRL_TXT_ALIGN, NEG or MULTIPLESELECT, a column keeps
                        // the values left by the previous control; WILD_CHAR alone is reset.
                        if (expert.GetAttribute("LENGTH") != null)
                        {
                            length = Convert.ToInt32(expert.GetAttribute("LENGTH"));
                        }
                        if (expert.GetAttribute("CTRL_TXT_ALIGN") != null)
                        {
                            controlTextAlignment = expert.GetAttribute("CTRL_TXT_ALIGN");
                        }
                        if (expert.GetAttribute("WILD_CHAR") != null)
                        {
                            wildCharacter = expert.GetAttribute("WILD_CHAR");
                        }
                        else
                        {
                            wildCharacter = string.Empty;
                        }

                        if (expert.GetAttribute("NEG") != null)
                        {
                            string negValue = expert.GetAttribute("NEG");
                            if (negValue.Equals("Y"))
                            {
                                isNegativeSign = true;
                            }
                            else
                            {
                                isNegativeSign = false;
                            }
                        }

                        if (expert.GetAttribute("MULTIPLESELECT") != null)
                        {
                            string multipleSelectValue = expert.GetAttribute("MULTIPLESELECT");
                            if (multipleSelectValue.Equals("Y"))
                            {
                                isMultipleSelection = true;
                            }
                            else
                            {
                                isMultipleSelection = false;
                            }
                        }

                        // TYPE replaces the derived availability type when present, and FLOAT
                        // columns then require DECIMAL.
                        if (expert.GetAttribute("TYPE") != null)
                        {
                            type = expert.GetAttribute("TYPE");
                            if (this.type == "FLOAT")
                            {
                                if (expert.GetAttribute("DECIMAL") != null)
                                {
                                    decimalValue = Convert.ToInt32(expert.GetAttribute("DECIMAL"));
                                }
                                else
                                {
                                    throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_XML_PROCESSING_FAILED, this.GetType().ToString(), "HandleGrid", Environment.StackTrace);
                                }
                            }
                        }
                        // POSITION="Y" tags the column control "POSITION", a value ending in N
                        // clears the flag, and any other value leaves it false.
                        if (expert.GetAttribute("POSITION") != null)
                        {
                            if (expert.GetAttribute("POSITION").Equals("Y"))
                            {
                                position = true;
                            }
                            else if (expert.GetAttribute("POSITION").EndsWith("N"))
                            {
                                position = false;
                            }
                        }
                        if (expert.GetAttribute("TAB") != null)
                        {
                            tabOrder = Convert.ToInt32(expert.GetAttribute("TAB"));
                        }

                        // Only columns with SRC="RSC" read their caption and sizes from the
                        // resources; other columns reuse those left by the previous control.
                        if (this.source.Equals("RSC"))
                        {
                            text = resourceManager.GetString(tag);
                            controlWidth = Convert.ToInt32(resourceManager.GetControlWidth(tag));
                            controlHeight = Convert.ToInt32(resourceManager.GetControlHeight(tag));
                        }


                        // Reads the element text, which names the column's control type, and moves
                        // past the end tag. Every case except PictureBox adds a search entry
                        // carrying gridName.
                        switch (expert.ReadElementString())
                        {

                            case "Label": this.CreateSearchXML("Label", text, tag, gridName); System.Windows.Forms.Label lbl = new System.Windows.Forms.Label();
                                lbl.Name = tag;
                                this.xulCtrlCreate.SetFont(lbl);
                                lbl.ForeColor = SystemColors.WindowText;
                                if (controlTextAlignment.Equals("LEFT"))
                                {
                                    lbl.TextAlign = ContentAlignment.MiddleLeft;
                                }
                                else if (controlTextAlignment.Equals("RIGHT"))
                                {
                                    lbl.TextAlign = ContentAlignment.MiddleRight;
                                }
                                else
                                {
                                    lbl.TextAlign = ContentAlignment.MiddleCenter;
                                }
                                if (position == true)
                                {
                                    lbl.Tag = "POSITION";
                                }
                                lbl.TabIndex = tabOrder;
                                // The label's width and height go through DPISize, with true for
                                // the width and false for the height.
                                lbl.Width = common.DPI.DPISize(lbl, controlWidth, true);
                                lbl.Height = common.DPI.DPISize(lbl, controlHeight, false);
                                structGridControls.Add(lbl);
                                break;

                            case "Button": this.CreateSearchXML("Button", text, tag, gridName);
                                Button btn = new Button();
                                btn.Name = tag;
                                this.xulCtrlCreate.SetFont(btn);
                                btn.TabIndex = tabOrder;
                                if (controlTextAlignment.Equals("LEFT"))
                                {
                                    btn.TextAlign = ContentAlignment.MiddleLeft;
                                }
                                else if (controlTextAlignment.Equals("RIGHT"))
                                {
                                    btn.TextAlign = ContentAlignment.MiddleRight;
                                }
                                else
                                {
                                    btn.TextAlign = ContentAlignment.MiddleCenter;
                                }
                                btn.BackColor = SystemColors.Control;
                                // Buttons keep their default size unless the resource gives a
                                // non-zero value, and that size is used as given, without DPISize.
                                if (controlWidth != 0)
                                {
                                    btn.Width = controlWidth;
                                }
                                if (controlHeight != 0)
                                {
                                    btn.Height = controlHeight;
                                }
                                if (position == true)
                                {
                                    btn.Tag = "POSITION";
                                }
                                structGridControls.Add(btn);
                                break;

                            case "EditBox": this.CreateSearchXML("EditBox", text, tag, gridName);
                                CustomTextBox.CCustomTextBox edtBox = new CustomTextBox.CCustomTextBox();
                                edtBox.Name = tag;
                                this.xulCtrlCreate.SetFont(edtBox);

                                edtBox.Width = common.DPI.DPISize(edtBox, controlWidth, true);
                                edtBox.Height = common.DPI.DPISize(edtBox, controlHeight, false);
                                edtBox.TabIndex = tabOrder;

                                edtBox.Multiline = false;
                                edtBox.LoadMenuText(this.cut, this.copy, this.paste, this.delete, this.undo);
                                edtBox.ReadOnly = this.isReadOnly;
                                edtBox.MaxLength = length;
                                if (isNegativeSign == true)
                                {
                                    edtBox.IsNegativeNeeded = isNegativeSign;
                                }
                                // A non-empty WILD_CHAR masks the typed text with that single
                                // character.
                                if (wildCharacter != string.Empty)
                                {
                                    edtBox.PasswordChar = Convert.ToChar(wildCharacter);
                                }
                                // The value type maps from TYPE; any type other than the five
                                // listed fails the grid build.
                                switch (type)
                                {
                                    case "STRING": edtBox.ValueType = CustomTextBox.CCustomTextBox.valueTypes._STRING;
                                        break;
                                    case "INT": edtBox.ValueType = CustomTextBox.CCustomTextBox.valueTypes._INT;
                                        break;
                                    case "FLOAT": edtBox.ValueType = CustomTextBox.CCustomTextBox.valueTypes._FLOAT;
                                        break;
                                    case "HEX": edtBox.ValueType = CustomTextBox.CCustomTextBox.valueTypes._HEX;
                                        break;
                                    case "OCTAL": edtBox.ValueType = CustomTextBox.CCustomTextBox.valueTypes._OCTAL;
                                        break;
                                    default: throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_INVALID_VALUE_TYPE, this.GetType().ToString(), "HandleGrid", Environment.StackTrace);
                                }

                                if (position == true)
                                {
                                    edtBox.Tag = "POSITION";
                                }
                                structGridControls.Add(edtBox);
                                break;

                            case "SpinEdit": this.CreateSearchXML("SpinEdit", text, tag, gridName);
                                CustomNumericUpDown.CustomNumericUpDown spinCtrl = new CustomNumericUpDown.CustomNumericUpDown();
                                spinCtrl.Name = tag;
                                this.xulCtrlCreate.SetFont(spinCtrl);

                                spinCtrl.Width = common.DPI.DPISize(spinCtrl, controlWidth, true);
                                spinCtrl.Height = common.DPI.DPISize(spinCtrl, controlHeight, false);
                                spinCtrl.LoadMenuText(this.cut, this.copy, this.paste, this.delete, this.undo);

                                spinCtrl.DecimalPlaces = this.decimalValue;
                                spinCtrl.TabIndex = tabOrder;
                                // HEX makes the spin control show hexadecimal values; the decimal
                                // places come from DECIMAL.
                                if (type.Equals("HEX"))
                                {
                                    spinCtrl.Hexadecimal = true;
                                }

                                if (position == true)
                                {
                                    spinCtrl.Tag = "POSITION";
                                }
                                // LENGTH limits the characters that can be typed into the spin
                                // control.
                                spinCtrl.MaxInputLength = length;
                                structGridControls.Add(spinCtrl);

                                break;

                            case "ListBox": this.CreateSearchXML("ListBox", text, tag, gridName); CustomListBox.CCustomListBox lstBox = new CustomListBox.CCustomListBox();
                                lstBox.Name = tag;
                                lstBox.Width = common.DPI.DPISize(lstBox, controlWidth, true);
                                lstBox.Height = common.DPI.DPISize(lstBox, controlHeight, true);
                                this.xulCtrlCreate.SetFont(lstBox);
                                lstBox.TabIndex = tabOrder;
                                // MULTIPLESELECT="Y" allows extended multi-selection; otherwise
                                // one item at a time.
                                if (isMultipleSelection == true)
                                {
                                    lstBox.SelectionMode = SelectionMode.MultiExtended;
                                }
                                else
                                {
                                    lstBox.SelectionMode = SelectionMode.One;
                                }
                                if (position == true)
                                {
                                    lstBox.Tag = "POSITION";
                                }
                                structGridControls.Add(lstBox);
                                break;

                            case "CheckBox": this.CreateSearchXML("CheckBox", text, tag, gridName); System.Windows.Forms.CheckBox chkBox = new CheckBox();
                                chkBox.Name = tag;
                                chkBox.TabIndex = tabOrder;
                                this.xulCtrlCreate.SetFont(chkBox);
                                chkBox.Width = common.DPI.DPISize(chkBox, controlWidth, true);
                                chkBox.Height = common.DPI.DPISize(chkBox, controlHeight, false);
                                chkBox.Text = "\u2007\u2007\u2007\u2007\u2007\u2007";
                                if (position == true)
                                {
                                    chkBox.Tag = "POSITION";
                                }
                                structGridControls.Add(chkBox);
                                break;

                            case "DropList": this.CreateSearchXML("DropList", text, tag, gridName); System.Windows.Forms.ComboBox cBox = new System.Windows.Forms.ComboBox();
                                cBox.Name = tag;
                                this.xulCtrlCreate.SetFont(cBox);
                                cBox.Width = common.DPI.DPISize(cBox, controlWidth, true);
                                cBox.Height = common.DPI.DPISize(cBox, controlHeight, false);
                                if (position == true)
                                {
                                    cBox.Tag = "POSITION";
                                }
                                // DropDownList makes the combo box select-only, so users can pick
                                // items but not type new text.
                                cBox.DropDownStyle = ComboBoxStyle.DropDownList;
                                structGridControls.Add(cBox);
                                break;

                            // Picture columns are sized and tagged like the others but add no
                            // search entry.
                            case "PictureBox": System.Windows.Forms.PictureBox pbox = new PictureBox();
                                pbox.Name = tag;
                                pbox.Width = common.DPI.DPISize(pbox, controlWidth, true);
                                pbox.Height = common.DPI.DPISize(pbox, controlHeight, false);
                                if (position == true)
                                {
                                    pbox.Tag = "POSITION";
                                }
                                structGridControls.Add(pbox);
                                break;



                            // Any other element text fails the grid with the grid-control code.
                            default: throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_GRID_CONTROL_CREATION_FAILED, this.GetType().ToString(), "HandleGrid", Environment.StackTrace);


                        }
                        // Recursion continues with the next column until the XULGRID end tag.
                        panel = HandleGrid(ref expert, ref panel);
                        return panel;
                    }
                    else
                    {
                        if (expert.Name.Equals("CONTROL"))
                        {
                            expert.MoveToContent();
                            panel = HandleGrid(ref expert, ref panel);
                            return panel;
                        }
                    }
                }
                return panel;
            }
            catch (custom_exception.CCustomException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    // Grid failures without a code are tagged as grid-creation failures.
                    exc.Source = ((uint)errorCodes.xulENGINE_GRID_CREATION_FAILED).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
                // The compiler needs a value on this path because it cannot tell whether Rethrow
                // returns.
                return null;
            }
        }

        /// <summary>
        /// Stores the panels that are loaded from the XML file in
        /// a temporary CPanelTemplate object member.
        /// </summary>
        /// <param name="panel"></param>
        private void ProcessPanels(ref panel_template.CPanelTemplate panel, bool isHorizontal)
        {
            try
            {
                // Places every panel queued in storage into the given panel and empties the queue.
                // Vertical mode stacks each child centred below the previous one; horizontal mode
                // widens the panel and then reflows its child panels from left to right.
                int offsetX = 0;
                for (int i = 0; i < this.storage.Count; i++)
                {

                    panel_template.CPanelTemplate tempStoragePanel = (panel_template.CPanelTemplate)this.storage[i];
                    //if the boxes are horizontal then we add (i.e) increase the panel width so that the panel width is equal to the sum of the panels' widths
                    if (isHorizontal == true)
                    {
                        // Horizontal: the panel widens by the child's width and the child is
                        // centred at first, then moved by the reflow below.
                        panel.Width = panel.Width + tempStoragePanel.Width;
                        tempStoragePanel.Location = new Point((panel.Width / 2) - (tempStoragePanel.Width / 2) + tempStoragePanel.spacer, panel.LocationY);
                        panel.LocationX = panel.LocationX + tempStoragePanel.Width;
                    }
                    else//if they are not added vertically then we check for the panel width and accordingly change the widths.
                    {
                        // Vertical: the panel takes the widest child's width, and each child is
                        // centred and then shifted by its spacer. Example: panel 300 and child 200
                        // with spacer 0 put the child at x 50; height and LocationY then grow by
                        // the child's height.
                        if (panel.Width < tempStoragePanel.Width)
                        {
                            panel.Width = tempStoragePanel.Width;
                            tempStoragePanel.Location = new Point((panel.Width / 2) - (tempStoragePanel.Width / 2) + tempStoragePanel.spacer, panel.LocationY);
                        }
                        else
                        {
                            tempStoragePanel.Location = new Point((panel.Width / 2) - (tempStoragePanel.Width / 2) + tempStoragePanel.spacer, panel.LocationY);
                        }

                        panel.Height = panel.Height + tempStoragePanel.Height;
                        panel.LocationY = panel.LocationY + tempStoragePanel.Height;
                    }

                    panel.Controls.Add(tempStoragePanel);

                    if (isHorizontal == true)
                    {
                        // With two or more controls, every child panel is placed left to right
                        // from x 0, each after its own spacer, and the panel width becomes the
                        // total. Example: widths 100 and 150 with spacers 5 and 0 give x 5 and x
                        // 105 and a width of 255.
                        if (panel.Controls.Count > 1)
                        {
                            for (int sCount = 0; sCount < panel.Controls.Count; sCount++)
                            {
                                if (panel.Controls[sCount].GetType().FullName == "panel_template.CPanelTemplate")
                                {
                                    panel_template.CPanelTemplate scanTemplatePanel = (panel_template.CPanelTemplate)panel.Controls[sCount];
                                    panel.Controls[sCount].Location = new Point(offsetX + scanTemplatePanel.spacer, panel.Controls[sCount].Location.Y);
                                    offsetX = offsetX + panel.Controls[sCount].Width + scanTemplatePanel.spacer;
                                }
                            }
                            panel.Width = offsetX;
                        }
                    }

                    tempStoragePanel.Anchor = AnchorStyles.Top;
                }

                // Clear rather than ClearAndDispose, because the queued panels now live in
                // panel.Controls.
                storage.Clear();
            }
            catch (custom_exception.CCustomException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    // Placement failures carry the process-panel code.
                    exc.Source = ((uint)errorCodes.xulENGINE_PROCESSPANEL_FAILED).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
            }
        }

        /// <summary>
        /// Handles the different types of controls
        /// </summary>
        /// <param name="expert"></param>
        /// <param name="panel"></param>
        private void HandleControl(ref System.Xml.XmlTextReader expert, ref panel_template.CPanelTemplate panel)
        {
            try
            {
                // Reads one CONTROL element and, when it passes the applicability and view checks,
                // creates its control through CXULCtrlCreate, which queues it in
                // allPanelsControls. The element is always consumed by Skip or ReadElementString,
                // so the caller's reader moves on to the next node.
                String spacer = string.Empty;
                String negValue = string.Empty;
                String multipleSelectValue = string.Empty;
                bool blankAllowed = false;
                bool hasBorder = true;

                isColHeader = false;
                bool gridEditable = false;
                bool gridRowEditable = true;
                isReadOnly = false;
                bool multiLine = false;
                bool gridRowMoveable = false;

                subFieldIds.Clear();
                                                              
                // When called on a CONTROL end tag, the reader first steps past it.
                if (expert.NodeType == XmlNodeType.EndElement && expert.Name.Equals("CONTROL"))
                {
                    expert.Read();
                }
                // Every control needs FIELD_ID; a control without one fails the build.
                if (expert.GetAttribute("FIELD_ID") != null)
                {
                    tag = expert.GetAttribute("FIELD_ID");
                }
                else
                {
                    throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_XML_PROCESSING_FAILED, this.GetType().ToString(), "HandleControl", Environment.StackTrace);
                }

                // Caption, decimals and ENABLED are reset for every control. Several other fields
                // keep their old values when the attribute is missing.
                text = string.Empty;
                decimalValue = 0;
                enabled = string.Empty;

                if (expert.HasAttributes == true)
                {
                    // HEADER, LABEL, SRC and APPLICABLE are all required.
                    if (expert.GetAttribute("HEADER") != null && expert.GetAttribute("LABEL") != null && expert.GetAttribute("SRC") != null && expert.GetAttribute("APPLICABLE") != null)
                    {
                        this.header = expert.GetAttribute("HEADER");
                        this.label = expert.GetAttribute("LABEL");
                        this.source = expert.GetAttribute("SRC");
                        this.applicable = expert.GetAttribute("APPLICABLE");
                    }
                    else
                    {
                        throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_XML_PROCESSING_FAILED, this.GetType().ToString(), "HandleControl", Environment.StackTrace);
                    }

                    if (expert.GetAttribute("TYPE") != null)
                    {
                        this.type = expert.GetAttribute("TYPE");
                        if (this.type == "FLOAT")
                        {
                            if (expert.GetAttribute("DECIMAL") != null)
                            {
                                decimalValue = Convert.ToInt32(expert.GetAttribute("DECIMAL"));
                            }
                            else
                            {
                                throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_XML_PROCESSING_FAILED, this.GetType().ToString(), "HandleControl", Environment.StackTrace);
                            }

                        }
                    }

                    if (expert.GetAttribute("COLUMNHEADER") != null)
                    {
                        if (expert.GetAttribute("COLUMNHEADER").Equals("Y"))
                        {
                            isColHeader = true;
                        }
                    }


                    // For APPLICABLE="CP" the availability type is derived from the tree node
                    // name: a name starting with ANLGCONV gives "Analog", one starting with
                    // DGTLCONV gives "Digital", and any other gives "NA". The derived value is
                    // used only for the availability lookup; the control keeps its TYPE.
                    if (this.applicable.Equals("CP"))
                    {
                        string availabilityType;
                        if (treeName.StartsWith("ANLGCONV"))
                        {
                            availabilityType = "Analog";
                        }
                        else if (treeName.StartsWith("DGTLCONV"))
                        {
                            availabilityType = "Digital";
                        }
                        else
                        {
                            availabilityType = "NA";
                        }
                        if (tag.StartsWith("LBL_"))
                        {
                            if (false == this.RetrieveAvailabilityFromCP(tag.Remove(0, 4), availabilityType))
                            {
                                expert.Skip();
                                return;
                            }
                        }
                        else if (false == this.RetrieveAvailabilityFromCP(tag, availabilityType))
                        {
                            expert.Skip();
                            return;
                        }
                    }
                    else if (!applicable.Equals("ALWAYS"))
                    {
                        expert.Skip();
                        return;
                    }

                    // Field ids are added to the field-id XML before the view check, so a field
                    // that is missing from the view still appears in GetProgrammableIDs. Titles,
                    // topics and icons are left out.
                    if ((!header.Equals("TITLE") && !header.Equals("TOPIC") && !type.Equals("ICON")))
                    {
                        this.programmableIds += "<" + tag + "/>";
                    }

                    // Titles, icons, topics and grids are built even when the view does not list
                    // them; other fields missing from the view are skipped.
                    if ((header != "TITLE") && (type != "ICON") && (header != "TOPIC") && (header != "GRID") && (!ControlVisible(tag)))
                    {
                        expert.Skip();
                        return;
                    }

                    if (expert.GetAttribute("LENGTH") != null)
                    {
                        length = Convert.ToInt32(expert.GetAttribute("LENGTH"));
                    }
                    else
                    {
                        length = 0;
                    }

                    // Up to four sub-field ids, in SUB_FIELD1 to SUB_FIELD4 order, for
                    // CreateIPAddress; the list was cleared at the start of this call.
                    if (expert.GetAttribute("SUB_FIELD1") != null)
                    {
                        subFieldIds.Add(expert.GetAttribute("SUB_FIELD1"));
                    }

                    if (expert.GetAttribute("SUB_FIELD2") != null)
                    {
                        subFieldIds.Add(expert.GetAttribute("SUB_FIELD2"));
                    }

                    if (expert.GetAttribute("SUB_FIELD3") != null)
                    {
                        subFieldIds.Add(expert.GetAttribute("SUB_FIELD3"));
                    }

                    if (expert.GetAttribute("SUB_FIELD4") != null)
                    {
                        subFieldIds.Add(expert.GetAttribute("SUB_FIELD4"));
                    }

                    if (expert.GetAttribute("TAB") != null)
                    {
                        tabOrder = Convert.ToInt32(expert.GetAttribute("TAB"));
                    }
                    // Without NEG, the previous control's negative-sign setting stays in force.
                    if (expert.GetAttribute("NEG") != null)
                    {
                        negValue = expert.GetAttribute("NEG");
                        if (negValue.Equals("Y"))
                        {
                            isNegativeSign = true;
                        }
                        else
                        {
                            isNegativeSign = false;
                        }
                    }
                    // UPPERCASE is reset to false when absent, unlike NEG and MULTIPLESELECT,
                    // which keep the previous control's value.
                    if (expert.GetAttribute("UPPERCASE") != null)
                    {
                        negValue = expert.GetAttribute("UPPERCASE");
                        if (negValue.Equals("Y"))
                        {
                            isUpperCaseOnly = true;
                        }
                        else
                        {
                            isUpperCaseOnly = false;
                        }
                    }
                    else
                    {
                        isUpperCaseOnly = false;
                    }

                    if (expert.GetAttribute("MULTIPLESELECT") != null)
                    {
                        multipleSelectValue = expert.GetAttribute("MULTIPLESELECT");
                        if (multipleSelectValue.Equals("Y"))
                        {
                            isMultipleSelection = true;
                        }
                        else
                        {
                            isMultipleSelection = false;
                        }
                    }

                    if (expert.GetAttribute("CTRL_TXT_ALIGN") != null)
                    {
                        controlTextAlignment = expert.GetAttribute("CTRL_TXT_ALIGN");
                    }
                    else
                    {
                        controlTextAlignment = "CENTER";
                    }

                    if (expert.GetAttribute("LBL_TXT_ALIGN") != null)
                    {
                        labelTextAlignment = expert.GetAttribute("LBL_TXT_ALIGN");
                    }
                    else
                    {
                        labelTextAlignment = "CENTER";
                    }

                    if (expert.GetAttribute("WILD_CHAR") != null)
                    {
                        wildCharacter = expert.GetAttribute("WILD_CHAR");
                    }
                    else
                    {
                        wildCharacter = string.Empty;
                    }

                    // Grid flags default to not editable, rows editable and rows not moveable.
                    // Values other than Y or N leave the defaults in place.
                    if (expert.GetAttribute("EDITABLE") != null)
                    {
                        string editable = expert.GetAttribute("EDITABLE");
                        if (editable.Equals("Y"))
                        {
                            gridEditable = true;
                        }
                        else if (editable.Equals("N"))
                        {
                            gridEditable = false;
                        }
                    }
                    if (expert.GetAttribute("ROWEDITABLE") != null)
                    {
                        string rowEditValue = expert.GetAttribute("ROWEDITABLE");
                        if (rowEditValue.Equals("Y"))
                        {
                            gridRowEditable = true;
                        }
                        else if (rowEditValue.Equals("N"))
                        {
                            gridRowEditable = false;
                        }
                    }
                    if (expert.GetAttribute("ROWMOVEABLE") != null)
                    {
                        string moveableValue = expert.GetAttribute("ROWMOVEABLE");
                        if (moveableValue.Equals("Y"))
                        {
                            gridRowMoveable = true;
                        }
                        else if (moveableValue.Equals("N"))
                        {
                            gridRowMoveable = false;
                        }
                    }
                    if (expert.GetAttribute("READONLY") != null)
                    {
                        string readOnly = expert.GetAttribute("READONLY");
                        if (readOnly.Equals("Y"))
                        {
                            isReadOnly = true;
                        }
                        else if (readOnly.Equals("N"))
                        {
                            isReadOnly = false;
                        }
                    }
                    // Edit boxes have a border unless EDITBOXBORDER is "N", and are single-line
                    // unless MULTILINE is "Y".
                    if (expert.GetAttribute("EDITBOXBORDER") != null)
                    {
                        string border = expert.GetAttribute("EDITBOXBORDER");
                        if (border.Equals("Y"))
                        {
                            hasBorder = true;
                        }
                        else if (border.Equals("N"))
                        {
                            hasBorder = false;
                        }
                    }
                    if (expert.GetAttribute("MULTILINE") != null)
                    {
                        string line = expert.GetAttribute("MULTILINE");
                        if (line.Equals("Y"))
                        {
                            multiLine = true;
                        }
                        else if (line.Equals("N"))
                        {
                            multiLine = false;
                        }
                    }
                    // Only "Y", "N" and "READONLY" are stored; any other ENABLED value leaves the
                    // empty default.
                    if (expert.GetAttribute("ENABLED") != null)
                    {
                        if (expert.GetAttribute("ENABLED").Equals("Y"))
                        {
                            this.enabled = "Y";
                        }
                        else if (expert.GetAttribute("ENABLED").Equals("N"))
                        {
                            this.enabled = "N";
                        }
                        else if (expert.GetAttribute("ENABLED").Equals("READONLY"))
                        {
                            this.enabled = "READONLY";
                        }
                    }
                    // BLANK_ALLOWED="Y" is passed to the frequency and spin edit creators;
                    // anything else gives false.
                    if (expert.GetAttribute("BLANK_ALLOWED") != null)
                    {
                        if (expert.GetAttribute("BLANK_ALLOWED").Equals("Y"))
                        {
                            blankAllowed = true;
                        }
                        else
                        {
                            blankAllowed = false;
                        }
                    }
                }
                else
                {
                    throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_XML_PROCESSING_FAILED, this.GetType().ToString(), "HandleControl", Environment.StackTrace);
                }

                // Ids ending in TITLE or ICON, and controls with SRC="NONE", skip the resource
                // lookup and keep an empty caption and the previous sizes. All other controls must
                // have caption, width and height resources, or creation fails.
                if (!tag.EndsWith("TITLE") && !tag.EndsWith("ICON") && !(source.Equals("NONE")))
                {
                    if ((resourceManager.GetString(tag) != null) && (resourceManager.GetControlWidth(tag) != null) && (resourceManager.GetControlHeight(tag) != null))
                    {
                        text = resourceManager.GetString(tag);
                        controlWidth = Convert.ToInt32(resourceManager.GetControlWidth(tag));
                        controlHeight = Convert.ToInt32(resourceManager.GetControlHeight(tag));

                        // Label sizes are read only for controls that show a label.
                        if (this.label.Equals("Y"))
                        {
                            labelWidth = Convert.ToInt32(resourceManager.GetLabelWidth(tag));
                            labelHeight = Convert.ToInt32(resourceManager.GetLabelHeight(tag));
                        }

                        spacer = resourceManager.GetSpacer(tag);
                    }
                    else
                    {
                        throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_RESOURCETEXT_NOT_FOUND, this.GetType().ToString(), "HandleControl", Environment.StackTrace);
                    }


                    // An empty spacer resource counts as 0; any other value must parse as an
                    // integer.
                    if (spacer != string.Empty)
                    {
                        spacerValue = Convert.ToInt32(spacer);
                    }
                    else
                    {
                        spacerValue = 0;
                    }
                }


                // The element text names the control type, and reading it consumes the element.
                switch (expert.ReadElementString())
                {
                    case "Label":
                        // Label ids get a "LBL_" prefix when they lack one. A field "F1" is
                        // therefore created and indexed for search as "LBL_F1", because the search
                        // entry reads the modified tag.
                        if (!tag.StartsWith("LBL_"))
                        {
                            tag = "LBL_" + tag;
                        }
                        if (this.header.Equals("TOPIC"))
                        {
                            if (!tag.StartsWith("LBL_"))
                            {
                                tag = "LBL_" + tag;
                            }
                            this.CreateSearchXML("Label", text, tag, string.Empty);                            
                        }
                        else
                        { 
                        this.CreateSearchXML("Label", text, tag, string.Empty);
                        }
                        this.xulCtrlCreate.CreateLabel(ref panel, ref allPanelsControls, header, label, source, text, tag, controlWidth, controlHeight, labelWidth, labelHeight, tabOrder, spacerValue, isColHeader, isRight2Left,isHorizontal,controlTextAlignment,labelTextAlignment);

                        break;

                    case "Button":
                        this.CreateSearchXML("Button", text, tag, string.Empty);
                        this.xulCtrlCreate.CreateButton(ref panel, ref allPanelsControls, tag, isRight2Left, text, controlWidth, controlHeight, tabOrder, spacerValue,isHorizontal,labelTextAlignment);
                        break;

                    case "EditBox":
                        this.CreateSearchXML("EditBox", text, tag, string.Empty);
                        this.xulCtrlCreate.CreateEditBox(ref panel, ref allPanelsControls, label, text, tag, isRight2Left, controlWidth, controlHeight, labelWidth, labelHeight, tabOrder, type, length, this.decimalValue, this.isNegativeSign, this.enabled, spacerValue,isHorizontal,cut,copy,paste,delete,undo,labelTextAlignment,hasBorder,isReadOnly,multiLine,isUpperCaseOnly,wildCharacter);
                        break;

                    case "RxTxSpinEdit":
                        this.CreateSearchXML("RxTxSpinEdit", text, tag, string.Empty);
                        this.xulCtrlCreate.CreateFreqEditBox(ref panel, ref allPanelsControls, label, text, tag, isRight2Left, controlWidth, controlHeight, labelWidth, labelHeight, tabOrder, type, length, this.decimalValue, spacerValue, isHorizontal,cut,copy,paste,delete,undo,labelTextAlignment,blankAllowed);
                        break;

                    case "SpinEdit":
                        this.CreateSearchXML("SpinEdit", text, tag, string.Empty);
                        this.xulCtrlCreate.CreateSpinEdit(ref panel, ref allPanelsControls, label, text, tag, isRight2Left, controlWidth, controlHeight, labelWidth, labelHeight, tabOrder, type, length, decimalValue, spacerValue,isHorizontal,cut,copy,paste,delete,undo,labelTextAlignment,blankAllowed);
                        break;

                    case "ListBox":
                        this.CreateSearchXML("ListBox", text, tag, string.Empty);
                        this.xulCtrlCreate.CreateListBox(ref panel, ref allPanelsControls, label, text, tag, isRight2Left, controlWidth, controlHeight, labelWidth, labelHeight, tabOrder, spacerValue,isHorizontal,isMultipleSelection,labelTextAlignment);
                        break;

                    case "CheckBox":
                        this.CreateSearchXML("CheckBox", text, tag, string.Empty);
                        this.xulCtrlCreate.CreateCheckBox(ref panel, ref allPanelsControls, label, text, tag, isRight2Left, controlWidth, controlHeight, labelWidth, labelHeight, tabOrder, spacerValue,isHorizontal,labelTextAlignment);
                        break;

                    case "DropList":
                        this.CreateSearchXML("DropList", text, tag, string.Empty);
                        this.xulCtrlCreate.CreateComboBox(ref panel, ref allPanelsControls, label, text, tag, isRight2Left, controlWidth, controlHeight, labelWidth, labelHeight, tabOrder, spacerValue,isHorizontal,labelTextAlignment);
                        break;

                    case "Grid":
                        this.CreateSearchXML("Grid", text, tag, string.Empty);
                        this.xulCtrlCreate.CreateDataGrid(ref panel, ref allPanelsControls, label, text, tag, isRight2Left, controlHeight, labelWidth, labelHeight, tabOrder, spacerValue,isHorizontal,labelTextAlignment,gridEditable,gridRowEditable,gridRowMoveable);
                        break;

                    // Only SRC="CP" asks the controller for the field name and file. A returned
                    // file name is made absolute under installPath, so "img.bmp" becomes the
                    // folder, a backslash and "img.bmp". Pictures add no search entry.
                    case "PictureBox":
                        string fieldname = string.Empty;
                        string filename = string.Empty;
                        if (source.Equals("CP"))
                        {
                            this.RetrieveImageSRCFromCP(tag, ref fieldname, ref filename);
                        }
                        if (filename != string.Empty)
                        {
                            filename = installPath + "\\" + filename;
                        }
                        this.xulCtrlCreate.CreatePictureBox(ref panel, ref allPanelsControls, resourceManager, tag, fieldname, filename, isRight2Left);
                        break;

                    case "IPAddress":
                        this.CreateSearchXML("IPAddress", text, tag, string.Empty);
                        this.xulCtrlCreate.CreateIPAddress(ref panel, ref allPanelsControls,tag, label, text, isRight2Left, controlWidth, controlHeight, labelWidth, labelHeight, tabOrder, spacerValue, isHorizontal, cut, copy, paste, delete, undo, labelTextAlignment,this.subFieldIds);
                        break;

                    case "SliderEdit":
                        this.CreateSearchXML("SliderEdit", text, tag, string.Empty);
                        this.xulCtrlCreate.CreateSliderEdit(ref panel, ref allPanelsControls, tag, label, text, isRight2Left, controlWidth, controlHeight, labelWidth, labelHeight, tabOrder, type, length, decimalValue, spacerValue, isHorizontal, labelTextAlignment);
                        break;
                    default:
                        // Any other type name fails with the control-creation code.
                        throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_XML_CONTROL_CREATION_FAILED, this.GetType().ToString(), "HandleControl", Environment.StackTrace);

                }
            }
            catch (custom_exception.CCustomException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    exc.Source = ((uint)errorCodes.xulENGINE_XML_CONTROL_CREATION_FAILED).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
            }
        }

        /// <summary>
        /// Sets the fonts used for the created controls.
        /// </summary>
        /// <param name="fontFamily">The font family.</param>
        /// <param name="fontSize">The font size.</param>
        /// <param name="topicFontSize">The topic font size.</param>
        /// <param name="titleFontSize">The title font size.</param>
        public static void SetFontProperties(string fontFamily, float fontSize, float topicFontSize, float titleFontSize)
        {
            // Family and base size are set together and need a non-empty family and a non-zero
            // size. Topic and title sizes are set together and need both above zero. Example:
            // (null, 0, 14, 18) keeps the default family and size 8 but uses 14 and 18.
            if (fontFamily != null && !fontFamily.Equals(string.Empty) && fontSize != 0)
            {
                FONT_FAMILY = fontFamily;
                FONT_SIZE = fontSize;
            }
            else
            {
                FONT_FAMILY = "Arial Unicode MS";
                FONT_SIZE = 8;
            }

            if (topicFontSize > 0 && titleFontSize > 0)
            {
                TOPIC_FONT_SIZE = topicFontSize;
                TITLE_FONT_SIZE = titleFontSize;
            }
            else
            {
                TOPIC_FONT_SIZE = 12;
                TITLE_FONT_SIZE = 16;
            }
        }

        /// <summary>
        /// Control Visiblity
        /// </summary>
        /// <param name="tag"></param>
        private bool ControlVisible(string tag)
        {
            try
            {
                // Searches the whole view document by element name at any depth, so a field is
                // visible when any element of that name exists. Names are matched
                // case-sensitively.
                System.Xml.XmlNodeList tempList = this.currentViewDoc.GetElementsByTagName(tag);
                System.Int32 count = tempList.Count;
                if (count == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (custom_exception.CCustomException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    // Lookup failures are tagged with the field-not-found code.
                    exc.Source = ((uint)errorCodes.xulENGINE_FIELD_NOT_FOUND_IN_CV).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
                return false;
            }
        }

        /// <summary>
        /// Method that processes the y locations of panels which stack
        /// each on top of the other in CP
        /// </summary>
        /// <param name="panel"></param>
        private void VboxControlLayout(ref panel_template.CPanelTemplate panel)
        {
            try
            {
                // Lays out the queued controls as rows starting at the panel's LocationY, then
                // clears the queue. A first pass measures the rows and sets the panel width, and a
                // second places each row and advances LocationY. Label/control pairs form two
                // columns, and single controls are centred.
                this.maxLeftValue = this.maxRightValue = 0;
                CCtrlContainer tempCtrlContainer;
                CLabelControlContainer tempLabelControlContainer;
                bool addTopic = true;
                this.panelHeight = this.panelWidth = 0;
                string tempName = string.Empty;

                if (allPanelsControls.Count > 0)
                {
                    for (int i = 0; i < allPanelsControls.Count; i++)
                    {
                        if (allPanelsControls[i].GetType().FullName.Equals("xul_engine.CLabelControlContainer"))
                        {
                            tempLabelControlContainer = (CLabelControlContainer)allPanelsControls[i];
                            // maxLeftValue becomes the widest label and maxRightValue the widest
                            // paired control. Each pair adds its taller part plus 10 to
                            // panelHeight.
                            maxLeftValue = tempLabelControlContainer.labelControlContainerLabel.Width > maxLeftValue ? tempLabelControlContainer.labelControlContainerLabel.Width : maxLeftValue;
                            maxRightValue = tempLabelControlContainer.labelControlContainerControl.Width > maxRightValue ? tempLabelControlContainer.labelControlContainerControl.Width : maxRightValue;
                            panelHeight = panelHeight + (tempLabelControlContainer.labelControlContainerLabel.Height > tempLabelControlContainer.labelControlContainerControl.Height ? tempLabelControlContainer.labelControlContainerLabel.Height + MARGIN + MARGIN : tempLabelControlContainer.labelControlContainerControl.Height + MARGIN + MARGIN);

                        }
                        else if (allPanelsControls[i].GetType().FullName.Equals("xul_engine.CCtrlContainer"))
                        {
                            tempCtrlContainer = (CCtrlContainer)allPanelsControls[i];
                            panelHeight = panelHeight + tempCtrlContainer.ctrlContainerControl.Height + MARGIN + MARGIN;
                            // A single control sets panelWidth only when it is wider than the pair
                            // columns measured so far, so the result depends on queue order.
                            if ((tempCtrlContainer.ctrlContainerControl.Width > (maxLeftValue + maxRightValue)) && (this.panelWidth < tempCtrlContainer.ctrlContainerControl.Width))
                            {
                                this.panelWidth = tempCtrlContainer.ctrlContainerControl.Width;
                            }
                        }
                    }

                    // Width rules, first match wins: a wide single control gives its width plus
                    // 20, otherwise the panel grows to fit both columns plus 20. Example: labels
                    // up to 80 and controls up to 120 on a 0-wide panel give 220. The last two
                    // rules apply only to a panel already wider than both columns plus 20.
                    if ((this.panelWidth > (this.maxLeftValue + maxRightValue)) && panel.Width < this.panelWidth)
                    {
                        panel.Width = this.panelWidth + WIDTH_CONSTRAINT;
                    }
                    else if (panel.Width < (this.maxLeftValue + this.maxRightValue + WIDTH_CONSTRAINT))
                    {
                        panel.Width = this.maxLeftValue + this.maxRightValue + WIDTH_CONSTRAINT;

                    }
                    else if (panel.Width < (this.maxLeftValue * 2))
                    {
                        panel.Width = (this.maxLeftValue * 2) + WIDTH_CONSTRAINT - MARGIN;
                    }
                    else if (panel.Width < (this.maxRightValue * 2))
                    {
                        panel.Width = (this.maxRightValue * 2) + WIDTH_CONSTRAINT - MARGIN;

                    }

                    panel.Height = panelHeight - MARGIN - MARGIN;

                    for (int i = 0; i < allPanelsControls.Count; i++)
                    {

                        // A panel with no rows yet starts 10 pixels from the top.
                        if (panel.LocationY == 0 && i == 0)
                        {
                            panel.LocationY = 10;
                        }
                        if (allPanelsControls[i].GetType().FullName.Equals("xul_engine.CLabelControlContainer"))
                        {
                            tempLabelControlContainer = (CLabelControlContainer)allPanelsControls[i];
                            // On a panel wider than both columns plus 20, pairs meet at the
                            // centre. Example: width 300 and a label 80 wide give label x 65 and
                            // control x 155. Otherwise the labels are right-aligned at
                            // maxLeftValue plus 5 and the controls start at maxLeftValue plus 15.
                            if ((panel.Width > (maxLeftValue + maxRightValue + WIDTH_CONSTRAINT)))
                            {
                                tempLabelControlContainer.labelControlContainerLabel.Location = new Point((panel.Width / 2) - tempLabelControlContainer.labelControlContainerLabel.Width - MARGIN, panel.LocationY);
                                tempLabelControlContainer.labelControlContainerControl.Location = new Point((panel.Width / 2) + MARGIN, panel.LocationY);


                            }
                            else
                            {
                                tempLabelControlContainer.labelControlContainerLabel.Location = new Point(this.maxLeftValue + MARGIN - tempLabelControlContainer.labelControlContainerLabel.Width, panel.LocationY);
                                tempLabelControlContainer.labelControlContainerControl.Location = new Point(this.maxLeftValue + 15, panel.LocationY);
                            }
                            tempLabelControlContainer.labelControlContainerLabel.Anchor = AnchorStyles.Top;
                            tempLabelControlContainer.labelControlContainerControl.Anchor = AnchorStyles.Top;
                            panel.Controls.Add(tempLabelControlContainer.labelControlContainerLabel);
                            panel.Controls.Add(tempLabelControlContainer.labelControlContainerControl);

                            // The row advances by the taller of label and control plus 10.
                            panel.LocationY = panel.LocationY + (tempLabelControlContainer.labelControlContainerLabel.Height > tempLabelControlContainer.labelControlContainerControl.Height ? tempLabelControlContainer.labelControlContainerLabel.Height + MARGIN + MARGIN : tempLabelControlContainer.labelControlContainerControl.Height + MARGIN + MARGIN);
                        }
                        else if (allPanelsControls[i].GetType().FullName.Equals("xul_engine.CCtrlContainer"))
                        {
                            tempCtrlContainer = (CCtrlContainer)allPanelsControls[i];

                            // A HEADER or TOPIC control is not placed, and its search entry is
                            // removed, in three cases: it is the last queued item, the next item
                            // is a TOPIC, or it is the only item and is tagged HEADER.
                            if (tempCtrlContainer.ctrlContainerControl.Name.EndsWith("HEADER") == true || tempCtrlContainer.ctrlContainerControl.Name.EndsWith("TOPIC") == true)
                            {
                                if (i < this.allPanelsControls.Count)
                                {
                                    if (this.allPanelsControls.Count != 1)
                                    {
                                        if ((i + 1) == this.allPanelsControls.Count)
                                        {
                                            CCtrlContainer ctrlTemp = (CCtrlContainer)this.allPanelsControls[i];
                                            tempName = ctrlTemp.ctrlContainerControl.Name;                                            
                                            this.RemoveSearchXmlElement(tempName);

                                            continue;
                                        }
                                        else if (this.allPanelsControls[i + 1].GetType().FullName.Equals("xul_engine.CCtrlContainer"))
                                        {
                                            CCtrlContainer tempControl = (CCtrlContainer)this.allPanelsControls[i + 1];
                                            if (tempControl.ctrlContainerControl.Name.EndsWith("TOPIC") == true)
                                            {
                                                CCtrlContainer ctrlTemp = (CCtrlContainer)this.allPanelsControls[i];
                                                tempName = ctrlTemp.ctrlContainerControl.Name;                                                
                                                this.RemoveSearchXmlElement(tempName);
                                                
                                                continue;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (tempCtrlContainer.ctrlContainerControl.Tag.Equals("HEADER") == true)
                                        {
                                            CCtrlContainer ctrlTemp = (CCtrlContainer)this.allPanelsControls[i];
                                            tempName = ctrlTemp.ctrlContainerControl.Name;                                            
                                            this.RemoveSearchXmlElement(tempName);
                                            
                                            continue;
                                        }


                                    }

                                }
                                else
                                {
                                    if (tempCtrlContainer.ctrlContainerControl.Name.EndsWith("TOPIC") == true || tempCtrlContainer.ctrlContainerControl.Name.EndsWith("HEADER") == true)
                                    {
                                        CCtrlContainer everyCtrlContainer = (CCtrlContainer)this.allPanelsControls[i];
                                        tempName = everyCtrlContainer.ctrlContainerControl.Name;                                        
                                        this.RemoveSearchXmlElement(tempName);
                                        
                                        continue;
                                    }
                                }


                            }

                            // A topic that arrives right after a topic, or after a HEADER-tagged
                            // control, replaces it. The new topic takes the old one's location,
                            // LocationY winds back by the old height, and the old control and its
                            // search entry are removed.
                            if (panel.Controls.Count > 1)
                            {
                                if ((panel.Controls[panel.Controls.Count - 1].Name.EndsWith("TOPIC") == true) && (tempCtrlContainer.ctrlContainerControl.Name.EndsWith("TOPIC") == true))
                                {
                                    tempCtrlContainer.ctrlContainerControl.Location = panel.Controls[panel.Controls.Count - 1].Location;
                                    panel.LocationY = (panel.LocationY - panel.Controls[panel.Controls.Count - 1].Height);
                                    Control everyControl = panel.Controls[panel.Controls.Count - 1];
                                    tempName = everyControl.Name;                                    
                                    this.RemoveSearchXmlElement(tempName);
                                    
                                    panel.Controls.RemoveAt(panel.Controls.Count - 1);
                                    addTopic = false;
                                }
                                else if ((panel.Controls[panel.Controls.Count - 1].Tag != null) && (panel.Controls[panel.Controls.Count - 1].Tag.Equals("HEADER") == true) && (tempCtrlContainer.ctrlContainerControl.Name.EndsWith("TOPIC") == true))
                                {
                                    tempCtrlContainer.ctrlContainerControl.Location = panel.Controls[panel.Controls.Count - 1].Location;
                                    panel.LocationY = (panel.LocationY - panel.Controls[panel.Controls.Count - 1].Height);
                                    Control everyControl = panel.Controls[panel.Controls.Count - 1];
                                    tempName = everyControl.Name;                                    
                                    this.RemoveSearchXmlElement(tempName);
                                    
                                    panel.Controls.RemoveAt(panel.Controls.Count - 1);
                                    addTopic = false;

                                    // After a header is removed, a topic left directly above the
                                    // new topic is removed too, and the new topic is centred in
                                    // its place.
                                    if (panel.Controls[panel.Controls.Count - 1].Name.EndsWith("TOPIC") && tempCtrlContainer.ctrlContainerControl.Name.EndsWith("TOPIC"))
                                    {
                                        panel.LocationY = (panel.LocationY - panel.Controls[panel.Controls.Count - 1].Height);
                                        tempCtrlContainer.ctrlContainerControl.Location = new Point((panel.Width / 2) - (tempCtrlContainer.ctrlContainerControl.Width / 2), panel.LocationY);
                                        panel.Controls.RemoveAt(panel.Controls.Count - 1);
                                        addTopic = false;
                                    }
                                    if (tempCtrlContainer.ctrlContainerControl.Name.EndsWith("TOPIC"))
                                    {
                                        panel.LocationY = panel.LocationY + tempCtrlContainer.ctrlContainerControl.Height + MARGIN + MARGIN + 10;
                                    }
                                    else
                                    {
                                        panel.LocationY = panel.LocationY + tempCtrlContainer.ctrlContainerControl.Height + MARGIN + MARGIN;
                                    }

                                }

                            }

                            // Centred at the current y. A topic advances LocationY by its height
                            // plus 20, other controls by their height plus 10. Example: a 20-pixel
                            // topic moves the next row down 40.
                            if (addTopic == true)
                            {
                                tempCtrlContainer.ctrlContainerControl.Location = new Point((panel.Width / 2) - (tempCtrlContainer.ctrlContainerControl.Width / 2), panel.LocationY);

                                if (tempCtrlContainer.ctrlContainerControl.Name.EndsWith("TOPIC"))
                                {
                                    panel.LocationY = panel.LocationY + tempCtrlContainer.ctrlContainerControl.Height + MARGIN + MARGIN + 10;
                                }
                                else
                                {
                                    panel.LocationY = panel.LocationY + tempCtrlContainer.ctrlContainerControl.Height + MARGIN + MARGIN;
                                }
                            }

                            addTopic = true;

                            tempCtrlContainer.ctrlContainerControl.Anchor = AnchorStyles.Top;
                            panel.Controls.Add(tempCtrlContainer.ctrlContainerControl);
                        }
                    }

                    // The final height is the y after the last row, measured from the panel's top.
                    panel.Height = panel.LocationY;
                }
                // Cleared on every call; the placed controls now belong to panel.Controls.
                allPanelsControls.Clear();
            }
            catch (custom_exception.CCustomException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    // Vertical layout failures carry their own code.
                    exc.Source = ((uint)errorCodes.xulENGINE_VBOX_CONTROLLAYOUT_PROCESSING_FAILED).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
            }
        }

        /// <summary>
        /// Method that processes the x locations of panels which stack
        /// next to each other in CP.
        /// </summary>
        /// <param name="panel"></param>
        private void HboxControlLayout(ref panel_template.CPanelTemplate panel)
        {
            try
            {
                // Lays the queued controls out in one row, left to right from the panel's
                // LocationX, then moves LocationY below the row and clears the queue.
                this.panelWidth = this.panelHeight = 0;

                this.maxLeftValue = this.maxRightValue = 0;
                CCtrlContainer tempCtrlContainer;
                CLabelControlContainer tempLabelControlContainer;

                if (allPanelsControls.Count > 0)
                {
                    for (int i = 0; i < allPanelsControls.Count; i++)
                    {
                        if (allPanelsControls[i].GetType().FullName.Equals("xul_engine.CLabelControlContainer"))
                        {
                            tempLabelControlContainer = (CLabelControlContainer)allPanelsControls[i];
                            // Pairs add label plus control width, and single controls add their
                            // width plus their preset x. The height is that of the tallest item.
                            // Example: one pair of 60 and 100 gives a panel width of 180 and a
                            // height of the taller part plus 5.
                            this.panelWidth = this.panelWidth + tempLabelControlContainer.labelControlContainerLabel.Width + tempLabelControlContainer.labelControlContainerControl.Width;
                            this.panelHeight = Math.Max(this.panelHeight, tempLabelControlContainer.labelControlContainerLabel.Height > tempLabelControlContainer.labelControlContainerControl.Height ? tempLabelControlContainer.labelControlContainerLabel.Height : tempLabelControlContainer.labelControlContainerControl.Height);
                        }
                        else if (allPanelsControls[i].GetType().FullName.Equals("xul_engine.CCtrlContainer"))
                        {
                            tempCtrlContainer = (CCtrlContainer)allPanelsControls[i];
                            this.panelWidth = this.panelWidth + tempCtrlContainer.ctrlContainerControl.Width + tempCtrlContainer.ctrlContainerControl.Location.X;
                            this.panelHeight = this.panelHeight < tempCtrlContainer.ctrlContainerControl.Height ? tempCtrlContainer.ctrlContainerControl.Height : this.panelHeight;
                        }
                    }
                    panel.Width = (this.panelWidth + WIDTH_CONSTRAINT);
                    panel.Height = (this.panelHeight + MARGIN);

                    for (int i = 0; i < allPanelsControls.Count; i++)
                    {

                        if (allPanelsControls[i].GetType().FullName.Equals("xul_engine.CLabelControlContainer"))
                        {
                            tempLabelControlContainer = (CLabelControlContainer)allPanelsControls[i];
                            // Example: LocationX 0, label 60 and control 100 put the label at 0
                            // and the control at 65, and LocationX ends at 170.
                            tempLabelControlContainer.labelControlContainerLabel.Location = new Point(panel.LocationX, panel.LocationY);
                            panel.LocationX = panel.LocationX + tempLabelControlContainer.labelControlContainerLabel.Width + MARGIN;
                            tempLabelControlContainer.labelControlContainerControl.Location = new Point(panel.LocationX, panel.LocationY);
                            panel.LocationX = panel.LocationX + tempLabelControlContainer.labelControlContainerControl.Width + MARGIN;
                            tempLabelControlContainer.labelControlContainerLabel.Anchor = AnchorStyles.Top;
                            tempLabelControlContainer.labelControlContainerControl.Anchor = AnchorStyles.Top;
                            panel.Controls.Add(tempLabelControlContainer.labelControlContainerLabel);
                            panel.Controls.Add(tempLabelControlContainer.labelControlContainerControl);
                        }
                        else if (allPanelsControls[i].GetType().FullName.Equals("xul_engine.CCtrlContainer"))
                        {
                            tempCtrlContainer = (CCtrlContainer)allPanelsControls[i];

                            // Headers and topics are skipped by the same rules as in
                            // VboxControlLayout, but their search entries stay.
                            if (tempCtrlContainer.ctrlContainerControl.Name.EndsWith("HEADER") == true || tempCtrlContainer.ctrlContainerControl.Name.EndsWith("TOPIC") == true)
                            {
                                if (i < this.allPanelsControls.Count)
                                {
                                    if (this.allPanelsControls.Count != 1)
                                    {
                                        if ((i + 1) == this.allPanelsControls.Count)
                                        {
                                            continue;
                                        }
                                        else if (this.allPanelsControls[i + 1].GetType().FullName.Equals("xul_engine.CCtrlContainer"))
                                        {
                                            CCtrlContainer tempControl = (CCtrlContainer)this.allPanelsControls[i + 1];
                                            if (tempControl.ctrlContainerControl.Name.EndsWith("TOPIC") == true)
                                            {
                                                continue;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (tempCtrlContainer.ctrlContainerControl.Tag.Equals("HEADER") == true)
                                        {
                                            continue;
                                        }
                                    }
                                }
                                else
                                {
                                    if (tempCtrlContainer.ctrlContainerControl.Name.EndsWith("TOPIC") == true || tempCtrlContainer.ctrlContainerControl.Name.EndsWith("HEADER"))
                                    {
                                        continue;
                                    }
                                }
                            }

                            // A control with a non-zero preset x is offset by it, and LocationX
                            // jumps to the control's new x. Example: LocationX 50 and preset x 20
                            // put the control at 70; after a width of 100 plus 10, LocationX is
                            // 180.
                            if (tempCtrlContainer.ctrlContainerControl.Location.X != 0)
                            {
                                tempCtrlContainer.ctrlContainerControl.Location = new Point(panel.LocationX + tempCtrlContainer.ctrlContainerControl.Location.X, panel.LocationY);
                                panel.LocationX += tempCtrlContainer.ctrlContainerControl.Location.X - panel.LocationX;
                            }
                            else
                            {
                                tempCtrlContainer.ctrlContainerControl.Location = new Point(panel.LocationX, panel.LocationY);
                            }
                            tempCtrlContainer.ctrlContainerControl.Anchor = AnchorStyles.Top;
                            panel.Controls.Add(tempCtrlContainer.ctrlContainerControl);
                            panel.LocationX = panel.LocationX + tempCtrlContainer.ctrlContainerControl.Width + MARGIN + MARGIN;

                        }
                    }

                    // The next row starts below the tallest item plus 10, and the panel height
                    // follows it.
                    panel.LocationY = panel.LocationY + this.panelHeight + MARGIN + MARGIN;
                    panel.Height = panel.LocationY;
                }
                allPanelsControls.Clear();
            }
            catch (custom_exception.CCustomException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    // Horizontal layout failures carry their own code.
                    exc.Source = ((uint)errorCodes.xulENGINE_HBOX_CONTROLLAYOUT_PROCESSING_FAILED).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
            }
        }

        /// <summary>
        /// Retrieves the given tag's visiblity field.
        /// </summary>
        /// <param name="tagName"></param>
        private bool RetrieveAvailabilityFromCP(string tagName, string type)
        {
            try
            {
                // Asks the controller, through the database handle, whether the field is available
                // for the given type. It needs the controller that only the five-argument
                // constructor stores, and null arguments raise an invalid-parameter error.
                bool available = false;
                if (tagName == null || type == null)
                {
                    throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_METHOD_INVALID_PARAMETERS, this.GetType().ToString(), "RetrieveAvailablityFromCP", Environment.StackTrace);
                }
                this.controller.GetAvail(this.handle2Database, tagName, type, out available);
                if (available == true)
                {
                    return true;
                }

                return false;
            }
            catch (custom_exception.CCustomException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    // Failed lookups are tagged with the availability-not-found code.
                    exc.Source = ((uint)errorCodes.xulENGINE_AVAILABILITY_NOT_FOUND).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
                return false;
            }
        }

        /// <summary>
        /// Retrieves the image SRC from CP.
        /// </summary>
        /// <param name="tagName"></param>
        /// <param name="fieldName"></param>
        /// <param name="fileName"></param>
        private void RetrieveImageSRCFromCP(string tagName, ref string fieldName, ref string fileName)
        {
            try
            {
                // Callers pass empty strings, which pass this null check; the controller then
                // fills both values as out parameters.
                if (tagName == null || fieldName == null || fileName == null)
                {
                    throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_METHOD_INVALID_PARAMETERS, this.GetType().ToString(), "RetrieveImageSRCFromCP", Environment.StackTrace);
                }
                this.controller.GetImageInfo(this.handle2Database, tagName, out fieldName, out fileName);
            }
            catch (custom_exception.CCustomException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    exc.Source = ((uint)errorCodes.xulENGINE_IMAGE_NOT_FOUND).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
            }
        }

        /// <summary>
        /// Method that goes through the Tag Nodes (like Biasing etc)
        /// and stores all the IDs that it has.
        /// </summary>
        /// <param name="treeNode"></param>
        private string[] GetIDs(string treeNode)
        {
            try
            {
                // Uses only the first element with the node's name. One pass counts the children
                // whose names do not end in TITLE or TOPIC and neither start nor end with BTN, a
                // second copies them in order. Example: F1, X_TITLE, BTN_OK and F2 give [F1, F2].
                // Child tree nodes nest in their parent, so their names count too.
                int j = 0;
                System.Xml.XmlNodeList matchingNodes = controls.GetElementsByTagName(treeNode);
                // An unknown node name raises the tree-node-not-found error rather than returning
                // an empty array.
                if (matchingNodes.Count == 0)
                {
                    throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_TREENODE_NOT_FOUND, this.GetType().ToString(), "GetIDs", Environment.StackTrace);
                }
                for (int i = 0; i < matchingNodes[0].ChildNodes.Count; i++)
                {
                    if (!(matchingNodes[0].ChildNodes[i].Name.EndsWith("TITLE")) && !(matchingNodes[0].ChildNodes[i].Name.EndsWith("TOPIC")) && !(matchingNodes[0].ChildNodes[i].Name.StartsWith("BTN")) && !(matchingNodes[0].ChildNodes[i].Name.EndsWith("BTN")))
                    {
                        j++;
                    }
                }
                string[] tempArray = new string[j];
                j = 0;
                for (int i = 0; i < matchingNodes[0].ChildNodes.Count; i++)
                {

                    if (!(matchingNodes[0].ChildNodes[i].Name.EndsWith("TITLE")) && !(matchingNodes[0].ChildNodes[i].Name.EndsWith("TOPIC")) && !(matchingNodes[0].ChildNodes[i].Name.StartsWith("BTN")) && !(matchingNodes[0].ChildNodes[i].Name.EndsWith("BTN")))
                    {
                        tempArray[j] = matchingNodes[0].ChildNodes[i].Name;
                        j++;
                    }
                }
                return tempArray;
            }
            catch (custom_exception.CCustomException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    // Other failures here carry the id-parse code.
                    exc.Source = ((uint)errorCodes.xulENGINE_PARSE_FAILED_FOR_IDS).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
                return null;
            }
        }

        /// <summary>
        /// Method that goes through the Tag Nodes (like Biasing etc)
        /// in the custom view XML and stores all the IDs that it has.
        /// </summary>
        /// <param name="treeNode"></param>
        private string[] GetCustomViewIDs(string treeNode)
        {
            try
            {
                // Same two-pass pattern over controlsFile, but children that have children of
                // their own are left out instead of BTN names. Child tree nodes holding fields are
                // therefore excluded, while field elements remain. Example: F1, NODE_B holding F3,
                // and X_TOPIC give [F1].
                int j = 0;
                System.Xml.XmlNodeList matchingNodes = controlsFile.GetElementsByTagName(treeNode);
                if (matchingNodes.Count == 0)
                {
                    throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_TREENODE_NOT_FOUND, this.GetType().ToString(), "GetIDs", Environment.StackTrace);
                }
                for (int i = 0; i < matchingNodes[0].ChildNodes.Count; i++)
                {
                    if (!(matchingNodes[0].ChildNodes[i].Name.EndsWith("TITLE")) && !(matchingNodes[0].ChildNodes[i].Name.EndsWith("TOPIC")) && !(matchingNodes[0].ChildNodes[i].HasChildNodes))
                    {
                        j++;
                    }
                }
                string[] tempArray = new string[j];
                j = 0;
                for (int i = 0; i < matchingNodes[0].ChildNodes.Count; i++)
                {

                    if (!(matchingNodes[0].ChildNodes[i].Name.EndsWith("TITLE")) && !(matchingNodes[0].ChildNodes[i].Name.EndsWith("TOPIC")) && !(matchingNodes[0].ChildNodes[i].HasChildNodes))
                    {
                        tempArray[j] = matchingNodes[0].ChildNodes[i].Name;
                        j++;

                    }
                }
                return tempArray;
            }
            catch (custom_exception.CCustomException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    exc.Source = ((uint)errorCodes.xulENGINE_PARSE_FAILED_FOR_CUSTOMVIEW_IDS).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
                return null;
            }

        }

        /// <summary>
        /// Cleans a panel.
        /// </summary>
        /// <param name="templatePanel"></param>
        private void CleanPanel(ref panel_template.CPanelTemplate templatePanel)
        {
            // Removes sub-panels tagged HEADER or Label, stepping the index back so that the item
            // shifted into their place is still checked.
            for (int i = 0; i < templatePanel.Controls.Count; i++)
            {
                if (templatePanel.Controls[i].GetType().FullName.Equals("panel_template.CPanelTemplate"))
                {
                    if (templatePanel.Controls[i].Tag != null)
                    {
                        if (templatePanel.Controls[i].Tag.Equals("HEADER") || templatePanel.Controls[i].Tag.Equals("Label"))
                        {
                            templatePanel.Controls.RemoveAt(i--);
                        }
                        else if (templatePanel.Controls[i + 1].GetType().FullName.Equals("panel_template.CPanelTemplate") && templatePanel.Controls[i + 1].Name.EndsWith("HEADER"))
                        {
                            if ((i + 2) <= templatePanel.Controls.Count)
                            {
                                if (templatePanel.Controls[i + 2].Name.EndsWith("TOPIC"))
                                {
                                    templatePanel.Controls.RemoveAt(i + 1);
                                    templatePanel.Controls.RemoveAt(i);
                                    i = i - 2;
                                }
                            }
                            else
                            {
                                templatePanel.Controls.RemoveAt(i + 1);
                                templatePanel.Controls.RemoveAt(i);
                                i = i - 2;
                            }
                        }


                    }
                }
            }
        }

        /// <summary>
        /// non hardcoded cleanup
        /// </summary>
        /// <param name="templatePanel"></param>
        private void CleanUpPanel(ref panel_template.CPanelTemplate templatePanel)
        {
            // Removes topics and headers that were left without content from the panel's direct
            // children. Each removal winds LocationY back by the removed control's height and
            // drops its search entry, and a trailing TOPIC is removed at the end.
            string tempName = string.Empty;

            for (int i = 0; i < templatePanel.Controls.Count; i++)
            {
                if (templatePanel.Controls[i].GetType().FullName.Equals("panel_template.CPanelTemplate"))
                {
                    if (templatePanel.Controls[i].Tag != null)
                    {
                        // A HEADER- or Label-tagged sub-panel is removed when it is followed by a
                        // sub-panel whose first control is a TOPIC, or by a TOPIC label.
                        if (templatePanel.Controls[i].Tag.Equals("HEADER") || templatePanel.Controls[i].Tag.Equals("Label"))
                        {
                            if (i != (templatePanel.Controls.Count - 1))
                            {
                                if (templatePanel.Controls[i + 1].GetType().FullName.Equals("panel_template.CPanelTemplate") && templatePanel.Controls[i + 1].Controls[0].Name.EndsWith("TOPIC"))
                                {
                                    templatePanel.LocationY = templatePanel.LocationY - templatePanel.Controls[i].Height;
                                    tempName = templatePanel.Controls[i].Name;                                    
                                    this.RemoveSearchXmlElement(tempName);                                   

                                    templatePanel.Controls.RemoveAt(i);
                                }
                                if (templatePanel.Controls[i + 1].GetType().FullName.Equals("System.Windows.Forms.Label") && templatePanel.Controls[i + 1].Name.EndsWith("TOPIC"))
                                {
                                    templatePanel.LocationY = templatePanel.LocationY - templatePanel.Controls[i].Height;
                                    tempName = templatePanel.Controls[i].Name;      

                                    // A header panel without a name has no search entry of its
                                    // own, so the entry of each child is removed instead. Column
                                    // header names lose their first four characters first.
                                    // Example: "LBL_F1" removes the entry "F1".
                                    if (tempName.Length == 0)
                                    {
                                        panel_template.CPanelTemplate childPanel = (panel_template.CPanelTemplate)templatePanel.Controls[i];
                                        for (int j = 0; j < childPanel.Controls.Count; j++)
                                        {
                                            tempName = childPanel.Controls[j].Name;                                            
                                            if (childPanel.Controls[j].Tag.Equals("COLUMNHEADER"))
                                            {
                                                tempName = tempName.Remove(0, 4);
                                            }
                                            this.RemoveSearchXmlElement(tempName);                                            
                                        }
                                    }
                                    else
                                    {
                                        tempName = templatePanel.Controls[i].Name;                                        
                                        this.RemoveSearchXmlElement(tempName);                                       
                                    }
                                    templatePanel.Controls.RemoveAt(i);
                                }
                            }
                            else if (i == (templatePanel.Controls.Count - 1))
                            {
                                // A tagged sub-panel in the last position is removed together with
                                // the search entries of its children.
                                templatePanel.LocationY = templatePanel.LocationY - templatePanel.Controls[i].Height;
                                if (templatePanel.Controls[i].GetType().FullName.Equals("panel_template.CPanelTemplate"))
                                {
                                    panel_template.CPanelTemplate childPanel = (panel_template.CPanelTemplate)templatePanel.Controls[i];
                                    for (int j = 0; j < childPanel.Controls.Count; j++)
                                    {
                                        tempName = childPanel.Controls[j].Name;                                       
                                        if (childPanel.Controls[j].Tag.Equals("COLUMNHEADER"))
                                        {
                                            tempName = tempName.Remove(0, 4);
                                        }
                                        this.RemoveSearchXmlElement(tempName);                                        
                                    }
                                }
                                templatePanel.Controls.RemoveAt(i);
                            }

                        }
                        else if (templatePanel.Controls[i].Name.EndsWith("TOPIC") == true)
                        {
                            templatePanel.LocationY = templatePanel.LocationY - templatePanel.Controls[i].Height;
                            tempName = templatePanel.Controls[i].Name;                            
                            this.RemoveSearchXmlElement(tempName);

                            templatePanel.Controls.RemoveAt(i);
                        }

                    }
                    else if (templatePanel.Controls[i].Name.EndsWith("TOPIC") == true)
                    {
                        // An untagged sub-panel named as a TOPIC is removed wherever it sits.
                        templatePanel.LocationY = templatePanel.LocationY - templatePanel.Controls[i].Height;
                        tempName = templatePanel.Controls[i].Name;                        
                        this.RemoveSearchXmlElement(tempName);                       

                        templatePanel.Controls.RemoveAt(i);
                    }
                }
                else if (templatePanel.Controls[i].GetType().FullName.Equals("System.Windows.Forms.Label"))
                {
                    // A label in the last position is removed when it is tagged COLUMNHEADER or,
                    // when it has no tag, when it is named as a TOPIC.
                    if (i == (templatePanel.Controls.Count - 1))
                    {
                        if (templatePanel.Controls[i].Tag != null)
                        {
                            if (templatePanel.Controls[i].Tag.Equals("COLUMNHEADER"))
                            {
                                templatePanel.LocationY = templatePanel.LocationY - templatePanel.Controls[i].Height;
                                tempName = templatePanel.Controls[i].Name;                                
                                this.RemoveSearchXmlElement(tempName);                               
                                templatePanel.Controls.RemoveAt(i);
                            }
                        }
                        else if (templatePanel.Controls[i].Name.EndsWith("TOPIC") == true)
                        {
                            templatePanel.LocationY = templatePanel.LocationY - templatePanel.Controls[i].Height;
                            tempName = templatePanel.Controls[i].Name;                            
                            this.RemoveSearchXmlElement(tempName);                            
                            templatePanel.Controls.RemoveAt(i);
                        }
                    }
                }

            }

            // Whatever remains, a final control named as a TOPIC is removed as well.
            if ((templatePanel.Controls.Count > 0) && templatePanel.Controls[templatePanel.Controls.Count - 1].Name.EndsWith("TOPIC"))
            {
                templatePanel.LocationY = templatePanel.LocationY - templatePanel.Controls[templatePanel.Controls.Count - 1].Height;
                tempName = templatePanel.Controls[templatePanel.Controls.Count - 1].Name;                
                this.RemoveSearchXmlElement(tempName);

                templatePanel.Controls.RemoveAt(templatePanel.Controls.Count - 1);
            }
        }

        /// <summary>
        /// Creates a customview document.
        /// </summary>
        private void CreateDocument()
        {
            // Builds controlsFile from controls.lmx as a plain tree of element names. Box, grid
            // and group box tags are dropped, other elements keep their names, and each CONTROL
            // becomes an empty element named by its FIELD_ID unless it is a title, topic or icon.
            // Example, with whitespace between tags: NODE_A holding an XULVBOX with CONTROL F1
            // gives "<NODE_A><F1/></NODE_A>".
            this.controlsFile = new XmlDocument();
            XmlTextReader customView = null;
         
            string parsedCustomView = string.Empty;
            // A missing control file raises the control-file error; the calling constructor passes
            // it on.
            if (System.IO.File.Exists(installPath + "\\" + "controls.lmx"))
            {
                this.LoadXML(installPath + "\\" + "controls.lmx", ref customView);
            }
            else
            {
                throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_CONTROL_FILE_NOT_FOUND, this.GetType().ToString(), "CreateDocument", Environment.StackTrace);
            }
            while (customView.Read())
            {
                // Nodes without a name, such as text and whitespace, are ignored.
                if (customView.Name != string.Empty)
                {
                    switch (customView.NodeType.ToString())
                    {
                        case "Element": switch (customView.Name)
                            {


                                case "XULHBOX":
                                case "XULVBOX":
                                case "XULGRID":
                                case "GROUPBOX":
                                    customView.Read();
                                    break;

                                // HEADER and TYPE must both be present, because their values are
                                // compared directly.
                                case "CONTROL":
                                    if (customView.GetAttribute("HEADER").Equals("TITLE") || customView.GetAttribute("HEADER").Equals("TOPIC") || customView.GetAttribute("TYPE").Equals("ICON"))
                                    {
                                        customView.Read();
                                    }
                                    else
                                    {
                                        parsedCustomView += "<" + customView.GetAttribute("FIELD_ID") + "/>";
                                        customView.Read();                                    
                                    }
                                    break;


                                default: parsedCustomView += "<" + customView.Name + ">"; customView.Read();
                                    break;
                            }
                            break;

                        case "EndElement":
                            switch (customView.Name)
                            {
                                case "XULHBOX":
                                case "XULVBOX":
                                case "XULGRID":
                                case "CONTROL":
                                case "GROUPBOX": break;
                                default: parsedCustomView += "</" + customView.Name + ">"; break;
                            }
                            break;
                    }
                }
            }
            // The collected text must form one well-formed element, which holds when the file's
            // root encloses everything; LoadXml throws otherwise.
            controlsFile.LoadXml(parsedCustomView);
            customView.Close();
        }

        /// <summary>
        /// Method that processes the custom view xml file and creates
        /// the required controls.
        /// </summary>
        private string ProcessFileCustomView()
        {
            try
            {
            // Built only on the first call and cached in customTreeViewNodes.
            if (customTreeViewNodes.Equals(string.Empty))
            {

                System.Xml.XmlTextReader customView = null;
                string parsedCustomView = string.Empty;
                if (System.IO.File.Exists(this.installPath + "\\" + "controls.lmx"))
                {
                    this.LoadXML(this.installPath + "\\" + "controls.lmx", ref customView);
                }
                else
                {
                    throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_CONTROL_FILE_NOT_FOUND, this.GetType().ToString(), "ProcessFileCustomView", Environment.StackTrace);
                }
                // The file must start with CONTROLS carrying attributes, and a TEMPLATEVERSION
                // above 1 is refused.
                if (customView.IsStartElement("CONTROLS") && customView.HasAttributes == true)
                {
                    if (customView.GetAttribute("TEMPLATEVERSION") != null)
                    {
                        System.Int32 templateVersion = Convert.ToInt32(customView.GetAttribute("TEMPLATEVERSION"));
                        if (templateVersion > 1)
                        {
                            throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_TEMPLATE_VERSION_INVALID, this.GetType().ToString(), "ProcessFileCustomView", Environment.StackTrace);
                        }

                    }
                    customView.Read();
                }
                else
                {
                    throw xul_engine.CCustomExceptionHandler.CreateException((uint)errorCodes.xulENGINE_XML_PROCESSING_FAILED, this.GetType().ToString(), "ProcessFileCustomView", Environment.StackTrace);
                }
                customView.Read();

                this.customTreeViewNodes += "<Tree>";

                while (customView.Read())
                {
                    customView.MoveToContent();
                    if (customView.EOF == true || (customView.NodeType == XmlNodeType.EndElement && customView.Name.Equals("TREE_NODE_TYPES")))
                    {
                        this.customTreeViewNodes += "</Tree>";
                        break;
                    }
                    // Every element that is not a box, grid, group box or CONTROL becomes a
                    // TreeNode entry with its PARENT_NODE, whatever its TREE_NODE value or
                    // content, unlike the tree from Process. Example: NODE_B with PARENT_NODE
                    // NODE_A gives
                    // "<TreeNode><NodeID>NODE_B</NodeID><NodeParent>NODE_A</NodeParent></TreeNode>".
                    // A missing PARENT_NODE adds nothing between the tags.
                    if (!(customView.Name.Equals(string.Empty)) && customView.NodeType.Equals(XmlNodeType.Element))
                    {
                        switch (customView.Name)
                        {
                            case "XULHBOX":
                            case "XULVBOX":
                            case "XULGRID":
                            case "CONTROL":
                            case "GROUPBOX": customView.Read(); break;
                            default: this.customTreeViewNodes += "<TreeNode>";
                                this.customTreeViewNodes = this.customTreeViewNodes + "<NodeID>" + customView.Name;
                                parsedCustomView = customView.GetAttribute("PARENT_NODE");
                                this.customTreeViewNodes = this.customTreeViewNodes + "</NodeID><NodeParent>" + parsedCustomView + "</NodeParent></TreeNode>"; customView.Read();
                                break;
                        }
                    }
                }
                customView.Close();
                return this.customTreeViewNodes;
            }
            return this.customTreeViewNodes;
            }
            catch (custom_exception.CCustomException exc)
            {
                throw exc;
            }
            catch (Exception exc)
            {
                if (custom_exception.CCustomException.CheckErrorIDExsists(exc) == false)
                {
                    // Parse failures are tagged with the custom view file code.
                    exc.Source = ((uint)errorCodes.xulENGINE_CUSTVIEW_XMLFILE_INVALID).ToString() + "|" + exc.Source;
                }
                custom_exception.CCustomException.Rethrow(exc);
                return string.Empty;


            }
        }


        /// <summary>
        /// Cleans up empty buttons.
        /// </summary>
        /// <param name="panel"></param>
        private void CleanButton(ref panel_template.CPanelTemplate panel)
        {
            // Recurses into sub-panels, then clears this panel when every direct child is a
            // Button. A sub-panel child counts as a non-button, so only panels holding nothing but
            // buttons are emptied.
            bool remove = true;
            for (int i = 0; i < panel.Controls.Count; i++)
            {
                if (panel.Controls[i].GetType().FullName.Equals("panel_template.CPanelTemplate"))
                {
                    panel_template.CPanelTemplate childPanel = (panel_template.CPanelTemplate)panel.Controls[i];
                    this.CleanButton(ref childPanel);
                }
                if (!panel.Controls[i].GetType().FullName.Equals("System.Windows.Forms.Button"))
                {
                    remove = false;
                }
            }
            if (remove == true)
            {
                panel.Controls.Clear();
            }
        }

        /// <summary>
        /// Cleans up the panels which only have null panels.
        /// </summary>
        /// <param name="panel"></param>
        private void CleanPanels(ref panel_template.CPanelTemplate panel)
        {
            // Recurses first, then clears the panel when all of its direct children are
            // sub-panels. A panel with no children is left as it is, since Clear changes nothing.
            bool remove = true;
            for (int i = 0; i < panel.Controls.Count; i++)
            {
                if (panel.Controls[i].GetType().FullName.Equals("panel_template.CPanelTemplate"))
                {
                    panel_template.CPanelTemplate childPanel = (panel_template.CPanelTemplate)panel.Controls[i];
                    this.CleanPanels(ref childPanel);
                }
                if (!panel.Controls[i].GetType().FullName.Equals("panel_template.CPanelTemplate"))
                {
                    remove = false;
                }
            }
            if (remove == true)
            {
                panel.Controls.Clear();
            }

        }

        //This method creates a Xml file which is used while searching the panel for controls.
        private void CreateSearchXML(string control, string text, string tag, string gridCtrlName)
        {
            // Builds the regular and upper-case forms of the caption for one search entry and
            // escapes them by control type; SetSearchXMLAttributes then parses the upper-case form
            // as element text. ToUpper uses the current culture. Angle brackets are escaped first
            // for every type.
            string textRegular = text;
            string textUpper = text.ToUpper();

            textRegular = textRegular.Replace("<", "&lt;");
            textUpper = textUpper.Replace("<", "&lt;");

            textRegular = textRegular.Replace(">", "&gt;");
            textUpper = textUpper.Replace(">", "&gt;");

            switch (control)
            {
                case "Label":
                    // Only doubled ampersands become &amp; here. A label shows "&&" as a single
                    // "&", so a caption "R&&D" is indexed as "R&amp;D", which reads back as "R&D"
                    // once parsed.
                    textRegular = textRegular.Replace("&&", "&amp;");
                    textUpper = textUpper.Replace("&&", "&amp;");
                    this.SetSearchXMLAttributes(textUpper, textRegular, gridCtrlName);
                    break;

                // Button captions lose every ampersand, since those mark the mnemonic key. That
                // also strips the ampersand from the &lt; and &gt; entities made just above, so
                // the next four lines put them back. Example: "A<B" becomes "A&lt;B", then
                // "Alt;B", then "A&lt;B" again.
                case "Button": textRegular = textRegular.Replace("&", "");
                    textUpper = textUpper.Replace("&", "");
                    textRegular = textRegular.Replace("lt;", "&lt;");
                    textUpper = textUpper.Replace("lt;", "&lt;");
                    textRegular = textRegular.Replace("gt;", "&gt;");
                    textUpper = textUpper.Replace("gt;", "&gt;");
                    this.SetSearchXMLAttributes(textUpper, textRegular, gridCtrlName);
                    break;

                // The upper-cased text holds no lower-case "lt;" or "gt;" but those of the
                // entities made above, so only the other ampersands are escaped.
                default: textRegular = textRegular.Replace("&", "&amp;");
                    textUpper = textUpper.Replace("&", "&amp;").Replace("&amp;lt;", "&lt;").Replace("&amp;gt;", "&gt;");
                    this.SetSearchXMLAttributes(textUpper, textRegular, gridCtrlName);
                    break;
            }

        }

        private void SetSearchXMLAttributes(string textUpper, string textRegular, string gridCtrlName)
        {
            // Grid columns pass their grid name and also get a GRID_NAME attribute, while other
            // controls pass an empty name. Either way the entry is appended under the SEARCH
            // element in creation order.
            if (gridCtrlName.Length == 0)
            {
                XmlElement element = searchXMLDoc.CreateElement("SEARCH_XML");
                // InnerXml parses the string as markup, so the &lt;, &gt; and &amp; built by
                // CreateSearchXML turn back into characters in the stored text. An ampersand or
                // angle bracket left unescaped in the text makes this line throw an XmlException.
                element.InnerXml = textUpper;
                element.SetAttribute("PARENT_NODE", this.parentNode);
                element.SetAttribute("TREE_NODE", this.treeName);
                // TREE_NODE_STRING holds the resource caption for the tree node's name.
                element.SetAttribute("TREE_NODE_STRING", this.resourceManager.GetString(this.treeName));
                element.SetAttribute("FIELD_ID", this.tag);
                // SetAttribute stores the string as given and escapes it only when the document is
                // written out. FIELD_NAME therefore keeps entity text such as "&lt;" literally,
                // unlike the element text above.
                element.SetAttribute("FIELD_NAME", textRegular);
                searchXMLDoc.DocumentElement.ChildNodes[0].AppendChild(element);
            }
            else
            {
                XmlElement element = searchXMLDoc.CreateElement("SEARCH_XML");
                element.InnerXml = textUpper;
                element.SetAttribute("PARENT_NODE", this.parentNode);
                element.SetAttribute("TREE_NODE", this.treeName);
                element.SetAttribute("TREE_NODE_STRING", this.resourceManager.GetString(this.treeName));
                element.SetAttribute("FIELD_ID", this.tag);
                element.SetAttribute("FIELD_NAME", textRegular);
                element.SetAttribute("GRID_NAME", this.gridName);
                searchXMLDoc.DocumentElement.ChildNodes[0].AppendChild(element);
            }
        }

        private void RemoveSearchXmlElement(string fieldId)
        {
            XmlNode entry = null;
            // Only the first entry whose FIELD_ID matches exactly is removed. No match leaves the
            // document unchanged, and duplicates after the first remain.
            foreach (XmlNode candidate in searchXMLDoc.DocumentElement.ChildNodes[0].SelectNodes("SEARCH_XML"))
            {
                if (candidate.Attributes["FIELD_ID"] != null && candidate.Attributes["FIELD_ID"].Value == fieldId)
                {
                    entry = candidate;
                    break;
                }
            }
            if (entry != null)
            {
                searchXMLDoc.DocumentElement.ChildNodes[0].RemoveChild(entry);            
            }
        }

        #endregion Private Methods

        #region IDisposable Members

        /// <summary>
        /// Dispose this instance of the <see cref="CMainXULEngine"/> class.
        /// </summary>
        public void Dispose()
        {
            // SuppressFinalize keeps the finalizer from running once the resources have been
            // released here.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the specified disposing.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected virtual void Dispose(bool disposing)
        {
            // isDisposed is set on every path, so a second call does nothing, and a run from the
            // finalizer only marks the instance.
            if (!isDisposed)
            {
                if (disposing)
                {
                    allPanelsControls.ClearAndDispose();
                    allControls.ClearAndDispose();
                    storage.ClearAndDispose();

                    if (structGridControls != null)
                    {
                        structGridControls.ClearAndDispose();
                    }

                    gridControls.ClearAndDispose();
                    tempNodes.ClearAndDispose();
                    subFieldIds.ClearAndDispose();

                    // The most recent containers are disposed directly as well.
                    if (container != null)
                    {
                        container.Dispose();
                    }
                    if (gridcontainer != null)
                    {
                        gridcontainer.Dispose();
                    }
                }
            }

            isDisposed = true;

        }

        #endregion IDisposable Members
    }
}
