using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using System;

namespace iGUI
{
    /// <summary>
    /// This is the main iGUI object. There must be 1 preferably 1 iGUI object per scene.
    /// The root has to be associated with an iGUI source code file. You may use the <b>iGUICodeTemplate.txt</b> file located in the iGUI folder.
    /// Simply copy-paste the code from the iGUICodeTemplate.txt to a new C# script file. Make sure that the new file is in the same folder that <b>iGUICodeTemplate.txt</b> is at.
    /// Name your script file and class the same way as the root, and add them to the <b>root</b>. Start development!
    /// And don't forget to fire the style editor if there are no graphics available.<br></br>
    /// Note that you can set all variables of an iGUI element in your code, only <b>public</b> items can be exposed in the Inspector, but it's always editable from the code.
    /// Example: <code>myRoot.dpiScale = 2.0f;</code>. 
    /// </summary>
    [ExecuteInEditMode()] 
    public class iGUIRoot : iGUIContainer
    {
        /// <summary>
        /// Custom events to invoke when the screen resolution changes. Note that resolution changes are triggered from within OnGUI(), thus, similar to 
        /// onCreate, they refresh only once when the resolution changes are actually happening. 
        /// </summary>
        public iGUIAction[] onResolutionChange = new iGUIAction[0];

        /// <summary>
        /// An event callback function to invoke when a resolution change happens.
        /// </summary>
        [System.NonSerialized][HideInInspector]
        public iGUIEventCallback resolutionChangeCallback = null;

        /// <summary>
        /// An event callback function to invoke after all elements are drawn.
        /// </summary>
        [System.NonSerialized][HideInInspector]
        public iGUIEventCallback afterDrawCallback = null;

        /// <summary>
        /// A global static reference to the current skin. Some element properties and static methods may use this global variable.
        /// </summary>
        public static GUISkin skin;
        /// <summary>
        /// Current skin of this root element.
        /// </summary>
        public GUISkin guiSkin;

        /// <summary>
        /// Counter used by getWindowId. It starts at -1 so the first id has an offset of 0.
        /// </summary>
        [HideInInspector]
        public int windowId = -1;

        /// <summary>
        /// Screen scale rules. At start, the first valid rule sets the dpi scale of all roots.
        /// </summary>
        public ScreenScaleCondition[] screenScaleRules = new ScreenScaleCondition[0];

        /// <summary>
        /// Supported screen orientations. Orientation changes are iOS/Android specfic.
        /// </summary>
        public List<ScreenOrientation> allowedScreenOrientations = new List<ScreenOrientation>();

        /// <summary>
        /// If enabled (default), the root refreshes itself when the screen resolution changes.
        /// </summary>
        public bool autoRefreshOnResolutionChange = true;

        /// <summary>
        /// If enabled, you may set the dpi factor to a value greater than 0.0 less than or equal to 10.0. 
        /// That is, any GUI elements may be scaled anywhere between 0%  and 1000%. Note that this value modifies both x and y axis, 
        /// So, be aware that you're about to change the aspect ratio of your iGUI elements.
        /// </summary>
        [System.NonSerialized]
        float m_dpiScale = 1f;
        
        /// <summary>
        /// Screen width divided by the dpi scale. These values are <b>not</b> available if the root is not initialized yet.
        /// </summary>
        public static int screenWidth;

        /// <summary>
        /// Screen height divided by the dpi scale. These values are <b>not</b> available if the root is not initialized yet.
        /// </summary>
        public static int screenHeight;

        /// <summary>
        /// The root that last ran Awake or OnGUI. Static helpers act on it.
        /// </summary>
        public static iGUIRoot instance;

        /// <summary>
        /// Whether if the element being dragged will snap to other elements. Setting this should be done when a root is loaded from the Editor because of Editor compatibility.
        /// </summary>
        static public bool _snap = true;
        /// <summary>
        /// Snap tolerance in pixels while dragging elements in the Editor.
        /// </summary>
        static public int _snapAbsoluteTolerance = 8;
        /// <summary>
        /// Whether if to manipulate given values as absolute or not. Setting this should be done when a root is loaded from the Editor because of Editor compatibility.
        /// </summary>
        static public bool _isAbsolute = false;

        /// <summary>
        /// Drawing depth of the root.
        /// </summary>
        public int depth = 20;

        /// <summary>
        /// If checked, all input events except layout and repaint are consumed before the elements are drawn.
        /// </summary>
        public bool ignoreInput = false;

        /// <summary>
        /// If checked, fonts in style items, such as label styles, button styles, slider thumb styles, window title styles etc., 
        /// will be automatically adjusted when screen DPI is varied. Make sure all font sizes are the same, otherwise there's no way
        /// to determine the target font size to use on different platforms.
        /// </summary>
        public bool dynamicFontResizing = false;
        
        /// <summary>
        /// If checked, mobile keyboard replacement available if you tap on a <b>iGUITextField</b> or <b>iGUITextBox</b> element.
        /// </summary>
        public bool mobileKeyboardOptimization = true;

        /// <summary>
        /// If checked, <b>onMouseOver</b> events of all items will be fired regardless of current/active element. Use only if you're sure of what you're doing.
        /// </summary>
        public bool forceMouseOverOnMobile = false;

        /// <summary>
        /// If set, the mouse position is not read from the input and has to be written to <b>mousePositionGUI</b> manually.
        /// </summary>
        [System.NonSerialized][HideInInspector]
        public bool injectMousePositionManually = false;

        #region delegates & callbacks

        /// <seealso cref="OpenContext"/>
        static public OpenContext _openContext = null;
        /// <summary>
        /// Editor specific. If Unity Editor is available, this callback is linked to the dynamic method Editor/iGUIEditorIntegration.registerUndo
        /// When an undo has to be applied in OnGUI.
        /// </summary>
        static public RegisterUndo _registerUndo = null;
        /// <summary>
        /// Editor specific. If Unity Editor is available, this callback is linked to the dynamic method Editor/iGUIEditorIntegration.setCursor
        /// When you need a cursor specification in OnGUI.
        /// </summary>
        static public SetCursor _setCursor = null;
        /// <summary>
        /// Editor specific. If Unity Editor is available, this callback is linked to the dynamic method Editor/iGUIEditorIntegration.setActiveGameObject
        /// When you need to set an dynamic object to show its components in the script editor.
        /// </summary>
        static public SetActiveGameObject _setActiveGameObject = null;
        /// <summary>
        /// Editor specific. If Unity Editor is available, this callback is linked to the dynamic method Editor/iGUIEditorIntegration.addToSelection
        /// When you need to show multple objects in the editor, e.g. drag selection.
        /// </summary>
        static public AddToSelection _addToSelection = null;
        /// <summary>
        /// Editor specific. If Unity Editor is available, this callback is linked to the dynamic method Editor/iGUIEditorIntegration.focus
        /// When you need to relocate the screen on the clicked game object in the editor GUI.
        /// </summary>
        static public Focus _focus = null;
        /// <summary>
        /// Editor specific. If Unity Editor is available, this callback is linked to the dynamic method Editor/iGUIEditorIntegration.getCodeFilePath
        /// When you need to fill the path of the first-found code file associated with the iGUI root.
        /// </summary>
        static public GetCodeFilePath _getCodeFilePath = null;
        /// <summary>
        /// Editor specific. If Unity Editor is available, this callback is linked to the dynamic method Editor/iGUIEditorIntegration.changeVariableName
        /// When you need to update the code file associated with the iGUI root, due to the changes in variable names.
        /// </summary>
        static public ChangeVariableName _changeVariableName = null;
        /// <summary>
        /// Editor specific. If Unity Editor is available, this callback is linked to the dynamic method Editor/iGUIEditorIntegration.isEditorAvailable
        /// </summary>
        static public IsEditorAvailable _isEditorAvailable = null;
        /// <summary>
        /// Editor specific. If Unity Editor is available, this callback is linked to the dynamic method Editor/iGUIEditorIntegration.isBuildTargetTouch
        /// So, the iOS and Android platforms will become touch devices.
        /// </summary>
        static public IsBuildTargetTouch _isBuildTargetTouch = null;
        /// <summary>
        /// Editor specific. If Unity Editor is available, this callback is linked to the dynamic method Editor/iGUIEditorIntegration.convertToSmartObject
        /// When you select multiple elements for selection, the operation will try to create a hierarchy if the selected elements relies on the same parent.
        /// </summary>
        static public ConvertToSmartObject _convertToSmartObject = null;
        /// <summary>
        /// A list that holds the current selection in the Unity editor.
        /// </summary>
        static public List<GameObject> _selectedGameObjects = new List<GameObject>();
        /// <summary>
        /// A list that holds the current selection in the iGUI editor.
        /// </summary>
        static public List<iGUIElement> _selectedElements = new List<iGUIElement>();
        /// <summary>
        /// A list that holds to names to be assigned for newly created game objects.
        /// </summary>
        static public List<iGUIElement> _elemsToAssignName = new List<iGUIElement>();
        /// <summary>
        /// True if the mouse is over an iGUIContext. 
        /// </summary>
        static public bool _contextOpened = false;
        /// <summary>
        /// Only last full mouse click context counter.
        /// </summary>
        private static int lastContextCounter = 0;

        /// <summary>
        /// The active element in the iGUI editor.
        /// </summary>
        static public iGUIElement _activeElement;
        /// <summary>
        /// The game object clicked in the iGUI editor.
        /// </summary>
        static public GameObject _clickedGameObject;
        /// <summary>
        /// Mouse position of the current editor event.
        /// </summary>
        static public Vector2 _mouseScreenPos;
        /// <summary>
        /// The element whose event handler should be opened after a double click in the editor.
        /// </summary>
        static public iGUIElement _elemToOpen;
        /// <summary>
        /// The event name to open after a double click in the editor.
        /// </summary>
        static public string _eventNameToOpen;
        /// <summary>
        /// The element being dragged.
        /// </summary>
        static public iGUIElement _draggedElement = null;

        /// <summary>
        /// A list that holds the elements that are late for drawing. This means the marked elements will be drawn after all the process is completed.
        /// </summary>
        static public List<iGUIElement> _itemsToDrawLater = new List<iGUIElement>();

        /// <summary>
        /// Elements drawn in the current event, cleared before each draw.
        /// </summary>
        internal static List<iGUIElement> drawnItems = new List<iGUIElement>();

        /// <summary>
        /// GUI.mousePosition is of type Vector3. If a manual mouse injection is enough for an iGUI element, you may use this variable instead of rewriting mouse position touching stuff.
        /// </summary>
        static public Vector3 mousePositionGUI = Vector3.zero;
        /// <summary>
        /// GUI.mousePosition is of type Vector3. This version is of type Vector2 for better compatibility with iGUI elements. This is simply the x and y components of mousePositionGUI
        /// on the left hand side of this equation: x<sub>2D</sub> = x<sub>3D</sub>, y<sub>2D</sub> = y<sub>3D</sub>
        /// </summary>
        static public Vector2 mousePositionGUI2D = Vector2.zero;

        /// <summary>
        /// The same as the <i>mousePositionGUI</i> but descaled according to iGUIRoot scaling and centered according the screen center <i>iGUIRoot.screenCenter</i>
        /// </summary>
        static public Vector3 mousePositionGUIUnscaled = Vector3.zero;
        /// <summary>
        /// The same as the <i>mousePositionGUI2D</i> but descaled according to iGUIRoot scaling and centered according the screen center <i>iGUIRoot.screenCenter</i>
        /// </summary>
        static public Vector2 mousePositionGUI2DUnscaled = Vector2.zero;

        /// <summary>
        /// Positions from the last Repaint. Any difference from the current ones restarts the
        /// tooltip delay.
        /// </summary>
        static public Vector3 lastMousePositionGUI = Vector3.zero;
        static public Vector2 lastMousePositionGUI2D = Vector2.zero;

        static public Vector2 mainEventMousePosition = Vector2.zero;

        /// <summary>
        /// Whether GUI layout is used by the roots.
        /// </summary>
        static public bool useLayout = false;

        internal static float labelHeight = 30f;
        #endregion

        #region rects and styles

        /// <summary>
        /// iPhone tooltips!
        /// </summary>
        [HideInInspector] public GUIStyle tipStyle;
        private Vector2 tipSize;
        [SerializeField][HideInInspector]
        private GUIStyle reflectedTipLabelStyle;
        private Vector2 tipRectCenter;
        private Matrix4x4 origTipMatrix;
        
        internal string lastTooltip = "";
        /// <summary>
        /// Variable holding the tooltip text that will be shown if the time comes. This variable is populated at run-time and will be reset at every last draw call.
        /// </summary>
        [System.NonSerialized][HideInInspector]
        public string tooltip = "";
        /// <summary>
        /// Tooltip text to store the tooltip text until  show countdown is over. Read only.
        /// </summary>
        internal string tooltipToShow = "";
        /// <summary>
        /// Above 0 it counts the delay down, -10 means hidden and -200 means prepared and showing.
        /// </summary>
        float tooltipCounter = 0;
        /// <summary>
        /// If show countdown is over, this variable will be set to true until showTooltip is overrided again as true.
        /// </summary>
        internal bool showTooltip = false;

        /// <summary>
        /// The icon tu use in your tooltips.
        /// </summary>
        public Texture2D tooltipIcon = null;
        /// <summary>
        /// How much the tooltip should appear after mouse hovers an element.
        /// </summary>
        public float tooltipAppearTime = 1f;

        /// <summary>
        /// How to render the iGUI tooltips.
        /// </summary>
        public TooltipRenderStrategy tooltipRenderStrategy = TooltipRenderStrategy.Window;

        /// <summary>
        /// Local minimum size determination for the success of the tooltip box, it could be either larger or smaller depending on the text content.
        /// </summary>
        [HideInInspector]
        public Vector2 tipMinSize;

        Rect tooltipRect = new Rect();
        GUIContent tipContent = new GUIContent();
        bool drawCurrentTooltip = false;
        bool tooltipVerticalReflect = false;

        /// <summary>
        /// Style for the alert dialog box.
        /// </summary>
        public GUIStyle alertWindowStyle;
        /// <summary>
        /// Style for the alert dialog title.
        /// </summary>
        public GUIStyle alertLabelStyle;
        /// <summary>
        /// Style for the buttons in alert dialog box.
        /// </summary>
        public GUIStyle alertButtonStyle;
        #endregion

        /// <summary>
        /// Custom mouse cursor texture. Native cursor will be disabled if this texture is different than null.
        /// </summary>
        public Texture mouseCursor;
        /// <summary>
        /// Recomputed only on Repaint.
        /// </summary>
        Rect mouseCursorRect;  // internal
        /// <summary>
        /// Custom mouse cursor size. If the values are [-1.0, 1.0], the value will be used as a ratio relative to the screen. Camera size scale also applies to custom cursors.
        /// </summary>
        public Vector2 mouseCursorSize = Vector2.zero;
        /// <summary>
        /// Mouse cursor scale mode.
        /// </summary>
        public ScaleMode mouseCursorScaleMode = ScaleMode.StretchToFill;
        /// <summary>
        /// Mouse cursor aspect ratio. Only applies if mouseCursorScaleMode is equal to ScaleMode.ScaleAndCrop.
        /// </summary>
        public float mouseCursorAspectRatio = 0f;
        /// <summary>
        /// Relative position to the mouse position cursor tip. [0.5, 0.5] means center of the mouse cursor rectangle.
        /// </summary>
        public Vector2 cursorTipOffset = Vector2.zero;

        /// <summary>
        /// The current mouse element over the screen, including windows(besides window name label, because the window is the parent actually.
        /// </summary>
        static public iGUIElement mouseOverElement;

        static iGUIiOSHelper iOSHelper;

        [HideInInspector][SerializeField]
        internal GUISkin emptySkin;

        internal static Touch touch;
        private static int id;

        [SerializeField]
        private float buttonClickableAreaTolerance = 0f;
        internal float buttonClickTolerance = 0f;
        public float _buttonClickableAreaTolerance
        {
            set
            {
                buttonClickableAreaTolerance = value;
                // The tolerance is converted against screenHeight, so it goes stale if the screen
                // changes without fillScreenInfo running again.
                buttonClickTolerance = iGUIElement.inputValueToRectValue(screenHeight, value);
            }
            get
            {
                return buttonClickableAreaTolerance;
            }
        }
			
        
        /// <summary>
        /// Set in Awake and, in the editor, from the build target on each Repaint.
        /// </summary>
        static bool m_isTouchDevice;
        internal static bool isUnityVersionOver4_0_1;
        /// <summary>
        /// Use this variable if you'd like to check if this is a touch device. This will always return the correct value depending on the current platform on both the Game window and the Play Mode.
        /// </summary>
        public static bool isTouchDevice
        {
            get { return m_isTouchDevice; }
        }

