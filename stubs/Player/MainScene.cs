// Stand-in for the Unity editor's main scene and node prefabs: builds, in code, the objects, names,
// tags, components and inspector references that the scripts look up, and registers the assets
// that Resources.Load asks for (blank placeholders for art).
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Utilities;

public static class MainScene
{
    private static readonly List<CommandsClickAndCursorHandler> buttons = new List<CommandsClickAndCursorHandler>();

    private static GameObject Obj(string name, GameObject parent, string tag = null, bool active = true, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        if (parent != null)
        {
            g.transform.SetParent(parent.transform, false);
        }
        g.tag = tag ?? g.tag;
        g.transform.localPosition = new Vector3(x, y, 0);
        g.SetActive(active);
        return g;
    }

    private static T Add<T>(GameObject g, Action<T> init = null) where T : Component
    {
        T component = g.AddComponent<T>();
        init?.Invoke(component);
        return component;
    }

    private static TMP_InputField Field(string name, GameObject parent, string tag = null, string text = "", bool withTextComponent = false)
    {
        GameObject g = Obj(name, parent, tag);
        TMP_InputField field = Add<TMP_InputField>(g);
        if (withTextComponent)
        {
            field.textViewport = Obj("Text Area", g).transform;
            field.textComponent = Add<TextMeshProUGUI>(Obj("Text", field.textViewport.gameObject));
        }
        field.text = text;
        return field;
    }

    /// <summary>
    /// A button: its image, the click handler that picks the IButtonHandler by name, the handler
    /// itself and, where ButtonHighlightFader knows the name, the fading darkener.
    /// </summary>
    private static GameObject Button<THandler>(string name, GameObject parent, string tag = null, Action<THandler> init = null, bool fader = false, float x = 0, float y = 0)
        where THandler : Component
    {
        GameObject g = Obj(name, parent, tag, x: x, y: y);
        Add<Image>(g);
        Add(g, init);
        buttons.Add(Add<CommandsClickAndCursorHandler>(g));
        GameObject darkener = Obj("Button Darkener", g);
        Add<Image>(darkener);
        Add<ImageAlphaToZeroOnStart>(darkener);
        if (fader)
        {
            Add<ButtonHighlightFader>(g);
        }
        return g;
    }

    private static GameObject Window(string name, GameObject parent, string tag = null, bool active = false)
    {
        GameObject g = Obj(name, parent, tag, active);
        Add<Image>(g);
        return g;
    }

    private static void CloseButton(GameObject window, GameObject parent, Action<GenericPageCloseButtonHandler> init = null)
    {
        Button<GenericPageCloseButtonHandler>("Generic Page Close Button", parent, fader: true, init: h => { h.windowPageObject = window; init?.Invoke(h); });
    }

    private static GameObject Dialog(string name, GameObject parent, string text)
    {
        GameObject g = Window(name, parent);
        Field("Text (Main)", Obj("Text", g), text: text);
        return g;
    }

    /// <summary>
    /// A node prefab: labels, arrow lines and encircler image, as Methods.CreateNode fills them.
    /// </summary>
    private static GameObject NodePrefab(string name)
    {
        GameObject node = Obj(name, null);
        Add<Properties>(node);
        Add<NodeLocationMover>(node);
        Add<UILineRenderer>(node, l => l.color = new Color(0, 0, 0));
        Add<Image>(Obj("Encircler Image", node));
        GameObject line = Obj("Line", node);
        Add<UILineRenderer>(line, l => l.color = new Color(0, 0, 0));
        Add<PointerLineRenderer>(node, p => p.lineObject = line);
        GameObject label = Obj("Name", node, y: 20);
        GameObject value = Obj("Value", node);
        Add<TextMeshProUGUI>(label);
        Add<TextMeshProUGUI>(value);
        Add<ValueSetter>(node, v => { v.variableNameObject = label; v.variableValueObject = value; });
        Add<CirclularStateUpdater>(node);
        return node;
    }

    private static Texture2D Blank(string name) => new Texture2D(32, 32) { name = name };

