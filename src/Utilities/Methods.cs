/*
 * Central controller of the code visualizer. It runs lexical and then syntax analysis over the
 * code area line by line, hands a clean result to a CodeInterpreter, and reflects the outcome in
 * the notification field, the error dialogs and the line highlights. Variables are drawn as two
 * parallel node sets, a regular set and a BNP set, each kept in four per-level lists. Each node's
 * Properties.columnPosition indexes precomputed uncentered and centered position grids, and the
 * add, remove, edit and revert methods look nodes up by cleaned name in both sets before
 * retargeting positions by user preference. Line highlighting rests on two numbers:
 * CurrentLineNumber for the linear highlight and CharacterHighlightedLineNumber for the rich-text
 * copy of the code. Play, pause and stop state lives in boolean flags mirrored on darkener images,
 * and most members rely on Start having resolved scene references, allocated the node lists and
 * filled both grids.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Runtime.Serialization.Formatters.Binary;
using SFB;

/* ESSENTIALLY, THIS IS THE CORE OF THE VISUALIZER, WHICH HANDLES MOST ACTIVITIES RELATED TO NODES,
 * LINE HIGHLIGHTING, AND ALSO THE BUTTONS. IN SHORT, MOST OF THE ACTIVITIES INVLOVING VISUALIZING THE CODE HAPPEN HERE. 
 */
namespace Utilities{
    /// <summary>
    /// Sits on the same GameObject as the LexemeAnalyzer, SyntaxAnalyzer, CodeInterpreter and
    /// MainStageWindowHandler components, which Start fetches with GetComponent rather than by tag.
    /// </summary>
    public class Methods : MonoBehaviour{

        /// <summary>
        /// Scratch fields reused by GetNewlineCount and the two caret methods; each call overwrites
        /// them, so their values only mean something inside the call that set them.
        /// </summary>
        private int temp = 0,
                    tempCharCount = 0,
                    tempLineCount = 0;

        /// <summary>
        /// Dialogs driven by SetPlayErrorDialog: the warning one for the max-variable error code
        /// and the error one for every other code; EndPlayErrorWarningDialog hides both.
        /// </summary>
        public GameObject playErrorDialog,
                          playWarningDialog;

        public bool shouldStillPause,
                    isGTLAButtonActive,
                    previouslySyntaxLexicalErrorDialoged;
        /// <summary>
        /// Text read by SelectFileAndGetText before the line-length check, so it is still available
        /// when that method returns the character-limit warning instead of the text.
        /// </summary>
        public string cachedLoadText;
        public bool hasGoToLineBeenExecuted = false;
        /// <summary>
        /// Chooses where CreateNode and CreateBNPNode place a new node: true puts it at column
        /// Count, after the existing ones, and false at column 0. Start sets it to true.
        /// </summary>
        public bool isReversedNodeOrder = false;
        public GameObject[] nonTerminalWindows;
        /// <summary>
        /// Index 0 is the left-hand side and index 1 the right-hand side; HighlightLHS,
        /// HighlightRHS, HighlightHS and ResetHSHighlights each write both slots of both arrays
        /// together.
        /// </summary>
        public bool[] HSHighlights = new bool[2];
        /// <summary>
        /// Holds two empty strings until ResetHSHighlights or one of the highlight methods writes
        /// real colors into it.
        /// </summary>
        public string[] HSHighlightColor = new string[] { "", "" };
        public GameObject HSHighlightsObject;
        public TMP_InputField HSHighlightInputField;
        public MainStageWindowHandler MainStageWindowHandler;
        private TMP_InputField playErrorDialogInputField,
                               playWarningDialogInputField;
        //stores last line number
        public int LinearHighlightManagerCounter;
        public bool GoToLineClicked = false;
        /// <summary>
        /// Message of the last failed save or rejected load, for callers to display; a later
        /// success does not clear it.
        /// </summary>
        public string SFBErrorMessage = "";
        public int currentSlideCounter = 1;
        
        

        /// <summary>
        /// Minimum gap in seconds, 10/170 or about 0.059, between two accepted HighlightPrevious or
        /// HighlightNext steps while play is not running; lastNonPlayExecutedTime holds the
        /// Time.time of the last accepted step.
        /// </summary>
        private float lastNonPlayExecutedTime,
                     executionNonPlayCooldown = 10f / 170f;
        //keeps track of number of buttons
        private LinearHighlightManager[] LinearHighlightManagers;

        //essentials
        private string tempString,
                       errorString,
                       errorLabel,
                       syntacticalAnalysisResult;

        //codes area
        public TMP_InputField LineNumberInputField;
        public TMP_InputField CodeAreaInputField;
        /// <summary>
        /// Overlay copies of the line-number and code fields that carry the rich-text highlight;
        /// ResetCharHighlightedLineNumber copies the plain text back into them.
        /// </summary>
        private TMP_InputField HighlightedLineNumberInputField;
        private TMP_InputField HighlightedCodeAreaInputField;

        //go to line button
        private TMP_InputField GoToLineInputField;

        //analyzers
        private LexemeAnalyzer LexemeAnalyzer;
        private SyntaxAnalyzer SyntaxAnalyzer;
        /// <summary>
        /// isFromNotificationHighlight is written by GoToLineWithoutPlay and
        /// PerformNotificationHighlightFix and exposed through its accessor pair.
        /// </summary>
        private bool isFromNotificationHighlight = false,
                     notificationClickSwitch;

        //buttons' darkener
        private Image PlayDarkenerImage,
                      PauseDarkenerImage,
                      StopDarkenerImage;
        /// <summary>
        /// Darkener colors for the play, pause and stop buttons, set in Start: fully transparent
        /// when inactive and half-transparent black when active.
        /// </summary>
        private Color normalColor,
                      highlightedColor;
        private Color tempColor;

        //code interpreter object
        private CodeInterpreter codeInterpreter;

        //notification area
        public TMP_InputField notificationInputField;

        //highlights + scroll fix class reference
        private HighlightScrollSyncFixer HighlightScrollSyncFixer;

        //notification manager and stack reference
        private NotificationManager NotificationManager;

        //loadCustomFileButtonHandler
        public LoadCustomFileButtonHandler loadCustomFileButtonHandler;

        //disabled and active buttons for now
        public bool isNextButtonActive = false,
                    isPrevButtonActive = false,
                    isLCFAButtonctive = false,
                    isLPFButtonActive = false,
                    isSTFButtonActive = false,
                    isCButtonActive = false,
                    isStopButtonHighlighted = false,
                    isPreviousSlideButtonActive = false,
                    isNextSlideButtonActive = false;
        /// <summary>
        /// Name of the arrow button last made active by SetNonPPSButtonActive, or empty after
        /// SetNonPPSButtonInactive clears it.
        /// </summary>
        public string activeArrowButton = "";

        //for advanced notification
        public string loadedFileName = "",
                      savedFileName = "";

        //for pausing
        public bool isPausedHighlighting = false;

        //for play –> done
        public bool isPlayFinished = false;

        //for compatibility fix when loading a text file
        public bool loadedNewFile = false;

        //node prefabs
        public GameObject higherLevelPrefab,
                          lowerLevelPrefab,
                          BNPHigherLevelPrefab,
                          BNPLowerLevelPrefab;

        //node parents per level
        private GameObject[] nodeLayerLevels;
        /// <summary>
        /// Scene parents for the two node sets, one per level, found in Start by the tags
        /// LayerLevel0 to LayerLevel3 and B&amp;P LayerLevel0 to B&amp;P LayerLevel3.
        /// </summary>
        private GameObject[] BNPLayerLevels;

        //node positions
        public Vector3[,] uncenteredNodePositions;
        /// <summary>
        /// Both grids are indexed [level, column] and sized 4 by Constants.MaxNodesPerLevel. The
        /// uncentered grid stays as Start built it; RecalculateCenteredNodePositions rewrites the
        /// centered grid so the occupied columns sit symmetrically around the middle of the column
        /// range.
        /// </summary>
        public Vector3[,] centeredNodePositions;

        public bool currentLineErroneous;
        public TMP_InputField codesAreaTMPInputField;
        private LineNumberTextManager NewlineManagerScript;
        public GameObject CodesAreaWhitenerObject;
        public GameObject[] VisualizationPaneLevelLayerObjects;
        private LevelLayerHighlightUpdater[] levelLayerHighlightUpdaters;

        //key buttons
        private PlayButtonHandler playButtonHandler;
        private PauseButtonHandler pauseButtonHandler;
        private StopButtonHandler stopButtonHandler;
        private GoToLineButtonHandler goToLineButtonHandler;

        public GameObject PDPNodesParent;
        public GameObject loadSuccessWindow;
        public GameObject syntaxLexicalErrorDialog;
        public bool resultSyntacticallyCorrect;
        public bool isHighlightedErroneousLineRendered;
        public GameObject loadConfirmationDialog;

        //codes and code types per line
        private List<string> CodesPerLine;
        private List<string> CodeTypesPerLine;

        public bool hasLexicalOrSyntacticalError;
        public bool isPlayButtonActive;
        public bool isPauseButtonActive;
        public bool isStopButtonActive = true;
        public GameObject sampleCodesWindow;
        public GameObject[] allNodeLevels;

        //highlighting helpers
        private int lineNumberCounter;
        private string ret_string;
        private bool line1Marked;
        /// <summary>
        /// Line shown by the linear highlight. It is 1-based, and 0 means no line, which is the
        /// value ResetLinearlyHighlightLine sets.
        /// </summary>
        private int CurrentLineNumber;
        /// <summary>
        /// Line wrapped in a mark tag by GenerateHighlightedBasedOnSetLineNumber; 0 means no line
        /// is marked.
        /// </summary>
        public int CharacterHighlightedLineNumber;
        private int tempInt;

        private bool isNotificationTextClickable;
        /// <summary>
        /// Gates the detailed Debug.Log calls in the node methods; the other log calls in this
        /// class run regardless of it.
        /// </summary>
        private bool showDebugLogs = true;

        //node lists per level
        public List<GameObject>[] nodesList = new List<GameObject>[4];
        /// <summary>
        /// Four lists per set, one per level, allocated in Start. AddNode creates a regular node
        /// and a BNP twin with the same cleaned name on the same level, and the remove, edit and
        /// revert methods look them up by that name in both sets.
        /// </summary>
        public List<GameObject>[] BNPNodesList = new List<GameObject>[4];

        /// <summary>
        /// Line last passed to SetPlayErrorDialog; -1 means none, and ResetWarningLineHighlight
        /// restores that value.
        /// </summary>
        public int highlightedErroneousLine = -1;
        public int previouslyHighlightedErroneousLine = -1;

        /// <summary>
        /// Single list instance returned as both the code list and the type list on every failed
        /// analysis, so callers receive the same object each time.
        /// </summary>
        private readonly List<string> emptyListString = new List<string>();
        private string ExecutedButton = "";
        /// <summary>
        /// Syntax analyzer results that count as valid; any other result string stops
        /// PerformLexemeAndSyntaxAnalysis and is reported as the error label.
        /// </summary>
        private string[] validSyntaxTypes = new string[] { Constants.AssignmentCase, Constants.SyntacticallyValid, Constants.DeclarationCase, Constants.DeclaredAssignmentCase, Constants.EmptyLineCase, Constants.CommentLineCase };
        /// <summary>
        /// Last level flagged as overflowing by SetDisplayedVariableCounter; it keeps that value
        /// when later calls find no overflow.
        /// </summary>
        private int overflowedLevelLayer = -1;

        //mutator for isFromNotificationHighlight
        public void SetIsFromNotificationHighlight(bool value)
        {
            isFromNotificationHighlight = value;
        }