        static bool m_isTouchPlayer;
        /// <summary>
        /// Use this variable if you'd like to check if this is a touch device. This will always return the target platform value, either in the Game window or the Play Mode.
        /// </summary>
        public static bool isTouchPlayer
        {
            get { return m_isTouchPlayer; }
        }
        /// <summary>
        /// Last device orientation. Makes sure that an orientation change is handled only once.
        /// </summary>
        DeviceOrientation lastDeviceOrientation;
        ScreenOrientation screenOrientation;

        /// <summary>
        /// Raw Screen pixels, not divided by dpiScale.
        /// </summary>
        float lastScreenWidth;
        float lastScreenHeight;

        [NonSerialized]
        public Vector2 screenCenter;

        /// <summary>
        /// Pivot for descaling the mouse position; fillScreenInfo sets it to zero.
        /// </summary>
        internal Vector2 dpiCenter = Vector2.one;

        Vector2 dpiScaleVec = Vector2.one;

        internal static System.Type codeType
        {
            get
            {
                // Null when no target assembly is found.
                Assembly a = getTargetAssembly();
                if (a != null) 
                {
                    return a.GetType(getCodeTypeName());
                }
                return null;
            }
        }

        internal static Component codeComponent
        {
            get
            {
                // Looks on the instance root, not necessarily on this one.
                return instance.GetComponent(getCodeTypeName());
            }
        }

        Component m_codeComponentRuntime = null;
        System.Type m_codeType = null;

        [NonSerialized][HideInInspector]
        public float deltaTime = 0f;
        float lastRealtime = 0f;

        [SerializeField][HideInInspector]
        private bool isOnCreateCalled = false;

        [HideInInspector]
        public List<Texture2D> _generatedTextures = new List<Texture2D>();
        [HideInInspector]
        public List<iGUIElement> _generatedTextureParents = new List<iGUIElement>();

        #region editor drag state
        private iGUIElement elem;
        private bool isSelectionRect;
        private Vector2 selectionRectXY;
        private Rect elemAbsoluteRect;
        private Vector2 deltaMouse;
        private List<iGUIElement> itemsInSelectionBox = new List<iGUIElement>();

        private bool leftDragged = false;
        private bool rightDragged = false;
        private bool topDragged = false;
        private bool bottomDragged = false;
        private bool moveDragged = false;
        private Vector2 mouseDragStartPosition = new Vector2();

        private Dictionary<iGUIElement, float> originalLeft = new Dictionary<iGUIElement, float>();
        private Dictionary<iGUIElement, float> originalTop = new Dictionary<iGUIElement, float>();
        private Dictionary<iGUIElement, float> originalWidth = new Dictionary<iGUIElement, float>();
        private Dictionary<iGUIElement, float> originalHeight = new Dictionary<iGUIElement, float>();

        private bool isLeftRelative = false;
        private bool isTopRelative = false;
        private bool isWidthRelative = false;
        private bool isHeightRelative = false;

        /// <summary>
        /// A value below -10000 means no snap in the current event.
        /// </summary>
        private float snappedLeftValue = -100000f;
        private float snappedTopValue = -100000f;
        private float snappedWidthValue = -100000f;
        private float snappedHeightValue = -100000f;

        /// <summary>
        /// The key is the value to write when snapped, and the value is the mouse delta that
        /// reaches it.
        /// </summary>
        private Dictionary<float, float> targetDeltaMousesXLeft = new Dictionary<float, float>();
        private Dictionary<float, float> targetDeltaMousesYTop = new Dictionary<float, float>();
        private Dictionary<float, float> targetDeltaMousesXWidth = new Dictionary<float, float>();
        private Dictionary<float, float> targetDeltaMousesYHeight = new Dictionary<float, float>();

        private static bool isMoveable = false;
        /// <summary>
        /// Pixels of motion on either axis before a move begins.
        /// </summary>
        private static int dragMoveStartTolerance = 2;
        /// <summary>
        /// True while an element is dragged in the editor.
        /// </summary>
        public static bool isDragged = false;
        private static iGUIMouseCursor cursor = iGUIMouseCursor.Arrow;

        private static Texture2D frame;
        private static GUIStyle frameStyle;
        private static Texture2D snapGuide;
        private static GUIStyle snapGuideStyle;
        private static Texture2D snapGuideH;
        private static GUIStyle snapGuideHStyle;
        private static Texture2D snapFrame;
        private static GUIStyle snapFrameStyle;
        private static Texture2D selectionRectTexture;
        private static GUIStyle selectionRectStyle;
        #endregion

        internal static bool hasTouch = false;
        /// <summary>
        /// Hash passed to GetControlID for the focus placeholder.
        /// </summary>
        private static int rootHash = "__root__".GetHashCode();
        /// <summary>
        /// A 1 px rect outside the visible screen, used for the invisible focus label.
        /// </summary>
        private static Rect dummyRect = new Rect(-5f, -5f, 1f, 1f);

        internal Component codeComponentRuntime
        {
            get
            {
                // Unity's == null also counts a destroyed component, so the cached component is
                // fetched again after it is destroyed.
                if (m_codeComponentRuntime == null)
                {
                    m_codeComponentRuntime = codeComponent;
                }
                return m_codeComponentRuntime;
            }
        }

        internal System.Type codeTypeRuntime
        {
            get
            {
                if (m_codeType == null)
                {
                    m_codeType = codeType;
                }
                return m_codeType;
            }
        }

        /// <summary>
        /// Not intended to use.
        /// </summary>
        /// <returns>The event names.</returns>
        public override List<string> getEventNames()
        {
            // The base call fills eventNames. ResolutionChange is added after it, which makes it
            // the last entry, the one the editor opens on a double click.
            base.getEventNames();
            eventNames.Add("ResolutionChange");
            return eventNames;
        }

        
        /// <summary>
        /// Returns the name of the class where iGUI code should be written to.
        /// </summary>
        /// <returns>The (.cs) file name of the iGUI code file of current root.</returns>
        
        public static string getCodeTypeName()                           // return the name of the class where iGUI code should be written to.
        {
            if (instance != null)
            {
                fillCodeFilePath();
                // Keeps the file name without its folders and without anything after its first
                // dot. Example: "Assets/UI/MainMenu.cs" gives "MainMenu". The result is empty
                // while no root is set as instance.
                string[] path = instance.codeFilePath.Split('/');
                return path[path.Length - 1].Split('.')[0];
            } 
            return "";
        }
        /// <summary>
        /// Gets the code file path, if any is created. Sometimes path must be forced to be generated to get (intentionally) hidden compiler errors. 
        /// </summary>
        public static void fillCodeFilePath()
        {
            // Without the editor callback nothing happens, so in a player codeFilePath keeps its
            // serialized value.
            if (_getCodeFilePath != null)
            {
                // An empty path is filled on first use.
                if (instance.codeFilePath.Equals(""))
                {
                    instance.codeFilePath = _getCodeFilePath();
                }
                else if (instance.lastManualCodeFile != instance.manualCodeFile)
                {
                    // When the manual code file has changed, components whose type name starts
                    // with "iGUICode_" are removed and the class named after the new file is
                    // added. lastManualCodeFile makes this happen once per change.
                    MonoBehaviour[] behaviours = instance.GetComponents<MonoBehaviour>();
                    foreach (MonoBehaviour behaviour in behaviours)
                    {
                        if (behaviour.GetType().Name.StartsWith("iGUICode_"))
                        {
                            DestroyImmediate(behaviour);
                        }
                    }
                    instance.codeFilePath = _getCodeFilePath();
                    string[] path = instance.codeFilePath.Split('/');
                    string rootName = path[path.Length - 1].Split('.')[0];
                    instance.gameObject.AddComponent(rootName);
                    instance.lastManualCodeFile = instance.manualCodeFile;
                }
            }
        }

        /// <summary>
        /// Sets the dpi scale without refreshing the screen information.
        /// </summary>
        /// <param name="scale">Dpi scale.</param>
        public void _setDpiScaleSilent(float scale)
        {
            // No clamping or screen refresh happens here. screenWidth and screenHeight keep the
            // old scale until fillScreenInfo runs, which Awake does later.
            m_dpiScale = scale;
        }

        /// <summary>
        /// If enabled, you may set the dpi factor to a value greater than 0.0 less than or equal to 10.0. 
        /// That is, any GUI elements may be scaled anywhere between 0%  and 1000%. Note that this value modifies both x and y axis, 
        /// So, be aware that you're about to change the aspect ratio of your iGUI elements.
        /// </summary>
        /// <value>The dpi scale.</value>
        public float dpiScale
        {
            get { return m_dpiScale; }
            set
            {
                // Screen sizes and all rects are refreshed at once here, unlike
                // _setDpiScaleSilent.
                m_dpiScale = value;
                fillScreenInfo();
                refreshRect();
            }
        }
        /// <summary>
        /// Completes the specified action. Internal usage.
        /// </summary>
        /// <param name="action">Action.</param>
        public void completed(iGUITweenActionBase action)
        {
            // Runs the action's onComplete on each of its targets.
            foreach (iGUIElement elem in action.targets)
            {
                elem.executeActions(action.onComplete);
            }
        }

        /// <summary>
        /// Assigns the object with a unique name so it can uniquely be accessed in code. Usage scenario: There are 2 iGUI elements, one of them is a menu element and 
        /// the other is a shop element. But they both have the close button. So, when the close buttons were clicked, which menu should be closed and which shop should be closed?
        /// Thus, you may need to search them by their names.
        /// To be able to find them, you definitely need a unique way to identify them. This unique identification comes with the editor. So:<br></br>
        /// Usage: call iGUIRoot.assignVariableName(shopElement); for your shop, and, iGUIRoot.assignVariableName(shopElement); to handle the click operations 
        /// on the buttons of both shop and menu's. Then, call iGUIRoot.getElementByName("aname"); to access the uniquely identified instance.
        /// </summary>
        /// <param name="elem">Any iGUI element.</param>
        /// <seealso cref="iGUIRoot.getElementByName"/>
        public static void assignVariableName(iGUIElement elem)
        {
            // "_noname_" marks elements not yet named. They are queued and marked
            // "_waitingAssignment_" so that a second call does not queue them again. Only the
            // element branch calls onCreate.
            if (elem.variableName == "_noname_")
            {
                _elemsToAssignName.Add(elem);
                elem.variableName = "_waitingAssignment_";
                elem.onCreate();
            }
            else if (elem.smartObject != null && elem.smartObject.variableName == "_noname_")
            {
                _elemsToAssignName.Add(elem);
                elem.smartObject.variableName = "_waitingAssignment_";
            }
        }

        /// <summary>
        /// The root adds no offset to the positions of its children.
        /// </summary>
        public override Vector2 getXYDiff(bool self)
        {
            return Vector2.zero;
        }



        /// <summary>
        /// Turns the GUI style upside-down, i.e. inverses border, content offset and padding values along the y axis.
        /// </summary>
        /// <param name="source">Original source GUI style.</param>
        /// <returns>Returns the upside-down copy of the style.</returns>
        public GUIStyle getUpsideDownCopy(GUIStyle source)
        {
            // Works on a copy, so the source style is unchanged. Only the top and bottom border,
            // the top and bottom padding and the y content offset are swapped.
            GUIStyle newStyle = new GUIStyle(source);
            newStyle.border.top = source.border.bottom;
            newStyle.border.bottom = source.border.top;
            newStyle.contentOffset = new Vector2(source.contentOffset.x, -source.contentOffset.y);
            newStyle.padding.top = source.padding.bottom;
            newStyle.padding.bottom = source.padding.top;
            return newStyle;
        }

        internal void fillMaxRootId()
        {
            // Rebuilds idMap, rootCount and maxRootId from every root. A root whose id is already
            // taken gets maxRootId + 1 and the scan repeats. Each pass removes one duplicate, so
            // the recursion ends. Example: with ids 0, 0 and 1, the second root found with 0
            // becomes 2.
            maxRootId = 0;
            iGUIRoot[] roots = FindObjectsOfType(typeof(iGUIRoot)) as iGUIRoot[];
            rootCount = roots.Length;
            idMap.Clear();
            iGUIRoot duplicateRoot = null;
            foreach (iGUIRoot r in roots)
            {
                if (idMap.ContainsKey(r.rootId))
                {
                    duplicateRoot = r;
                }
                else
                {
                    idMap.Add(r.rootId, r);
                }

                if (r.rootId > maxRootId)
                {
                    maxRootId = r.rootId;
                }
            }
            if (duplicateRoot != null)
            {
                maxRootId++;
                duplicateRoot.rootId = maxRootId;
                fillMaxRootId();
            }
        }

        static void setAllRootDpiScaleSilent(float dpiScale)
        {
            // Sets every root's scale silently; their sizes update only when each one next calls
            // fillScreenInfo.
            iGUIRoot[] roots = FindSceneObjectsOfType(typeof(iGUIRoot)) as iGUIRoot[];
            foreach(iGUIRoot r in roots)
            {
                r._setDpiScaleSilent(dpiScale);
            }
        }

        public static void setAllRootDpiScale(float dpiScale)
        {
            iGUIRoot[] roots = FindSceneObjectsOfType(typeof(iGUIRoot)) as iGUIRoot[];
            foreach (iGUIRoot r in roots)
            {
                // Each root refreshes its screen info and rects immediately.
                r.dpiScale = dpiScale;
            }
        }

