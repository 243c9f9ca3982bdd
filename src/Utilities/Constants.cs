/*
 * Holds the program's shared settings as static fields: cursor hotspots and textures, rich-text
 * colour strings and highlight tags, tokenizer and variable-marker strings, error codes with their
 * messages, layout numbers, animation delays and tutorial slide texts. Most members are static, so
 * other code reads them without an instance. The instance side is small: a scene object of this
 * component gets five cursor textures set in the Inspector, and its Start copies them into the
 * static texture fields. Static initializers that read other fields, such as MaxVariablesPerLevel,
 * distance and the State aliases, rely on those fields being declared earlier in the class.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.IO;
using UnityEngine.EventSystems;
using any = System.Object;
using TMPro;
using UnityEngine.UI;
using UnityEngine;

namespace Utilities
{
    /// <summary>
    /// Static members belong to the type, not to this component. If more than one Constants
    /// component runs Start, the static cursor textures end up holding the references of whichever
    /// one ran last.
    /// </summary>
    public class Constants : MonoBehaviour
    {
        /// <summary>
        /// Variables and Constants
        /// </summary>

        //Cursors
        public const CursorMode DefaultCursorMode = CursorMode.Auto;
        /// <summary>
        /// Hotspots are in Unity cursor texture coordinates, measured in pixels from the top-left
        /// corner. Normal and Null share one point, and Click and Clicked share another.
        /// </summary>
        public static readonly Vector2 NormalCursorHotSpot = new Vector2(8.37f, 2.5f);
        public static readonly Vector2 ClickCursorHotSpot = new Vector2(10.58f, 2.5f);
        public static readonly Vector2 ClickedCursorHotSpot = new Vector2(10.58f, 2.5f);
        public static readonly Vector2 CaretCursorHotSpot = new Vector2(0, 6.5f);
        public static readonly Vector2 NullCursorHotSpot = new Vector2(8.37f, 2.5f);
        /// <summary>
        /// These stay null until Start copies in the Inspector references, so cursor code that runs
        /// before that sees no texture.
        /// </summary>
        public static Texture2D NormalCursorTexture = null;
        public static Texture2D ClickCursorTexture = null;
        public static Texture2D CaretCursorTexture = null;
        public static Texture2D ClickedCursorTexture = null;
        public static Texture2D NullCursorTexture = null;

        //Text Constants
        public static int CodesAreaCharLimit = 17;
        /// <summary>
        /// This pair is the same as the trailing alpha digits of CodeTextNormalHighlightColor and
        /// LineNumberNormalHighlightColor.
        /// </summary>
        public static string MaxHexOpacityValue = "ad";
        /// <summary>
        /// This matches the 35 entries in SlideDescription, so slide indices 0 to 34 are in range.
        /// </summary>
        public static int MaxSlidesCount = 35;

        //Slides
        public static int TigersharkSlideReveal = 10;
        /// <summary>
        /// Opaque marker strings compared as exact values. The two differ only in their last
        /// character.
        /// </summary>
        public static string InvalidFile = "qwertyuioasdfpoicvzxlkvjsadklf1";
        public static string WarningFileCharacterLimit = "qwertyuioasdfpoicvzxlkvjsadklf2";
        public static string SystemBracketColor = "#f5e964";
        public static string ErrorNotificationColor = "#ff776e";
        public static string ErrorColor = "#ff6347";
        public static string CorrectColor = "#4cff42";
        public static string TextPopupGreenColor = "#14781b";
        public static string WarningColor = "#fcba03";
        public static string HTMLHREFColor = "#4572ff";
        public static string BlueFontColor = "#7ac3fa";
        /// <summary>
        /// Eight-digit hex colours carry a trailing alpha pair, so these highlights are partly
        /// transparent.
        /// </summary>
        public static string HSLHSHighlightColor = "#7ac3fa90";
        public static string HSRHSHighlightColor = "#be6fde70";
        public static string HSErrorHighlightColor = "#fa7a7a90";
        public static string YellowFontColor = "#faea3c";
        public static string PurpleFontColor = "#ff52f6";
        public static string HighlightedButtonColor = "#d7ca75ff";

        //Code Town
        public static string CodeTextNormalHighlightColor = "#d43417ad";
        /// <summary>
        /// Same RGB as CodeTextNormalHighlightColor with alpha 6d instead of ad, so it draws more
        /// faintly.
        /// </summary>
        public static string CodeTextNormalHighlightColorLighter = "#d434176d";
        public static string LineNumberNormalHighlightColor = "#600000ad";
        /// <summary>
        /// Each Part1 stops just before the closing '&gt;', which Part2 supplies, so further hex
        /// digits such as an alpha pair can be inserted between them. Joined directly, Part1 plus
        /// Part2 form a complete TextMeshPro mark tag.
        /// </summary>
        public static string LineHighlightInvisibleMarkdownTextPart1 = "<mark=#000000"; //black
        public static string LineHighlightInvisibleMarkdownTextPart1Error = "<mark=#ff0000"; //red
        public static string LineHighlightInvisibleMarkdownTextPart1Warning = "<mark=#ff6600"; //orange
        /// <summary>
        /// The three digits are coloured #ffffff00, which is fully transparent. They stay invisible
        /// but still take up width, so the mark band behind them is three characters wide.
        /// </summary>
        public static string LineHighlightInvisibleMarkdownTextPart2 = "><color=#ffffff00>123</color></mark>";
        public static string CodeHighlightInvisibleMarkdownTextPart1 = "<mark=#c0ad1e"; //yellow
        public static string CodeHighlightInvisibleMarkdownTextPart1Error = "<mark=#ff0000"; //red
        public static string CodeHighlightInvisibleMarkdownTextPart1Warning = "<mark=#de874e"; //orange
        /// <summary>
        /// Eighteen transparent digits make this band eighteen characters wide, wider than the
        /// three-digit line-number band.
        /// </summary>
        public static string CodeHighlightInvisibleMarkdownTextPart2 = "><color=#ffffff00>123456789012345678</color></mark>";

        //Message Constants
        public const string CancelledOperationIdentifier = "4sP7l9aK2hW8bX0nY3gR6vI1qU5fC2mT9jH4eD7oL8pZ5yN2xG1";
        public const string NoSuchVariableReturnType = "0sP7l9aK2hW8bX0nY3gR6vI1qU5fC2mT9jH4eD7oL8pZ5yN2xG1";

        //Cursor Texture References
        public Texture2D NormalCursorTextureReference;
        public Texture2D ClickCursorTextureReference;
        public Texture2D ClickedCursorTextureReference;
        public Texture2D CaretCursorTextureReference;
        public Texture2D NullCursorTextureReference;

        //Arrows Animation
        public static readonly Vector2 PosXAndWidth_ItemLessThan10 = new Vector2(-108.1598f, 86.201f);
        public static readonly Vector2 PosXAndWidth_ItemLessThan100 = new Vector2(-101.2651f, 99.9904f);
        public static readonly Vector2 PosXAndWidth_ItemLessThan1000 = new Vector2(-94.65764f, 113.2053f);

        /////////////////////
        /// Language Pattern
        /// /////////////////

        //Declaration and Assignment Cases

        //Tokenization
        public static string DeclarationCase = "DECL";
        /// <summary>
        /// Four-letter labels tag each tokenized line as a declaration, an assignment, both at
        /// once, a comment or an empty line. InvalidLineCase has only three letters.
        /// </summary>
        public static string AssignmentCase = "ASSI";
        public static string DeclaredAssignmentCase = "BOTH";
        public static string CommentLineCase = "CMNT";
        public static string EmptyLineCase = "NONE";
        public static string InvalidLineCase = "ERR";
        /// <summary>
        /// The lexical and syntactic flags use the same "t" and "f" values, so a raw flag string
        /// does not tell which check produced it.
        /// </summary>
        public static string LexicallyValid = "t";
        public static string LexicallyInvalid = "f";
        public static string SyntacticallyValid = "t";
        public static string SyntacticallyInvalid = "f";

        //Variable creation constants
        public static string ErrorAddressDeclared = "I_&V?";
        public static string ErrorDirectValueDeclared = "I_DV?";
        public static string ErrorNumberDeclared = "I_NV?";
        public static string AddressValue = "&var";
        public static string DereferenceOperation = "*(!)";
        public static string NumericalValue = "num!";
        public static string VariableValue = "var!";
        /// <summary>
        /// These three codes differ only in their first character, so an exact comparison is needed
        /// to tell them apart.
        /// </summary>
        public static string InaccessibleAddressCode = "1wertyuiopasdfghjklzxcvbnm,.;";
        public static string AccessedLiteralValueCode = "2wertyuiopasdfghjklzxcvbnm,.;";
        public static string NoObtainableVariableReference = "3wertyuiopasdfghjklzxcvbnm,.;";
        public static string NoSuchValueBecauseNonExistent = "!!!!";

        //Dialog Variables
        public static float DialogFadingRate = 0.0075f;
        public static float FasterDialogFadingRate = 0.0155f;
        public static float ButtonFadingRate = 0.015f;

        /// <summary>
        /// The enum values take their default numbers: No is 0, Yes is 1 and Cancel is 2.
        /// </summary>
        public enum MyResult { No, Yes, Cancel };

        //Conversions
        public static List<string> ErrorList = new List<string> { "VariableAlreadyExistent", "ValueNotParseableInt", "VariableDoesNotExist", "TriedAccessingNullRHSValue", "InvalidLevelAccess_LHS",
        "LHSResultsToInaccessibleValue", "InvalidLevelAccess_RHS", "NullRHSValue", "ReservedLHSVariableNameError", "ReservedRHSVariableNameError", "CannotAssignNullToIntVariable",
        "MaxVariableCountReachedError", "RHSResultsToInaccessibleValue", "CannotAssignValueToLiteralValue"};

        /// <summary>
        /// Parallel to ErrorList, with fourteen entries in the same order. The trailing comma is
        /// allowed in a collection initializer and adds no element.
        /// </summary>
        public static List<string> ErrorListSimplified = new List<string> { "Variable already exists.", "Value not parseable as int.", "Variable does not exist.", "Accessed a null address.", "Invalid level access (LHS).",
        "LHS results to inaccessible value.", "Invalid level access (RHS).", "Null RHS value.", "Cannot use a reserved name (LHS).", "Cannot use a reserved name (RHS).", "Cannot assign null to int variable.",
        "Max variable count reached.", "RHS results to inaccessible value.", "LHS references a literal value! Operation invalid.", };

        //Variable Initialization Errors and Constants
        public static int VariableAlreadyExistent = 1;
        public static int ValueNotParseableInt = 2;
        public static int VariableDoesNotExist = 3;
        public static int TriedAccessingNullRHSValue = 4;
        public static int InvalidLevelAccess_LHS = 5;
        public static int LHSResultsToInaccessibleValue = 6;
        public static int InvalidLevelAccess_RHS = 7;
        public static int NullRHSValue = 8;
        public static int ReservedLHSVariableNameError = 9;
        public static int ReservedRHSVariableNameError = 10;
        public static int CannotAssignNullToIntVariable = 11;
        public static int MaxVariableCountReachedError = 12;
        public static int RHSResultsToInaccessibleValue = 13;
        public static int CannotAssignValueToLiteralValue = 14;
        /// <summary>
        /// 404 lies outside the fourteen list entries, so passing it to GetErrorName throws.
        /// </summary>
        public static int NotFound = 404;
        /// <summary>
        /// Example: code 14 reads index 13 and gives "CannotAssignValueToLiteralValue". Codes below
        /// 1 or above 14 throw ArgumentOutOfRangeException from the List indexer.
        /// </summary>
        public static string GetErrorName(int errorCode) { return ErrorList[errorCode - 1]; }
        /// <summary>
        /// Uses the same index rule, so code 1 gives "Variable already exists."
        /// </summary>
        public static string GetErrorNameSimplified(int errorCode) { return ErrorListSimplified[errorCode - 1]; }

        /// <summary>
        /// Unity calls Start once, before the component's first frame update. Until then the static
        /// textures keep their null initial values.
        /// </summary>
        public void Start()
        {
            NormalCursorTexture = NormalCursorTextureReference;
            ClickCursorTexture = ClickCursorTextureReference;
            CaretCursorTexture = CaretCursorTextureReference;
            ClickedCursorTexture = ClickedCursorTextureReference;
            NullCursorTexture = NullCursorTextureReference;
        }

        //Node Generation
        public static int MaxNodesPerLevel = 6;
        /// <summary>
        /// Static initializers run in textual order, so this copies 6 at type initialization. A
        /// later change to MaxNodesPerLevel is not carried over to it.
        /// </summary>
        public static int MaxVariablesPerLevel = MaxNodesPerLevel; //Level variable types, or, the variables in level 0
        /// <summary>
        /// A negative sentinel outside any real level number, used for an unassigned value column.
        /// </summary>
        public static readonly int levelUnassigned = -100; //a leveled variable that has an unassigned value column in a variable strip

        //Arrow Constants
        public static float nodeArrowPointDistanceVariable = -40f;
        public static float nodeArrowPointDistancePointer = -27f;

        /// <summary>
        /// Type selectors: 0 for a variable and 1 for a pointer, paired with the two initial
        /// positions below.
        /// </summary>
        public static int TypeVariable = 0;
        public static int TypePointer = 1;

        public static Vector3 TypeVariableInitialPosition = new Vector3(-9f, 164.6f, 0);
        public static Vector3 TypePointerInitialPosition = new Vector3(0f, 154.775f, 0);
        /// <summary>
        /// Computed once as 440 / 6 = 73.33 per node. Changing MaxNodesPerLevel at run time does
        /// not update it.
        /// </summary>
        public static float distance = 440f / MaxNodesPerLevel;

        /// <summary>
        /// Index 0 is the previous button's name and index 1 is the next button's name.
        /// </summary>
        public static readonly string[] ArrowButtonNames = { "Previous Button", "Next Button" };

        //Button Constants
        public static float MaximumClicksPerSecond = 0.06666667f; //seconds

        /// <summary>
        /// Codes Editor Colors
        /// </summary>

        ///Live Change Colors
        public static string BlackLineColor = "#000000";
        public static string RedLineColor = "#ff0000";
        public static string GreenLineColor = "#00ff00";
        public static string BlueLineColor = "#1077b1";
        public static string PurpleLineColor = "#9c10b1";
        public static string OrangeLineColor = "#ed880c";
        public static string DarkerGreenLineColor = "#119811";
        /// <summary>
        /// The 00 alpha makes this fully transparent whatever the RGB is.
        /// </summary>
        public static readonly string InvisibleColor = "#00000000";

        /// <summary>
        /// Delay values for the line animation steps. playDelay and noDelay are both zero, and the
        /// Longer and Extension variants stretch the base steps.
        /// </summary>
        public static readonly float
        playDelay = 0, noDelay = 0, lineShowDelay = 1.65f, lineShowDelayExtension = 1.15f, noExecutableLineDelay = 2f, noExecutableLineDelayLonger = 2.25f, lineSuccessDelay = 3.5f, 
        lineSuccessDelayLonger = 6.5f, lineSuccessDelayUninitializedValue = 4.7f, findingLHSDelay = 4f, findingRHSDelay = 4f, checkingLevelsDelay = 4.3f, errorDelay = 3.5f;

        ///Level Colors
        public static readonly string
        ActiveLevelTitleBarHighlightColorLHS = "#191FD694",
        ActiveContentBarHighlightColorLHS = "#B6BEFF94",
        ActiveLevelTitleBarHighlightColorRHS = "#B300C094",
        ActiveContentBarHighlightColorRHS = "#D191F594",

        CorrectLevelTitleBarHighlightColor = "#39D61994",
        CorrectContentBarHighlightColor = "#CAFFB694",
        ErroneousLevelTitleBarHighlightColor = "#D6191B94",
        ErroneousContentBarHighlightColor = "#FAA19D94",

        InvisibleHighlightColor = InvisibleColor;

        /// <summary>
        /// The state aliases copy values from fields declared above them, which static readonly
        /// initializers need because they run in textual order. Moving InvisibleColor or the level
        /// colours below this point would leave these fields null.
        /// </summary>
        public static readonly string StateInvisible = InvisibleColor, StateLHS = BlueLineColor, StateRHS = PurpleLineColor, StateErroneous = RedLineColor, StateCorrect = GreenLineColor,
        StateActiveLHS = ActiveLevelTitleBarHighlightColorLHS, StateActiveRHS = ActiveLevelTitleBarHighlightColorRHS;

        /// <summary>
        /// Save state
        /// </summary>
        public static readonly int SaveFailure = -1;
        /// <summary>
        /// Three-way result: -1 for failure, 0 for cancel, 1 for success.
        /// </summary>
        public static readonly int SaveCancel = 0;
        public static readonly int SaveSuccess = 1;

        /// <summary>
        /// Environment Variables
        /// </summary>
        public static readonly bool ShowObsoleteDialog = false;

        /// <summary>
        /// Thirty-five slides, in display order, each wrapped in a white TextMeshPro colour tag.
        /// The count matches MaxSlidesCount.
        /// </summary>
        public static readonly string[] SlideDescription = 
        {"<color=#ffffff>Hello there! I am JordanVale, the developer of this application. Let me give you a comprehensive run-through on how to use this software. (I also drew these drawings. Enjoy!)</color>",
        "<color=#ffffff>This, on the left side, is the codes area. This is where you will put your code. Pretty basic, right?</color>",
        "<color=#ffffff>This, on the middle, is the level visualization pane. This is similar to a box-and-pointer diagram, but they are organized according to their variable's levels.</color>",
        "<color=#ffffff>This, on the right side, is the box-and-pointer diagram pane. This is the usual way we draw C pointers on paper, but this time, it's dynamically-created!</color>",
        "<color=#ffffff>These two panes look similar, right? Well, they are, but there is a reason why I implemented them like this. I will explain why.</color>",
        "<color=#ffffff>Drawing pointers usually do not require a specific format, but I realized that, for understanding these concepts, it is best to organize them vertically according to their levels (like the 3rd image).</color>",
        "<color=#ffffff>This way, you'll easily see if there is any pointer level issues. Using this format, a pointer can only point to the level directly on their right - nothing more, nothing less.</color>",
        "<color=#ffffff>On a more mathematical side, a level 2 pointer can only point to a level (2-1) = level 1 pointer. On a general note, if n-1 > 0, then level (n) pointing to level (n-1) is valid.</color>",
        "<color=#ffffff>On the flip side, with this logic, level (n) pointing to anything aside from level (n-1) is invalid. Do also note the exception that level 0 (variables) cannot 'point' to any pointers, since it should not contain any address.</color>",
        "<color=#ffffff>This sort of level-based organization that I discussed is literally the level visualization pane (LVP), but only much more colorful and interesting to look than mere paper drawings!</color>",
        "<color=#ffffff>The Box-and-pointer Diagram Pane (BDP) on the other hand is merely an illustration on how you'd usually draw them on paper. Thus the 'white' background and 'black' ink!</color>",
        "<color=#ffffff>In order to use this program, you need to put C codes in the codes pane area. There are 3 possible formats for this, which I will discuss in the next slides. </color>",
        "<color=#ffffff>The 1st format involves variable initialization without initially declared values. This program supports up to level 3 pointers only.</color>",
        "<color=#ffffff>The 2nd format involves variable initialization with initially declared values. Declared values can be a pointer, address, another variable, or another value.</color>",
        "<color=#ffffff>The last format involves value modifications. The LHS supports the following: variable, pointers, and derefencing (**y = 100;). The RHS supports these too, plus addresses and literal values.</color>",
        "<color=#ffffff>This application has 4 main limitations. The first is the fact that it only supports the aforementioned 3 formats.</color>",
        "<color=#ffffff>Secondly, this application does not support any form of arithmeticor binary operations. It only allows constant int values.</color>",
        "<color=#ffffff>Thirdly, since this project is based on a custom C# interpreter I made for this project, it does not support loops and other built-in functions.</color>",
        "<color=#ffffff>Lastly, this software only supports int datatypes. Custom datatypes and typical datatypes such as characters, strings, floats, or doubles are not supported.</color>",
        "<color=#ffffff>Those are the restrictions of the codes you are allowed to put on the codes pane.</color>",
        "<color=#ffffff>Once you are done with your code, click on the play button to start the animations. If there are any syntactical/lexical errors, they will be highlighted for you to fix!</color>",
        "<color=#ffffff>Once playing successfully without lexical/syntactical errors, the illustrations will be visualized in their appropriate panes!</color>",
        "<color=#ffffff>You can pause the animations by clicking on the pause button. This will stop the animation from playing so you can study the level visualization or box-and-pointer diagram panes.</color>",
        "<color=#ffffff>The stop button ultimately stops the animations. This allows you to edit the codes, reset the animations, and start from the very beginning.</color>",
        "<color=#ffffff>The 'previous' button allows you to go to the previous line. This essentially allows you to reset a specific line so you can revisit the animations. Pretty useful, right?</color>",
        "<color=#ffffff>On the other hand, the 'next' button allows you to go to the next line. This allows you to skip the current line to save time.</color>",
        "<color=#ffffff>This 'go-to-line' feature allows you to skip to a specific line! You will see that it will seamlessly animate to that specific line.</color>",
        "<color=#ffffff>The 'load custom file' button allows you to load previously-saved C-pointer files (CPF). This is useful in case you want to re-animate specific codes in the future!</color>",
        "<color=#ffffff>You need to make sure that the files you will select are CPF files. Otherwise, it would not be able to recognize your file and the program will not work properly!</color>",
        "<color=#ffffff>The 'Load Sample Codes' button allows you to load sample codes for your reference. This will be important in case you want to quickly see my program in action!</color>",
        "<color=#ffffff>Upon clicking the sample codes button, you will be met with these files. Simply click on the button of your preferred CPF file for viewing, and it will load the file to the system.</color>",
        "<color=#ffffff>The 'Save Code to File' button allows you to save your current codes to a CPF file. This allows you to open your CPF files again in the future!</color>",
        "<color=#ffffff>Finally, the 'Credits' button allows you to see the credits. Pretty straightforward!</color>",
        "<color=#ffffff>I wonder what information is under those mysterious darkened boxes. Only one way to find out!</color>",
        "<color=#ffffff>That's pretty much everything you need to know to use this application. The rest is up to you. Happy animating!</color>"};
    }
}