        //accessor for isFromNotificationHighlight
        public bool GetIsFromNotificationHighlight()
        {
            return isFromNotificationHighlight;
        }

        //mutator for notificationClickSwitch
        public void SetNotificationClickSwitch(bool value)
        {
            notificationClickSwitch = value;
        }

        //accessor for notificationClickSwitch
        public bool GetNotificationClickSwitch()
        {
            return notificationClickSwitch;
        }


        //initializing user preferences if NOT yet intialized
        public void InitializeUserPreferences() {

            // Each layout preference is written as false only when it has no stored value yet, so
            // existing choices survive; the position methods call this first because they cast the
            // stored values straight to bool.
            if (UserPreferences.GetValue("isLVPCentralized", null) == null)
            {
                UserPreferences.SetValue("isLVPCentralized", false);
            }

            if (UserPreferences.GetValue("isPDPCentralizedHorizontal", null) == null)
            {
                UserPreferences.SetValue("isPDPCentralizedHorizontal", false);
            }

            if (UserPreferences.GetValue("isPDPCentralizedVertical", null) == null)
            {
                UserPreferences.SetValue("isPDPCentralizedVertical", false);
            }
        }


        //recalculate node positions
        public void RecalculateCenteredNodePositions()
        {
            // For each level, builds evenly spaced y-values around the middle of the whole column
            // range, one per node in that level's regular list, stores them top-down in
            // centeredNodePositions, and then pushes new targets to every node. The y-range comes
            // from the level 0 uncentered row for all levels. Nothing happens before Start has
            // built both grids.
            InitializeUserPreferences();
            if (uncenteredNodePositions == null || centeredNodePositions == null) //No node is instantiated
                return;

            int num = Constants.MaxNodesPerLevel;

            for (int i = 0; i < 4; i++)
            {
                int count = nodesList[i].Count;
                // Example: uncentered y-values 10, 8, 6 and 4 with four columns and three nodes
                // give points 5, 7 and 9; the loop below reads them backwards, so columns 0, 1 and
                // 2 get y 9, 7 and 5, centered on 7.
                float[] points = FindFixedIntervalPoints(uncenteredNodePositions[0,0].y, uncenteredNodePositions[0, num - 1].y, count);

                int j = 0;
                for (; j < points.Length; j++)
                {
                    // x and z come from the variable start position on level 0 and from the
                    // pointer start position on levels 1 to 3, so only y depends on the node
                    // count.
                    centeredNodePositions[i, j] = new Vector3(i == 0 ? Constants.TypeVariableInitialPosition.x : Constants.TypePointerInitialPosition.x, points[count - 1 - j], i == 0 ? Constants.TypeVariableInitialPosition.z : Constants.TypePointerInitialPosition.z);
                }

                for (j = num - 1; j > points.Length; j--)
                {
                    centeredNodePositions[i, j] = new Vector3(0, 0, 0);
                }
            }

            UpdateNodePositions();
        }

        //updates node target positions
        public void UpdateNodePositions()
        {
            // Picks each node's target from one of the two grids at [level, columnPosition]:
            // regular nodes follow the isLVPCentralized preference and BNP nodes follow
            // isPDPCentralizedVertical. Only the targets are set here; the movement itself is left
            // to Properties.
            InitializeUserPreferences();
            if (uncenteredNodePositions == null || centeredNodePositions == null) //No node is instantiated
                return;

            bool LVPIsCentralized = (bool)UserPreferences.GetValue("isLVPCentralized", null);
            bool PDPIsCentralizedVertically = (bool)UserPreferences.GetValue("isPDPCentralizedVertical", null);

            //BNP
            for (int i = 0; i < 4; i++)
            {
                foreach (GameObject node in BNPNodesList[i])
                {
                    Properties properties = node.GetComponent<Properties>();
                    properties.SetNewMovementTarget(!PDPIsCentralizedVertically ? uncenteredNodePositions[i, properties.columnPosition] : centeredNodePositions[i, properties.columnPosition]);
                }
            }

            //Nodes
            for (int i = 0; i < 4; i++)
            {
                foreach (GameObject node in nodesList[i])
                {
                    Properties properties = node.GetComponent<Properties>();
                    properties.SetNewMovementTarget(!LVPIsCentralized ? uncenteredNodePositions[i, properties.columnPosition] : centeredNodePositions[i, properties.columnPosition]);
                }
            }
        }

        //obtains evenly spaced points around the middle of two values
        public float[] FindFixedIntervalPoints(float y1, float y2, int numberOfPoints)
        {
            // The spacing is the gap between the first two level 0 uncentered y-values, not
            // something derived from y1 and y2, which only fix the midpoint. The first point lies
            // (numberOfPoints - 1) / 2 gaps below the midpoint, so an odd count puts the middle
            // point on it and an even count straddles it. Zero points gives an empty array, and
            // one point gives just the midpoint.
            float distance = Math.Abs(uncenteredNodePositions[0,0].y - uncenteredNodePositions[0,1].y);
            float midPoint = (y1 + y2) / 2;

            float[] points = new float[numberOfPoints];
            float startPoint = midPoint - (numberOfPoints - 1) / 2.0f * distance;

            for (int i = 0; i < numberOfPoints; i++)
            {
                points[i] = startPoint + i * distance;
            }

            return points;
        }


        //ADD space for a node
        private void AddSpaceForNode(int level)
        {
            // Moves every node of the level, in both sets, one column further so that column 0
            // becomes free; the nodes are not retargeted here.
            foreach (GameObject node in nodesList[level])
            {
                Properties properties = node.GetComponent<Properties>();
                properties.columnPosition++;
            }
            foreach (GameObject node in BNPNodesList[level])
            {
                Properties properties = node.GetComponent<Properties>();
                properties.columnPosition++;
            }
        }


        //Seperate calculation from movement. Re-calculate space for lower and higher level variables
        private void RecalculateSpacesForNode(int level, int removedIndex)
        {
            // Renumbers the level's columns 0, 1, 2 and so on in list order for both sets, closing
            // the gap left by a removed node, then recenters and retargets every node. Example:
            // columns 0, 1 and 2 with the middle node removed become 0 and 1.
            int i = 0;
            foreach (GameObject node in nodesList[level])
            {
                Properties properties = node.GetComponent<Properties>();
                properties.columnPosition = i++;
            }

            i = 0;
            foreach (GameObject node in BNPNodesList[level])
            {
                Properties properties = node.GetComponent<Properties>();
                properties.columnPosition = i++;
            }

            RecalculateCenteredNodePositions();
            UpdateNodePositions();
        }


        //remove a node with certain name
        public void RemoveNodeWithName(string variableName)
        {
            // The literal text null names no node and is ignored. The name is stripped of & and *
            // before matching, so *p and p remove the same node.
            if (variableName == "null") 
                return;

            string nodeName = CleanVariableName(variableName);
            bool hasRemoved = false;

            // Only the first regular node with the name is removed: the break leaves the inner
            // loop, and hasRemoved ends the outer one.
            for (int level = 0; level < 4 && !hasRemoved; level++)
            {
                for (int i = 0; i < nodesList[level].Count; i++)
                {
                    if (nodesList[level][i].name == nodeName)
                    {
                        Destroy(nodesList[level][i]);
                        nodesList[level].RemoveAt(i);
                        RecalculateSpacesForNode(level, i);
                        hasRemoved = true;
                        break;
                    }
                }
            }

            //BNP
            for (int level = 0; level < 4; level++)
            {
                // The BNP search runs whether or not a regular node was found, and it returns
                // after the first match.
                for (int i = 0; i < BNPNodesList[level].Count; i++)
                {
                    if (BNPNodesList[level][i].name == nodeName)
                    {
                        Destroy(BNPNodesList[level][i]);
                        BNPNodesList[level].RemoveAt(i);
                        RecalculateSpacesForNode(level, i);
                        return;
                    }
                }
            }
        }

        //create a new node via prefab instantiation
        private GameObject CreateNode(int level, string variableName, string variableInitialValue)
        {

            // Level 0 uses the lower-level prefab and higher levels use the higher-level one; the
            // node is parented under that level's layer object.
            GameObject node = Instantiate(
                                            level == 0 ? lowerLevelPrefab : higherLevelPrefab,
                                            new Vector3(0, 0, 0),
                                            Quaternion.identity,
                                            nodeLayerLevels[level].transform
                              );

            node.name = CleanVariableName(variableName);

            Properties properties = node.GetComponent<Properties>();
            // With the reversed order the node takes the next free column, which equals the list's
            // current Count because AddNode adds the node to the list only after this method
            // returns; otherwise it takes column 0.
            properties.columnPosition = isReversedNodeOrder ? nodesList[level].Count : 0; //adjusts if the nodes direction is reversed
            properties.visualType = level == 0 ? Constants.TypeVariable : Constants.TypePointer;
            properties.level = level;
            // An empty initial value is displayed as ?, while the BNP twin keeps the raw value.
            properties.value = variableInitialValue == "" ? "?" : variableInitialValue;
            properties.labelValue = variableName;
            properties.isBNP = false;
            // The first target always comes from the uncentered grid; AddNode then retargets
            // according to the preferences.
            properties.SetNewMovementTarget(uncenteredNodePositions[level ,properties.columnPosition]);

            if (properties.visualType == Constants.TypePointer)
            {
                // Pointer nodes look up the node named by their value among regular nodes only. A
                // value such as &x is cleaned to x first, and the literal null or an unknown name
                // passes null as the pointed object.
                properties.SetNewPointedObject(FindNodeWithName(variableInitialValue));

                if (showDebugLogs) {
                    UnityEngine.Debug.Log($"Set new pointed object of '{variableName}' to '{FindNodeWithName(variableInitialValue)}' (from FindNodeWithName('{variableInitialValue}')).");
                }   
            }

            node.GetComponent<ValueSetter>().SetLabels();

            return node;
        }


        //create a new BNP node via prefab instantiation (at a later date, I should've just generalized this XD)
        private GameObject CreateBNPNode(int level, string variableName, string variableInitialValue)
        {

            GameObject node = Instantiate(
                                            level == 0 ? BNPLowerLevelPrefab : BNPHigherLevelPrefab,
                                            new Vector3(0, 0, 0),
                                            Quaternion.identity,
                                            BNPLayerLevels[level].transform
                              );

            node.name = CleanVariableName(variableName);

            Properties properties = node.GetComponent<Properties>();
            // Same column rule as CreateNode, applied to the BNP list of the level.
            properties.columnPosition = isReversedNodeOrder ? BNPNodesList[level].Count : 0;
            properties.visualType = level == 0 ? Constants.TypeVariable : Constants.TypePointer;
            properties.level = level;
            properties.value = variableInitialValue;
            properties.labelValue = variableName;
            properties.isBNP = true;
            // Unlike CreateNode, the first target comes from the centered grid;
            // UpdateNodePositions later picks the grid from isPDPCentralizedVertical.
            properties.SetNewMovementTarget(centeredNodePositions[level, properties.columnPosition]);

            if (properties.visualType == Constants.TypePointer)
            {
                // The pointed object is searched only among BNP nodes, so a BNP pointer links to a
                // node of its own set.
                properties.SetNewPointedObject(FindBNPNodeWithName(variableInitialValue));

                if (showDebugLogs)
                {
                    UnityEngine.Debug.Log($"Set new pointed object of '{variableName}' to '{FindBNPNodeWithName(variableInitialValue)}'.");
                }
            }

            node.GetComponent<ValueSetter>().SetLabels();

            return node;
        }

        //reset all
        public void ResetNodes()
        {
            // Destroys every tracked node in both sets and gives each level a fresh list, so name
            // lookups stop finding them at once even though Unity destroys objects at the end of
            // the frame. The sweep then destroys any remaining children of the allNodeLevels
            // objects, including ones never added to the lists.
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < nodesList[i].Count; j++)
                {
                    Destroy(nodesList[i][j]);
                }