    /// <summary>
    /// Builds the main scene and loads it: every active object gets Awake and OnEnable, and the
    /// first frame runs the Starts.
    /// </summary>
    public static void Build()
    {
        PlayerLoop.BeginScene();
        buttons.Clear();

        foreach (string prefab in new[] { "Circled Updated Prefab Lower Level Node", "Circled Updated Prefab Higher Level Node", "B&P Prefab Lower Level Node", "B&P Prefab Higher Level Node" })
        {
            // Unity's Resources has no Register method, since Resources.Load only finds assets
            // kept in Resources folders of the project. Here each prefab object is registered
            // under the path the scripts pass to Resources.Load.
            Resources.Register("Prefabs/" + prefab, NodePrefab(prefab));
        }
        for (int n = 1; n <= Constants.MaxSlidesCount; n++)
        {
            // Unity's Sprite has no public constructor, so sprites come from Sprite.Create with a
            // texture. This stub allows new, and each slide Sprite here is given only a name.
            Resources.Register($"Guide Slides/slide_{n}", new Sprite { name = $"slide_{n}" });
        }

        GameObject gui = Obj("GUI", null, "GUI");
        GameObject canvas = Obj("Canvas", null);
        Add<ResetCursorOnEnter>(Obj("Background", canvas));

        // Controls first: PlayButtonHandler's reset after a stop runs before the highlight managers.
        GameObject controls = Obj("Controls", canvas, y: 480);

        // Code area: the code, its line numbers and the highlight layers drawn over them.
        GameObject codes = Obj("Codes Area", canvas, x: -700);
        GameObject scrollbar = Obj("Scrollbar", codes, x: 150);
        Add<ScrollbarCursorHandler>(scrollbar);
        Scrollbar bar = Add<Scrollbar>(scrollbar);
        TMP_InputField lineNumbers = Field("Newline InputField", codes, "Newline InputField", "1", withTextComponent: true);
        TMP_InputField code = Field("Code InputField", codes, "Code InputField", withTextComponent: true);
        code.textViewport.sizeDelta = new Vector2(100, 15 * TMP_Text.LineHeight);
        code.verticalScrollbar = bar;
        TMP_InputField lineNumbersHighlighted = Field("Newline Highlighted InputField", codes, "Newline Highlighted InputField", "1");
        TMP_InputField codeHighlighted = Field("Code Highlighted InputField", codes, "Code Highlighted InputField");
        Add<LineNumberTextManager>(lineNumbers.gameObject, m => m.lineNumberInputField = lineNumbers);
        Add<TextAreaScrollSyncer>(lineNumbers.gameObject, s => { s.InputFieldToSync = lineNumbers; s.InputFieldSource = code; });
        Add<UnconditionalTextCloner>(lineNumbersHighlighted.gameObject, c => { c.InputFieldToSync = lineNumbersHighlighted; c.InputFieldSource = lineNumbers; });
        Add<CharacterHighlightSyncManager>(codeHighlighted.gameObject, c => { c.InputFieldToSync = codeHighlighted; c.InputFieldSource = code; });
        Add<InitiallySetText>(code.gameObject);
        Add<CaretCursorHandler>(code.gameObject);
        Add<HighlightScrollSyncFixer>(code.gameObject, f => { f.InputFieldSource = code; f.Scrollbar = bar; });
        Add<ResetInputFieldOnceZero>(code.gameObject, r => { r.lineNumberInputField = lineNumbers; r.codeAreaInputField = code; r.scrollbar = bar; });
        Add<LinearHighlightManager>(Obj("Number Field Highlight", codes), m => m.InputFieldToPutTextTo = Add<TMP_InputField>(m.gameObject));
        Add<LinearHighlightManager>(Obj("Code Field Highlight", codes), m => m.InputFieldToPutTextTo = Add<TMP_InputField>(m.gameObject));
        TMP_InputField hsHighlight = Field("HS Highlight", codes);
        Add<HSHighlightManager>(hsHighlight.gameObject);
        Add<UnconditionalTextClonerNoInputField>(Obj("Code Text Shadow", codes), c => { Add<TextMeshProUGUI>(c.gameObject); c.sourceObject = code.textComponent.gameObject; });
        GameObject whitener = Obj("Codes Area Whitener", codes);
        Add<Image>(whitener);
        Add<ImageToWhiteOnStart>(whitener);
        Add<WhiteCodespaceAreaHandler>(codes);

        // Notification area, its click area and the links shown with the "Invalid line!" notice.
        GameObject notifications = Obj("Notification Area", canvas, x: -700, y: -480);
        TMP_InputField notification = Field("Notification InputField", notifications, "Notification InputField");
        Add<NotificationManager>(notification.gameObject, m => { m.notificationInputField = notification; m.codeInputField = code; });
        GameObject links = Obj("Notification Links", notifications);
        Add<ClickableNotificationAreaTextHandler>(notification.gameObject, h => h.clickableTextObjectsParent = links);
        GameObject notificationButton = Button<NotificationClickHandler>("Notification Area Button", notifications, "Notification Button Area");
        Add<NotificationSizeUpdater>(notificationButton);

        // Play, pause, stop, stepping and go to line.
        GameObject play = Button<PlayButtonHandler>("Play Button", controls, "Play Button");
        Add<PlayButtonMover>(play, m => m.playButtonPosition2 = new Vector3(0, -3, 0));
        GameObject pause = Button<PauseButtonHandler>("Pause Button", controls, "Pause Button", x: 60);
        pause.GetComponent<PauseButtonHandler>().unselectableButtonLayer = Obj("Unselectable Layer", pause);
        GameObject stop = Button<StopButtonHandler>("Stop Button", controls, "Stop Button", fader: true, x: 120);
        stop.GetComponent<StopButtonHandler>().unselectableButtonLayer = Obj("Unselectable Layer", stop);
        GameObject previous = Button<PreviousButtonHandler>("Previous Button", controls, "Previous Button", fader: true, x: 180);
        GameObject next = Button<NextButtonHandler>("Next Button", controls, "Next Button", fader: true, x: 240);
        GameObject goToLine = Button<GoToLineButtonHandler>("Go To Line Button", controls, "Go To Line", x: 300);
        foreach (GameObject stepper in new[] { previous, next, goToLine })
        {
            Add<PauseSpecificImageHandler>(stepper, h => h.unselectableColorObject = Obj("Pause Cover", stepper));
        }
        TMP_InputField goToLineField = Field("Go To Line Inputfield", controls, "Go To Line InputField");
        goToLineField.contentType = TMP_InputField.ContentType.IntegerNumber;
        TMP_InputField errorLine = Field("Error Line InputField", controls, "Error Line InputField");
        Add<GoToLineErrorLineManager>(errorLine.gameObject, m =>
        {
            // As with the slides, these dialog Sprites are made with new, which Unity's Sprite
            // does not allow, and each is given only a name.
            m.RedMainGoToDialog = new Sprite { name = "Red Main Go To Dialog" };
            m.RedFinisherGoToDialog = new Sprite { name = "Red Finisher Go To Dialog" };
            m.WhiteMainGoToDialog = new Sprite { name = "White Main Go To Dialog" };
            m.WhiteFinisherGoToDialog = new Sprite { name = "White Finisher Go To Dialog" };
            m.NoneDialog = new Sprite { name = "None Dialog" };
        });
        Add<Image>(Obj("GoToDialog - Main", controls, "GoToDialog - Main"));
        Add<Image>(Obj("GoToDialog - Finisher", controls, "GoToDialog - Finisher"));
        Add<InitialSetInputFieldText>(goToLineField.gameObject);
        Add<CaretCursorHandler>(goToLineField.gameObject);
        Add<ReadOnlySetterOnPause>(goToLineField.gameObject);
        Add<GoToLineEnterKeyEventHandler>(goToLineField.gameObject, h =>
        {
            h.GoToLineInputField = goToLineField;
            h.GoToLineErrorLineManager = errorLine.GetComponent<GoToLineErrorLineManager>();
            h.GoToLineButtonHandler = goToLine.GetComponent<GoToLineButtonHandler>();
        });

        // Level visualization pane and box-and-pointer pane, four levels each.
        GameObject levels = Obj("Level Visualization Pane", canvas, x: -100);
        GameObject pdp = Obj("Box and Pointer Pane", canvas, x: 500);
        GameObject pdpNodes = Obj("PDPNodesMainParent", pdp, x: -255);
        Add<PDPParentMover>(pdpNodes);
        var layerObjects = new GameObject[4];
        var counters = new GameObject[4];
        var nodeParents = new List<GameObject>();
        for (int i = 0; i < 4; i++)
        {
            GameObject layer = layerObjects[i] = Obj($"Level {i} Layer", levels, x: i * 120 - 180);
            GameObject title = Obj("Level Title Bar Highlight", layer, y: 300);
            GameObject content = Obj("Content Bar Highlight", layer);
            Add<Image>(title);
            Add<Image>(content);
            Add<NodeLocationFixer>(title);
            Add<LevelLayerHighlightUpdater>(layer, u => { u.levelTitleBarHighlightObject = title; u.contentBarHighlightObject = content; });
            counters[i] = Field($"Level {i} Variable Counter", layer).gameObject;
            nodeParents.Add(Obj($"Level {i} Nodes", layer, $"LayerLevel{i}"));
        }
        for (int i = 0; i < 4; i++)
        {
            nodeParents.Add(Obj($"B&P Level {i} Nodes", pdpNodes, $"B&P LayerLevel{i}", x: i * 120));
        }

        // Buttons of the top bar.
        GameObject bar2 = Obj("Top Bar", canvas, y: 520);
        GameObject loadCustom = Button<LoadCustomFileButtonHandler>("Load Custom File Button", bar2, "Load Custom File Button", fader: true);
        foreach (string dialog in new[] { "Success Dialog", "Error Dialog", "Cancel Dialog" })
        {
            Window(dialog, loadCustom);
        }
        GameObject loadPreset = Button<LoadPresetFileButtonHandler>("Load Preset File Button", bar2, "Load Preset File Button", fader: true, x: 100);
        GameObject save = Button<SaveToFileButtonHandler>("Save to File Button", bar2, "Save to File Button", fader: true, x: 200);
        GameObject credits = Button<CreditsButtonHandler>("Credits Button", bar2, "Credits Button", fader: true, x: 300);
        GameObject guideButton = Button<GenericPageOpenButtonHandler>("Show User Manual Guide Button", bar2, x: 400);
        GameObject termsButton = Button<GenericPageOpenButtonHandler>("Terms of Service Page Open Button", bar2, x: 500);
        Button<MainMinimizeButtonHandler>("Main Minimize Button", bar2, x: 880);
        Button<MainCloseButtonHandler>("Main Close Button", bar2, x: 920);
        foreach (string box in new[] { "LVP Center Check Box", "PDP Center Check Box (Vertical)", "PDP Center Check Box (Horizontal)" })
        {
            GameObject checkBox = Button<CheckBoxHandler>(box, bar2, y: -40);
            Add<Image>(Obj("Image", Obj("Check Box Button", checkBox)));
            Add<CheckBoxStateInitializer>(checkBox);
        }
        GameObject imageOutput = Obj("Preset Image Output", canvas);
        GameObject textOutput = Obj("Preset Text Output", canvas);
        GameObject openImage = Obj("Open Image Button", bar2, x: 600);
        GameObject openText = Obj("Open Text Button", bar2, x: 700);
        Add<Button>(openImage);
        Add<Button>(openText);
        Add<CanvasSampleOpenFileImage>(openImage, o => o.output = Add<RawImage>(imageOutput));
        Add<CanvasSampleOpenFileText>(openText, o => o.output = Add<Text>(textOutput));

        // Windows and dialogs.
        GameObject windows = Obj("Windows", canvas);
        GameObject terms = Window("Terms of Service Window", windows);
        Field("Terms of Service Text", terms, text: "Terms of Service");
        Add<PauseHandler>(terms);
        Add<OtherWindowHider>(terms);
        GameObject previousCode = Window("Previous Code Window", windows);
        CloseButton(previousCode, Obj("Yes", previousCode), h => { h.isYes = true; h.shouldLoadPreviousCode = true; });
        CloseButton(previousCode, Obj("No", previousCode), h => h.isNo = true);
        CloseButton(terms, terms, h => { h.shouldLoadNextWindow = true; h.nextWindow = previousCode; });

        GameObject creditsWindow = Window("Credits Window", windows, "Credits Window");
        Add<SetHiddenAtStart>(creditsWindow);
        Add<PauseHandler>(creditsWindow);
        Button<CreditPageCloseButtonHandler>("Credits Page Close Button", creditsWindow, "Credits Page Close Button", fader: true);
        credits.GetComponent<CreditsButtonHandler>().CreditsWindow = creditsWindow;

        GameObject sampleCodes = Window("Sample Codes Window", windows, "Sample Codes Window");
        Add<PauseHandler>(sampleCodes);
        string[] presets = PresetFileLibrary.file.Keys.ToArray();
        for (int n = 1; n <= 6; n++)
        {
            Button<SampleFileButtonHandler>($"File {n}", sampleCodes, y: -40 * n);
            Add<TMP_InputField>(sampleCodes.transform.Find($"File {n}").gameObject).text = presets[n - 1];
        }
        Button<SamplesCodesPageCloseButtonHandler>("Sample Codes Page Close Button", sampleCodes, fader: true);
        loadPreset.GetComponent<LoadPresetFileButtonHandler>().sampleCodesWindow = sampleCodes;

        GameObject guide = Window("User Guide Window", windows);
        Add<PauseHandler>(guide);
        GameObject slide = Obj("Slide Image", guide);
        Add<Image>(slide);
        GameObject counter = Field("Slide Counter", guide).gameObject;
        GameObject description = Field("Slide Description", guide).gameObject;
        GameObject tigershark = Obj("Tigershark", guide, active: false);
        Add<Image>(tigershark);
        foreach (string slideButton in new[] { "Previous Slide Button", "Next Slide Button" })
        {
            GameObject b = Button<SlideButtonHandler>(slideButton, guide, fader: true, init: h =>
            {
                h.slideImageObject = slide;
                h.slideImageCounterObject = counter;
                h.slideDescriptionObject = description;
                h.Tigershark = tigershark;
            });
            b.GetComponent<SlideButtonHandler>().unselectableColorObject = Obj("Unselectable Layer", b);
        }
        CloseButton(guide, guide);
        GenericPageOpenButtonHandler guideOpener = guideButton.GetComponent<GenericPageOpenButtonHandler>();
        (guideOpener.targetWindowObject, guideOpener.shouldGoToDirectionsPage, guideOpener.directionsPageNumber) = (guide, true, 1);
        termsButton.GetComponent<GenericPageOpenButtonHandler>().targetWindowObject = terms;

        // The links under the notification: the project's README, the sample codes and the guide.
        (string, string, GameObject)[] linkTargets = { ("Check This Git", "README.md", null), ("Load Sample Codes", null, sampleCodes), ("Check User Manual", null, guide) };
        foreach ((string linkName, string url, GameObject target) in linkTargets)
        {
            GameObject link = Obj(linkName, links, active: false);
            Button<GenericPageOpenButtonHandler>("Generic Page Open Button", link, init: h =>
            {
                h.urlString = url;
                h.targetWindowObject = target;
                h.shouldGoToDirectionsPage = target == guide;
                h.directionsPageNumber = 1;
            });
        }

        GameObject confirmation = Window("Load Confirmation Dialog", windows);
        CloseButton(confirmation, Obj("Yes", confirmation), h => { h.isYes = true; h.shouldLoadTextUponClick = true; h.shouldHideSampleCodesWindow = true; });
        CloseButton(confirmation, Obj("No", confirmation), h => h.isNo = true);

        GameObject loaded = Dialog("Load Success Window", windows, "");
        Add<FilenameUpdateOnEnable>(loaded, f => { f.notificationTextObject = loaded.transform.Find("Text/Text (Main)").gameObject; f.isFromLoad = true; });
        Button<LoadPageCloseButtonHandler>("Load Page OK Close Button", loaded, init: h => h.loadSuccessPage = loaded);
        Button<LoadPageCloseButtonHandler>("Load Page Close Button", loaded, init: h => h.loadSuccessPage = loaded);

        GameObject asciiError = Dialog("ASCII Error Dialog", windows, "The file is not a valid ASCII text file.");
        CloseButton(asciiError, asciiError);
        GameObject characterWarning = Dialog("Character Warning Dialog", windows, "The file has lines longer than 17 characters. Load it anyway?");
        CloseButton(characterWarning, Obj("Yes", characterWarning), h => h.isYesFromLoadCustomFile = true);
        CloseButton(characterWarning, Obj("No", characterWarning), h => h.isNo = true);
        loadCustom.GetComponent<LoadCustomFileButtonHandler>().asciiErrorDialog = asciiError;
        loadCustom.GetComponent<LoadCustomFileButtonHandler>().characterWarningDialog = characterWarning;

        var importDialogs = new List<GameObject>();
        foreach ((string dialogName, bool success, bool error) in new[] { ("Successful Import Dialog Image", true, false), ("Cancelled Import Dialog Image", false, false), ("Error Import Dialog Image", false, true) })
        {
            GameObject dialog = Dialog(dialogName, windows, success || error ? "" : "Saving was cancelled.");
            Add<ImportDialogFader>(dialog);
            if (success || error)
            {
                Add<FilenameUpdateOnEnable>(dialog, f => { f.notificationTextObject = dialog.transform.Find("Text/Text (Main)").gameObject; f.isFromSaveSuccess = success; f.isFromSaveError = error; });
            }
            importDialogs.Add(dialog);
        }
        save.GetComponent<SaveToFileButtonHandler>().successDialog = importDialogs[0];
        save.GetComponent<SaveToFileButtonHandler>().cancelDialog = importDialogs[1];
        save.GetComponent<SaveToFileButtonHandler>().errorDialog = importDialogs[2];

        GameObject fastClick = Dialog("Fast Click Notification", windows, "<color=#ffffffff>Clicking too fast!</color>");
        Add<DialogFader>(fastClick);
        foreach (CommandsClickAndCursorHandler button in buttons)
        {
            button.FastClickNotificationObject = fastClick;
        }

        // The engine objects on GUI, with the references the inspector would hold.
        Add<AutoActiveCertainObjects>(gui, a => a.objectsToActivate = importDialogs.Append(fastClick).Append(creditsWindow).ToArray());
        Add<InitialTermsOfServiceActiveSetter>(gui, s => s.initialTermsOfServiceWindow = terms);
        Add<Constants>(gui, c =>
        {
            c.NormalCursorTextureReference = Blank("Normal Cursor");
            c.ClickCursorTextureReference = Blank("Click Cursor");
            c.ClickedCursorTextureReference = Blank("Clicked Cursor");
            c.CaretCursorTextureReference = Blank("Caret Cursor");
            c.NullCursorTextureReference = Blank("Null Cursor");
        });
        Add<Methods>(gui, m =>
        {
            m.playErrorDialog = Dialog("Play Error Dialog", windows, "");
            m.playWarningDialog = Dialog("Play Warning Dialog", windows, "");
            m.syntaxLexicalErrorDialog = Dialog("Syntax Error Dialog", windows, "Invalid line! Check the highlighted line.");
            m.nonTerminalWindows = new[] { creditsWindow, sampleCodes, guide };
            m.HSHighlightsObject = hsHighlight.gameObject;
            m.HSHighlightInputField = hsHighlight;
            m.loadCustomFileButtonHandler = loadCustom.GetComponent<LoadCustomFileButtonHandler>();
            m.CodesAreaWhitenerObject = whitener;
            m.VisualizationPaneLevelLayerObjects = layerObjects;
            m.loadSuccessWindow = loaded;
            m.loadConfirmationDialog = confirmation;
            m.sampleCodesWindow = sampleCodes;
            m.allNodeLevels = nodeParents.ToArray();
            m.Level0VariableCounterObject = counters[0];
            m.Level1VariableCounterObject = counters[1];
            m.Level2VariableCounterObject = counters[2];
            m.Level3VariableCounterObject = counters[3];
        });
        Add<ResetNodesOnDisable>(loaded, r => r.Methods = gui.GetComponent<Methods>());
        Add<LexemeAnalyzer>(gui);
        Add<SyntaxAnalyzer>(gui);
        Add<CodeInterpreter>(gui);
        Add<MainStageWindowHandler>(gui);
        Add<BorderlessWindowSetter>(gui);
        Add<CloseWindowHandler>(gui);
        Add<AutoLoadPreviousCode>(gui);

        foreach (GameObject hidden in importDialogs.Append(fastClick).Append(creditsWindow))
        {
            hidden.SetActive(false);
        }
        PlayerLoop.LoadScene();
    }
}