        public static float dpi = 150;
        void Awake()
        {
            if (Application.isPlaying)
            {
                try
                {
                    // Screen.dpi is read through reflection. If the property is not found, the
                    // call throws and the fallback of 150 is used.
                    System.Reflection.PropertyInfo p = typeof(Screen).GetProperty("dpi", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
                    dpi = (float)p.GetValue(null, null);
                }
                catch
                {
                    dpi = 150;
                }
                // A reading below 1 is treated as unknown and replaced by 150.
                if (dpi < 1) dpi = 150;

                // Rules are tried in order. The first valid one sets the scale of every root, and
                // the rest are ignored.
                foreach (ScreenScaleCondition c in screenScaleRules)
                {
                    if (c != null && c.isValid())
                    {
                        setAllRootDpiScaleSilent(c.dpiScale);
                        break;
                    }
                }
                // These are raised to 3000 only above 200 dpi, and nothing here sets them back.
                if (dpi > 200)
                {
                    iGUIButton.maxPositionDiffSqr = 3000f;
                    iGUIImage.maxPositionDiffSqr = 3000f;
                }
            }
            else
            {
                // In the editor every root draws at scale 1.
                setAllRootDpiScaleSilent(1f);
            }
            fillMaxRootId();

            // emptySkin is built before skin is assigned from guiSkin below, so it copies the
            // scrollView of whatever skin is already in the static field, or keeps the default
            // when there is none. It is hidden and not saved with the scene.
            if (emptySkin == null)
            {
                GUIStyle zeroSizeStyle = new GUIStyle();
                // Every scrollbar part gets zero fixed sizes.
                zeroSizeStyle.fixedHeight = 0;
                zeroSizeStyle.fixedWidth = 0;
                emptySkin = ScriptableObject.CreateInstance<GUISkin>();
                emptySkin.hideFlags = HideFlags.HideAndDontSave;
                if (skin != null)
                {
                    emptySkin.scrollView = new GUIStyle(skin.scrollView);
                }
                emptySkin.verticalScrollbar = new GUIStyle(zeroSizeStyle);
                emptySkin.verticalScrollbarDownButton = new GUIStyle(zeroSizeStyle);
                emptySkin.verticalScrollbarUpButton = new GUIStyle(zeroSizeStyle);
                emptySkin.verticalScrollbarThumb = new GUIStyle(zeroSizeStyle);

                emptySkin.horizontalScrollbar = new GUIStyle(zeroSizeStyle);
                emptySkin.horizontalScrollbarLeftButton = new GUIStyle(zeroSizeStyle);
                emptySkin.horizontalScrollbarRightButton = new GUIStyle(zeroSizeStyle);
                emptySkin.horizontalScrollbarThumb = new GUIStyle(zeroSizeStyle);
            }
            // instance must be set before codeComponentRuntime, which finds the component through
            // instance.
            instance = this;
            root = this;
            // Caches the code component and type for this root before iGUIElement.targetAssembly
            // is cleared.
            _ = codeComponentRuntime;
            _ = codeTypeRuntime;
            iGUIElement.targetAssembly = null;
            fillCodeFilePath();

            m_isTouchPlayer = false;
            m_isTouchDevice = false;            
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            {
                m_isTouchDevice = true;
                m_isTouchPlayer = true;
            }


            // The default is true. If parsing fails, the default is kept and the version string is
            // logged.
            isUnityVersionOver4_0_1 = true;
            try
            {
                // Reads one digit each at positions 0, 2 and 4. Example: "4.0.1f2" gives 4, 0 and
                // 1.
                int major = Int32.Parse(Application.unityVersion.Substring(0,1));
                int minor = Int32.Parse(Application.unityVersion.Substring(2,1));
                int minor2 = Int32.Parse(Application.unityVersion.Substring(4, 1));
                // True for major versions above 4, for any 4.x with x above 0, and for 4.0.y with
                // y of at least 1.
                if (major > 4 || (major == 4 && minor > 0 || (major == 4 && minor == 0 && minor2 >=1 )))
                {
                    isUnityVersionOver4_0_1 = true;
                }
                else
                {
                    isUnityVersionOver4_0_1 = false;
                }
            }
            catch
            {
                Debug.Log("Can't determine unity version from : " + Application.unityVersion);
            }

            // The keyboard helper is added only on iPhone and Android players. The keyboard
            // members check isTouchDevice before using it.
            if (isTouchDevice)
            {
                iOSHelper = this.gameObject.AddComponent<iGUIiOSHelper>();
            }

            // The first allowed orientation is applied at start.
            if (allowedScreenOrientations.Count > 0)
            {
                Screen.orientation = allowedScreenOrientations[0];
            }
            if (Application.isPlaying)
            {
                GestureManager.init();
            }

            skin = guiSkin;

            tipContent.image = tooltipIcon;

            // IMGUI layout is off in play mode and on in the editor. OnGUIRest later sets it from
            // useLayout.
            useGUILayout = false;
            if (!Application.isPlaying)
            {
                useGUILayout = true;
            }

            fillScreenInfo();

            #region fill various variables without showing GUI graphics

            // Depends on containerRect, which fillScreenInfo filled just above.
            rect = containerRect;
            baseRect = rect;
            #endregion
            if (Application.isPlaying)
            {
                // Stores this root in the public field of the code class named after the root's
                // variableName in camel case, where the class and its component are there; the
                // first run's initEvents sets it again once they are.
                FieldInfo f = codeType?.GetField(iGUIElement.getCamelCase(variableName));
                if (f != null && codeComponentRuntime != null)
                {
                    f.SetValue(codeComponentRuntime, this);
                }
                isFirstRun = true;
            }
            // onCreate runs here only while the serialized flag is false.
            if (!isOnCreateCalled)
            {
                onCreate();
            }
            refreshRect();
            refreshTipStyle();
        }

        private void fillScreenInfo()
        {
            // The scale is clamped to 0.001..10 so the divisions below stay finite. A dpiScale set
            // to 0 reads back as 0.001, and one set above 10 reads back as 10.
            m_dpiScale = Mathf.Clamp(m_dpiScale, 0.001f, 10f);
            // Example: a 2048×1536 screen at scale 2 gives 1024×768 and a centre of (512, 384).
            screenWidth = Mathf.RoundToInt(Screen.width / dpiScale);
            screenHeight = Mathf.RoundToInt(Screen.height / dpiScale);
            screenCenter = new Vector2(screenWidth, screenHeight) * 0.5f;
            containerRect = new Rect(0f, 0f, screenWidth, screenHeight);

            dpiScaleVec = Vector2.one * m_dpiScale;
            dpiCenter = Vector2.zero;

            // These are raw Screen pixels, which OnGUI compares to detect resolution changes.
            lastScreenWidth = Screen.width;
            lastScreenHeight = Screen.height;

            // Running the setter again recomputes buttonClickTolerance, which depends on the new
            // screenHeight.
            _buttonClickableAreaTolerance = buttonClickableAreaTolerance;
        }

        public override void onCreate()
        {
            alertWindowStyle = getCopyStyle(alertWindowStyle, "alertWindow", "window");
            alertButtonStyle = getCopyStyle(alertButtonStyle, "alertButton", "button");
            alertLabelStyle = getCopyStyle(alertLabelStyle, "alertLabel", "label");
            alertLabelStyle.alignment = TextAnchor.MiddleCenter;
            alertLabelStyle.wordWrap = true;
        }

        private void refreshTipStyle()
        {
            tipStyle = getCopyStyle(tipStyle, "Tip", "Box");
            // The mirrored copy is rebuilt from tipStyle each time, so changes to tipStyle reach
            // it.
            reflectedTipLabelStyle = getUpsideDownCopy(tipStyle);
            reflectedTipLabelStyle.normal.background = null;
            // The box is never smaller than its borders. Example: borders of 10/10/8/8 give at
            // least 20×16.
            tipMinSize = new Vector2(tipStyle.border.left + tipStyle.border.right, tipStyle.border.top + tipStyle.border.bottom);
        }

        public void refresh()
        {
            // Skin and tip styles are rebuilt only when the skin has changed or on the first run.
            // Screen info and rects are refreshed every time.
            if (skin != guiSkin || isFirstRun)
            {
                skin = guiSkin;
                GUI.skin = skin;
                refreshTipStyle();
            }
            deleteUnusedTextures();

            fillScreenInfo();
            refreshRect();
        }

        void deleteUnusedTextures()
        {
            if (_generatedTextures == null)
            {
                return;
            }
            // The two lists are parallel by index. After RemoveAt, both j and the bound step back
            // one, so the item that moved into slot j is checked too. Textures whose parent
            // element is gone are destroyed.
            for (int i = _generatedTextures.Count, j = 0; j < i; j++)
            {
                if (_generatedTextureParents[j] == null)
                {
                    Texture2D t = _generatedTextures[j];
                    _generatedTextures.RemoveAt(j);
                    _generatedTextureParents.RemoveAt(j);
                    DestroyImmediate(t);
                    j--;
                    i--;
                }
            }
        }

        /// <summary>
        /// Moves the edges inward by the given pixels; the parameter order is top, left, bottom,
        /// right. Example: (0, 0, 100, 50) with top 5 gives (0, 5, 100, 45).
        /// </summary>
        static Rect shrinkRect(Rect rect, int top, int left, int bottom, int right)
        {
            rect.x += left;
            rect.y += top;
            rect.width -= (left + right);
            rect.height -= (bottom + top);
            return rect;
        }

        static iGUIElement clickedChild;
        static bool isClickedChildFound = false;  // Not available with function argument, because of recursive call.
        // Probable criteria to find the clicked game object is not that straight forward, so close eye to rendering risks
        static void findClickedChild(iGUIElement parent, Vector2 mousePosition)
        {
            // A disabled element hides its whole subtree. Every enabled match overwrites
            // clickedChild, so the last match in depth-first order wins: the deepest, last-listed
            // element under the point.
            if (!parent.enabled) return;
            if (parent.getAbsoluteRect().Contains(mousePosition))
            {
                clickedChild = parent;
                isClickedChildFound = true;
            }
            foreach (iGUIElement child in parent.items)
            {
                findClickedChild(child, mousePosition);
            }
        }
        
        protected override void afterInit()
        {
            base.afterInit();
            initActions(onResolutionChange);
        }

        void Update()
        {
            // Cleared every frame so the next Repaint pushes that frame's touch.
            GestureManager.isReady = false;
        }
        /// <summary>
        /// Set by fillMaxRootId. A count above 1 turns layout on.
        /// </summary>
        private static int rootCount = 0;

        /// <summary>
        /// Maps rootId to its root; fillMaxRootId rebuilds it.
        /// </summary>
        internal static Dictionary<int, iGUIRoot> idMap = new Dictionary<int, iGUIRoot>();
        private static int maxRootId = -1;

        static GUIStyle emptyStyle = new GUIStyle();

        /// <summary>
        /// Play state at the previous OnGUI, used to spot the return to edit mode.
        /// </summary>
        static bool lastIsPlaying = false;

        void OnGUI()
        {
            if (!enabled) return;

            // All drawing is scaled by dpiScale around the top-left corner, so elements lay out in
            // the screenWidth × screenHeight space. Example: dpiScale 2 on a 2048 px wide screen
            // gives 1024 units, each drawn as 2 px.
            GUIUtility.ScaleAroundPivot(dpiScaleVec, Vector2.zero);


            e = Event.current;
            // Events consumed here reach the elements as EventType.Used, so no input gets through.
            // Layout and Repaint are kept so that drawing still happens.
            if (ignoreInput && e.type != EventType.Repaint && e.type != EventType.Layout)
            {
                e.Use();
            }


            mainEventMousePosition = e.mousePosition;
            try
            {
                // If idMap holds another root under this id, this root takes a new id above the
                // maximum. A missing key throws, and the catch rebuilds the map.
                if (e.type == EventType.Repaint && idMap[rootId] != this)
                {
                    rootId = maxRootId + 1;
                    fillMaxRootId();
                }
            }
            catch
            {
                fillMaxRootId();
            }
            // Several roots run OnGUI in turn, and instance follows whichever one is drawing.
            // Static helpers such as alert and loadLevel act on it.
            instance = this;
            // Touch is read only when exactly one touch is down. Later indices are tried only if
            // GetTouch(0) throws, and if every attempt fails the previous touch value is kept.
            if (Input.touchCount == 1)
            {
                hasTouch = true;
                try
                {
                    touch = Input.GetTouch(0);
                }
                catch
                {
                    try
                    {
                        touch = Input.GetTouch(1);
                    }
                    catch
                    {
                        try
                        {
                            touch = Input.GetTouch(2);
                        }
                        catch
                        {
                            try
                            {
                                touch = Input.GetTouch(3);
                            }
                            catch
                            {
                                try
                                {
                                    touch = Input.GetTouch(4);
                                }
                                catch
                                {
                                    // nothing to catch!
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                hasTouch = false;
            }


            if (e.type == EventType.Repaint)
            {
                // This is measured in real time between Repaint events, so it ignores
                // Time.timeScale. The tooltip delay and Vector2Update use it.
                deltaTime = Time.realtimeSinceStartup - lastRealtime;
                lastRealtime = Time.realtimeSinceStartup;
                // GestureManager.isReady is cleared in Update, so the touch is pushed once per
                // frame even with several roots or several Repaint passes.
                if (hasTouch && !GestureManager.isReady)
                {
                    GestureManager.pushTouch(touch);
                    GestureManager.isReady = true;
                }
                mouseOverElement = null;


                // In the editor the build target decides isTouchDevice, overriding the value set
                // in Awake.
                if (_isBuildTargetTouch != null)
                {
                    m_isTouchDevice = _isBuildTargetTouch();
                }

                // Layout turns on when fillMaxRootId counted more than one root.
                if (rootCount > 1)
                {
                    useLayout = true;
                }
                else
                {
                    useLayout = false;
                }

                if (lastDeviceOrientation != Input.deviceOrientation)   // It has to be only once. Otherwise there will be 2 OnGUI calls for one device orientation change.
                {
                    if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
                    {
                        screenOrientation = ScreenOrientation.LandscapeLeft;
                    }
                    else if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
                    {
                        screenOrientation = ScreenOrientation.LandscapeRight;
                    }
                    else if (Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown)
                    {
                        screenOrientation = ScreenOrientation.PortraitUpsideDown;
                    }
                    else if (Input.deviceOrientation == DeviceOrientation.Portrait)
                    {
                        screenOrientation = ScreenOrientation.Portrait;
                    }

                    // Only listed orientations are applied. FaceUp, FaceDown and Unknown do not
                    // change screenOrientation, so the last mapped orientation is checked and
                    // applied again.
                    if (allowedScreenOrientations.Contains(screenOrientation))
                    {
                        Screen.orientation = screenOrientation;
                        refresh();
                        executeEvent("ResolutionChange");
                        if (resolutionChangeCallback != null)
                        {
                            resolutionChangeCallback(this);
                        }
                        executeActions(onResolutionChange);
                    }
                    // This is recorded even when the orientation is not allowed, so each device
                    // change is handled only once.
                    lastDeviceOrientation = Input.deviceOrientation;
                }
            }
            if (!Application.isPlaying)
            {
                useLayout = true;
                if (instance == null)
                {
                    instance = this;
                    root = this;
                }
                // In the editor, dynamic font resizing is kept off for touch targets on Unity
                // versions before 4.0.1. setDynamicFontResizing refuses the same case.
                if (isTouchDevice && !isUnityVersionOver4_0_1)
                {
                    dynamicFontResizing = false;
                }
                refresh();
            }
            if (!Application.isPlaying && _isEditorAvailable != null && _isEditorAvailable())
            {
                // The first editor OnGUI after leaving play mode asks the editor to focus.
                if(lastIsPlaying && _focus != null)
                {
                    _focus();
                }
                // While editing, the root always spans its whole container in relative units,
                // whatever values were stored.
                positionAndSize.width = 1f;
                positionAndSize.height = 1f;
                positionAndSize.x = 0f;
                positionAndSize.y = 0f;
                instance = this;
                #region drag, resize operations
                // A value below -10000 means no snap in this event, which is what drawGuides tests
                // for. The fields are reset on every editor OnGUI, so a snap lasts only while the
                // mouse stays within tolerance.
                snappedLeftValue = -100000f;
                snappedTopValue = -100000f;
                snappedWidthValue = -100000f;
                snappedHeightValue = -100000f;

                useLayout = true;

                isClickedChildFound = false;
                _mouseScreenPos = e.mousePosition;
                _clickedGameObject = null;
                // After a context menu opens, the next 10 OnGUI calls ignore right clicks, so the
                // same click seen again in later events does not reopen it. The count is in OnGUI
                // calls, not frames.
                if (lastContextCounter > 0) lastContextCounter--;
                if (!isDragged && lastContextCounter < 1)
                {
                    // A right mouse down or context click over an element opens the editor's
                    // 150×150 context menu at the mouse and consumes the event.
                    if ((Event.current.button == 1 && Event.current.type == EventType.MouseDown) || e.type == EventType.ContextClick)
                    {
                        // Because of "Screen Position"
                        findClickedChild(this, e.mousePosition);
                        if (isClickedChildFound)
                        {
                            _clickedGameObject = clickedChild.gameObject;
                            if (_openContext != null)
                            _openContext(new Rect(_mouseScreenPos.x, _mouseScreenPos.y, 150, 150), _clickedGameObject.GetComponent<iGUIElement>());
                            e.Use();
                            lastContextCounter = 10;
                            return;
                        }
                    }
                }


                if (e.isMouse && e.button == 0 &&
                (e.type == EventType.MouseDown ||
                (e.type == EventType.Layout && e.clickCount == 1) ||
                (e.type == EventType.Repaint && e.clickCount == 1)))
                {

                    // Because of "Screen Position"
                    findClickedChild(this, e.mousePosition);
                    if (isClickedChildFound)
                    {
                        _clickedGameObject = clickedChild.gameObject;

                        if (_setActiveGameObject != null)
                        {
                            // Ctrl or Cmd toggles the element in the selection and returns, so no
                            // drag starts from that click.
                            if (e.control || e.command)
                            {
                                if (_selectedElements.Contains(clickedChild))
                                {
                                    _selectedElements.Remove(clickedChild);
                                }
                                else
                                {
                                    _selectedElements.Add(clickedChild);
                                }
                                _addToSelection(_clickedGameObject);
                                return;
                            }
                            else
                            {
                                // A plain click on another element drops the multi-selection.
                                // Clicking the active element again keeps the selection.
                                if (_activeElement != clickedChild)
                                {
                                    _selectedElements.Clear();
                                }
                                _setActiveGameObject(_clickedGameObject);
                            }
                        }

                        elem = _clickedGameObject.GetComponent<iGUIElement>();
                    }
                    
                }
                else if(e.isMouse && e.button == 0 && e.type == EventType.MouseUp)
                {
                    // Mouse up ends any drag or selection rectangle and empties the snap tables.
                    topDragged = false;
                    bottomDragged = false;
                    leftDragged = false;
                    rightDragged = false;
                    moveDragged = false;

                    isDragged = false;
                    if (_setCursor != null)
                        _setCursor(iGUIMouseCursor.Arrow);
                    targetDeltaMousesXLeft.Clear();
                    targetDeltaMousesYTop.Clear();
                    targetDeltaMousesXWidth.Clear();
                    targetDeltaMousesYHeight.Clear();
                    elem = null;
                    isSelectionRect = false;
                }
                else
                {
                    // For drag, move and key events the element acted on is the editor's active
                    // element.
                    elem = _activeElement;
                }
                if (elem != null)
                {
                    // During a rubber-band selection the root draws through drawSelectionRect and
                    // returns, skipping the normal draw path below.
                    if (isSelectionRect)
                    {
                        drawSelectionRect();
                        return;
                    }
                    elemAbsoluteRect = elem.getAbsoluteRect();
                    if (elemAbsoluteRect.Contains(e.mousePosition))
                    {
                        // Try to do the open operation first
                        if (e.clickCount == 2 && e.button == 0 && e.type == EventType.Layout)
                        {
                            // A double click is caught on the Layout event with a click count of
                            // 2. It asks the editor to open one of the element's events and
                            // cancels any drag, so the second click moves nothing.
                            List<string> events = elem.getEventNames();
                            // This takes the last name from getEventNames. For the root that is
                            // ResolutionChange, which is appended after the base names.
                            _eventNameToOpen = events[events.Count - 1];
                            _elemToOpen = elem;

                            topDragged = false;
                            bottomDragged = false;
                            leftDragged = false;
                            rightDragged = false;
                            moveDragged = false;

                            isDragged = false;
                            if (_setCursor != null)
                                _setCursor(iGUIMouseCursor.Arrow);
                            targetDeltaMousesXLeft.Clear();
                            targetDeltaMousesYTop.Clear();
                            targetDeltaMousesXWidth.Clear();
                            targetDeltaMousesYHeight.Clear();
                            elem = null;
                            isSelectionRect = false;
                            return;
                        }
                        bool left = false;
                        bool bottom = false;
                        bool top = false;
                        bool right = false;

                        // Four 5 px bands along the edges act as resize handles, and a point in
                        // two bands (a corner) resizes both edges. Example: rect (100, 100, 200,
                        // 50) shrunk 5 from the top becomes (100, 105, 200, 45), so y 102 lies in
                        // the top band.
                        Rect shrinkForVerticalResizal = shrinkRect(elemAbsoluteRect, 5, 0, 0, 0);
                        if (!shrinkForVerticalResizal.Contains(e.mousePosition))
                        {
                            top = true;
                        }
                        Rect shrinkForHorizontalResizal = shrinkRect(elemAbsoluteRect, 0, 5, 0, 0);
                        if (!shrinkForHorizontalResizal.Contains(e.mousePosition))
                        {
                            left = true;
                        }
                        Rect shrinkForVerticalResizalFromBottom = shrinkRect(elemAbsoluteRect, 0, 0, 5, 0);
                        if (!shrinkForVerticalResizalFromBottom.Contains(e.mousePosition))
                        {
                            bottom = true;
                        }
                        Rect shrinkForHorizontalResizalFromRight = shrinkRect(elemAbsoluteRect, 0, 0, 0, 5);
                        if (!shrinkForHorizontalResizalFromRight.Contains(e.mousePosition))
                        {
                            right = true;
                        }

                        if (!isDragged)
                        {
                            // Top with left, or bottom with right, gives one diagonal cursor, and
                            // the opposite pairs give the other. A single band gives a straight
                            // resize cursor.
                            if (top && left || bottom && right)
                            {
                                cursor = iGUIMouseCursor.ResizeUpLeft;
                            }
                            else if (top && right || bottom && left)
                            {
                                cursor = iGUIMouseCursor.ResizeUpRight;
                            }
                            else if (top || bottom)
                            {
                                cursor = iGUIMouseCursor.ResizeVertical;
                            }
                            else if (right || left)
                            {
                                cursor = iGUIMouseCursor.ResizeHorizontal;
                            }
                            else
                            {
                                cursor = iGUIMouseCursor.Arrow;
                            }
                            if (_setCursor != null)
                                _setCursor(cursor);

                            // A mouse down on the root itself starts a rubber-band selection
                            // instead of a drag, and it clears the current selection.
                            if (e.type == EventType.MouseDown && e.button == 0)
                            {
                                targetDeltaMousesXLeft.Clear();
                                targetDeltaMousesYTop.Clear();
                                targetDeltaMousesXWidth.Clear();
                                targetDeltaMousesYHeight.Clear();
                                if (elem.GetType() == typeof(iGUIRoot))
                                {
                                    isSelectionRect = true;
                                    _selectedElements.Clear();
                                    itemsInSelectionBox.Clear();
                                    if (_setActiveGameObject != null)
                                        _setActiveGameObject(this.gameObject);
                                    selectionRectXY = _mouseScreenPos;
                                    return;
                                }

                                // The edges under the mouse at mouse down stay active for the
                                // whole drag, even if the mouse later leaves the band. No edge at
                                // all means a move.
                                topDragged = top;
                                bottomDragged = bottom;
                                leftDragged = left;
                                rightDragged = right;
                                moveDragged = !(top || bottom || left || right);

                                isDragged = true;
                                isMoveable = false;
                                calculateDragTargets();

                                // Operation is actually registerred here!
                                if (_registerUndo != null)
                                {
                                    // Undo is registered at mouse down, before any value changes,
                                    // so the recorded state is the one before the drag. With an
                                    // empty selection only the clicked element is recorded.
                                    if (_selectedElements.Count == 0)
                                    {
                                        _registerUndo(new iGUIElement[1]{elem}, elem.variableName + " selection, resize and position");
                                    }
                                    else
                                    {
                                        _registerUndo(_selectedElements.ToArray(), elem.variableName + " selection, resize and position");
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (!isDragged && _setCursor != null)
                            _setCursor(iGUIMouseCursor.Arrow);
                    }

                    // This is measured from the last drag start. Outside a drag it changes
                    // nothing, because no drag flag is set.
                    deltaMouse = e.mousePosition - mouseDragStartPosition;

                    // A move begins only after more than 2 px of motion on either axis, so a plain
                    // click does not nudge the element. Snapping also waits for this, but edge
                    // resizing does not.
                    if (Mathf.Abs(deltaMouse.x) > dragMoveStartTolerance || Mathf.Abs(deltaMouse.y) > dragMoveStartTolerance)
                    {
                        isMoveable = true;
                    }

                    // Snap uses the mouse position as a reference instead of the object position and dimension, because object position and dimension are relative, and such calculations may not be easy compared to a simple mouse delta calculation.
                    if (isDragged && isMoveable)
                    {
                        // Each table is scanned in full, and the last target within
                        // ±_snapAbsoluteTolerance wins (strict bounds, 8 px by default). The
                        // matched key goes to a snapped field, and drawGuides applies it after the
                        // drag code has written its own value.
                        foreach (KeyValuePair<float, float> target in targetDeltaMousesXLeft)
                        {
                            if (deltaMouse.x < target.Value + _snapAbsoluteTolerance && deltaMouse.x > target.Value - _snapAbsoluteTolerance)
                            {
                                deltaMouse.x = target.Value;
                                snappedLeftValue = target.Key;
                            }
                        }

                        foreach (KeyValuePair<float, float> target in targetDeltaMousesYTop)
                        {
                            if (deltaMouse.y < target.Value + _snapAbsoluteTolerance && deltaMouse.y > target.Value - _snapAbsoluteTolerance)
                            {
                                deltaMouse.y = target.Value;
                                snappedTopValue = target.Key;
                            }
                        }

                        foreach (KeyValuePair<float, float> target in targetDeltaMousesXWidth)
                        {
                            if (deltaMouse.x < target.Value + _snapAbsoluteTolerance && deltaMouse.x > target.Value - _snapAbsoluteTolerance)
                            {
                                deltaMouse.x = target.Value;
                                snappedWidthValue = target.Key;
                            }
                        }

                        foreach (KeyValuePair<float, float> target in targetDeltaMousesYHeight)
                        {
                            if (deltaMouse.y < target.Value + _snapAbsoluteTolerance && deltaMouse.y > target.Value - _snapAbsoluteTolerance)
                            {
                                deltaMouse.y = target.Value;
                                snappedHeightValue = target.Key;
                            }
                        }
                    }

                    // Any exception while the drag is applied ends the drag and clears its state,
                    // so later GUI events carry on. One example is a selected element with no
                    // recorded starting values, which throws KeyNotFoundException.
                    try
                    {
                        if (leftDragged)
                        {
                            foreach (iGUIElement o in _selectedElements)
                            {
                                dragLeft(o);
                            }
                        }
                        if (rightDragged)
                        {
                            foreach (iGUIElement o in _selectedElements)
                            {
                                dragRight(o);
                            }
                        }
                        if (topDragged)
                        {
                            foreach (iGUIElement o in _selectedElements)
                            {
                                dragTop(o);
                            }
                        }
                        if (bottomDragged)
                        {
                            foreach (iGUIElement o in _selectedElements)
                            {
                                dragBottom(o);
                            }
                        }
                        if (moveDragged && isMoveable)
                        {
                            foreach(iGUIElement o in _selectedElements)
                            {
                                moveElement(o);
                            }
                        }
                    }
                    catch
                    {
                        topDragged = false;
                        bottomDragged = false;
                        leftDragged = false;
                        rightDragged = false;
                        moveDragged = false;

                        isDragged = false;
                        if (_setCursor != null)
                            _setCursor(iGUIMouseCursor.Arrow);
                        targetDeltaMousesXLeft.Clear();
                        targetDeltaMousesYTop.Clear();
                        targetDeltaMousesXWidth.Clear();
                        targetDeltaMousesYHeight.Clear();
                        elem = null;
                        isSelectionRect = false;
                    }


                    if (snapGuide == null)
                    {
                        snapGuide = getTexturePsd("snapGuide");
                        snapGuideStyle = new GUIStyle();
                        snapGuideStyle.border.left = 1;
                        snapGuideStyle.border.right = 1;
                        snapGuideStyle.border.top = 0;
                        snapGuideStyle.border.bottom = 0;
                        snapGuideStyle.normal.background = snapGuide;
                        snapGuideStyle.stretchHeight = true;
                    }
                    if (snapGuideH == null)
                    {
                        snapGuideH = getTexturePsd("snapGuideH");
                        snapGuideHStyle = new GUIStyle();
                        snapGuideHStyle.border.left = 1;
                        snapGuideHStyle.border.right = 1;
                        snapGuideHStyle.border.top = 0;
                        snapGuideHStyle.border.bottom = 0;
                        snapGuideHStyle.normal.background = snapGuideH;
                        snapGuideHStyle.stretchHeight = true;
                    }

                    if (e.isKey && e.type != EventType.KeyUp)
                    {
                        // Delete, Cmd+Backspace and the four arrow keys (the KeyCode names
                        // containing "Arrow") change elements, so undo is registered before the
                        // loop.
                        if (e.keyCode == KeyCode.Delete || (e.keyCode == KeyCode.Backspace && e.command) || e.keyCode.ToString().Contains("Arrow"))
                        {
                            if (_registerUndo != null)
                            _registerUndo(_selectedElements.ToArray(),"iGUI selection, resize and position");
                        }

                        // Any other key still reaches moveElement, which ignores keys that are not
                        // arrows.
                        foreach (GameObject o in _selectedGameObjects)
                        {
                            if (o != null)
                            {

                                iGUIElement targetElem = o.GetComponent<iGUIElement>();
                                if (targetElem != null)
                                {
                                    if (e.keyCode == KeyCode.Delete || (e.keyCode == KeyCode.Backspace && e.command))
                                    {
                                        // if not self
                                        if (targetElem != this)
                                        {
                                            // The root is never destroyed here, and after a delete
                                            // the editor selection moves to the root. Destroying a
                                            // parent also destroys children that may come later in
                                            // the list; those then compare equal to null and are
                                            // skipped.
                                            DestroyImmediate(targetElem.gameObject);
                                        }
                                        if (_setActiveGameObject != null)
                                        {
                                            _setActiveGameObject(this.gameObject);
                                        }
                                    }
                                    else
                                    {
                                        moveElement(targetElem, e.keyCode);
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion drag, resize operations
            }
            else
            {
                // if screen resolution changed...
                if (lastScreenHeight != Screen.height || lastScreenWidth != Screen.width)
                {
                    // The event, callback and actions fire on every size change, even when auto
                    // refresh is off. The stored size is updated only after them, in raw Screen
                    // pixels as fillScreenInfo stores it.
                    if (autoRefreshOnResolutionChange)
                    {
                        refresh();
                    }
                    executeEvent("ResolutionChange");
                    if (resolutionChangeCallback != null)
                    {
                        resolutionChangeCallback(this);
                    }
                    executeActions(onResolutionChange);
                    lastScreenHeight = Screen.height;
                    lastScreenWidth = Screen.width;
                }
            }
            if (isFirstRun)
            {
                // Order matters: the rect is set first, then children are collected and
                // initialised before events are bound and init fires. An exception returns early
                // with isFirstRun still set, so the whole sequence, fetchItems included, runs
                // again on the next OnGUI.
                refreshRect();
                fetchItems();
                initItems();
                try
                {
                    
                    initEvents();
                    triggerInit();
                    isFirstRun = false;
                }
                catch
                {
                    return;
                }
            }
            if (!Application.isPlaying)
            {
                // Editor guides are drawn in a full-screen window that is brought to the front, so
                // they appear over the elements.
                GUI.Window(9996, new Rect(0, 0, screenWidth, screenHeight), drawGuides, "", emptyStyle);
                GUI.BringWindowToFront(9996);
            }

            // With manual injection the flip below is skipped, so an injected mousePositionGUI
            // must already be in top-down GUI pixels.
            if (!injectMousePositionManually)
            {
                // Input positions start at the bottom of the screen, hence the flip to GUI y
                // below. Example: y 100 on a 768 px high screen becomes 668.
                if (hasTouch)
                {
                    mousePositionGUI = touch.position;
                }
                else
                {
                    mousePositionGUI = Input.mousePosition;
                }
                mousePositionGUI.y = Screen.height - mousePositionGUI.y;
            }
            mousePositionGUI2D.x = mousePositionGUI.x;
            mousePositionGUI2D.y = mousePositionGUI.y;
            // The position is descaled by dpiScale about dpiCenter, which fillScreenInfo sets to
            // zero. Tooltip placement reads this copy.
            Vector2 descaledMousePos = iGUIUtil.descalePoint(mousePositionGUI2D, dpiCenter, dpiScale);
            mousePositionGUI2DUnscaled = descaledMousePos;
            mousePositionGUIUnscaled.x = descaledMousePos.x;
            mousePositionGUIUnscaled.y = descaledMousePos.y;

            GUI.depth = depth;
            GUI.skin = skin;
            beforeDraw();
            label.image = null;
            label.text = "";
            #region hack to hijack unity object focus
            // Reserves a keyboard-focusable control named "__root__". On Repaint it is drawn with
            // an empty style in a 1 px rect outside the screen, so the root owns a focusable
            // control that shows nothing.
            GUI.SetNextControlName("__root__");
            id = GUIUtility.GetControlID(rootHash, FocusType.Keyboard);  //Reserve a focus id.
            

            if (e.type == EventType.Repaint)
            {
                emptyStyle.Draw(dummyRect, label, id);  //Draw an invisible label with focus.
            }
            #endregion
            // This is cleared before draw so that drawnItems holds only the elements drawn in this
            // event. The selection rectangle reads it.
            drawnItems.Clear();
            
            draw();
            #region after-draw operations
            // Late items are drawn after the full tree so they appear above it. The list is
            // refilled on each event.
            foreach (iGUIElement o in _itemsToDrawLater)
            {
                o.lateDraw();
            }
            _itemsToDrawLater.Clear();
            OnGUIRest();
            if (afterDrawCallback != null)
            {
                afterDrawCallback(this);
            }
            // A tooltip requested with drawTooltip during an input event survives until the next
            // Repaint has drawn it.
            if (e.type == EventType.Repaint)
            {
                drawCurrentTooltip = false;
            }
            lastIsPlaying = Application.isPlaying;
            #endregion
            // Clears the pending control name so it is not given to the next control another
            // script draws.
            GUI.SetNextControlName("");
        }

        private void OnGUIRest()
        {
            #region Tooltip Handling
            if (e.type == EventType.Repaint)
            {
                // A tooltip set directly by an element takes precedence over GUI.tooltip. The
                // field is emptied at the end of each Repaint.
                if (tooltip.Equals(""))
                {
                    tooltip = UnityEngine.GUI.tooltip;
                }

                // A new text restarts the delay. Text that becomes empty hides the tooltip and
                // sets the counter to -10.
                if (!tooltip.Equals(lastTooltip))
                {
                    if (!tooltip.Equals(""))
                    {
                        tooltipCounter = tooltipAppearTime;
                        showTooltip = true;
                        tooltipToShow = tooltip;
                    }
                    else
                    {
                        tooltipCounter = -10;
                        showTooltip = false;
                    }
                }

                lastTooltip = tooltip;
            }
            // Any mouse movement restarts the delay. When the delay runs out again, the tooltip is
            // prepared anew at the new pointer position.
            if (lastMousePositionGUI2D != mousePositionGUI2D)
            {
                tooltipCounter = tooltipAppearTime;
            }

            if (showTooltip && Application.isPlaying)
            {
                // The counter has three states: above 0 it counts down, -10 means hidden and -200
                // means prepared. The -100 test makes the tip be prepared once and then drawn on
                // every call.
                if (tooltipCounter > 0)
                {
                    tooltipCounter -= deltaTime;
                }
                else
                {
                    if (tooltipCounter > -100)
                    {
                        tipContent.text = tooltipToShow;
                        prepareTooltip(tipContent);
                        tooltipCounter = -200;
                    }
                    drawTooltip();
                }
            }
            
            if (drawCurrentTooltip)
            {
                // The Window strategy draws in window 8989 above everything else. That needs
                // layout, so both layout flags are forced on here and set back from useLayout
                // below.
                if (tooltipRenderStrategy == TooltipRenderStrategy.Window)
                {
                    useGUILayout = true;
                    useLayout = true;
                    GUI.Window(8989, containerRect, tooltipWindow, "", emptyStyle);
                    GUI.BringWindowToFront(8989);
                }
                else
                {
                    tooltipWindow(8988);
                }
            }
 
            if (e.type == EventType.Repaint)
            {
                tooltip = "";
                lastMousePositionGUI = mousePositionGUI;
                lastMousePositionGUI2D = mousePositionGUI2D;
            }

            // Restores this root's layout setting after the tooltip window forced it on.
            useGUILayout = useLayout;

            #endregion

            // While a custom cursor is set, the native cursor is hidden on every call. Touch
            // devices and the editor keep the native cursor.
            if (mouseCursor != null && !isTouchDevice && Application.isPlaying)
            {
                Screen.showCursor = false;
                if (useLayout)
                {
                    // The 10000×10000 cursor window is raised only for Repaint, so the cursor
                    // draws on top. For input events it is sent to the back, behind the other
                    // windows.
                    GUI.Window(9111, new Rect(0, 0, 10000, 10000), drawCustomMouseCursor, "", emptyStyle);
                    if (e.type == EventType.Repaint)
                    {
                        GUI.BringWindowToFront(9111);
                    }
                    else
                    {
                        GUI.BringWindowToBack(9111);
                    }
                }
                else
                {
                    drawCustomMouseCursor(0);
                }
            }
        }
        /// <summary>
        /// Replaces the current skin with the <b>newSkin</b>. Also refreshes the styles on all items.
        /// </summary>
        /// <param name="newSkin">New skin.</param>
        public void setSkin(GUISkin newSkin)
        {
            guiSkin = newSkin;
            skin = newSkin;
            // onCreate is called on every element, depth first, so their styles are rebuilt from
            // the new skin before refresh runs.
            resetItem(this);
            refresh();
        }

        void resetItem(iGUIElement elem)
        {
            elem.onCreate();
            foreach (iGUIElement child in elem.items)
            {
                resetItem(child);
            }
        }

        void drawCustomMouseCursor(int winId)
        {
            if (e.type == EventType.Repaint)
            {
                // With a zero size the cursor uses the texture's own pixels, and cursorTipOffset
                // is in pixels.
                if (mouseCursorSize == Vector2.zero)
                {
                    mouseCursorRect.width = mouseCursor.width;
                    mouseCursorRect.height = mouseCursor.height;
                    mouseCursorRect.x = -cursorTipOffset.x;
                    mouseCursorRect.y = -cursorTipOffset.y;
                }
                else
                {
                    // A size strictly between -2 and 2 is a share of the screen, and the offset is
                    // then a share of the cursor. Example: 0.05 of a 1024 px wide screen gives a
                    // width of 51.2, and an offset of 0.5 moves the cursor 25.6 left so it is
                    // centred on the pointer.
                    if (mouseCursorSize.x < 2 && mouseCursorSize.x > -2)
                    {
                        mouseCursorRect.width = screenWidth * mouseCursorSize.x;
                        mouseCursorRect.x = -cursorTipOffset.x * mouseCursorRect.width;
                    }
                    else
                    {
                        mouseCursorRect.width = mouseCursorSize.x;
                        mouseCursorRect.x = -cursorTipOffset.x;
                    }
                    if (mouseCursorSize.y < 2 && mouseCursorSize.y > -2)
                    {
                        mouseCursorRect.height = screenHeight * mouseCursorSize.y;
                        mouseCursorRect.y = -cursorTipOffset.y * mouseCursorRect.height;
                    }
                    else
                    {
                        mouseCursorRect.height = mouseCursorSize.y;
                        mouseCursorRect.y = -cursorTipOffset.y;
                    }
                }
                // The rect is computed only on Repaint and reused for the other events.
                mouseCursorRect.x += mousePositionGUI2DUnscaled.x;
                mouseCursorRect.y += mousePositionGUI2DUnscaled.y;
            }
            GUI.DrawTexture(mouseCursorRect, mouseCursor, mouseCursorScaleMode, true, mouseCursorAspectRatio);
        }

        /// <summary>
        /// Prepares the tooltip for rendering. Use right after a GUI element draw method.
        /// Note that Edge.Bottom or Edge.Top will snap the tooltip after the Left position of the associated GUI element.
        /// Usage:<br></br>button.tipTop("Tip text");<br></br>// or<br></br>button.tipTop(new GUIContent("Tip text"));
        /// </summary>
        /// <param name="content">Tooltip content.</param>
        /// <param name="position">Position on which the tip needs to point from.</param>
        public void prepareTooltip(GUIContent content, Vector2 position)
        {
            tipContent = content;
            setTooltipRectSize();
            // The tip starts 20 px right of the point minus its left border, and its bottom ends
            // 12 px below the point. Example: point (300, 200), left border 10 and height 40 give
            // (310, 172).
            tooltipRect.x = position.x - tipStyle.border.left + 20f - containerRect.x;
            tooltipRect.y = position.y - tooltipRect.height + 12f - containerRect.y;
            calculateTooltipRectPosition();
            if (tooltipVerticalReflect)
            {
                // When the tip is flipped below the point, it is raised by 22 px.
                tooltipRect.y -= 22f;
            }
        }
        /// <summary>
        /// Prepares the tooltip for rendering. Use right after a GUI element draw method.
        /// </summary>
        /// <param name="content">Tooltip content.</param>
        /// <param name="target">Element on which the tip needs to point from.</param>
        public void prepareTooltip(GUIContent content, iGUIElement target)
        {
            tipContent = content;
            setTooltipRectSize();
            // The tip is anchored at the target's horizontal centre. Example: rect (100, 200, 80,
            // 30) with left border 10 gives x 150.
            tooltipRect.x = target.rect.x + (target.rect.width * 0.5f) - tipStyle.border.left + 20f - containerRect.x;
            tooltipRect.y = target.rect.y - tooltipRect.height + 12f - containerRect.y;
            calculateTooltipRectPosition();
            if (tooltipVerticalReflect)
            {
                // When flipped, the tip is placed from the target's bottom, 12 px up. For the rect
                // above that gives y = 200 + 30 - 12 = 218.
                tooltipRect.x = target.rect.x + (target.rect.width * 0.5f) - tipStyle.border.left + 20f;
                tooltipRect.y = (target.rect.y + target.rect.height) - tooltipRect.height - 12f;
                tooltipRect.y += tooltipRect.height;
                tooltipRect = clampRectIntoScreenSpace(tooltipRect);
                tipRectCenter = iGUIElement.getRectCenter(tooltipRect);
            }
        }
        /// <summary>
        /// Prepares the tooltip for rendering. Use right after a GUI element draw method.
        /// </summary>
        /// <param name="content">Tooltip content.</param>
        public void prepareTooltipFixedBottom(GUIContent content, float fixedBottom)
        {
            tipContent = content;
            setTooltipRectSize();
            tooltipRect.x = mousePositionGUIUnscaled.x - tipStyle.border.left + 20f - containerRect.x;
            tooltipRect.y = fixedBottom - tooltipRect.height + 5f - containerRect.y;
            calculateTooltipRectPosition();
        }
        /// <summary>
        /// Prepares the tooltip for rendering. Use right after a GUI element draw method.
        /// </summary>
        /// <param name="content">Tooltip content, can be of type <b>string</b>.</param>
        public void prepareTooltipFixedLeft(GUIContent content, float fixedLeft)
        {
            tipContent = content;
            setTooltipRectSize();
            tooltipRect.x = fixedLeft - tipStyle.border.left + 20f - containerRect.x;
            tooltipRect.y = mousePositionGUIUnscaled.y - tooltipRect.height + 5f - containerRect.y;
            calculateTooltipRectPosition();
        }
        /// <summary>
        /// Prepares the tooltip for rendering. Use right after a GUI element draw method.
        /// </summary>
        /// <param name="content">Tooltip content, can be of type <b>string</b>.</param>
        public void prepareTooltip(GUIContent content)
        {
            tipContent = content;

            setTooltipRectSize();
            // The tip is anchored at the mouse, with its bottom 5 px below the pointer. Example:
            // mouse (300, 200), left border 10 and height 40 give (310, 165). At mouse y 20 the
            // top would be -15, so calculateTooltipRectPosition flips the tip below to y 25.
            tooltipRect.x = mousePositionGUIUnscaled.x - tipStyle.border.left + 20f - containerRect.x;
            tooltipRect.y = mousePositionGUIUnscaled.y - tooltipRect.height + 5f - containerRect.y;
            calculateTooltipRectPosition();
        }

        private void calculateTooltipRectPosition()
        {
            // A top more than 5 px above the screen flips the tip below by its own height. In both
            // cases the rect is then clamped into the screen.
            if (tooltipRect.y < -5)
            {
                tooltipVerticalReflect = true;
                tooltipRect.y += tooltipRect.height;
                tooltipRect = clampRectIntoScreenSpace(tooltipRect);
            }
            else
            {
                tooltipVerticalReflect = false;
                tooltipRect = clampRectIntoScreenSpace(tooltipRect);
            }
            Rect r = tooltipRect;
            r.x -= containerRect.x * (0.5f / dpiScale);
            r.y -= containerRect.y * (0.5f / dpiScale);
            // This centre is the pivot for the vertical mirror in tooltipWindow.
            tipRectCenter = iGUIElement.getRectCenter(r);
        }
        private void setTooltipRectSize()
        {
            // Each axis takes the larger of the text size and the border minimum.
            tipSize = tipStyle.CalcSize(tipContent);
            if (tipSize.x < tipMinSize.x)
            {
                tooltipRect.width = tipMinSize.x;
            }
            else
            {
                tooltipRect.width = tipSize.x  ;
            }
            if (tipSize.y < tipMinSize.y)
            {
                tooltipRect.height = tipMinSize.y;
            }
            else
            {
                tooltipRect.height = tipSize.y;
            }
        }

        void tooltipWindow(int windowId)
        {
            if (tooltipVerticalReflect)
            {
                // The background is mirrored in place about its centre, and the matrix is restored
                // before the text so the text is not upside down. The reflected label style swaps
                // top and bottom padding to match the mirrored frame and has no background of its
                // own.
                origTipMatrix = GUI.matrix;
                GUIUtility.ScaleAroundPivot(new Vector2(1, -1), tipRectCenter);
                GUI.Box(tooltipRect, "", tipStyle);
                GUI.matrix = origTipMatrix;
                GUI.Box(tooltipRect, tipContent, reflectedTipLabelStyle);
            }
            else
            {
                GUI.Box(tooltipRect, tipContent, tipStyle);
            }
        }

        /// <summary>
        /// Forces to draw up the prepared tooltip. Useful to call from inside a click callback function so that mouse over events calculations will be skipped.
        /// </summary>
        public void drawTooltip()
        {
            drawCurrentTooltip = true;
        }

        /// <summary>
        /// Clamp the specific rectangle into the visible area of the screen horizontally.
        /// </summary>
        /// <param name="sourceRect">Any rectangle.</param>
        /// <returns>Returns the re-written rectangle.</returns>
        public Rect clampRectIntoScreenSpaceHorizontally(Rect sourceRect)
        {
            // Only one edge is corrected. Example: screen 800, x 700 and width 200 give 600. A
            // rect wider than the screen ends at x 0 if it started left of it, and at a negative x
            // otherwise.
            if (sourceRect.x < 0f)
            {
                sourceRect.x = 0f;
            }
            else if (sourceRect.x + sourceRect.width > screenWidth)
            {
                sourceRect.x = screenWidth - sourceRect.width;
            }
            return sourceRect;
        }

        /// <summary>
        /// Clamp the specific rectangle into the visible area of the screen vertically.
        /// </summary>
        /// <param name="sourceRect">Any rectangle.</param>
        /// <returns>Returns the re-written rectangle.</returns>
        public Rect clampRectIntoScreenSpaceVertically(Rect sourceRect)
        {
            if (sourceRect.y < 0f)
            {
                sourceRect.y = 0f;
            }
            else if (sourceRect.y + sourceRect.height > screenHeight)
            {
                sourceRect.y = screenHeight - sourceRect.height;
            }
            return sourceRect;
        }
        /// <summary>
        /// Clamp the specific rectangle into the visible area of the screen.
        /// </summary>
        /// <param name="sourceRect">Any rectangle.</param>
        /// <returns>Returns the re-written rectangle.</returns>
        public Rect clampRectIntoScreenSpace(Rect sourceRect)
        {
            return clampRectIntoScreenSpaceVertically(clampRectIntoScreenSpaceHorizontally(sourceRect));
        }

        public static bool isRectTopOutOfScreen(Rect sourceRect)
        {
            return sourceRect.y < 0f;
        }

        /// <summary>
        /// Clamp the specific rectangle into the visible area of the screen, horizontally, with given screen padding.
        /// </summary>
        /// <param name="sourceRect">Any rectangle.</param>
        /// <param name="screenPadding">Desired padding.</param>
        /// <returns>Returns the re-written rectangle.</returns>

        public Rect clampRectIntoScreenSpaceHorizontally(Rect sourceRect, RectOffset screenPadding)
        {
            // Same rule with padding. Example: screen 800, right padding 10, x 700 and width 200
            // give 590.
            if (sourceRect.x < screenPadding.left)
            {
                sourceRect.x = screenPadding.left;
            }
            else if (sourceRect.x + sourceRect.width > screenWidth - screenPadding.right)
            {
                sourceRect.x = screenWidth - sourceRect.width - screenPadding.right;
            }
            return sourceRect;
        }

        /// <summary>
        /// Clamp the specific rectangle into the visible area of the screen, vertically, with given screen padding.
        /// </summary>
        /// <param name="sourceRect">Any rectangle.</param>
        /// <param name="screenPadding">Desired padding.</param>
        /// <returns>Returns the re-written rectangle.</returns>
        public Rect clampRectIntoScreenSpaceVertically(Rect sourceRect, RectOffset screenPadding)
        {
            if (sourceRect.y < screenPadding.top)
            {
                sourceRect.y = screenPadding.top;
            }
            else if (sourceRect.y + sourceRect.height > screenHeight - screenPadding.bottom)
            {
                sourceRect.y = screenHeight - sourceRect.height - screenPadding.bottom;
            }
            return sourceRect;
        }

        /// <summary>
        /// Clamp the specified sourceRect into the visible area of the screen with given screen padding.
        /// </summary>
        /// <param name="sourceRect">Any rectangle.</param>
        /// <param name="screenPadding">Desired padding.</param>
        /// <returns>Returns the re-written rectangle.</returns>
        public Rect clampRectIntoScreenSpace(Rect sourceRect, RectOffset screenPadding)
        {
            return clampRectIntoScreenSpaceVertically(clampRectIntoScreenSpaceHorizontally(sourceRect, screenPadding), screenPadding);
        }

        /// <summary>
        /// Determines if the supplied screenspace rect exceeds the visible space on the top.
        /// </summary>
        /// <returns><c>true</c> if is rect top out of screen the specified sourceRect screenPadding; otherwise, <c>false</c>.</returns>
        /// <param name="sourceRect">Source screen space rectangle.</param>
        /// <param name="screenPadding">Desired padding.</param>
        public bool isRectTopOutOfScreen(Rect sourceRect, RectOffset screenPadding)
        {
            return sourceRect.y < screenPadding.top;
        }


        [HideInInspector]
        public bool _isBuildTargetTouchDevice = false;

        /// <summary>
        /// Stays true until the init sequence in OnGUI completes without an exception.
        /// </summary>
        internal bool isFirstRun = true;

        /// <summary>
        /// Records each dragged element's starting values and, when snapping is on, fills the snap
        /// tables for the clicked element. Each table maps the value to write when snapped (the
        /// key) to the mouse delta that produces it (the value). Dictionary.Add throws on a
        /// repeated key, so each target may appear only once per drag. The tables are cleared on
        /// mouse down, mouse up, double click and after a failed drag.
        /// </summary>
        private void calculateDragTargets()
        {
            // Every later deltaMouse is measured from this point, so it must be set at mouse down,
            // before any drag is applied.
            mouseDragStartPosition = e.mousePosition;

            originalLeft.Clear();
            originalTop.Clear();
            originalWidth.Clear();
            originalHeight.Clear();
            foreach (iGUIElement selem in _selectedElements)
            {
                originalLeft.Add(selem, selem.positionAndSize.x);
                originalTop.Add(selem, selem.positionAndSize.y);
                originalWidth.Add(selem, selem.positionAndSize.width);
                originalHeight.Add(selem, selem.positionAndSize.height);
            }

            // The clicked element gets starting values even when it is not in the selection,
            // because the snap targets below are read from it.
            if (!originalLeft.ContainsKey(elem))
            {
                originalLeft.Add(elem, elem.positionAndSize.x);
                originalTop.Add(elem, elem.positionAndSize.y);
                originalWidth.Add(elem, elem.positionAndSize.width);
                originalHeight.Add(elem, elem.positionAndSize.height);
            }

            isLeftRelative = iGUIElement.isRelative(originalLeft[elem]);
            isTopRelative = iGUIElement.isRelative(originalTop[elem]);
            isWidthRelative = iGUIElement.isRelative(originalWidth[elem]);
            isHeightRelative = iGUIElement.isRelative(originalHeight[elem]);
            if (_snap)
            {
                float width = originalWidth[elem];
                float left = originalLeft[elem];
                if (isWidthRelative)
                {
                    // Relative size and position are turned into pixels against the container.
                    // Example: width 0.5 in a container of 1000 is 500, and relative left 0.5 with
                    // that width is 0.5 * 500 = 250.
                    width = originalWidth[elem] * elem.containerRect.width;
                }

                if (isLeftRelative)
                {
                    left = originalLeft[elem] * (elem.containerRect.width - width);
                }


                float height = originalHeight[elem];
                float top = originalTop[elem];
                if (isHeightRelative)
                {
                    height = originalHeight[elem] * elem.containerRect.height;
                }

                if (isTopRelative)
                {
                    top = originalTop[elem] * (elem.containerRect.height - height);
                }

                if (leftDragged)
                {
                    float width_target;
                    float width_targetPixels;
                    float delta;

                    // Width snap points sit at 25, 50, 75 and 100 % of the container. Dragging the
                    // left edge to the right shrinks the width, so the needed delta is width minus
                    // target. Example: width 500 in 1000 with target 0.25 needs delta 250. A pixel
                    // width uses the target in pixels, 500 - 250 = 250, as its key.
                    width_target = 0.25f;
                    width_targetPixels = width_target * elem.containerRect.width;
                    delta = width - width_targetPixels;
                    if (isWidthRelative)
                    {
                        targetDeltaMousesXWidth.Add(width_target, delta);
                    }
                    else
                    {
                        targetDeltaMousesXWidth.Add(width - (delta), delta);
                    }

                    width_target = 0.5f;
                    width_targetPixels = width_target * elem.containerRect.width;
                    delta = width - width_targetPixels;
                    if (isWidthRelative)
                    {
                        targetDeltaMousesXWidth.Add(width_target, delta);
                    }
                    else
                    {
                        targetDeltaMousesXWidth.Add(width - (delta), delta);
                    }

                    width_target = 0.75f;
                    width_targetPixels = width_target * elem.containerRect.width;
                    delta = width - width_targetPixels;
                    if (isWidthRelative)
                    {
                        targetDeltaMousesXWidth.Add(width_target, delta);
                    }
                    else
                    {
                        targetDeltaMousesXWidth.Add(width - (delta), delta);
                    }

                    width_target = 1f;
                    width_targetPixels = width_target * elem.containerRect.width;
                    delta = width - width_targetPixels;
                    if (isWidthRelative)
                    {
                        targetDeltaMousesXWidth.Add(width_target, delta);
                    }
                    else
                    {
                        targetDeltaMousesXWidth.Add(width - (delta), delta);
                    }
                }

                if (topDragged)
                {
                    float height_target;
                    float height_targetPixels;
                    float delta;

                    height_target = 0.25f;
                    height_targetPixels = height_target * elem.containerRect.height;
                    delta = height - height_targetPixels;
                    if (isHeightRelative)
                    {
                        targetDeltaMousesYHeight.Add(height_target, delta);
                    }
                    else
                    {
                        targetDeltaMousesYHeight.Add(height - (delta), delta);
                    }

                    height_target = 0.5f;
                    height_targetPixels = height_target * elem.containerRect.height;
                    delta = height - height_targetPixels;
                    if (isHeightRelative)
                    {
                        targetDeltaMousesYHeight.Add(height_target, delta);
                    }
                    else
                    {
                        targetDeltaMousesYHeight.Add(height - (delta), delta);
                    }

                    height_target = 0.75f;
                    height_targetPixels = height_target * elem.containerRect.height;
                    delta = height - height_targetPixels;
                    if (isHeightRelative)
                    {
                        targetDeltaMousesYHeight.Add(height_target, delta);
                    }
                    else
                    {
                        targetDeltaMousesYHeight.Add(height - (delta), delta);
                    }

                    height_target = 1f;
                    height_targetPixels = height_target * elem.containerRect.height;
                    delta = height - height_targetPixels;
                    if (isHeightRelative)
                    {
                        targetDeltaMousesYHeight.Add(height_target, delta);
                    }
                    else
                    {
                        targetDeltaMousesYHeight.Add(height - (delta), delta);
                    }
                }

                if (rightDragged)
                {
                    float width_target;
                    float width_targetPixels;
                    float delta;

                    width_target = 0.25f;
                    width_targetPixels = width_target * elem.containerRect.width;
                    // For the right edge a positive delta grows the width, so the delta is target
                    // minus width. Example: width 500 with target 0.75 of 1000 needs +250 and gets
                    // pixel key 750.
                    delta = width_targetPixels - width;
                    if (isWidthRelative)
                    {
                        targetDeltaMousesXWidth.Add(width_target, delta);
                    }
                    else
                    {
                        targetDeltaMousesXWidth.Add(width + (delta), delta);
                    }

                    width_target = 0.5f;
                    width_targetPixels = width_target * elem.containerRect.width;
                    delta = width_targetPixels - width;
                    if (isWidthRelative)
                    {
                        targetDeltaMousesXWidth.Add(width_target, delta);
                    }
                    else
                    {
                        targetDeltaMousesXWidth.Add(width + (delta), delta);
                    }

                    width_target = 0.75f;
                    width_targetPixels = width_target * elem.containerRect.width;
                    delta = width_targetPixels - width;
                    if (isWidthRelative)
                    {
                        targetDeltaMousesXWidth.Add(width_target, delta);
                    }
                    else
                    {
                        targetDeltaMousesXWidth.Add(width + (delta), delta);
                    }

                    width_target = 1f;
                    width_targetPixels = width_target * elem.containerRect.width;
                    delta = width_targetPixels - width;
                    if (isWidthRelative)
                    {
                        targetDeltaMousesXWidth.Add(width_target, delta);
                    }
                    else
                    {
                        targetDeltaMousesXWidth.Add(width + (delta), delta);
                    }
                }

                if (bottomDragged)
                {
                    float height_target;
                    float height_targetPixels;
                    float delta;

                    height_target = 0.25f;
                    height_targetPixels = height_target * elem.containerRect.height;
                    delta = height_targetPixels - height;
                    if (isHeightRelative)
                    {
                        targetDeltaMousesYHeight.Add(height_target, delta);
                    }
                    else
                    {
                        targetDeltaMousesYHeight.Add(height + (delta), delta);
                    }

                    height_target = 0.5f;
                    height_targetPixels = height_target * elem.containerRect.height;
                    delta = height_targetPixels - height;
                    if (isHeightRelative)
                    {
                        targetDeltaMousesYHeight.Add(height_target, delta);
                    }
                    else
                    {
                        targetDeltaMousesYHeight.Add(height + (delta), delta);
                    }

                    height_target = 0.75f;
                    height_targetPixels = height_target * elem.containerRect.height;
                    delta = height_targetPixels - height;
                    if (isHeightRelative)
                    {
                        targetDeltaMousesYHeight.Add(height_target, delta);
                    }
                    else
                    {
                        targetDeltaMousesYHeight.Add(height + (delta), delta);
                    }

                    height_target = 1f;
                    height_targetPixels = height_target * elem.containerRect.height;
                    delta = height_targetPixels - height;
                    if (isHeightRelative)
                    {
                        targetDeltaMousesYHeight.Add(height_target, delta);
                    }
                    else
                    {
                        targetDeltaMousesYHeight.Add(height + (delta), delta);
                    }
                }

                if (moveDragged)
                {
                    float freeSpace = elem.containerRect.width - width;
                    float target = 0f;
                    if (isLeftRelative)
                    {
                        target = 0f;
                        // Relative position targets are shares of the free space, and the delta is
                        // the target pixel left minus the current left. Example: container 1000,
                        // width 200 and left 100 give free space 800, so target 0.5 needs +300.
                        targetDeltaMousesXLeft.Add(target, freeSpace * target - left);
                        target = 0.25f;
                        targetDeltaMousesXLeft.Add(target, freeSpace * target - left);
                        target = 0.5f;
                        targetDeltaMousesXLeft.Add(target, freeSpace * target - left);
                        target = 0.75f;
                        targetDeltaMousesXLeft.Add(target, freeSpace * target - left);
                        target = 1f;
                        targetDeltaMousesXLeft.Add(target, freeSpace * target - left);
                    }
                    else
                    {
                        target = 0f;
                        // The pixel target 0 is stored under key 2, the nearest whole value
                        // outside the (-1.9, 1.9) band that moveElement refuses for pixel
                        // positions. drawGuides writes this key into x, so snapping to the edge
                        // places the element at 2 px.
                        targetDeltaMousesXLeft.Add(2f, freeSpace * target - left);
                        // With zero free space every other target would produce key 0 again, which
                        // Add rejects, so only the edge target is kept.
                        if (!Mathf.Approximately(freeSpace, 0))
                        {
                            target = 0.25f;
                            targetDeltaMousesXLeft.Add(target * freeSpace, freeSpace * target - left);
                            target = 0.5f;
                            targetDeltaMousesXLeft.Add(target * freeSpace, freeSpace * target - left);
                            target = 0.75f;
                            targetDeltaMousesXLeft.Add(target * freeSpace, freeSpace * target - left);
                            target = 1f;
                            targetDeltaMousesXLeft.Add(target * freeSpace, freeSpace * target - left);
                        }
                    }

                    freeSpace = elem.containerRect.height - height;
                    if (isTopRelative)
                    {
                        target = 0f;
                        targetDeltaMousesYTop.Add(target, freeSpace * target - top);
                        target = 0.25f;
                        targetDeltaMousesYTop.Add(target, freeSpace * target - top);
                        target = 0.5f;
                        targetDeltaMousesYTop.Add(target, freeSpace * target - top);
                        target = 0.75f;
                        targetDeltaMousesYTop.Add(target, freeSpace * target - top);
                        target = 1f;
                        targetDeltaMousesYTop.Add(target, freeSpace * target - top);
                    }
                    else
                    {
                        target = 0f;
                        // The vertical position uses the same pixel handling, including key 2 for
                        // the top edge.
                        targetDeltaMousesYTop.Add(2f, freeSpace * target - top);
                        if (!Mathf.Approximately(freeSpace, 0))
                        {
                            target = 0.25f;
                            targetDeltaMousesYTop.Add(target * freeSpace, freeSpace * target - top);
                            target = 0.5f;
                            targetDeltaMousesYTop.Add(target * freeSpace, freeSpace * target - top);
                            target = 0.75f;
                            targetDeltaMousesYTop.Add(target * freeSpace, freeSpace * target - top);
                            target = 1f;
                            targetDeltaMousesYTop.Add(target * freeSpace, freeSpace * target - top);
                        }
                    }
                }
            }
        }

        private void drawSelectionRect()
        {
            UnityEngine.GUI.depth = depth;
            UnityEngine.GUI.skin = skin;
            beforeDraw();
            // The root draws normally first, then the rectangle and the guides are drawn in their
            // own windows.
            _draggedElement = null;

            draw();

            GUI.Window(9997, rect, selectionRectWindow, "", emptyStyle);
            GUI.Window(9998, rect, drawGuides, "", emptyStyle);
        }

        void selectionRectWindow(int windowId)
        {
            // The rectangle spans the start point and the current mouse position, whichever way
            // the mouse went.
            float minx = Mathf.Min(selectionRectXY.x, _mouseScreenPos.x);
            float miny = Mathf.Min(selectionRectXY.y, _mouseScreenPos.y);
            float width = Mathf.Abs(selectionRectXY.x - _mouseScreenPos.x);
            float height = Mathf.Abs(selectionRectXY.y - _mouseScreenPos.y);
            Rect selectionRect = new Rect(minx, miny, width, height);

            // _addToSelection toggles, so it is called both on entering and on leaving the
            // rectangle. itemsInSelectionBox records which elements are inside, so each crossing
            // toggles an element only once.
            if (_addToSelection != null)
            {
                foreach (iGUIElement elem in drawnItems)
                {
                    if (elem == this) continue;
                    if (isRectsCollide(elem.getAbsoluteRect(), selectionRect))
                    {
                        if (!itemsInSelectionBox.Contains(elem))
                        {
                            _addToSelection(elem.gameObject);
                            itemsInSelectionBox.Add(elem);
                        }
                    }
                    else
                    {
                        if (itemsInSelectionBox.Contains(elem))
                        {
                            _addToSelection(elem.gameObject);
                            itemsInSelectionBox.Remove(elem);
                        }
                    }
                } 
            }

            if (selectionRectTexture == null)
            {
                selectionRectTexture = getTexture("selectionRect");
                selectionRectStyle = new GUIStyle();
                selectionRectStyle.normal.background = selectionRectTexture;
                selectionRectStyle.border = new RectOffset(3, 3, 3, 3);
            }
            GUI.Box(selectionRect, "", selectionRectStyle);
        }

        bool isRectsCollide(Rect rect1, Rect rect2)
        {
            bool horizontalCollide = false;
            bool verticalCollide = false;
            // Each axis uses strict comparisons, so rects that only touch do not collide. On an
            // axis where both spans start and end at the same values, none of the four tests
            // holds.
            if (
                (rect1.x < rect2.x && rect2.x < rect1.x + rect1.width) ||
                (rect1.x < rect2.x + rect2.width && rect2.x + rect2.width < rect1.x + rect1.width) ||
                (rect2.x < rect1.x && rect1.x < rect2.x + rect2.width) ||
                (rect2.x < rect1.x + rect1.width && rect1.x + rect1.width < rect2.x + rect2.width)
            )
            {
                horizontalCollide = true;
            }
            if (
                (rect1.y < rect2.y && rect2.y < rect1.y + rect1.height) ||
                (rect1.y < rect2.y + rect2.height && rect2.y + rect2.height < rect1.y + rect1.height) ||
                (rect2.y < rect1.y && rect1.y < rect2.y + rect2.height) ||
                (rect2.y < rect1.y + rect1.height && rect1.y + rect1.height < rect2.y + rect2.height)
            )
            {
                verticalCollide = true ;
            }
            return horizontalCollide && verticalCollide;
        }


        /// <summary>
        /// All drag handlers start from the values recorded at mouse down, not from the current
        /// ones, so repeated events within one drag do not compound. The root itself is never
        /// changed.
        /// </summary>
        private void dragLeft(iGUIElement elem)
        {
            // canvas is always the root,
            // because it's relative to the border of the screen
            if (elem == this) return;

            float backupX = elem.positionAndSize.x;
            float backupWidth = elem.positionAndSize.width;
            if (iGUIElement.isRelative(elem.positionAndSize.width))
            {
                if (iGUIElement.isRelative(elem.positionAndSize.x))
                {
                    // With width and x both relative, x is a share of the free space (container
                    // width minus element width). Pulling the left edge by dx moves the pixel left
                    // by dx and also grows the free space by dx, so x = (old free * old x + dx) /
                    // (old free + dx). Example: container 1000, width 0.5 and x 0.5 give free
                    // space 500 and left 250. A dx of 50 then gives x = 300 / 550 ≈ 0.545 and
                    // width = 450 / 1000 = 0.45.
                    elem.positionAndSize.x = ((elem.containerRect.width - originalWidth[elem] * elem.containerRect.width) * originalLeft[elem] + deltaMouse.x) / (elem.containerRect.width - (originalWidth[elem] * elem.containerRect.width) + deltaMouse.x);
                    elem.positionAndSize.width = (originalWidth[elem] * elem.containerRect.width - deltaMouse.x) / elem.containerRect.width;
                    // A NaN result, or one beyond ±1.9 (for example when the denominator reaches
                    // zero), puts back the values this element held before the event. Relative
                    // values are kept inside that band.
                    if (elem.positionAndSize.x > 1.9f || elem.positionAndSize.x < -1.9f || elem.positionAndSize.width < -1.9f || elem.positionAndSize.width > 1.9f || float.IsNaN(elem.positionAndSize.x) || float.IsNaN(elem.positionAndSize.width))
                    {
                        elem.positionAndSize.x = backupX;
                        elem.positionAndSize.width = backupWidth;
                    }
                }
                else
                {
                    elem.positionAndSize.x = originalLeft[elem] + deltaMouse.x;
                    elem.positionAndSize.width = (originalWidth[elem] * elem.containerRect.width - deltaMouse.x) / elem.containerRect.width;

                    if (elem.positionAndSize.width < -1.9f || elem.positionAndSize.width > 1.9f || float.IsNaN(elem.positionAndSize.x) || float.IsNaN(elem.positionAndSize.width))
                    {
                        elem.positionAndSize.x = backupX;
                        elem.positionAndSize.width = backupWidth;
                    }
                }
            }
            else
            {
                if (iGUIElement.isRelative(elem.positionAndSize.x))
                {
                    // Here width is in pixels and x is relative, so the same rule applies with the
                    // free space counted in pixels. Example: container 800, width 200 and x 0.5
                    // give left 300. A dx of -100 gives width 300 and x = 200 / 500 = 0.4.
                    elem.positionAndSize.x = (originalLeft[elem] * (elem.containerRect.width - originalWidth[elem]) + deltaMouse.x) / ((elem.containerRect.width - originalWidth[elem]) + deltaMouse.x);
                    elem.positionAndSize.width = originalWidth[elem] - deltaMouse.x;
                    if (elem.positionAndSize.x > 1.9f || elem.positionAndSize.x < -1.9f || float.IsNaN(elem.positionAndSize.x) || float.IsNaN(elem.positionAndSize.width))
                    {
                        elem.positionAndSize.x = backupX;
                        elem.positionAndSize.width = backupWidth;
                    }
                }
                else
                {
                    // When both are in pixels there is no range check: the left edge follows the
                    // mouse and the width shrinks by the same amount.
                    elem.positionAndSize.x = originalLeft[elem] + deltaMouse.x;
                    elem.positionAndSize.width = originalWidth[elem] - deltaMouse.x;
                }
            }
        }

        private void dragTop(iGUIElement elem)
        {
            if (elem == this) return;

            float backupY = elem.positionAndSize.y;
            float backupHeight = elem.positionAndSize.height;
            if (iGUIElement.isRelative(elem.positionAndSize.height))
            {
                if (iGUIElement.isRelative(elem.positionAndSize.y))
                {
                    // This mirrors dragLeft on the vertical axis, with the same free-space formula
                    // and the same ±1.9 and NaN guard.
                    elem.positionAndSize.y = ((elem.containerRect.height - originalHeight[elem] * elem.containerRect.height) * originalTop[elem] + deltaMouse.y) / (elem.containerRect.height - (originalHeight[elem] * elem.containerRect.height) + deltaMouse.y);
                    elem.positionAndSize.height = (originalHeight[elem] * elem.containerRect.height - deltaMouse.y) / elem.containerRect.height;
                    if (elem.positionAndSize.y > 1.9f || elem.positionAndSize.y < -1.9f || elem.positionAndSize.height < -1.9f || elem.positionAndSize.height > 1.9f || float.IsNaN(elem.positionAndSize.y) || float.IsNaN(elem.positionAndSize.height))
                    {
                        elem.positionAndSize.y = backupY;
                        elem.positionAndSize.height = backupHeight;
                    }
                }
                else
                {
                    elem.positionAndSize.y = originalTop[elem] + deltaMouse.y;
                    elem.positionAndSize.height = (originalHeight[elem] * elem.containerRect.height - deltaMouse.y) / elem.containerRect.height;

                    if (elem.positionAndSize.height < -1.9f || elem.positionAndSize.height > 1.9f || float.IsNaN(elem.positionAndSize.y) || float.IsNaN(elem.positionAndSize.height))
                    {
                        elem.positionAndSize.y = backupY;
                        elem.positionAndSize.height = backupHeight;
                    }
                }
            }
            else
            {
                if (iGUIElement.isRelative(elem.positionAndSize.y))
                {
                    elem.positionAndSize.y = (originalTop[elem] * (elem.containerRect.height - originalHeight[elem]) + deltaMouse.y) / ((elem.containerRect.height - originalHeight[elem]) + deltaMouse.y);
                    elem.positionAndSize.height = originalHeight[elem] - deltaMouse.y;
                    if (elem.positionAndSize.y > 1.9f || elem.positionAndSize.y < -1.9f || float.IsNaN(elem.positionAndSize.y) || float.IsNaN(elem.positionAndSize.height))
                    {
                        elem.positionAndSize.y = backupY;
                        elem.positionAndSize.height = backupHeight;
                    }
                }
                else
                {
                    elem.positionAndSize.y = originalTop[elem] + deltaMouse.y;
                    elem.positionAndSize.height = originalHeight[elem] - deltaMouse.y;
                }
            }
        }

        private void dragRight(iGUIElement elem)
        {
            if (elem == this) return;

            float backupX = elem.positionAndSize.x;
            float backupWidth = elem.positionAndSize.width;
            if (iGUIElement.isRelative(elem.positionAndSize.width))
            {
                if (iGUIElement.isRelative(elem.positionAndSize.x))
                {
                    // Dragging the right edge keeps the pixel left fixed while the free space
                    // shrinks by dx, so x = old left / (old free - dx). Example: container 1000,
                    // width 0.5 and x 0.5 give left 250. A dx of 100 gives x = 250 / 400 = 0.625
                    // and width 0.6.
                    elem.positionAndSize.x = (originalLeft[elem] * (elem.containerRect.width - elem.containerRect.width * originalWidth[elem])) / (elem.containerRect.width - (elem.containerRect.width * originalWidth[elem]) - deltaMouse.x);
                    elem.positionAndSize.width = (originalWidth[elem] * elem.containerRect.width + deltaMouse.x) / elem.containerRect.width;
                    if (elem.positionAndSize.x > 1.9f || elem.positionAndSize.x < -1.9f || elem.positionAndSize.width < -1.9f || elem.positionAndSize.width > 1.9f || float.IsNaN(elem.positionAndSize.x) || float.IsNaN(elem.positionAndSize.width))
                    {
                        elem.positionAndSize.x = backupX;
                        elem.positionAndSize.width = backupWidth;
                    }
                }
                else
                {
                    // A pixel x needs no change here, because the left edge does not move when the
                    // right edge is dragged.
                    elem.positionAndSize.width = (originalWidth[elem] * elem.containerRect.width + deltaMouse.x) / elem.containerRect.width;

                    if (elem.positionAndSize.width < -1.9f || elem.positionAndSize.width > 1.9f || float.IsNaN(elem.positionAndSize.x) || float.IsNaN(elem.positionAndSize.width))
                    {
                        elem.positionAndSize.x = backupX;
                        elem.positionAndSize.width = backupWidth;
                    }
                }
            }
            else
            {
                if (iGUIElement.isRelative(elem.positionAndSize.x))
                {
                    elem.positionAndSize.x = (originalLeft[elem] * (elem.containerRect.width - originalWidth[elem])) / ((elem.containerRect.width - originalWidth[elem]) - deltaMouse.x);
                    elem.positionAndSize.width = originalWidth[elem] + deltaMouse.x;
                    if (elem.positionAndSize.x > 1.9f || elem.positionAndSize.x < -1.9f || float.IsNaN(elem.positionAndSize.x) || float.IsNaN(elem.positionAndSize.width))
                    {
                        elem.positionAndSize.x = backupX;
                        elem.positionAndSize.width = backupWidth;
                    }
                }
                else
                {
                    elem.positionAndSize.width = originalWidth[elem] + deltaMouse.x;
                }
            }
        }

        private void dragBottom(iGUIElement elem)
        {
            if (elem == this) return;

            float backupY = elem.positionAndSize.y;
            float backupHeight = elem.positionAndSize.height;
            if (iGUIElement.isRelative(elem.positionAndSize.height))
            {
                if (iGUIElement.isRelative(elem.positionAndSize.y))
                {
                    // This is the vertical counterpart of the right-edge formula: the pixel top
                    // stays where it is and the free space below shrinks by dy.
                    elem.positionAndSize.y = (originalTop[elem] * (elem.containerRect.height - elem.containerRect.height * originalHeight[elem])) / (elem.containerRect.height - (elem.containerRect.height * originalHeight[elem]) - deltaMouse.y);
                    elem.positionAndSize.height = (originalHeight[elem] * elem.containerRect.height + deltaMouse.y) / elem.containerRect.height;
                    if (elem.positionAndSize.y > 1.9f || elem.positionAndSize.y < -1.9f || elem.positionAndSize.height < -1.9f || elem.positionAndSize.height > 1.9f || float.IsNaN(elem.positionAndSize.y) || float.IsNaN(elem.positionAndSize.height))
                    {
                        elem.positionAndSize.y = backupY;
                        elem.positionAndSize.height = backupHeight;
                    }
                }
                else
                {
                    elem.positionAndSize.height = (originalHeight[elem] * elem.containerRect.height + deltaMouse.y) / elem.containerRect.height;

                    if (elem.positionAndSize.height < -1.9f || elem.positionAndSize.height > 1.9f || float.IsNaN(elem.positionAndSize.y) || float.IsNaN(elem.positionAndSize.height))
                    {
                        elem.positionAndSize.y = backupY;
                        elem.positionAndSize.height = backupHeight;
                    }
                }
            }
            else
            {
                if (iGUIElement.isRelative(elem.positionAndSize.y))
                {
                    elem.positionAndSize.y = (originalTop[elem] * (elem.containerRect.height - originalHeight[elem])) / ((elem.containerRect.height - originalHeight[elem]) - deltaMouse.y);
                    elem.positionAndSize.height = originalHeight[elem] + deltaMouse.y;
                    if (elem.positionAndSize.y > 1.9f || elem.positionAndSize.y < -1.9f || float.IsNaN(elem.positionAndSize.y) || float.IsNaN(elem.positionAndSize.height))
                    {
                        elem.positionAndSize.y = backupY;
                        elem.positionAndSize.height = backupHeight;
                    }
                }
                else
                {
                    elem.positionAndSize.height = originalHeight[elem] + deltaMouse.y;
                }
            }
        }

        private void moveElement(iGUIElement elem)
        {
            if (elem == this) return;

            float backupY = elem.positionAndSize.y;
            float backupX = elem.positionAndSize.x;
            if (iGUIElement.isRelative(elem.positionAndSize.x))
            {
                // A relative step converts the pixel delta through the free space. Example:
                // container 1000 and element 200 wide give 80 / 800 = +0.1 for a dx of 80. The
                // divisor uses the element's current rect width, not the width recorded at drag
                // start.
                elem.positionAndSize.x = originalLeft[elem] + deltaMouse.x / (elem.containerRect.width - elem.rect.width);
                if (elem.positionAndSize.x > 1.9f || elem.positionAndSize.x < -1.9f || float.IsNaN(elem.positionAndSize.x))
                {
                    elem.positionAndSize.x = backupX;
                }
            }
            else
            {
                elem.positionAndSize.x = originalLeft[elem] + deltaMouse.x;
                // A pixel position is put back if it lands inside (-1.9, 1.9) or is NaN. This
                // mirrors the relative branch, so a dragged pixel value never falls into the band
                // that relative values use.
                if ((elem.positionAndSize.x < 1.9f && elem.positionAndSize.x > -1.9f) || float.IsNaN(elem.positionAndSize.x))
                {
                    elem.positionAndSize.x = backupX;
                }
            }

            if (iGUIElement.isRelative(elem.positionAndSize.y))
            {
                elem.positionAndSize.y = originalTop[elem] + deltaMouse.y / (elem.containerRect.height - elem.rect.height);
                if (elem.positionAndSize.y > 1.9f || elem.positionAndSize.y < -1.9f || float.IsNaN(elem.positionAndSize.y))
                {
                    elem.positionAndSize.y = backupY;
                }
            }
            else
            {
                elem.positionAndSize.y = originalTop[elem] + deltaMouse.y;
                if ((elem.positionAndSize.y < 1.9f && elem.positionAndSize.y > -1.9f) || float.IsNaN(elem.positionAndSize.y))
                {
                    elem.positionAndSize.y = backupY;
                }
            }
        }

        private void moveElement(iGUIElement elem, KeyCode keyCode)
        {
            if (elem == this) return;

            float backupY = elem.positionAndSize.y;
            float backupX = elem.positionAndSize.x;
            if (iGUIElement.isRelative(elem.positionAndSize.x))
            {
                if (keyCode == KeyCode.LeftArrow)
                {
                    // One arrow press moves one pixel, which for a relative x is 1 / free space.
                    // Example: container 1000 and element 200 wide give 1 / 800 = 0.00125 per
                    // press.
                    elem.positionAndSize.x -= 1f / (elem.containerRect.width - elem.rect.width);

                }
                if (keyCode == KeyCode.RightArrow)
                {
                    elem.positionAndSize.x += 1f / (elem.containerRect.width - elem.rect.width);
                }
            }
            else
            {
                if (keyCode == KeyCode.LeftArrow)
                {
                    elem.positionAndSize.x -= 1;
                }
                if (keyCode == KeyCode.RightArrow)
                {
                    elem.positionAndSize.x += 1;
                }
            }

            if (iGUIElement.isRelative(elem.positionAndSize.y))
            {
                if (keyCode == KeyCode.UpArrow)
                {
                    elem.positionAndSize.y -= 1f / (elem.containerRect.height - elem.rect.height);
                }
                if (keyCode == KeyCode.DownArrow)
                {
                    elem.positionAndSize.y += 1f / (elem.containerRect.height - elem.rect.height);
                }
            }
            else
            {
                if (keyCode == KeyCode.UpArrow)
                {
                    elem.positionAndSize.y -= 1;
                }
                if (keyCode == KeyCode.DownArrow)
                {
                    elem.positionAndSize.y += 1;
                }
            }
            // A width of exactly 1, whether relative or in pixels, undoes the horizontal step. A
            // height of exactly 1 does the same for the vertical step.
            if (elem.positionAndSize.width == 1)
            {
                elem.positionAndSize.x = backupX;
            }
            if (elem.positionAndSize.height == 1)
            {
                elem.positionAndSize.y = backupY;
            }
        }

        public static Texture2D getTexture(string name)
        {
            // The path is "Assets/<iGUI folder>/Files/<name>.png". Resources.LoadAssetAtPath loads
            // only in the editor.
            return Resources.LoadAssetAtPath("Assets/" + getiGUIFolder() + "/Files/" + name + ".png", typeof(Texture2D)) as Texture2D; 
        }

        public static Texture2D getTexturePsd(string name)
        {
            return Resources.LoadAssetAtPath("Assets/" + getiGUIFolder() + "/Files/" + name + ".psd", typeof(Texture2D)) as Texture2D;
        }

        private void drawGuides(int windowId)
        {
            if (isDragged && elem != null)
            {
                // Snapped values overwrite whatever the drag code wrote in this event. Guide lines
                // sit at the element's centre for position snaps and at the mouse for size snaps.
                if (snappedLeftValue > -10000f)
                {
                    elem.positionAndSize.x = snappedLeftValue;
                    GUI.Box(new Rect(elemAbsoluteRect.width * 0.5f + elemAbsoluteRect.x - 1f, 0f, 2f, screenHeight), "", snapGuideStyle);
                }
                if (snappedTopValue > -10000f)
                {
                    elem.positionAndSize.y = snappedTopValue;
                    GUI.Box(new Rect(0f, elemAbsoluteRect.height * 0.5f + elemAbsoluteRect.y - 1f, screenWidth, 2f), "", snapGuideHStyle);
                }
                if (snappedWidthValue > -10000f)
                {
                    elem.positionAndSize.width = snappedWidthValue;
                    GUI.Box(new Rect(mouseDragStartPosition.x + deltaMouse.x - 1f, 0f, 2f, screenHeight), "", snapGuideStyle);
                }
                if (snappedHeightValue > -10000f)
                {
                    elem.positionAndSize.height = snappedHeightValue;
                    GUI.Box(new Rect(0f, mouseDragStartPosition.y + deltaMouse.y - 1f, screenWidth, 2f), "", snapGuideHStyle);
                }
                if (snapFrame == null)
                {
                    snapFrame = getTexture("snapFrame");
                    snapFrameStyle = new GUIStyle();
                    snapFrameStyle.border.left = 3;
                    snapFrameStyle.border.right = 3;
                    snapFrameStyle.border.top = 3;
                    snapFrameStyle.border.bottom = 3;
                    snapFrameStyle.normal.background = snapFrame;
                    snapFrameStyle.stretchHeight = true;
                    snapFrameStyle.stretchWidth = true;
                }

                // The container frame is shifted by the container's own offset from getXYDiff.
                Rect containerRectToDraw = elem.containerRect;
                if(elem.container != null)
                {
                    Vector2 d = elem.container.getXYDiff(false);
                    containerRectToDraw.x += d.x;
                    containerRectToDraw.y += d.y;
                }
                GUI.Box(containerRectToDraw, "", snapFrameStyle);
            }
            // Frames around selected elements begin on the call after the frame style is built,
            // because drawing them sits in the else branch.
            if (frame == null)
            {
                frame = getTexturePsd("frame");
                frameStyle = new GUIStyle();
                frameStyle.border.left = 7;
                frameStyle.border.right = 7;
                frameStyle.border.top = 7;
                frameStyle.border.bottom = 7;
                frameStyle.normal.background = frame;
                frameStyle.stretchHeight = true;
                frameStyle.stretchWidth = true;
                frameStyle.padding.top = -13;
                frameStyle.padding.left = -1;
                frameStyle.normal.textColor = Color.white;
            }
            else
            {
                foreach (GameObject o in _selectedGameObjects)
                {
                    if (o != null)
                    {
                        iGUIElement targetElem = o.GetComponent<iGUIElement>();
                        if (targetElem != null)
                        {
                            if (targetElem != this)
                            {
                                // The active element's frame is white and the others are grey.
                                if (targetElem == _activeElement)
                                {
                                    GUI.color = Color.white;
                                }
                                else
                                {
                                    GUI.color = new Color(0.65f, 0.65f, 0.65f, 1);
                                }
                                GUI.contentColor = Color.white;
                                GUI.backgroundColor = Color.white;
                                GUI.Box(targetElem.getAbsoluteRect(), targetElem.variableName, frameStyle);
                            }
                        }
                    }
                }
            }
        }

        [HideInInspector]
        public string codeFilePath = "";
        /// <summary>
        /// Serialized. It picks this root's block of window ids, and fillMaxRootId keeps it unique.
        /// </summary>
        [SerializeField][HideInInspector]
        internal int rootId = 0;
        /// <summary>
        /// Gets the unique child ID of this root object, this is not supposed to use in code. Internal: to identify controls when iGUI objects are drawn (non-dynamically) multiple times on screen (Window usage).
        /// </summary>
        /// <returns>Returns the ID.</returns>
        public int getWindowId()
        {
            // Each root owns a block of 1000 ids, so rootId 3 gives 3000–3999. The counter wraps
            // inside the block, so ids repeat after 1000 calls. windowId starts at -1, so the
            // first id is rootId * 1000.
            windowId++;
            return windowId % 1000 + rootId * 1000;
        }

        [SerializeField][HideInInspector]
        private TextAsset lastManualCodeFile = null;
        /// <summary>
        /// Points to the Unity C# script file that contains iGUI code.
        /// </summary>
        public TextAsset manualCodeFile = null;
        /// <summary>
        /// Texture scale mode, including 9-slice scaling.
        /// </summary>
        /// <param name="style">Style.</param>
        /// <param name="size">Size.</param>
        /// <param name="rect">Rect.</param>
        /// <param name="scaleMode">Scale mode.</param>
        internal static void applyImageScaleMode(GUIStyle style, Vector2 size, Rect rect, iGUIImageScaleMode scaleMode)
        {
            if (scaleMode == iGUIImageScaleMode.ScaleToFit)
            {
                // In fit mode the image keeps its own size, and the overflow shifts it by half the
                // size difference. Example: a 200×100 image in a 100×100 rect gets an offset of 50
                // on x.
                style.fixedWidth = size.x;
                style.fixedHeight = size.y;



                float paddingX;
                float paddingY;
                paddingX = (size.x - rect.width);
                paddingY = (size.y - rect.height);
                paddingX *= 0.5f;
                paddingY *= 0.5f;

                // The (int) cast truncates toward zero, so 12.5 becomes 12.
                style.overflow = new RectOffset((int)paddingX, -(int)paddingX, (int)paddingY, -(int)paddingY);
                style.stretchWidth = false;
                style.stretchHeight = false;
            }
            else if (scaleMode == iGUIImageScaleMode.StretchToFill)
            {
                style.fixedWidth = 0;
                style.fixedHeight = 0;
                style.overflow = new RectOffset(0, 0, 0, 0);
                style.stretchWidth = true;
                style.stretchHeight = true;
            }
            else if (scaleMode == iGUIImageScaleMode.ScaleAndCrop)
            {
                // In crop mode the image covers the rect, matching the side that would otherwise
                // come up short. Example: rect 100×50 (aspect 2) and image 300×100 (aspect 3) give
                // 150×50, with 25 px cut on each side.
                float rectAspect = (rect.width / rect.height);
                float sizeAspect = (size.x / size.y);
                if (rectAspect < sizeAspect)
                {
                    style.fixedWidth = rect.height * sizeAspect;
                    style.fixedHeight = rect.height;
                }
                else
                {
                    style.fixedWidth = rect.width;
                    style.fixedHeight = rect.width / sizeAspect;
                }

                float paddingX;
                float paddingY;
                paddingX = (style.fixedWidth - rect.width);
                paddingY = (style.fixedHeight - rect.height);
                paddingX *= 0.5f;
                paddingY *= 0.5f;

                style.overflow = new RectOffset((int)paddingX, -(int)paddingX, (int)paddingY, -(int)paddingY);
                style.stretchWidth = true;
                style.stretchHeight = true;
            }
            else
            {
                // In the remaining mode the whole image fits inside the rect, matching the side
                // that is the rect's limit. Example: a square image in a 200×100 rect gives
                // 100×100 with an overflow of -50, centring it.
                float rectAspect = (rect.width / rect.height);
                float sizeAspect = (size.x / size.y);
                if (rectAspect > sizeAspect)
                {
                    style.fixedWidth = rect.height * sizeAspect;
                    style.fixedHeight = rect.height;
                }
                else
                {
                    style.fixedWidth = rect.width;
                    style.fixedHeight = rect.width / sizeAspect;
                }

                float paddingX;
                float paddingY;
                paddingX = (style.fixedWidth - rect.width);
                paddingY = (style.fixedHeight - rect.height);
                paddingX *= 0.5f;
                paddingY *= 0.5f;

                style.overflow = new RectOffset((int)paddingX, -(int)paddingX, (int)paddingY, -(int)paddingY);
                style.stretchWidth = true;
                style.stretchHeight = true;
            }
        }
        /// <summary>
        /// Opens the iPhone numeric Keyboard.
        /// </summary>
        /// <param name="value">Initial value, the cursor is at the end of the representing text.</param>
        public static void openiPhoneNumericKeyboard(string value)
        {
            if (isTouchDevice)
            {
                iOSHelper.openNumberKeyboard(value);
            }
        }
        /// <summary>
        /// Opens iPhone keyboard using iGUI facilities.
        /// </summary>
        /// <param name="value">Initial value, the cursor is at the end of the representing text.</param>
        /// <param name="autocorrection">If set to <c>true</c>, autocorrection (auto suggestting) is enabled.</param>
        /// <param name="multiline">If set to <c>true</c>, a newline character ('/n') appends to the string but does not dismiss the keyboard. In that case a red-colored done button will be
        /// shown instead of a newline character. Note that you need <b>mobileKeyboardOptimization</b> enabled to see that button.</param>
        /// <param name="secure">If set to <c>true</c>, any characters (except /n characters in multiline parameter is <c>false</c>)are replaced by asteriks.</param>
        public static void openiPhoneKeyboard(string value, bool autocorrection, bool multiline, bool secure)
        {
            if (isTouchDevice)
            {
                iOSHelper.openKeyboard(value, autocorrection, multiline, secure);
            }
        }
        /// <summary>
        /// Gives the active status of the iPhone keyboard. 
        /// </summary>
        /// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
        public static bool isiPhoneKeyboardActive
        {
            set
            {
                if (isTouchDevice)
                {
                    iOSHelper.isActive = value;
                }
            }
            get
            {
                // Without a touch device the getters return false, done as true and "" without
                // touching the helper.
                return isTouchDevice ? iOSHelper.isActive : false;
            }
        }
        /// <summary>
        /// Gives the <i>Mobile Keyboard Done</i> value.
        /// </summary>
        /// <value><c>true</c> if this instance is done; otherwise, <c>false</c>.</value>
        public static bool isiPhoneKeyboardDone
        {
            get
            {
                return isTouchDevice ? iOSHelper.isDone : true;
            }
        }
        /// <summary>
        /// Gives the current text of the iPhone keyboard.
        /// </summary>
        /// <value>Text.</value>
        public static string iPhoneKeyboardText
        {
            set
            {
                if (isTouchDevice)
                {
                    iOSHelper.text = value;
                }
            }
            get
            {
                return isTouchDevice ? iOSHelper.text : "";
            }
        }

        /// <summary>
        /// Sets the dynamic font resizing property of the iGUI root.
        /// </summary>
        /// <param name="enabled">If set to <c>true</c>, fonts will be dynamically resized.</param>
        public static void setDynamicFontResizing(bool enabled)
        {
            // The call is ignored on touch devices running Unity before 4.0.1, and also when no
            // root is set as instance.
            if (!isTouchDevice || isUnityVersionOver4_0_1)
            {
                if (instance != null)
                {
                    instance.dynamicFontResizing = enabled;
                    instance.refresh();
                }
            }
        }

        static System.Type containerType = typeof(iGUIContainer);
        static System.Type windowType = typeof(iGUIWindow);
        static System.Type scrollType = typeof(iGUIScrollView);
        static System.Type tabType = typeof(iGUITabPanel);
        static System.Type slideType = typeof(iGUISlidePanel);
        internal static bool isContainer(iGUIElement element)
        {
            System.Type type = element.GetType();
            // Matches iGUIContainer and its subclasses, plus four types compared by exact type.
            if (type == containerType || type.IsSubclassOf(containerType) ||
                type == windowType || type == scrollType ||
                type == tabType || type == slideType)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Alerts (opens up a dialog with specified title and message) by displaying a window at the center of the screen, and adds this alert to root children, until closed (doc/bye).
        /// </summary>
        /// <returns>An alert window.</returns>
        /// <param name="title">Title. May be empty or null if not needed.</param>
        /// <param name="message">Message. May be empty or null if not needed.</param>
        public static iGUIWindow alert(string title, string message)
        {
            // The window is added to whichever root is instance. The relative rect (.5, .5, .5,
            // .5) centres it at half the screen's size.
            iGUIWindow window = instance.addElement<iGUIWindow>("alertGenerated");
            window.setPositionAndSize(new Rect(.5f, .5f, .5f, .5f));
            window.style = instance.alertWindowStyle;
            window.label.text = title;
            window.layout = iGUILayout.VerticalDenseFromBottom;
            window.isDraggable = true;

            Rect buttonRect;
            buttonRect = new Rect();
            buttonRect.x = .5f;
            // A relative y of 1 puts the button row at the bottom of the window. Its height is the
            // style's fixed height when set, otherwise the size of "OK".
            buttonRect.y = 1;
            Vector2 calcSize = instance.alertButtonStyle.CalcSize(new GUIContent("OK"));
            if (instance.alertButtonStyle.fixedHeight > 0)
            {
                buttonRect.height = instance.alertButtonStyle.fixedHeight;
            }
            else
            {
                buttonRect.height = calcSize.y;
            }
            buttonRect.width = 1;

            // The button row is the window's first child, and the OK button is the row's first
            // child. The other alert overloads and alertDefaultCloseCallback rely on this order
            // and nesting.
            var buttonContainer = window.addElement<iGUIContainer>();
            buttonContainer.setPositionAndSize(buttonRect);

            var text = window.addElement<iGUILabel>();
            text.setPositionAndSize(new Rect(0, 1, 1, 1));
            text.style = instance.alertLabelStyle;
            text.label.text = message;

            var close = buttonContainer.addElement<iGUIButton>();
            close.setPositionAndSize(new Rect(.5f, 0, .3f, 1));
            close.style = instance.alertButtonStyle;
            close.label.text = "OK";
            close.clickCallback += alertDefaultCloseCallback;

            window.scaleTo(0f, 1f, 0f, 0.4f, iTweeniGUI.EaseType.spring);
            window.bringToFrontLate();
            return window;
        }

        /// <summary>
        /// Alerts (opens up a dialog with specified title and message) by displaying a window at the center of the screen, and adds this alert to root children, until closed (doc/bye), with this time with specified callback functions.
        /// </summary>
        /// <returns>An alert window.</returns>
        /// <param name="title">Title. May be empty or null if not needed.</param>
        /// <param name="message">Message. May be empty or null if not needed.</param>
        /// <param name="okText">Ok text.</param>
        /// <param name="okCallback">Ok callback.</param>
        public static iGUIWindow alert(string title, string message, string okText, iGUIEventCallback okCallback)
        {
            iGUIWindow window = alert(title, message);

            iGUIContainer buttonContainer = (iGUIContainer)window.items[0];
            iGUIButton defaultClose = (iGUIButton)buttonContainer.items[0];
            defaultClose.label.text = okText;

            // This is added after the default close, so the window is already removed when
            // okCallback runs.
            defaultClose.clickCallback += okCallback;
            return window;
        }
        /// <summary>
        /// Alerts (opens up a dialog with specified title and message) by displaying a window at the center of the screen, and adds this alert to root children, until closed (doc/bye), with this time with specified callback functions.
        /// </summary>
        /// <returns>An alert window.</returns>
        /// <param name="title">Title. May be empty or null if not needed.</param>
        /// <param name="message">Message. May be empty or null if not needed.</param>
        /// <param name="okText">Ok text.</param>
        /// <param name="okCallback">Ok callback.</param>
        /// <param name="cancelText">Cancel text.</param>
        /// <param name="cancelCallback">Cancel callback.</param>
        public static iGUIWindow alert(string title, string message, string okText, iGUIEventCallback okCallback, string cancelText, iGUIEventCallback cancelCallback)
        {
            iGUIWindow window = alert(title, message, okText, okCallback);

            iGUIContainer buttonContainer = (iGUIContainer)window.items[0];
            iGUIButton defaultClose = (iGUIButton)buttonContainer.items[0];
            // OK moves to a quarter of the row and cancel goes at three quarters. Cancel also
            // closes the window before calling cancelCallback.
            defaultClose.positionAndSize.x = .25f;
            iGUIButton close = buttonContainer.addElement<iGUIButton>();
            close.setPositionAndSize(new Rect(.75f, 0, .3f, 1));
            close.label.text = cancelText;
            close.clickCallback += alertDefaultCloseCallback;
            close.clickCallback += cancelCallback;
            return window;
        }

        static void alertDefaultCloseCallback(iGUIElement caller)
        {
            // Walks from the button to the button row to the window, and removes the whole alert
            // from the root.
            instance.removeElement(caller.container.container);
        }
        /// <summary>
        /// Gets the highlighted text inside iGUI UITextField or UITextBox. Returns empty string if not supported in current platform and/or failed to find the current TextEditor object.
        /// </summary>
        /// <returns>The highlighted text. Returns empty string if not found any.</returns>
        public static string getHighlightedText()
        {
            try
            {
                // Reads the TextEditor state of the control that has keyboard focus. Any failure
                // returns "".
                TextEditor editor = (TextEditor)GUIUtility.GetStateObject(typeof(TextEditor), GUIUtility.keyboardControl);
                if(editor != null)
                {
                    return editor.SelectedText;
                }
            }
            catch
            {
            }
            return "";
        }
        /// <summary>
        /// Moves text cursor of the current UITextField or UITextBox to right.
        /// </summary>
        public static void moveCursorRight()
        {
            try
            {
                TextEditor editor = (TextEditor)GUIUtility.GetStateObject(typeof(TextEditor), GUIUtility.keyboardControl);
                if(editor != null)
                {
                    editor.MoveRight();
                }
            }
            catch
            {
            }
        }

        public static Vector2 Vector2Update(Vector2 currentValue, Vector2 targetValue, float speed)
        {
            // Each call moves speed * deltaTime of the remaining distance, and jumps to the target
            // when x passes it. Example: from 0 toward 10 at speed 5, deltaTime 0.1 gives 5, while
            // deltaTime 0.3 would reach 15 and so returns 10. Only the x axis is checked for
            // overshoot.
            Vector2 remaining = targetValue - currentValue;
            float fraction = speed * instance.deltaTime;
            currentValue += remaining * fraction;
            if (Mathf.Sign(remaining.x) != Mathf.Sign(targetValue.x - currentValue.x))
            {
                currentValue = targetValue;
            }
            return currentValue;
        }

        static internal string getiGUIFolder()
        {
            string folder;
            try
            {
                if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    string path = typeof(iGUIRoot).Assembly.CodeBase.Replace("file:///" + Application.dataPath + "/", "");
                    string[] path_folders = path.Split(new string[] { "/Runtime/" }, StringSplitOptions.None);
                    folder = path_folders[0];
                }
                else
                {
                    // Example elsewhere: "/Game/Assets/Plugins/iGUI/Runtime/iGUI.dll" without
                    // dataPath and without "/Runtime/iGUI.dll" leaves "/Plugins/iGUI". Dropping
                    // the first character gives "Plugins/iGUI".
                    string path = typeof(iGUIRoot).Assembly.Location.Replace(Application.dataPath, "");
                    path = path.Replace("/Runtime/iGUI.dll", "");
                    folder = path.Substring(1);
                }
            }
            catch
            {
                // Any failure falls back to "iGUI".
                folder = "iGUI";
            }

            return folder;
        }
        public void _loadLevel(string name)
        {
            // The loading display is shown before the asynchronous load starts. The coroutine,
            // running on this root, copies the progress each frame and hides the display once the
            // operation is done.
            iGUILoadingHelper.showLoading(iGUILoading.Both, .3f);
            AsyncOperation async = Application.LoadLevelAsync(name);
            StartCoroutine(loadLevelAsync(async));
        }
        public static void loadLevel(string name)
        {
            // Does nothing while no root is set as instance.
            if (instance != null)
                instance._loadLevel(name);
        }
        public void _loadLevel(int index)
        {
            iGUILoadingHelper.showLoading(iGUILoading.Both, .3f);
            AsyncOperation async = Application.LoadLevelAsync(index);
            StartCoroutine(loadLevelAsync(async));
        }
        public static void loadLevel(int index)
        {
            if (instance != null)
            {
                instance._loadLevel(index);
            }
        }

        private IEnumerator loadLevelAsync(AsyncOperation async)
        {
            while (!async.isDone)
            {
                iGUILoadingHelper.progress = async.progress;
                yield return null;
            }
            iGUILoadingHelper.hideLoading();
        }
    }
}