                nodesList[i] = new List<GameObject>();
            }

            //BNP
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < BNPNodesList[i].Count; j++)
                {
                    Destroy(BNPNodesList[i][j]);
                }

                BNPNodesList[i] = new List<GameObject>();
            }

            //sweep
            foreach (GameObject nodeLevel in allNodeLevels)
            {
                foreach (Transform node in nodeLevel.transform)
                {
                    Destroy(node.gameObject);
                }
            }
        }

        //revert a node into its previous state
        public GameObject RevertNodeToPreviousUninstantiatedState(CodeExecutor codeExecutor, int stateIndex, string variableNameRef = "", string currentValueRef = "")
        {
            // The name and current value come from the executor's change record at stateIndex
            // unless the caller passes them. An empty string means not passed, so an explicitly
            // empty value cannot override the record.
            string affectedVariableName = (variableNameRef != "" ? variableNameRef : codeExecutor.changedList_details[stateIndex].Item1);
            string affectedVariableCurrentValue = (currentValueRef != "" ? currentValueRef : codeExecutor.changedList_details[stateIndex].Item2);
            // The level is used only when the node is rebuilt for state 0.
            int affectedVariableLevel = codeExecutor.GetVariableLevel(affectedVariableName);

            bool hasFound = false;
            GameObject ret = null;

            UnityEngine.Debug.Log($"REVERT FUNCTION HAS BEEN CALLED! At state index: {stateIndex}, implying change at '{affectedVariableName}' with current value '{affectedVariableCurrentValue}'.");

            //if state is 0, there is no previous state, so the node is recreated with its current value
            if (stateIndex == 0) { 
                // Removing and then calling AddNode rebuilds both the regular and the BNP node at
                // the end of their level lists, holding the current value.
                RemoveNodeWithName(affectedVariableName);
                return AddNode(affectedVariableLevel, affectedVariableName, affectedVariableCurrentValue);
            }

            // Reads the variable's value in the state just before this one; this needs stateIndex
            // of at least 1, which the branch above guarantees.
            string previousStateVariableValue = codeExecutor.stateList[stateIndex - 1].GetVariableValue(affectedVariableName);

            if(showDebugLogs) { 
                UnityEngine.Debug.Log($">> Acquiring previous value... '{previousStateVariableValue}'");
            }

            // When the previous value equals this fixed marker string, both nodes are removed and
            // null is returned.
            if (previousStateVariableValue == "0sP7l9aK2hW8bX0nY3gR6vI1qU5fC2mT9jH4eD7oL8pZ5yN2xG1")
            {
                if(showDebugLogs) { 
                    UnityEngine.Debug.Log($">> Detected variable was not here before. Removing it.");
                }
                RemoveNodeWithName(affectedVariableName);
                return null;
            }

            // When the value is the same in both states, both nodes are likewise removed and null
            // is returned.
            if (affectedVariableCurrentValue == previousStateVariableValue) {
                if (showDebugLogs) {
                    UnityEngine.Debug.Log($">> Detected variable was not here before but was just newly instantiated. Removing it.");
                }
                RemoveNodeWithName(affectedVariableName);
                return null;
            }
                

            int nodesEdited = 0;

            // Otherwise each level is searched in both sets; the first matching node in each gets
            // the previous value and refreshed labels, and pointer nodes are re-aimed at the node
            // that value names. The search ends once two nodes are edited. Only the regular node
            // is returned, or null if no regular node matched.
            for (int level = 0; level < 4; level++)
            {
                foreach (GameObject node in nodesList[level])
                {
                    if (node.name == affectedVariableName)
                    {
                        hasFound = true;
                        Properties properties = node.GetComponent<Properties>();
                        properties.value = previousStateVariableValue;

                        if(properties.visualType == Constants.TypePointer) {
                            properties.SetNewPointedObject(FindNodeWithName(previousStateVariableValue));
                        }

                        node.GetComponent<ValueSetter>().SetLabels();

                        if (showDebugLogs)
                        {
                            UnityEngine.Debug.Log($">> Variable '{affectedVariableName}': Changed from '{node.GetComponent<Properties>().value}' to '{previousStateVariableValue}'.");
                        }

                        nodesEdited++;
                        ret = node;
                        break;
                    }
                }


                //BNP
                foreach (GameObject node in BNPNodesList[level])
                {
                    if (node.name == affectedVariableName)
                    {
                        hasFound = true;
                        Properties properties = node.GetComponent<Properties>();
                        properties.value = previousStateVariableValue;

                        if (properties.visualType == Constants.TypePointer) {
                            properties.SetNewPointedObject(FindBNPNodeWithName(previousStateVariableValue));
                        }

                        node.GetComponent<ValueSetter>().SetLabels();

                        if (showDebugLogs)
                        {
                            UnityEngine.Debug.Log($">> Variable '{affectedVariableName}': Changed from '{node.GetComponent<Properties>().value}' to '{previousStateVariableValue}'.");
                        }

                        nodesEdited++;
                        break;
                    }
                }

                if (nodesEdited == 2)
                    break;
            }

            if (!hasFound) {
                
                if (showDebugLogs) {
                    UnityEngine.Debug.Log($"Failed editing variable '{affectedVariableName}' to '{previousStateVariableValue}'");
                }
                    
            }

            return ret;
        }

        //edit a nade's value
        public GameObject EditNode((string variableName, string variableValue) details)
        {
            // Empty values are displayed as ?, the same rule CreateNode uses. The name is matched
            // exactly as given, without CleanVariableName.
            string variableName = details.variableName;
            string variableValue = (details.variableValue == "" ? "?" : details.variableValue);

            if (showDebugLogs) {
                UnityEngine.Debug.Log(details);
            }

            int nodesEdited = 0;

            GameObject ret = null;

            // Each level is scanned in both sets; the first match in each is updated and the scan
            // stops after two edits, one regular and one BNP when the twins exist. The regular
            // node is returned, or null when no regular node has the name; fewer than two edits
            // only produce a log entry.
            for (int level = 0; level < 4; level++)
            {
                foreach (GameObject node in nodesList[level])
                {
                    if (node.name == variableName)
                    {
                        if (showDebugLogs) {
                            UnityEngine.Debug.Log($"Variable '{variableName}': Changed from '{node.GetComponent<Properties>().value}' to '{variableValue}'.");
                        }  

                        Properties properties = node.GetComponent<Properties>();
                        properties.value = variableValue;

                        if (properties.visualType == Constants.TypePointer) {
                            properties.SetNewPointedObject(FindNodeWithName(variableValue));
                        }

                        node.GetComponent<ValueSetter>().SetLabels();
                        ret = node;
                        nodesEdited++;
                        break;
                    }
                }


                //BNP
                foreach (GameObject node in BNPNodesList[level])
                {
                    if (node.name == variableName)
                    {
                        if (showDebugLogs)
                        {
                            UnityEngine.Debug.Log($"Variable '{variableName}': Changed from '{node.GetComponent<Properties>().value}' to '{variableValue}'.");
                        }

                        Properties properties = node.GetComponent<Properties>();
                        properties.value = variableValue;
                        
                        if (properties.visualType == Constants.TypePointer) {
                            properties.SetNewPointedObject(FindBNPNodeWithName(variableValue));
                        }
      
                        node.GetComponent<ValueSetter>().SetLabels();
                        nodesEdited++;
                        break;
                    }
                }

                if (nodesEdited == 2)
                    break;
            }

            if (nodesEdited != 2) {

                if (showDebugLogs) {
                    UnityEngine.Debug.Log($"Failed editing variable '{variableName}' to '{variableValue}'");
                }
                    
            }

            return ret;
        }

        //add a new node
        public GameObject AddNode(int level, string variableName, string initialValue)
        {
            // The capacity check looks at the regular list only; when it is full, neither node is
            // created and null is returned. Otherwise the regular node and its BNP twin are
            // created and appended, the centered positions are rebuilt for the new count, and
            // every node is retargeted.
            if (nodesList[level].Count < Constants.MaxNodesPerLevel)
            {

                GameObject nodeToRet = CreateNode(level, variableName, initialValue);
                nodesList[level].Add(nodeToRet);

                //BNP

                GameObject BNPNode = CreateBNPNode(level, variableName, initialValue);
                BNPNodesList[level].Add(BNPNode);

                RecalculateCenteredNodePositions();
                UpdateNodePositions();

                return nodeToRet;
            }

            return null;
        }

        //returns a cleansed version of input, solely because some inputs expect a bunch of garbage, which doesn't necessitate much attention
        public string CleanVariableName(string variableName) { 
            
            // Drops every & and * and keeps the other characters in order, so *&ptr becomes ptr;
            // null and empty input give an empty string.
            if(variableName == null || variableName == "")
                return "";

            string ret = ""; 

            foreach(char c in variableName) { 
                switch(c) { 
                    case '&':
                    case '*':
                        continue;
                    default:
                        ret += c.ToString();
                        break;
                }
            }

            return ret;
        }
        //find the node with the specified name
        public GameObject FindNodeWithName(string variableName)
        {
            // The literal null returns null. Levels are searched from 0 to 3, and the first
            // regular node whose name equals the cleaned name is returned.
            if (variableName == "null")
                return null;

            string nodeName = CleanVariableName(variableName);

            for (int level = 0; level < 4; level++)
            {
                foreach (GameObject node in nodesList[level])
                {
                    if (node.name == nodeName)
                    {
                        return node;
                    }
                }
            }

            return null;
        }

        //find the BNP node with the specified name
        public GameObject FindBNPNodeWithName(string variableName)
        {
            // Same search as FindNodeWithName, run over the BNP set.
            if (variableName == "null")
                return null;

            string nodeName = CleanVariableName(variableName);

            for (int level = 0; level < 4; level++)
            {
                foreach (GameObject node in BNPNodesList[level])
                {
                    if (node.name == nodeName)
                    {
                        return node;
                    }
                }
            }

            return null;
        }

        //initialize references, node lists and node positions
        void Start()
        {
            // New nodes are placed at the next free column from the start.
            isReversedNodeOrder = true;

            //grab a reference to both LineNumber and CodeArea for actual display area
            LineNumberInputField = GameObject.FindGameObjectWithTag("Newline InputField").GetComponent<TMP_InputField>(); 
            CodeAreaInputField = GameObject.FindGameObjectWithTag("Code InputField").GetComponent<TMP_InputField>();

            //grab a reference to both LineNumber and CodeArea for HighlightedText display area
            HighlightedLineNumberInputField = GameObject.FindGameObjectWithTag("Newline Highlighted InputField").GetComponent<TMP_InputField>();
            HighlightedCodeAreaInputField = GameObject.FindGameObjectWithTag("Code Highlighted InputField").GetComponent<TMP_InputField>();

            //grab a reference to goToLine
            GoToLineInputField = GameObject.FindGameObjectWithTag("Go To Line InputField").GetComponent<TMP_InputField>();

            //btw, tag "Lexeme Verifier" is the same as the members of the parent object of all the visualization's necessary data and the code interpreter
            LexemeAnalyzer = gameObject.GetComponent<LexemeAnalyzer>();
            SyntaxAnalyzer = gameObject.GetComponent<SyntaxAnalyzer>();

            //code interpreter
            codeInterpreter = gameObject.GetComponent<CodeInterpreter>();

            //on-screen notification
            notificationInputField = GameObject.FindGameObjectWithTag("Notification InputField").GetComponent<TMP_InputField>();

            //go to line handler
            goToLineButtonHandler = GameObject.FindGameObjectWithTag("Go To Line").GetComponent<GoToLineButtonHandler>();

            //tag on the corresponding gameobject for line number
            NewlineManagerScript = GameObject.FindWithTag("Newline InputField").GetComponent<LineNumberTextManager>();

            //notification manager
            this.NotificationManager = GameObject.FindGameObjectWithTag("Notification InputField").GetComponent<NotificationManager>();

            //Darkeners
            PlayDarkenerImage = GameObject.FindGameObjectWithTag("Play Button").transform.Find("Button Darkener").gameObject.GetComponent<Image>();
            PauseDarkenerImage = GameObject.FindGameObjectWithTag("Pause Button").transform.Find("Button Darkener").gameObject.GetComponent<Image>();
            StopDarkenerImage = GameObject.FindGameObjectWithTag("Stop Button").transform.Find("Button Darkener").gameObject.GetComponent<Image>();

            // Assign initial colors
            normalColor = new Color(0f, 0f, 0f, 0f); // Black
            highlightedColor = new Color(0f, 0f, 0f, 0.5f); // 50% transparent black

            HighlightScrollSyncFixer = GameObject.FindGameObjectWithTag("Code InputField").GetComponent<HighlightScrollSyncFixer>();

            //node lists initialization

            //normal
            for (int i = 0; i < nodesList.Length; i++)
            {
                // The lists must exist before any node method runs, since those methods index all
                // four levels without null checks.
                nodesList[i] = new List<GameObject>();
            }

            //BNP
            for (int i = 0; i < BNPNodesList.Length; i++)
            {
                BNPNodesList[i] = new List<GameObject>();
            }

            //initialize node positions
            uncenteredNodePositions = new Vector3[4, Constants.MaxNodesPerLevel];
            // Both grids start out identical: column j on a level sits j times Constants.distance
            // below the level's starting y, using the variable start position on level 0 and the
            // pointer start position above it. Example with a starting y of 3 and a distance of
            // 1.5: columns 0, 1 and 2 get y 3, 1.5 and 0.
            for (int i = 0; i < 4; i++) {
                for (int j = 0; j < Constants.MaxNodesPerLevel; j++) { 
                    uncenteredNodePositions[i, j] = new Vector3(i == 0 ? Constants.TypeVariableInitialPosition.x : Constants.TypePointerInitialPosition.x, i == 0 ? Constants.TypeVariableInitialPosition.y - j * Constants.distance : Constants.TypePointerInitialPosition.y - j * Constants.distance, i == 0 ? Constants.TypeVariableInitialPosition.z : Constants.TypePointerInitialPosition.z);
                }
            }

            centeredNodePositions = new Vector3[4, Constants.MaxNodesPerLevel];
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < Constants.MaxNodesPerLevel; j++)
                {
                    centeredNodePositions[i, j] = new Vector3(i == 0 ? Constants.TypeVariableInitialPosition.x : Constants.TypePointerInitialPosition.x, i == 0 ? Constants.TypeVariableInitialPosition.y - j * Constants.distance : Constants.TypePointerInitialPosition.y - j * Constants.distance, i == 0 ? Constants.TypeVariableInitialPosition.z : Constants.TypePointerInitialPosition.z);
                }
            }

            //node prefabs loaded from Resources/Prefabs
            lowerLevelPrefab = Resources.Load<GameObject>("Prefabs/Circled Updated Prefab Lower Level Node");
            // The prefabs are loaded by path from a Resources folder, replacing whatever the
            // inspector assigned to these public fields.
            higherLevelPrefab = Resources.Load<GameObject>("Prefabs/Circled Updated Prefab Higher Level Node");
     
            //BNP

            BNPLowerLevelPrefab = Resources.Load<GameObject>("Prefabs/B&P Prefab Lower Level Node");
            BNPHigherLevelPrefab = Resources.Load<GameObject>("Prefabs/B&P Prefab Higher Level Node");

            //fetch all node parents from the list nodeLayerLevels
            nodeLayerLevels = new GameObject[4];
            for (int i = 0; i < 4; i++) {
                nodeLayerLevels[i] = GameObject.FindGameObjectWithTag(String.Format("LayerLevel{0}", i));
            }

            //BNP
            BNPLayerLevels = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                BNPLayerLevels[i] = GameObject.FindGameObjectWithTag(String.Format("B&P LayerLevel{0}", i));
            }

            hasLexicalOrSyntacticalError = false;

            codesAreaTMPInputField = GameObject.FindGameObjectWithTag("Code InputField").GetComponent<TMP_InputField>();

            //initialize arrays
            variableCounterTMPInputField = new TMP_InputField[4];

            //fetch array components from scene
            variableCounterTMPInputField[0] = Level0VariableCounterObject.GetComponent<TMP_InputField>();
            variableCounterTMPInputField[1] = Level1VariableCounterObject.GetComponent<TMP_InputField>();
            variableCounterTMPInputField[2] = Level2VariableCounterObject.GetComponent<TMP_InputField>();
            variableCounterTMPInputField[3] = Level3VariableCounterObject.GetComponent<TMP_InputField>();

            //do initial setup for variable count
            for (int i = 0; i < 4; i++)
            {
                // Each level counter starts at 0 out of Constants.MaxVariablesPerLevel in white;
                // SetDisplayedVariableCounter rewrites them later.
                variableCounterTMPInputField[i].text = string.Format("<color=#ffffff>0/{0}</color>", Constants.MaxVariablesPerLevel);
            }

            //key buttons [initial setup]
            playButtonHandler = GameObject.FindGameObjectWithTag("Play Button").GetComponent<PlayButtonHandler>();
            pauseButtonHandler = GameObject.FindGameObjectWithTag("Pause Button").GetComponent<PauseButtonHandler>();
            stopButtonHandler = GameObject.FindGameObjectWithTag("Stop Button").GetComponent<StopButtonHandler>();

            levelLayerHighlightUpdaters = new LevelLayerHighlightUpdater[4];

            for (int i = 0; i < 4; i++) { 
                // VisualizationPaneLevelLayerObjects must hold at least four objects, each
                // carrying a LevelLayerHighlightUpdater, one per level.
                levelLayerHighlightUpdaters[i] = VisualizationPaneLevelLayerObjects[i].GetComponent<LevelLayerHighlightUpdater>();
            }

            isPausedHighlighting = false;
            isPlayFinished = false;

            //set current state count to -1
            currentStateCount = -1;

            // Found by object name rather than by tag, unlike the other references here.
            PDPNodesParent = GameObject.Find("PDPNodesMainParent");

            LinearHighlightManagerCounter = 0;
            GoToLineClicked = false;

            MainStageWindowHandler = gameObject.GetComponent<MainStageWindowHandler>();
        }


        //returns the current number of newlines (lineNumberText.text.length)
        public int GetCurrentLineCount()
        {
            // Counts the lines of the code area text, not those of the line-number field.
            return GetNewlineCount(CodeAreaInputField.text);
        }

        //returns the numbers of new lines
        public int GetNewlineCount(string str)
        {
            // Returns the number of newline characters plus one, so an empty string counts as one
            // line and a\nb\n counts as three.
            temp = 0;
            foreach (char c in str)
                if (c == '\n')
                    temp++;

            return temp + 1;
        }

        /// <summary>
        /// Only one .cpf file can be chosen. A null or empty (cancelled) result gives "".
        /// </summary>
        public string OpenFileDialogHelper() {
            // Single-selection dialog with no starting directory, filtered to .cpf files.
            var paths = StandaloneFileBrowser.OpenFilePanel(
                "Open File",
                "",
                new ExtensionFilter[]
                {
                    new ExtensionFilter("c-pointer files", "cpf"),
                },
                false
            );

            if (paths == null || paths.Length == 0) return "";

            // Return the selected file path
            return paths[0];
        }

        /// <summary>
        /// Opens a save dialog and writes the whole code area text to the chosen path, returning
        /// one of the Constants save codes. The pause button is marked active and its darkener
        /// refreshed before the dialog opens, and this method does not clear that flag again.
        /// </summary>
        public int SaveFile()
        {
            // Activate the pause button while saving
            isPauseButtonActive = true;
            RefreshPauseButtonDarkenerImage();

            // Define allowed file extensions
            var extensionFilters = new ExtensionFilter[]
            {
                new ExtensionFilter("c-pointer files", "cpf"),
            };

            // Open save file dialog
            string savePath = StandaloneFileBrowser.SaveFilePanel(
                "Save File",
                "",
                "",
                extensionFilters
            );

            // Check if user canceled the dialog
            if (string.IsNullOrEmpty(savePath))
            {
                // A null or empty path means the dialog was cancelled.
                return Constants.SaveCancel;
            }

            // Validate the file path
            if (string.IsNullOrWhiteSpace(savePath))
            {
                // Reached only for paths made solely of whitespace, since empty ones returned
                // above.
                Debug.LogError("Invalid file path.");
                SFBErrorMessage = "Invalid file path";
                return Constants.SaveFailure;
            }

            // Ensure the file has the correct extension
            if (!savePath.EndsWith(".cpf", StringComparison.OrdinalIgnoreCase))
            {
                // The extension check ignores case, so notes.CPF is kept as it is while notes
                // becomes notes.cpf.
                savePath += ".cpf";
            }

            try
            {
                // Write the content to the selected file
                File.WriteAllText(savePath, CodeAreaInputField.text);

                Debug.Log("File saved successfully to: " + savePath);
                // savedFileName changes only after a successful write and holds the name without
                // its folder.
                savedFileName = Path.GetFileName(savePath); // Extract the file name
                Debug.Log("Saved file name: " + savedFileName);

                return Constants.SaveSuccess;
            }
            catch (Exception ex)
            {
                // Log error and return error state
                Debug.LogError("Failed to save file: " + ex.Message);
                // Any write failure, such as a missing folder or denied access, becomes the
                // failure code, with the exception message kept in SFBErrorMessage.
                SFBErrorMessage = ex.Message ?? "";
                return Constants.SaveFailure;
            }
        }





        //returns an array of the current line whereabout of the caret
        public int[] GetCaretPositionedLineNumberAsArray()
        {
            // Walks the text and counts the newlines that end before the caret; the first newline
            // at or after the caret stops the walk. The first element is the 1-based line. The
            // second counts every character of that line up to the next newline or the end, not
            // only those before the caret. Example: text ab\ncd with the caret at 4 gives [2, 2].
            tempLineCount = tempCharCount = 0;

            tempString = CodeAreaInputField.text;

            int[] toRet = new int[2];

            //for each character...
            for (int i = 0; i < tempString.Length; i++)
            {
                if (tempString[i] == '\n')
                {
                    if (CodeAreaInputField.caretPosition <= i)
                        break;
                    else
                    {
                        tempCharCount = 0;
                        tempLineCount++;
                    }
                }
                else
                    tempCharCount++;
            }

            toRet[0] = tempLineCount + 1;
            toRet[1] = tempCharCount;

            return toRet;
        }

        //returns the line of text where the caret is currently stationed
        public int GetCurrentCaretLinePosition()
        {
            tempLineCount = tempCharCount = 0;

            tempString = CodeAreaInputField.text;
            //for each character...
            for (int i = 0; i < tempString.Length; i++)
            {
                if (tempString[i] == '\n')
                {
                    if (CodeAreaInputField.caretPosition <= i)
                        break;
                    else
                    {
                        tempCharCount = 0;
                        tempLineCount++;
                    }
                }
                else
                    tempCharCount++;
            }

            return tempLineCount + 1;
        }

        //gets value back the number of highlighted line
        public int GetCurrentLinearlyHighlightedLineNumber()
        {
            return CurrentLineNumber;
        }

        //sets the current highlighted line at a desired value
        public void SetCurrentLinearlyHighlightedNumber(int line)
        {
            // Values below 1 or above the code area's line count are ignored, and the current line
            // stays.
            CurrentLineNumber = line > GetCurrentLineCount() || line < 1 ? CurrentLineNumber : line;
        }

        //generates highlighted texts for a specified line alone. most complex method EVER! AND AS IT SEEMS, IT WORKS!!!
        public string GenerateHighlightedBasedOnSetLineNumber(string str, string color)
        {
            ret_string = "";

            lineNumberCounter = 1;
            line1Marked = false;

            foreach (char c in str)
            {
                if (lineNumberCounter == CharacterHighlightedLineNumber && CharacterHighlightedLineNumber == 1 && !line1Marked) 
                {
                    line1Marked = true;
                    ret_string += $"<mark={color}>{c}";
                    continue;
                }


                if (c == '\n')
                {
                    lineNumberCounter++;

                    // lineNumberCounter now names the line that begins after this newline, so
                    // target + 1 means the marked line has just ended.
                    if (lineNumberCounter == CharacterHighlightedLineNumber + 1)
                    {
                        //then we should put the subsequent </mark> now
                        ret_string += "</mark>\n";
                        continue;
                    }
                    else
                    if (lineNumberCounter == CharacterHighlightedLineNumber)
                    {
                        //then we should put the <mark> tag on the new line
                        ret_string += "\n<mark=" + color + ">";
                        continue;
                    }
                }

                ret_string += String.Format("{0}", c);
            }

            return ret_string;

        }

        //highlight a value for a deisred line number
        public void SetCharHighlightedLineNumber(int line)
        {
            // Stores the line for the rich-text highlight, opens the syntax and lexical error
            // dialog, and then moves the linear highlight and the scroll to that line.
            CharacterHighlightedLineNumber = line;


            syntaxLexicalErrorDialog.SetActive(true);
            //sets the value by moving the scroll down until thai character is reached
            GoToLineWithoutPlay(line);
        }

        public void SetHighlightOnErroneousLineNumber(int line)
        {
            CharacterHighlightedLineNumber = line;
            GoToLineWithoutPlay(line);
        }

        //highlight previous line
        public void HighlightPrevious()
        {
            if(isPlayButtonActive && !isStopButtonActive) {
                CurrentLineNumber--;
                if (CurrentLineNumber <= 0)
                {
                    CurrentLineNumber++;
                }

                HighlightScrollSyncFixer.FixHighlightScrollSync();
            } else {
                if (UnityEngine.Time.time - lastNonPlayExecutedTime >= executionNonPlayCooldown)
                {
                    CurrentLineNumber--;
                    if (CurrentLineNumber <= 0)
                    {
                        CurrentLineNumber++;
                    }

                    HighlightScrollSyncFixer.FixHighlightScrollSync();
                    lastNonPlayExecutedTime = UnityEngine.Time.time;
                }
                
            }
        }

        //highlight next line
        public void HighlightNext()
        {
            // Mirrors HighlightPrevious downward. The upper bound is the line count of the
            // line-number field, so stepping past the last line leaves the highlight on it.
            if (isPlayButtonActive && !isStopButtonActive)
            {
                CurrentLineNumber++;
                if (CurrentLineNumber > GetNewlineCount(LineNumberInputField.text))
                {
                    CurrentLineNumber--;
                }

                HighlightScrollSyncFixer.FixHighlightScrollSync();
            }
            else
            {
                if (UnityEngine.Time.time - lastNonPlayExecutedTime >= executionNonPlayCooldown)
                {
                    CurrentLineNumber++;
                    if (CurrentLineNumber > GetNewlineCount(LineNumberInputField.text))
                    {
                        CurrentLineNumber--;
                    }

                    HighlightScrollSyncFixer.FixHighlightScrollSync();
                    lastNonPlayExecutedTime = UnityEngine.Time.time;
                }

            }
        }

        //highlight a certain line
        public int HighlightLine(int line)
        {
            // A line past the end of the line-number field becomes 0, the value meaning no linear
            // highlight; smaller values, including 0 and negatives, are kept as given. Returns the
            // value actually set.
            CurrentLineNumber = line > GetNewlineCount(LineNumberInputField.text) ? 0 : line;
            HighlightScrollSyncFixer.FixHighlightScrollSync();
            return CurrentLineNumber;
        }

        /// <summary>
        /// Step sizes, in units of the two-digit hex alpha, for the normal and the slow fade
        /// methods below.
        /// </summary>
        const int IncrementDecrementValue = 8;
        const int SlowIncrementDecrementValue = 3;
        /// <summary>
        /// MinOpacity is never assigned and so stays 0; MaxOpacity is Constants.MaxHexOpacityValue
        /// read as base 16.
        /// </summary>
        int MinOpacity, MaxOpacity = Convert.ToInt32(Constants.MaxHexOpacityValue, 16);

        //decrease the transparency of a color
        public string DecrementHexadecimalValue(string StringedOpacity)
        {
            // Parses a hex alpha, subtracts 8 and formats the result as two lowercase hex digits,
            // giving 00 when the result is 0 or less. Example: 20, which is 32, gives 18, which is
            // 24, while 08 gives 00. Input that is not valid hex makes Convert.ToInt32 throw.
            tempInt = Convert.ToInt32(StringedOpacity, 16);

            if (tempInt - IncrementDecrementValue > MinOpacity)
                return (tempInt - IncrementDecrementValue).ToString("x2");
            else return "00";
        }

        //decrease transparency by a chosen value
        public string DecrementHexadecimalValueUsingCustomValue(string StringedOpacity, int customValue)
        {
            // Same rule as DecrementHexadecimalValue, with the caller's step.
            tempInt = Convert.ToInt32(StringedOpacity, 16);

            if (tempInt - customValue > MinOpacity)
                return (tempInt - customValue).ToString("x2");
            else return "00";
        }

        //decrement a opacity value slowly by a certain value
        public string DecrementHexadecimalValueSlowly(string StringedOpacity)
        {
            // Same rule with a step of 3, so 20 gives 1d.
            tempInt = Convert.ToInt32(StringedOpacity, 16);

            if (tempInt - SlowIncrementDecrementValue > MinOpacity)
                return (tempInt - SlowIncrementDecrementValue).ToString("x2");
            else return "00";
        }

        //increment the transparency of a color
        public string IncrementHexadecimalValue(string StringedOpacity)
        {
            // Adds 8 while the result stays below MaxOpacity; otherwise it returns
            // Constants.MaxHexOpacityValue exactly as stored.
            tempInt = Convert.ToInt32(StringedOpacity, 16);

            if (tempInt + IncrementDecrementValue < MaxOpacity)
                return (tempInt + IncrementDecrementValue).ToString("x2");
            else return Constants.MaxHexOpacityValue;
        }

        //increment an opacity value slowly
        public string IncrementHexadecimalValueSlowly(string StringedOpacity)
        {
            // Same rule with a step of 3.
            tempInt = Convert.ToInt32(StringedOpacity, 16);

            if (tempInt + SlowIncrementDecrementValue < MaxOpacity)
                return (tempInt + SlowIncrementDecrementValue).ToString("x2");
            else return Constants.MaxHexOpacityValue;
        }

        //set currently executed button
        public void SetExecutedButton(string Button)
        {
            ExecutedButton = Button;
        }

        //returns currently executed button
        public string GetExecutedButton()
        {
            return ExecutedButton;
        }

        //getting back highlighted line number to default
        public void ResetCharHighlightedLineNumber()
        {

            // Clearing the number and copying the plain texts into the highlight fields removes
            // any mark tag shown there.
            CharacterHighlightedLineNumber = 0;
            HighlightedLineNumberInputField.text = LineNumberInputField.text;
            HighlightedCodeAreaInputField.text = CodeAreaInputField.text;
        }

        //highlight linear
        public void LinearlyHighlightLine(int line)
        {
            CurrentLineNumber = line;
        }

        //reset highlighted linear to false, as in disabled gotoline
        public void ResetLinearlyHighlightLine()
        {
            CurrentLineNumber = 0;
        }

        //accessors
        public int GetLinearlyHighlightedLineNumber()
        {
            return CurrentLineNumber;
        }

        public int GetCharacterHighlightedLineNumber()
        {
            return CharacterHighlightedLineNumber;
        }

        // Helper function to check if the file is ASCII
        public bool IsAsciiTextFile(string path)
        {
            // Reads the file in 4096-byte chunks and accepts it only if every byte is printable
            // ASCII, 32 to 126, or a tab, line feed or carriage return, so any UTF-8 multibyte
            // character or other control byte fails. An empty file passes. Any exception while
            // opening or reading returns false instead of propagating.
            byte[] buffer = new byte[4096];
            try
            {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    int bytesRead;
                    while ((bytesRead = fs.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        for (int i = 0; i < bytesRead; i++)
                        {
                            byte b = buffer[i];

                            // Check for non-ASCII bytes
                            if (b < 32 && b != 9 && b != 10 && b != 13) // Allow tab (9), newline (10), and return (13)
                                return false;
                            if (b > 126) // Non-printable ASCII characters beyond 126
                                return false;
                        }
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }


        public bool CheckNewlineCompatibility(string str)
        {
            // Splits on line feeds only, so in a file with Windows line endings each carriage
            // return counts toward a line's length. Returns false at the first line longer than
            // Constants.CodesAreaCharLimit; an empty string is one empty line and passes.
            string[] stringArray = str.Split('\n');
            foreach (string s in stringArray)
            {
                if (s.Length > Constants.CodesAreaCharLimit)
                    return false;
            }

            return true;
        }

        public string loadedText;

        /// <summary>
        /// Read by ShowConfirmationDialog to decide whether shouldStillPause is cleared.
        /// </summary>
        public bool isFromLoadFile = false;

        //select a file using the standalone file browser and get its text
        public string SelectFileAndGetText()
        {
            // Returns one of four things: a fixed marker string when the dialog is cancelled,
            // Constants.InvalidFile when the content fails IsAsciiTextFile,
            // Constants.WarningFileCharacterLimit when a line is too long, or the file's text.
            // SFBErrorMessage is set for the two error codes.
            string path = OpenFileDialogHelper();

            if(String.IsNullOrEmpty(path)) {
                return "4sP7l9aK2hW8bX0nY3gR6vI1qU5fC2mT9jH4eD7oL8pZ5yN2xG1";
            }

            if (!IsAsciiTextFile(path))
            {
                SFBErrorMessage = "File is not a valid ASCII text file.";
                return Constants.InvalidFile;
            }

            loadedFileName = System.IO.Path.GetFileName(path); // Extracts only the file name, for notification de details

            //detection to call for new file or not
            loadedNewFile = true;

            // loadedFileName and loadedNewFile are already set at this point and the text is
            // cached in cachedLoadText, so a caller handling the warning can still go on with this
            // file.
            cachedLoadText = System.IO.File.ReadAllText(path);
            if (!CheckNewlineCompatibility(cachedLoadText))
            {
                SFBErrorMessage = "File contains lines longer than 17 characters. Continue to proceed?";
                return Constants.WarningFileCharacterLimit;
            }

            //if valid, then we can just straight up return the text in the file
            loadedFileName = System.IO.Path.GetFileName(path); // Extracts only the file name
            loadedNewFile = true;
            
            // The file is read a second time for the return value rather than returning
            // cachedLoadText.
            return System.IO.File.ReadAllText(path);
        }


        //notification issuer is the only one out of the line verifying instances that pertinently relies on the storage of a reference, for now, everything is static
        public bool GetIsNotificationTextClickable()
        {
            return isNotificationTextClickable;
        }

        public void SetIsNotificationTextClickable(bool value)
        {
            isNotificationTextClickable = value;
        }


        //getting verification list
        List<string[]> getInputLexemeVerificationList(string str)
        {
            // Each item from the lexeme analyzer is treated as an array of at least three strings:
            // a status where f marks a lexical failure, the line's code, and a case or error
            // label; the log below relies on that shape.
            UnityEngine.Debug.Log("Performing lexeme analysis on items: " + str);
            List<string[]> result = this.LexemeAnalyzer.PerformLexicalAnalysis(str);
            UnityEngine.Debug.Log($"Performing lexeme analysis on items DONE with result {result}, details below.");

            for (int i = 0; i < result.Count; i++)
            {
                UnityEngine.Debug.Log($"Lexeme analysis item {i}: [{result[i][0]}, {result[i][1]}, {result[i][2]}]");
            }

            return result;
        }

        //processing codes
        string ProcessSyntacticalAnalyzerOnString(string[] StrInfo)
        {

            // Passes the three entries of one lexeme item to the syntax analyzer and returns its
            // result string, which PerformLexemeAndSyntaxAnalysis checks against validSyntaxTypes.
            return this.SyntaxAnalyzer.PerformSyntaxAnalysis(StrInfo[0], StrInfo[1], StrInfo[2]);
        }

        //reset go to line button
        public void ResetGoToLineInputText()
        {
            GoToLineInputField.text = "";
        }

        private CodeInterpreter currentCodeInterpreter;
        //standard verification and execution of code
        public void SetCodeInterpreter(CodeInterpreter currentCodeInterpreter)
        {
            this.currentCodeInterpreter = currentCodeInterpreter;
        }

        public string activePPSButton = "";

        /// <summary>
        /// Updates the play, pause and stop flags for the named button, then repaints the play and
        /// pause darkeners; the stop darkener is not touched. Play toggles and clears stop, and
        /// turning play off also turns pause off. Pause toggles only while play is on and is forced
        /// off otherwise. Stop turns play and pause off, sets stop, marks the stop button
        /// highlighted and clears the play handler's coroutine flag. Example: with play and pause
        /// on, pressing Play leaves both off.
        /// </summary>
        public void SetActivePPSButton(string activePPSButton)
        {
            this.activePPSButton = activePPSButton;

            switch (activePPSButton)
            {
                case "Play Button":
                    isPlayButtonActive = !isPlayButtonActive;
                    isStopButtonActive = false;
                    isPauseButtonActive = isPlayButtonActive ? isPauseButtonActive : false;
                    break;
                case "Pause Button":
                    isPauseButtonActive = isPlayButtonActive ? !isPauseButtonActive : false;
                    break;
                case "Stop Button":
                    isPlayButtonActive = false;
                    isPauseButtonActive = false;
                    isStopButtonActive = true;
                    SetNonPPSButtonActive("Stop Button");
                    playButtonHandler.isMainCoroutingRunning = false;
                    break;
            }

            PlayDarkenerImage.color = isPlayButtonActive ? highlightedColor : normalColor;
            PauseDarkenerImage.color = isPauseButtonActive ? highlightedColor : normalColor;
        }

        /// <summary>
        /// Repaints only the pause darkener from isPauseButtonActive; SaveFile uses it after
        /// forcing pause on.
        /// </summary>
        public void RefreshPauseButtonDarkenerImage() {
            PauseDarkenerImage.color = isPauseButtonActive ? highlightedColor : normalColor;
        }

        /// <summary>
        /// Returns all three darkeners to transparent and the flags to the idle state: play off,
        /// pause off, stop on.
        /// </summary>
        public void ResetActivePPSButtons()
        {
            PauseDarkenerImage.color = normalColor;
            StopDarkenerImage.color = normalColor;
            PlayDarkenerImage.color = normalColor;

            isPlayButtonActive = false;
            isPauseButtonActive = false;
            isStopButtonActive = true;
        }

        //mutators for buttons' darkener
        public Color ChangeColorOpacity(Color color, float newOpacity){
                    return new Color(color.r, color.g, color.b, newOpacity);
        }

        //shortcut method for calling lexeme + syntax analyzer at once
        public Tuple<bool, bool, List<string>, List<string>, string, int, string> PerformLexemeAndSyntaxAnalysis(string str)
        {

            // Runs lexical analysis over the whole text, then syntax analysis item by item in
            // order, stopping at the first failing item. The tuple holds: lexical ok, syntax ok,
            // codes per line, syntax types per line, error label, 1-based failing item number or
            // -1, and the failing code. A lexical failure returns false, false with the item's
            // case as the label; a syntax failure returns true, false with the analyzer result.
            // Only full success returns the two filled lists and an empty label.
            tempInt = 0;

            //codes and codeTypes list <-- 1-to-1 to match with UnityVerificationList and VerificationList
            CodesPerLine = new List<string>(); 
            
            CodeTypesPerLine = new List<string>();

            //verification list receives the codes list of lexemes as their basis on moving on to syntax analysis
            List<string[]> UnityVerificationList = getInputLexemeVerificationList(str);

            //peform code operations
            foreach (string[] StrInfo in UnityVerificationList)
            {
                // tempInt is the 1-based position of the current item and becomes the line number
                // reported on failure.
                tempInt++;

                // The code is recorded before the checks, so on failure CodesPerLine also holds
                // the failing line, although the returned lists are the shared empty one.
                CodesPerLine.Add(StrInfo[1]);

                //verify lexical syntax
                if (StrInfo[0] == "f")
                {
                    MonoBehaviour.print("ERROR FOUND! ERROR FOUND! ERROR FOUND! ERROR FOUND! ERROR FOUND! ERROR FOUND! ERROR FOUND! ERROR FOUND! ERROR FOUND! ERROR FOUND! ERROR FOUND! ");

                    MonoBehaviour.print("Error on item description:\n" + (StrInfo[0][0] == 't').ToString() + '\t' + '|' + '\t' + StrInfo[1] + '\t' + "Case: " + StrInfo[2]);

                    errorString = (StrInfo[1]);
                    hasLexicalOrSyntacticalError = true;

                    //the syntacticalVerified bool is false since error in lexical analysis
                    return Tuple.Create<bool, bool, List<string>, List<string>, string, int, string>(false, false, emptyListString, emptyListString, StrInfo[2], tempInt, StrInfo[1]);

                }

                //get back syntactical info from pop-out-ed stuff, verification will be devised afterwards
                syntacticalAnalysisResult = ProcessSyntacticalAnalyzerOnString(StrInfo);

                //apply syntactical analysis' results
                CodeTypesPerLine.Add(syntacticalAnalysisResult);
                
                //if syntacticalResult is an SUCCESS string, which means all is good, we just proceed:
                if (!validSyntaxTypes.Contains(syntacticalAnalysisResult))
                {
                    errorLabel = syntacticalAnalysisResult;

                    hasLexicalOrSyntacticalError = true;

                    //there is a syntactical error. we set the note on console the result and the status, then ignore code
                    UnityEngine.Debug.Log($"A syntactically incorrect line has been found.\nERROR CODE {errorLabel} on line {tempInt}: statement '{StrInfo[1]}'.");

                    return Tuple.Create<bool, bool, List<string>, List<string>, string, int, string>(true, false, emptyListString, emptyListString, errorLabel, tempInt, StrInfo[1]);
                }
            }

            //if we get here, then all is good to pop
            hasLexicalOrSyntacticalError = false;

            return Tuple.Create<bool, bool, List<string>, List<string>, string, int, string>(true, true, CodesPerLine, CodeTypesPerLine, "", -1, "");

        }

        /// <summary>
        /// Same analysis as the string overload, run on the current code area text.
        /// </summary>
        public Tuple<bool, bool, List<string>, List<string>, string, int, string> PerformLexemeAndSyntaxAnalysis()
        {

            tempInt = 0;

            //codes and codeTypes list <-- 1-to-1 to match with UnityVerificationList and VerificationList
            CodesPerLine = new List<string>(); 
            
            CodeTypesPerLine = new List<string>();

            //verification list receives the codes list of lexemes as their basis on moving on to syntax analysis
            List<string[]> UnityVerificationList = getInputLexemeVerificationList(CodeAreaInputField.text);

            //peform code operations
            foreach (string[] StrInfo in UnityVerificationList)
            {
                tempInt++;

                CodesPerLine.Add(StrInfo[1]);

                //verify lexical syntax
                if (StrInfo[0] == "f")
                {
                    MonoBehaviour.print("ERROR FOUND! ERROR FOUND! ERROR FOUND! ERROR FOUND! ERROR FOUND! ERROR FOUND! ERROR FOUND! ERROR FOUND! ERROR FOUND! ERROR FOUND! ERROR FOUND! ");

                    MonoBehaviour.print("Error on item description:\n" + (StrInfo[0][0] == 't').ToString() + '\t' + '|' + '\t' + StrInfo[1] + '\t' + "Case: " + StrInfo[2]);

                    errorString = (StrInfo[1]);
                    hasLexicalOrSyntacticalError = true;

                    //the syntacticalVerified bool is false since error in lexical analysis
                    return Tuple.Create<bool, bool, List<string>, List<string>, string, int, string>(false, false, emptyListString, emptyListString, StrInfo[2], tempInt, StrInfo[1]);

                }

                //get back syntactical info from pop-out-ed stuff, verification will be devised afterwards
                syntacticalAnalysisResult = ProcessSyntacticalAnalyzerOnString(StrInfo);

                //apply syntactical analysis' results
                CodeTypesPerLine.Add(syntacticalAnalysisResult);
                
                //if syntacticalResult is an SUCCESS string, which means all is good, we just proceed:
                if (!validSyntaxTypes.Contains(syntacticalAnalysisResult))
                {
                    errorLabel = syntacticalAnalysisResult;

                    hasLexicalOrSyntacticalError = true;

                    //the syntacticalVerification bool is true, the syntacticalResult is the error code, and the rest is empty
                    return Tuple.Create<bool, bool, List<string>, List<string>, string, int, string>(true, false, emptyListString, emptyListString, errorLabel, tempInt, StrInfo[1]);
                }
            }

            //if we get here, then all is good to pop
            hasLexicalOrSyntacticalError = false;

            return Tuple.Create<bool, bool, List<string>, List<string>, string, int, string>(true, true, CodesPerLine, CodeTypesPerLine, "", -1, "");

        }

        //reference piece of mind!
        public CodeInterpreter PerformCodeExecution(Tuple<bool, bool, List<string>, List<string>, string, int, string> LexemeAndSyntacticalResult)
        {
            // Runs interpretation on the component fetched in Start and returns that same
            // component so the caller can read its executor.
            codeInterpreter.PerformCodeInterpretation(LexemeAndSyntacticalResult);

            return codeInterpreter;
        }

        //removes any whitespaces on a string
        public string RemoveWhitespaces(string str)
        {
            // Drops spaces, line feeds, tabs and carriage returns and keeps every other character
            // in order, so a space, a, space, b and a newline become ab.
            string ret = "";

            foreach (char c in str)
            {
                switch (c)
                {
                    case ' ':
                    case '\n':
                    case '\t':
                    case '\r':
                        continue;
                    default:
                        ret += c;
                        break;
                }
            }

            return ret;
        }

        //clears the log of the console
        public void ClearLog()
        {
        }

        //Perform lexeme -> syntactical -> pointer analysis and visualization on a text (string)
        public (bool, Tuple<bool, bool, List<string>, List<string>, string, int, string>, bool, CodeInterpreter) ExecuteString(string str)
        {
            //clean up log
            ClearLog();

            //retrieve info from the analysis
            var ret = PerformLexemeAndSyntaxAnalysis(str);

            //there is an error from lexical and syntactical analysis. no need to progress and just return
            if (!ret.Item1 || !ret.Item2)
            {

                // Failure path: the error line gets the rich-text highlight and the notification
                // shows the line and the error label. Nothing is interpreted, and the returned
                // tuple is false, the analysis, false and null.
                MonoBehaviour.print($"[Line {ret.Item6}] An error has been found in the lexical or syntactical level. [Expand for details]\nERROR CODE {ret.Item5} on line {ret.Item6}: statement '{ret.Item7}'.");

                //set newline highlight functional for click, also
                SetHighlightOnErroneousLineNumber(ret.Item6);

                ChangeNotificationFieldText(string.Format("<color={0}>[</color>line {1}<color={2}>]</color>: <color={3}>ERROR CODE </color>'<color={4}>{5}</color>'",
                    Constants.SystemBracketColor,
                    ret.Item6,
                    Constants.SystemBracketColor,
                    Constants.ErrorNotificationColor,
                    Constants.ErrorColor,
                    ret.Item5));
                
                hasLexicalOrSyntacticalError = true;
                return (ret.Item1 && ret.Item2, ret, false, null);
            }

            //if it pertains, perform code interpretation based on the imparted code lists and then check whether that checks
            codeInterpreter.PerformCodeInterpretation(ret);

            // On success the tuple is true, the analysis, the executor's success flag and the
            // interpreter. Unlike the parameterless overload, this one leaves currentStateCount
            // and the notification text unchanged on success.
            MonoBehaviour.print("");

            MonoBehaviour.print(codeInterpreter.CodeExecutor.success ? "success" : "failure");
            if (!codeInterpreter.CodeExecutor.success)
                MonoBehaviour.print("error code '" + codeInterpreter.CodeExecutor.notification + "'");

            //sudo report
            codeInterpreter.PrintReport(); //logs each state :D (adventure!) nice little feature for debugging now that I actually found a use for it!

            //return appropriate values for caller
            return (true, ret, codeInterpreter.CodeExecutor.success, codeInterpreter);
        }

        /// <summary>
        /// -1 until a run ends. ExecuteString() sets it to the failing line on an analysis error,
        /// or to the number of recorded interpreter states after interpretation.
        /// </summary>
        public int currentStateCount = -1;

        //Perform lexeme -> syntactical -> pointer analysis and visualization on a text (string)
        public (bool, Tuple<bool, bool, List<string>, List<string>, string, int, string>, bool, CodeInterpreter) ExecuteString()
        {
            // Runs the code area text through analysis and interpretation and drives the interface
            // from the outcome; the state count is reset first so it never carries over from an
            // earlier run.
            currentStateCount = -1;

            ClearLog();

            var ret = PerformLexemeAndSyntaxAnalysis(CodeAreaInputField.text);

            if (!ret.Item1 || !ret.Item2)
            {

                // On an analysis error the go-to-line button is run for the failing line both
                // before and after the rich-text highlight moves there. The notification then
                // shows the error message, the error dialog opens, and stop is forced with false
                // as its notification argument.
                MonoBehaviour.print($"An error has been found in the lexical or syntactical level.\nERROR CODE {ret.Item5} on line {ret.Item6}: statement '{ret.Item7}'.");
                
                //Update state count at this point :D!
                currentStateCount = ret.Item6;

                //emulate oncliick go to line
                EffectivelyExecuteGoToLineButton(ret.Item6);

                //set newline highlight functional for click, also
                SetHighlightOnErroneousLineNumber(ret.Item6);

                EffectivelyExecuteGoToLineButton(ret.Item6);

                ChangeNotificationFieldText(string.Format("<color={0}>[</color>line {1}<color={2}>]</color> <color={3}>Invalid line!</color> <color={4}><u>Check this git</u></color>, <color={5}><u>load sample codes</u></color>, or<color={6}> <u>check user manual</u></color>."
                , Constants.SystemBracketColor
                , ret.Item6
                , Constants.SystemBracketColor
                , Constants.ErrorNotificationColor
                , Constants.HTMLHREFColor
                , Constants.SystemBracketColor
                , Constants.SystemBracketColor));


                CharacterHighlightedLineNumber = ret.Item6;
                
                syntaxLexicalErrorDialog.SetActive(true);
                
                stopButtonHandler.ForceExecute(false);

                hasLexicalOrSyntacticalError = true;
                return (ret.Item1 && ret.Item2, ret, false, null);
            }

            //if it pertains, perform code interpretation based on the imparted code lists and then check whether that checks
            codeInterpreter.PerformCodeInterpretation(ret);

            MonoBehaviour.print("\n");

            MonoBehaviour.print(codeInterpreter.CodeExecutor.success ? "success" : "failure");

            
            // On success the notification says no error was found; otherwise it shows a warning
            // with the executor's state count as the line and its notification text.
            if (codeInterpreter.CodeExecutor.success)
            {
                ChangeNotificationFieldText("SYS: <color=" + Constants.CorrectColor + ">No error found.</color>");
            }
            else
            {

                ChangeNotificationFieldText(string.Format("<color={0}>WARNING. line {1}: {2}.</color>"
                , Constants.WarningColor
                , codeInterpreter.CodeExecutor.stateCount
                , codeInterpreter.CodeExecutor.notification));   
            }


            //sudo report
            codeInterpreter.PrintReport(); //logs each state :D (adventure!) nice little feature for debugging now that I actually found a use for it!

            //Update state count at this point :D!
            currentStateCount = codeInterpreter.CodeExecutor.stateList.Count();
            // currentStateCount now equals the number of states the executor recorded.
            UnityEngine.Debug.Log($"Apparently, current state count: {currentStateCount}");

            //return appropriate values for caller
            return (true, ret, codeInterpreter.CodeExecutor.success, codeInterpreter);
            
        }

        //wrapper for changing notification text
        public void ChangeNotificationFieldText(string notification)
        {
            notificationInputField.text = notification;
        }

        //decrement darkness
        public void DecrementImageAlphaValue(Image image, float FadingRate) {

            // Lowers alpha by FadingRate, clamped to 0..1, but only while alpha is above 0; for
            // example 0.5 with a rate of 0.2 becomes 0.3, and 0.1 becomes 0.
            if (image.color.a > 0)
            {
                Color tempColor = image.color;
                tempColor.a = Mathf.Clamp01(tempColor.a - (FadingRate));
                image.color = tempColor;
            }

        }

        //reset darkness
        public void ResetImageAlphaValue(Image image)
        {
            // 0.5 matches the alpha of the highlighted darkener color set in Start.
            Color tempColor = image.color;
            tempColor.a = 0.5f; //graphic constant
            image.color = tempColor;

        }

        //set non ppsbutton inactive
        public void SetNonPPSButtonInactive(string ButtonName)
        {
            // Clears the flag that matches the button name; Next and Previous share one case that
            // empties activeArrowButton, and unknown names only print a message.
            switch (ButtonName) {
                case "Next Button":
                case "Previous Button":
                    activeArrowButton = "";
                    break;
                case "Load Custom File Button":
                    isLCFAButtonctive = false;
                    break;
                case "Load Preset File Button":
                    isLPFButtonActive = false;
                    break;
                case "Save to File Button":
                    isSTFButtonActive = false;
                    break;
                case "Credits Button":
                    isCButtonActive = false;
                    break;
                case "Stop Button":
                    isStopButtonHighlighted = false;
                    break;
                case "Previous Slide Button":
                    isPreviousSlideButtonActive = false;
                    break;
                case "Next Slide Button":
                    isNextSlideButtonActive = false;
                    break;
                default:
                    print("NOT FOUND!");
                    break;
            }

        }

        //reset code area
        public void ResetCodeArea()
        {
            // Forces stop with its notification argument set to true, then resets the highlight
            // scroll sync.
            stopButtonHandler.ForceExecute(true);

            HighlightScrollSyncFixer.ResetHighlightScrollSync();

        }

        //horizontal scroll reset (voluntarily)
        public void ResetHighlightScrollSync() {
            HighlightScrollSyncFixer.ResetHighlightScrollSync();
        }
        //set non ppsbutton active
        public void SetNonPPSButtonActive(string ButtonName)
        {
            // Sets the flag for the named button; Next and Previous also record the name in
            // activeArrowButton. Unknown names are ignored without a message, unlike in
            // SetNonPPSButtonInactive.
            switch (ButtonName)
            {
                case "Next Button":
                    activeArrowButton = ButtonName;
                    isNextButtonActive = true;
                    break;
                case "Previous Button":
                    activeArrowButton = ButtonName;
                    isPrevButtonActive = true;
                    break;
                case "Load Custom File Button":
                    isLCFAButtonctive = true;
                    break;
                case "Go To Line Button":
                    isGTLAButtonActive = true;
                    break;
                case "Load Preset File Button":
                    isLPFButtonActive = true;
                    break;
                case "Save to File Button":
                    isSTFButtonActive = true;
                    break;
                case "Credits Button":
                    isCButtonActive = true;
                    break;
                case "Stop Button":
                    isStopButtonHighlighted = true;
                    break;
                case "Previous Slide Button":
                    isPreviousSlideButtonActive = true;
                    break;
                case "Next Slide Button":
                    isNextSlideButtonActive = true;
                    break;
            }
        }


        //create a deep memory copy of <T> type object passed
        public static T CreateDeepMemoryCopy<T>(T objectToCopy)
        {
           // Serialize and Deserialize the object to create a deep copy

            using (var memoryStream = new MemoryStream())
            {
                // Serializes the whole object graph into memory, rewinds the stream and
                // deserializes it, so the copy has its own instances of every serialized object.
                // Every type in the graph must be marked serializable, or BinaryFormatter throws a
                // SerializationException.
                var formatter = new BinaryFormatter();
                formatter.Serialize(memoryStream, objectToCopy); // serialize creates deep copy
                memoryStream.Seek(0, SeekOrigin.Begin);
                return (T)formatter.Deserialize(memoryStream); // from deep copy retrieve pointer to copied object
            }

        }

        //perhaps be an external file
        public bool GetCodesAreaInteractable()
        {
            return codesAreaTMPInputField.interactable;
        }

        /// <summary>
        /// Scene objects holding the per-level variable counters; Start reads a TMP_InputField from
        /// each into variableCounterTMPInputField.
        /// </summary>
        public GameObject Level0VariableCounterObject,
                          Level1VariableCounterObject,
                          Level2VariableCounterObject,
                          Level3VariableCounterObject;


        private TMP_InputField[] variableCounterTMPInputField;
        /// <summary>
        /// Rewrites all four counters as count out of Constants.MaxVariablesPerLevel, using each
        /// level's regular node count. Levels flagged in hasVariableOverflowArray use the warning
        /// color and are stored in overflowedLevelLayer, so the highest flagged index wins. The
        /// array needs at least four entries. Example: flags false, true, true, false leave
        /// overflowedLevelLayer at 2.
        /// </summary>
        public void SetDisplayedVariableCounter(bool[] hasVariableOverflowArray) {

            for (int i = 0; i < 4; i++) {

                //In this case, we should color the appropriate TMP text input field object
                if (hasVariableOverflowArray[i])
                {
                    variableCounterTMPInputField[i].text = string.Format("<color={0}>{1}/{2}</color>", Constants.WarningColor, nodesList[i].Count, Constants.MaxVariablesPerLevel);
                    overflowedLevelLayer = i;
                }
                else
                {
                    variableCounterTMPInputField[i].text = string.Format("<color=#ffffff>{0}/{1}</color>", nodesList[i].Count, Constants.MaxVariablesPerLevel);
                }
            }
        }

        //pressing next on non-pps execute GTLB
        public void SetNextAnimation()
        {

            // Both arrow steps are forwarded to the play button handler.
            playButtonHandler.SetNextAnimation();
        }
        
        //pressing previous on non-pps execute GTLB
        public void SetPreviousAnimation()
        {
            playButtonHandler.SetPreviousAnimation();

        }


        //highlight a level layer based on the state
        public void HighlightLevelLayer(int level, string state)
        {
            

            // Maps a state string to a color on that level's updater. The invisible and correct
            // constants and the literals LHS and RHS each have their own color, and any other
            // string, including null, gets the erroneous color.
            if (state == Constants.StateInvisible)
            {
                levelLayerHighlightUpdaters[level].SetInvisibleColor();
            }
            else
            if (state == "LHS")
            {
                levelLayerHighlightUpdaters[level].SetActiveColorLHS();

            }
            else if (state == "RHS")
            {
                levelLayerHighlightUpdaters[level].SetActiveColorRHS();
            }
            else if (state == Constants.StateCorrect)
            {
                levelLayerHighlightUpdaters[level].SetCorrectColor();
            }
            else
            {
                levelLayerHighlightUpdaters[level].SetErroneousColor(); 
            }


        }

        //reset all level layer highlights
        public void ResetHighlightLevelLayers()
        {
            for (int level = 0; level < levelLayerHighlightUpdaters.Length; level++) {
                levelLayerHighlightUpdaters[level].SetInvisibleColor();
            }
                

        }

        public void PerformNotificationHighlightFix() { 
            // Net effect: the flag ends up false only while play runs unpaused with stop inactive,
            // and true in every other case.
            isFromNotificationHighlight = !isPlayButtonActive;

            if (isPlayButtonActive && !isPauseButtonActive && !isStopButtonActive)
            {
                SetIsFromNotificationHighlight(false);
            }
            else
            {
                SetIsFromNotificationHighlight(true);
            }
        }

        public void GoToLineDuringPlay(int line) { 
            playButtonHandler.GoToLineDuringPlay(line);
        }


        public int GetVariableOverflowLevelLayer() {

            // Reads the overflow flags of the latest executor state only and returns the lowest
            // level that overflowed, or -1 when none did.
            int current = codeInterpreter.CodeExecutor.stateList.Count();

            for (int i = 0; i < 4; i++) {
                if (codeInterpreter.CodeExecutor.stateList[current - 1].levels[i].hasVariableOverflow) return i;
            }

            return -1;
        }

        public void EndPlayErrorWarningDialog() { 
            playErrorDialog.SetActive(false);
            playWarningDialog.SetActive(false);
        }

        public void SetPlayErrorDialog(int line)
        {
            // The dialogs' text fields are found once, through the child path Text then Text
            // (Main), and then cached.
            if(playErrorDialogInputField == null) {
                playErrorDialogInputField = playErrorDialog.transform.Find("Text").transform.Find("Text (Main)").GetComponent<TMP_InputField>();
            }
            if (playWarningDialogInputField == null) {
                playWarningDialogInputField = playWarningDialog.transform.Find("Text").transform.Find("Text (Main)").GetComponent<TMP_InputField>();
            }

            // The max-variable error shows the warning dialog with the level from
            // GetVariableOverflowLevelLayer, and every other error code shows the error dialog.
            // Exactly one of the two ends up visible, and the line is recorded in
            // highlightedErroneousLine.
            if (codeInterpreter.CodeExecutor.errorCode == Constants.MaxVariableCountReachedError) {
                playWarningDialogInputField.text = string.Format("<color=#ff1414ff>WARNING: Max level-{0} variable limit surpassed! (line {1})</color>", GetVariableOverflowLevelLayer(), line);
                playErrorDialog.SetActive(false);
                playWarningDialog.SetActive(true);
            }
            else {
                playErrorDialogInputField.text = string.Format("<color=#ff1414ff>WARNING: Error detected at line {0}.</color>", line);
                playErrorDialog.SetActive(true);
                playWarningDialog.SetActive(false);
            }


            highlightedErroneousLine = line;
        }

        public void ResetWarningLineHighlight() { 
            highlightedErroneousLine = -1;
        }

        public void HidePlayErrorDialog() { 
            playErrorDialog.SetActive(false);
        }

        public int GetCurrentMaxLevelLayer() {

            // Counts the levels that hold at least one BNP node rather than finding the highest
            // such level; nodes on levels 1 and 3 give 2.
            int counter = 0;

            for (int i = 0; i < 4; i++) { 
                if(BNPNodesList[i].Count > 0) {
                    counter++;
                }
            }

            return counter;
        }

        public void MinimizeWindow() {
            MainStageWindowHandler.Minimize();
        }

        public void CloseWindow() {
            MainStageWindowHandler.Close();
        }

        /// <summary>
        /// Shows the load window and starts the repeated node reset.
        /// </summary>
        public void ShowFileLoadDialog() { 
            loadSuccessWindow.SetActive(true);
            ResetNodesUntilPlayStopped();
        }

        IEnumerator ResetNodesUntilPlayStoppedHelper()
        {
            // Calls ResetNodes ten times at 0.1-second intervals, the first at once and the last
            // about 0.9 seconds later, so nodes created during that span are cleared as well.
            int counter = 0;

            while (counter < 10)
            {
                ResetNodes();
                counter++;
                yield return new WaitForSeconds(0.1f);
            }

                
        }

        //wrapper for resetnodesuntilplaystoppedhelper
        public void ResetNodesUntilPlayStopped()
        {
            // Each call starts an independent coroutine; a new call does not cancel earlier ones.
            StartCoroutine(ResetNodesUntilPlayStoppedHelper());
        }
        
        /// <summary>
        /// Loads a sample program by name from PresetFileLibrary.file and runs the full load
        /// sequence: stop and scroll reset, node reset, new code text, empty go-to-line field, idle
        /// buttons, analysis and interpretation, line-number repair, no linear highlight, sample
        /// window closed, and then the load window. ShowFileLoadDialog and the last call together
        /// start two reset coroutines, which run side by side.
        /// </summary>
        public void LoadPresetFile(string fileName)
        {

            // This local lookup shadows the NewlineManagerScript field found in Start.
            LineNumberTextManager NewlineManagerScript = GameObject.FindWithTag("Newline InputField").GetComponent<LineNumberTextManager>();
            //last loaded file name
            loadedFileName = fileName;

            string text = PresetFileLibrary.file[fileName];

            loadedNewFile = true;

            //attempt to reset
            ResetCodeArea();
            ResetNodes();

            CodeAreaInputField.text = text;

            ResetGoToLineInputText();

            ResetActivePPSButtons();

            //perform visualization on that new text
            ExecuteString(text);
           
            NewlineManagerScript.FixLineNumbers();
            ResetLinearlyHighlightLine();

            sampleCodesWindow.SetActive(false);

            ShowFileLoadDialog();
            ResetNodesUntilPlayStopped();
        }

        //verify if play button has completed playing once. used for stop functionality
        public bool GetHasPlayFinishedOnce() {
            return playButtonHandler.GetHasFinishedOnce();
        }

        public void GoToLineWithoutPlay(int line)
        {
            // Moves the linear highlight to the line and resyncs scrolling without touching play
            // state; an out-of-range line keeps the old highlight but still sets both flags.
            SetIsFromNotificationHighlight(true);

            SetCurrentLinearlyHighlightedNumber(line);

            HighlightScrollSyncFixer.FixHighlightScrollSync();

            GoToLineClicked = true;
        }

        public void EffectivelyExecuteGoToLineButton(int line) {

            // Lines of 0 or less are ignored; otherwise the number is written into the go-to-line
            // field before the button handler's Execute runs.
            if(line > 0) { 
                GoToLineInputField.text = string.Format("{0}", line);
                goToLineButtonHandler.Execute();
            }
                

        }

        public void CharacterlyHighlightLine(int line, string str, string color)
        {

            // The line has to be stored first, because GenerateHighlightedBasedOnSetLineNumber
            // reads CharacterHighlightedLineNumber.
            CharacterHighlightedLineNumber = line;

            HighlightedCodeAreaInputField.text = GenerateHighlightedBasedOnSetLineNumber(str, color);
        }

        //appends a newline character at the very end
        public void AddOneNewlineCharacterToCodesArea()
        {
            // Adds a trailing newline only to non-empty text that does not already end with one;
            // empty text stays empty.
            string text = CodeAreaInputField.text;
            if (text.Length > 0 && text[text.Length - 1] != '\n')
            {
                CodeAreaInputField.text += "\n";
            }
        }

        public void RemoveOneNewLineCharacterFromCodesArea()
        {
            //if not null codes area
            if (CodeAreaInputField.text.Length > 0)
            {
                // Drops the last character only when the text is non-empty and that character is
                // not a newline; text ending in a newline is left as it is.
                string text = CodeAreaInputField.text;
                if (text[text.Length - 1] != '\n')
                {
                    CodeAreaInputField.text = CodeAreaInputField.text.Substring(0, CodeAreaInputField.text.Length - 1);
                }
            }
        }

        //automatic execution of any function without user input, solely because we do not have access to execute any private function through external assignment
        public void EffectivelyExecuteStopButton(bool shouldChangeNotification = true)
        {
            stopButtonHandler.ForceExecute(shouldChangeNotification);
        }

        public void EffectivelyExecutePauseButton()
        {
            pauseButtonHandler?.Execute();
        }

        public void FixLineNumbers() {
            NewlineManagerScript.FixLineNumbers();
        }

        /// <summary>
        /// Replaces the given window with the load confirmation dialog.
        /// </summary>
        public void SwitchToConfirmationDialog(GameObject previousWindow) { 
            
            previousWindow.SetActive(false);
            loadConfirmationDialog.SetActive(true);


        }
        
        public void ShowConfirmationDialog() {
            // shouldStillPause is cleared only when the dialog was not opened from a file load.
            loadConfirmationDialog.SetActive(true);
            
            if(!isFromLoadFile)
                shouldStillPause = false;
        }

        public void EffectivelyExecuteLoadButton()
        {
            loadCustomFileButtonHandler.EffectivelyExecuteLoadButton();
        }

        /// <summary>
        /// Turns both sides off and sets both colors to Constants.InvisibleColor.
        /// </summary>
        public void ResetHSHighlights() { 
            HSHighlights[0] = false;
            HSHighlights[1] = false;
            HSHighlightColor[0] = Constants.InvisibleColor;
            HSHighlightColor[1] = Constants.InvisibleColor;
        }
        public void HighlightLHS(string hexColor)
        {
            HSHighlights[0] = true;
            HSHighlights[1] = false;
            HSHighlightColor[0] = hexColor;
            HSHighlightColor[1] = Constants.InvisibleColor;
        }

        public void HighlightRHS(string hexColor)
        {
            HSHighlights[0] = false;
            HSHighlights[1] = true;
            HSHighlightColor[0] = Constants.InvisibleColor;
            HSHighlightColor[1] = hexColor;
        }

        /// <summary>
        /// Highlights both sides, the first color on the left-hand side and the second on the
        /// right-hand side.
        /// </summary>
        public void HighlightHS(string hexColor1, string hexColor2)
        {
            HSHighlights[0] = true;
            HSHighlights[1] = true;
            HSHighlightColor[0] = hexColor1;
            HSHighlightColor[1] = hexColor2;
        }

        public void FixHighlightScrollSync() {
            HighlightScrollSyncFixer.FixHighlightScrollSync();
        }

        public void ForcePerformCharacterCountCheck() { 
            NotificationManager.ForcePerformCharacterCountCheck();
        }

        public void HideNonTerminalWindows() { 
            // Every entry of nonTerminalWindows must be assigned, since each one is deactivated
            // without a null check.
            foreach(GameObject g in nonTerminalWindows) {
                g.SetActive(false);
            }
        }

        public void ShowSyntaxLexicalErrorDialog() {
            syntaxLexicalErrorDialog.SetActive(true);
        }
    }
}
