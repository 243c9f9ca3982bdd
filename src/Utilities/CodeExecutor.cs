using System.Collections.Generic;
using System;
using UnityEngine;
using TMPro;
using System.Text.RegularExpressions;
using System.Linq;
using Utilities;

namespace Utilities {
    public class CodeExecutor {
        public bool success = false;
        public string notification;
        public List<bool> changeList; // a list of boolean values indicating whether or not we need to add a new state to the state stack.
        public List<(string, string)> changedList_details; // a list of strings indicating the LHS and RHS of the expression.
        public List<(string, string)> erroneousChangeList_details;
        public List<string> operationList; // a list of strings indicating the operation type.
        public string log = "";
        public int errorCode = -1;
        private string simplifiedNotification; // for the minimal pop-ups on the code editor.
        public List<State> stateList; // coupled with the currentIterationState allows us to replicate the undo and redo part.
        public List<string> allVariablesList; // only to quickly check for variables and see if they already exist.
        public List<string> codesList; // just a list of strings per page.
        private State currentIterationState; // the current iteration of the state stack. This will be saved to our state stack.
        public int stateCount = 0; // a count to quickly detect how many states we have.
        private int logCount = 0;
        public string[] tokens;
        

        void Log(string str) {
            log += String.Format("           [{0}] {1}\n.", ++logCount, str);
        }

        bool IsNumber(string str) {
            return Regex.IsMatch(str, @"^\d+$");
        }
        public void SetSuccessAndNotification(bool success, string notification) {
            this.success = success;
            this.notification = notification;
            // The null-conditional is needed because the constructor calls this before
            // currentIterationState is assigned.
            Log("Transmutated values: LHS (" + currentIterationState?.transmutatedValues.Item1 + "), " + "RHS (" + currentIterationState?.transmutatedValues.Item2 + ")");
        }

        public bool GetResultValue() {
            return success;
        }

        public CodeExecutor(){
            // This runs while currentIterationState is still null; see SetSuccessAndNotification.
            SetSuccessAndNotification(true, "");
            changeList = new List<bool>();
            changedList_details = new List<(string, string)>();
            erroneousChangeList_details = new List<(string, string)>();
            operationList = new List<string>(); 
            allVariablesList = new List<string>();
            codesList = new List<string>();
            stateList = new List<State>();
            stateCount = 0;
            currentIterationState = new State();
        }

        /// <summary>
        /// This diffs the working state against the last pushed snapshot to find one (name, value)
        /// pair to report, then pushes a new snapshot. With no earlier snapshot, any variable
        /// present counts as a change.
        /// </summary>
        private void UpdateStateStack(bool changeEntry, string operationType) {
            (string, string) values = ("", "");
            bool hasChanged = false;

            State prevStateIteration = stateList.Count == 0 ? null
                                                     : stateList[^1];
                                                     
            if (prevStateIteration != null) {
                // The four passes correspond to the four pointer levels. The inner loops break per
                // level only, so when several levels differ, the pair from the highest such level
                // is the one reported.
                for (int i = 0; i < 4; i++) {
                    // A differing count means a variable was added, so the search looks for a key
                    // missing from the previous table.
                    if (currentIterationState.levels[i].symbolicTable.Count != prevStateIteration.levels[i].symbolicTable.Count) {
                        foreach (var (key, val) in currentIterationState.levels[i].symbolicTable) {
                            if (!prevStateIteration.levels[i].symbolicTable.ContainsKey(key)) {
                                values = (key, val);
                                hasChanged = true;
                                break;
                            }
                        }
                    } else {
                        // With equal counts the key sets are assumed identical, and each key is
                        // looked up directly in the previous table to compare values.
                        foreach (var (key, val) in currentIterationState.levels[i].symbolicTable) {
                            if (prevStateIteration.levels[i].symbolicTable[key] != val) {
                                values = (key, val);
                                hasChanged = true;
                                break;
                            }
                        }
                    }
                }

            } else {
                // First snapshot: the first entry of any non-empty level is taken as the change,
                // and later non-empty levels overwrite it.
                for (int i = 0; i < 4; i++) {
                    if (currentIterationState.levels[i].symbolicTable.Count != 0) {
                        foreach (var (key, val) in currentIterationState.levels[i].symbolicTable) {
                            values = (key, val);
                            hasChanged = true;
                            break;
                        }
                    }
                }

            }
                                                     
            // When nothing differed, an empty pair is recorded, so the detail list stays the same
            // length as changeList.
            AddChangeListEntry(changeEntry, hasChanged ? values : ("", ""));
            AddOperation(operationType);
            LogCurrentIterationState();
        }

        /// <summary>
        /// Characters are filtered one by one. Example: " int a ;\n" becomes "inta".
        /// </summary>
        public string RemoveUnnecessaryCharacters(string str) {
            string removedStr = "";
            foreach (char c in str) {
                if (c != ' ' && c != '\n' && c != '\t' && c != '\r' && c != ';') {
                    removedStr += String.Format("{0}", c);
                }
            }
            return removedStr;
        } 

        /// <summary>
        /// Returns the level number of the first level holding the name, or -1 when no level has
        /// it.
        /// </summary>
        public int GetVariableLevel(string variable) {
            foreach (Level iterativeLevel in currentIterationState.levels) {
                if (iterativeLevel.Contains(variable)) {
                    return iterativeLevel.level;
                }
            }
            return -1;
        }

        /// <summary>
        /// This removes pointer syntax only, e.g. "*(*(&amp;ab))" becomes "ab". Letters, digits and
        /// underscores are left intact.
        /// </summary>
        private string CleanTokenString(string RHS) {
            string returnthis = "";
            foreach (char c in RHS) {
                if (c != '*' && c != '(' && c != ')' && c != '&')
                    returnthis += String.Format("{0}", c);
            }

            return returnthis;
        }
        /// <summary>
        /// (Taken from the currentIterationState's AnalyzeRHSRawValue()).
        /// Analyzes and determines the type of value the RHS is encased in.
        /// RAW RHS VALUES BELONG REFERENCES AND/OR ARE VARIABLES, ENCASED RHS VALUES ARE A MUTATION OF THE RAW VALUES:
        /// 0 is '0', a (RHS) becomes 'a'.
        /// The returned type is the type of RHS we got:
        /// a dereference like *(&a), an address like &a, a numerical value like 0, or otherwise a variable.
        /// !!!! REFERENCES AND VARIABLE TYPES - *(&a) or *(a) or *(b) - ARE BOTH VALUEABLE !!!!
        /// </summary>
        /// <param name="RHS"></param>
        /// <returns></returns>
        string AnalyzeRHSType(string RHS) {
            RHS = RemoveUnnecessaryCharacters(RHS);
            // Order matters: a dereference such as "*(&a)" also contains "&a", so it must be
            // tested before the address pattern. The address pattern must come before the digit
            // check, because "&a1" contains a digit. None of these patterns are anchored, so a
            // match anywhere in the string counts.
            if (Regex.IsMatch(RHS, @"[*]+[(]{1}[&]{1}[a-zA-Z]{1}\w*[)]{1}")) {
                return Constants.DereferenceOperation; // Deference operation.
            } else if (Regex.IsMatch(RHS, @"[&]{1}[a-zA-Z]{1}\w*")) {
                return Constants.AddressValue; // Address value.
            } else if (Regex.IsMatch(RHS, @"\d+")) {
                return Constants.NumericalValue; // Numerical value.
            } else {
                return Constants.VariableValue; // Address or simple variable.
            }
        }

        /// <summary>
        /// The count is the dereference depth, e.g. "**p" gives 2.
        /// </summary>
        private int GetAsteriskCount(string rawVariable) {
            int count = 0;
            foreach (char c in rawVariable) { // Don't worry about evaluating the variable count per level. Any invalid rawVariable returns an error in the variable state anyway.
                if (c == '*') // Helps us evaluate variable levels, e.g: *(&a) is level 1, *(*(&a)) is level 2, *(*(*(&a))) is level 3 and beyond.
                    count++;
            }
            return count;
        }

        /// <summary>
        /// This function is a wrapper around is parameter code, which evaluates what type of line it is (operationType),
        /// and pushes itself to a command/state stack. This is to keep track of the manipulations done on here, and allow
        /// an undo and redo feature.
        /// </summary>
        /// <param name="code"></param>
        /// <param name="operationType"></param>
        public void ExecuteString(string code, string operationType, int lineIndex) {
            // The raw line is recorded before any validation, so codesList holds one entry per
            // executed line, including lines that fail.
            codesList.Add(code);
            // Transcribed values from the previous line are cleared first, so the logged LHS and
            // RHS values belong only to this line.
            currentIterationState.ResetTranscribedValues();
            // The log is per line: both the text and the entry counter restart here.
            log = "";
            logCount = 0;
            // stateCount goes up for every call, whatever the outcome.
            stateCount++;
            // Whitespace and semicolons are stripped before splitting, so every later check works
            // on compact text such as "*p=&a".
            code = RemoveUnnecessaryCharacters(code);
            // Splitting on '=' gives the LHS in tokens[0]. The assignment branches read tokens[1],
            // so they expect exactly one '=' to be present.
            tokens = code.Split("=");
            string LHS;
            string rawLHS;
            string RHS;
            string transcribedRHS;
            string RHSType;
            if (operationType == Constants.DeclarationCase || operationType == Constants.DeclaredAssignmentCase) {
                // After whitespace removal "int a = 5;" arrives as "inta=5", so dropping the first
                // three characters leaves the bare name. This assumes both declaration cases
                // always start with the three-letter type word.
                tokens[0] = tokens[0].Substring(3, tokens[0].Length - 3);
            }

            // Start of the per-case analysis. Please note that declarationCase is basically just an assignment, but without the datatype.
            if (operationType == Constants.EmptyLineCase || operationType == Constants.CommentLineCase) {
                // Every exit path calls UpdateStateStack exactly once, even on failure. That keeps
                // stateList, changeList, changedList_details and operationList index-aligned with
                // codesList for undo and redo.
                UpdateStateStack(false, operationType);
                simplifiedNotification = "skipping. (empty line or comment).";
                SetSuccessAndNotification(true, simplifiedNotification);
                return;
            }

            if (operationType == Constants.DeclarationCase) {
                rawLHS = tokens[0];
                LHS = CleanTokenString(rawLHS);
                // Duplicate detection is by cleaned name across all levels. A second "int *a" is
                // rejected even if the first "a" sits at another level.
                if (allVariablesList.Contains(LHS)) {
                    UpdateStateStack(false, operationType);
                    simplifiedNotification = "variable already exists.";
                    SetSuccessAndNotification(false, simplifiedNotification);
                    errorCode = Constants.VariableAlreadyExistent;
                    return;
                }
                // The name is registered before AddVariable is called. If AddVariable then fails,
                // the name stays in allVariablesList.
                allVariablesList.Add(LHS);
                (bool result, int stateCode) = currentIterationState.AddVariable(rawLHS);
                Log(String.Format("Attempted to add variable '{0}'.  Returned: ({1}, {2})", LHS, result, stateCode));
                if (currentIterationState.log != "") {
                    Log("State Log: " + currentIterationState.log);
                }
                if (!result) {
                    UpdateStateStack(false, operationType);
                    simplifiedNotification = Constants.GetErrorNameSimplified(stateCode) + ".";
                    SetSuccessAndNotification(false, simplifiedNotification);
                    errorCode = stateCode;
                    return;

                }
                UpdateStateStack(true, operationType);
                simplifiedNotification = "line executed successfully.";
                SetSuccessAndNotification(true, simplifiedNotification);
                return;

            } else if (operationType == Constants.AssignmentCase) {
                rawLHS = tokens[0];
                int asteriskCount = GetAsteriskCount(rawLHS);
                // This strips only the leading asterisks, e.g. "**p" becomes "p". A form like
                // "*(&a)" becomes "(&a)", and CleanTokenString reduces it to "a" for the existence
                // check below.
                LHS = rawLHS[asteriskCount..];

                // Reserved words are rejected before the lookup, so "null=..." reports a
                // reserved-name error rather than "not found".
                if (LHS == "null" || LHS == "int") { // {SPECIAL WORD} SPECIAL WORD CHECKER (1/4)
                    UpdateStateStack(false, operationType);
                    simplifiedNotification = "cannot use a reserved name (LHS).";
                    SetSuccessAndNotification(false, simplifiedNotification);
                    errorCode = Constants.ReservedLHSVariableNameError;
                    return;
                }
                if (!allVariablesList.Contains(CleanTokenString(LHS))) {
                    UpdateStateStack(false, operationType);
                    // A purely numeric LHS, e.g. "*(5)" cleaning to "5", gets a literal-value
                    // message instead of the generic "not found" message.
                    if (Regex.IsMatch(CleanTokenString(LHS), @"^-?\d+$")) {
                        simplifiedNotification = "LHS expression results to '" + CleanTokenString(LHS) + "'. Cannot edit a literal value!";
                    } else {
                        simplifiedNotification = "variable '" + CleanTokenString(LHS) + "' not found.";
                    }
                    SetSuccessAndNotification(false, simplifiedNotification);
                    errorCode = Constants.VariableDoesNotExist;
                    return;
                }
                RHS = tokens[1];
                transcribedRHS = CleanTokenString(RHS);
                // The RHS type is only logged here. SetVariable receives the uncleaned RHS and
                // does its own parsing.
                RHSType = AnalyzeRHSType(RHS);
                Log("RHSType (from here lol): " + RHSType);
                (bool result, int stateCode) = currentIterationState.SetVariable(rawLHS, RHS);
                Log(String.Format("Attempted to set variable '{0}' to {1}.  Returned: ({2}, {3})", rawLHS, RHS, result, stateCode));
                if (currentIterationState.log != "") {
                    Log("State Log: " + currentIterationState.log);
                }

                this.success = result;
                // The snapshot is pushed before the message is built, with changeEntry mirroring
                // the result. A failed assignment still pushes a state, marked as unchanged.
                UpdateStateStack(this.success, operationType);
                if (!success) {
                    if (currentIterationState.priorityErrorMessage != "") {
                        simplifiedNotification = currentIterationState.priorityErrorMessage;
                        errorCode = stateCode;
                    }
                    // Codes beyond the known error list get a fallback label instead of a lookup.
                    simplifiedNotification = stateCode > Constants.ErrorList.Count ?
                                             "error not yet labelled" :
                                             Constants.GetErrorNameSimplified(stateCode);
                    errorCode = stateCode;
                    // Each known code can replace the generic label with a message naming the
                    // offending LHS or RHS. Any code not listed falls through to the generic label
                    // at the end.
                    if (stateCode == Constants.VariableAlreadyExistent) {
                        simplifiedNotification = "Variable '" + LHS + "' already exists.";
                        SetSuccessAndNotification(false, simplifiedNotification ?? "");
                        return;
                    }
                    if (stateCode == Constants.ValueNotParseableInt) {
                        SetSuccessAndNotification(false, simplifiedNotification ?? "");
                        return;
                    }
                    if (stateCode == Constants.VariableDoesNotExist) {
                        SetSuccessAndNotification(false, simplifiedNotification ?? "");
                        return;
                    }
                    if (stateCode == Constants.TriedAccessingNullRHSValue) {
                        simplifiedNotification = "Expression '" + RHS + "' refers to a null address.";
                        SetSuccessAndNotification(false, simplifiedNotification ?? "");
                        return;
                    }
                    if (stateCode == Constants.InvalidLevelAccess_LHS) {
                        // The "does not exist" text is added only when the cleaned RHS is neither
                        // a known variable at any level nor a plain number. For example, "q" with
                        // no declared q gets it, while "5" does not.
                        if (GetVariableLevel(transcribedRHS) == -1 && !IsNumber(transcribedRHS)) {
                            simplifiedNotification += ": '" + RHS + "' does not exist.";
                            SetSuccessAndNotification(false, simplifiedNotification ?? "");
                            return;
                        } else {
                            simplifiedNotification += ".";
                            SetSuccessAndNotification(false, simplifiedNotification ?? "");
                            return;
                        }
                    }

                    if (stateCode == Constants.LHSResultsToInaccessibleValue) {
                        simplifiedNotification = "LHS '" + rawLHS + "' results to inaccessible value.";
                        SetSuccessAndNotification(false, simplifiedNotification ?? "");
                        return;
                    }

                    if (stateCode == Constants.CannotAssignNullToIntVariable) {
                        // A transmutated LHS of "null" means the LHS dereference itself landed on
                        // null. That case is reported as inaccessible rather than as a null
                        // assignment.
                        if (this.currentIterationState.transmutatedValues.Item1 == "null") {
                            simplifiedNotification = "LHS '" + rawLHS + "' results to inaccessible value.";
                        } else {

                            simplifiedNotification = "Cannot assign null to variable '" + rawLHS + "'.";
                        }
                        SetSuccessAndNotification(false, simplifiedNotification ?? "");
                        return;
                    }
                    SetSuccessAndNotification(false, simplifiedNotification ?? "");
                    return;

                } else {
                    simplifiedNotification = "line executed successfully.";
                    SetSuccessAndNotification(true, simplifiedNotification);
                    return;
                }
            } else if (operationType == Constants.DeclaredAssignmentCase) {
                rawLHS = tokens[0];
                Log("rawVariable (inside part 1): " + rawLHS + ", tokens: " + tokens[0] + ", " + tokens[1]);
                LHS = CleanTokenString(rawLHS);
                if (allVariablesList.Contains(LHS)) {
                    UpdateStateStack(false, operationType);
                    simplifiedNotification = "Variable '" + LHS + "' already exists.";
                    SetSuccessAndNotification(false, simplifiedNotification);
                    errorCode = Constants.VariableAlreadyExistent;
                    return;
                }
                allVariablesList.Add(LHS);
                (bool result1, int stateCode1) = currentIterationState.AddVariable(rawLHS);
                Log(String.Format("Attempted to add variable '{0}'.  Returned: ({1}, {2})", LHS, result1, stateCode1));
                if (currentIterationState.log != "") {
                    Log("State Log: " + currentIterationState.log);
                }
                if (!result1) {
                    UpdateStateStack(false, operationType);
                    simplifiedNotification = Constants.GetErrorNameSimplified(stateCode1) + ".";
                    SetSuccessAndNotification(false, simplifiedNotification);
                    errorCode = stateCode1;
                    return;

                }
                // tokens[0] is re-read because rawLHS is reused here in cleaned form. From this
                // point the declared-assignment path passes the bare name, without asterisks, to
                // SetVariable.
                rawLHS = tokens[0];
                rawLHS = CleanTokenString(rawLHS);
                // The variable was just added, so this lookup finds the level it was placed in.
                // The first level containing the name wins.
                int level = GetVariableLevel(rawLHS);
                Log("rawVariable (inside part 2): " + rawLHS + ", tokens: " + tokens[0] + ", " + tokens[1]);
                LHS = rawLHS;


                if (LHS == "null" || LHS == "int") { // {SPECIAL WORD} SPECIAL WORD CHECKER (1/4)
                    UpdateStateStack(false, operationType);
                    simplifiedNotification = "cannot use a reserved name (LHS).";
                    SetSuccessAndNotification(false, simplifiedNotification);
                    errorCode = Constants.ReservedLHSVariableNameError;
                    return;
                }
                if (!allVariablesList.Contains(CleanTokenString(LHS))) {
                    UpdateStateStack(false, operationType);
                    if (Regex.IsMatch(CleanTokenString(LHS), @"^-?\d+$")) {
                        simplifiedNotification = "LHS expression results to '" + CleanTokenString(LHS) + "'. Cannot edit a literal value!";
                    } else {
                        simplifiedNotification = "variable '" + CleanTokenString(LHS) + "' not found.";
                    }
                    SetSuccessAndNotification(false, simplifiedNotification);
                    errorCode = Constants.VariableDoesNotExist;
                    return;
                }
                RHS = tokens[1];
                transcribedRHS = CleanTokenString(RHS);
                RHSType = AnalyzeRHSType(RHS);
                Log("RHSType (from here lol): " + RHSType);
                (bool result, int stateCode) = currentIterationState.SetVariable(rawLHS, RHS);
                Log(String.Format("Attempted to set variable '{0}' to {1}.  Returned: ({2}, {3})", rawLHS, RHS, result, stateCode));
                if (currentIterationState.log != "") {
                    Log("State Log: " + currentIterationState.log);
                }

                this.success = result;
                UpdateStateStack(this.success, operationType);
                if (!success) {
                    if (currentIterationState.priorityErrorMessage != "") {
                        simplifiedNotification = currentIterationState.priorityErrorMessage;
                        errorCode = stateCode;
                    }
                    simplifiedNotification = stateCode > Constants.ErrorList.Count ?
                                             "error not yet labelled" :
                                             Constants.GetErrorNameSimplified(stateCode);
                    errorCode = stateCode;
                    if (stateCode == Constants.VariableAlreadyExistent) {
                        SetSuccessAndNotification(false, simplifiedNotification ?? "");
                        return;
                    }
                    if (stateCode == Constants.ValueNotParseableInt) {
                        SetSuccessAndNotification(false, simplifiedNotification ?? "");
                        return;
                    }
                    if (stateCode == Constants.VariableDoesNotExist) {
                        SetSuccessAndNotification(false, simplifiedNotification ?? "");
                        return;
                    }
                    if (stateCode == Constants.TriedAccessingNullRHSValue) {
                        simplifiedNotification = "Expression '" + RHS + "' refers to a null address.";
                        SetSuccessAndNotification(false, simplifiedNotification ?? "");
                        return;
                    }
                    if (stateCode == Constants.InvalidLevelAccess_LHS) {
                        if (GetVariableLevel(transcribedRHS) == -1 && !IsNumber(transcribedRHS)) {
                            simplifiedNotification += ": '" + RHS + "' does not exist.";
                            SetSuccessAndNotification(false, simplifiedNotification ?? "");
                            return;
                        } else {
                            SetSuccessAndNotification(false, simplifiedNotification ?? "");
                            return;
                        }
                    }

                    if (stateCode == Constants.LHSResultsToInaccessibleValue) {
                        simplifiedNotification = "LHS '" + rawLHS + "' results to inaccessible value.";
                        SetSuccessAndNotification(false, simplifiedNotification ?? "");
                        return;
                    }

                    if (stateCode == Constants.CannotAssignNullToIntVariable) {
                        if (this.currentIterationState.transmutatedValues.Item1 == "null") {
                            simplifiedNotification = "LHS '" + rawLHS + "' results to inaccessible value.";
                        } else {

                            simplifiedNotification = "Cannot assign null to variable '" + LHS + "'.";
                        }
                        SetSuccessAndNotification(false, simplifiedNotification ?? "");
                        return;
                    }
                    if (stateCode == Constants.CannotAssignValueToLiteralValue) {
                        SetSuccessAndNotification(false, simplifiedNotification ?? "");
                        return;
                    }
                    SetSuccessAndNotification(false, simplifiedNotification ?? "");
                    return;
                } else {
                    simplifiedNotification = "line executed successfully.";
                    SetSuccessAndNotification(true, simplifiedNotification);
                    return;
                }
            }


            // worst case scenario / unhandled case.
            UpdateStateStack(false, operationType);
            simplifiedNotification = "an unlabelled exception has occurred.";
            SetSuccessAndNotification(false, simplifiedNotification);
            errorCode = Constants.NotFound;
            return;

        }

        /// <summary>
        /// A deep copy is stored, so later edits to the working state never alter snapshots already
        /// on the undo stack.
        /// </summary>
        public void LogCurrentIterationState() {
            Debug.Log(String.Format("currentIterationState.GetVariablesList().Count: {0}", currentIterationState.GetVariablesList().Count));
            Debug.Log(String.Format("stateList.Count: {0}", stateList.Count));
            stateList.Add(Methods.CreateDeepMemoryCopy(this.currentIterationState));
        }
        /// <summary>
        /// changeList and changedList_details always grow together, one entry per call.
        /// </summary>
        public void AddChangeListEntry(bool hasChanged, (string, string) details) { changeList.Add(hasChanged); changedList_details.Add(details); }
        public void AddErroneousChangeListEntry((string, string) details) { erroneousChangeList_details.Add(details); }
        public void AddOperation(string operation) { operationList.Add(operation); }
    }

    [Serializable()]
    public class Level {
        public int level; // which level.
        public int count; // how many variables we have in this level.
        public List<string> keys; // our variable names.
        public bool hasVariableOverflow = false; // to halve processing if we have an overflow.
        public Dictionary<string, string> symbolicTable; // used to store our values.

        public Level(int level) {
            this.level = level;
            this.count = 0;
            this.keys = new List<string>();
            this.symbolicTable = new Dictionary<string, string>();
            this.hasVariableOverflow = false;

        }

        /// <summary>
        /// "-1" is the sentinel both for reserved words and for names not held by this level.
        /// </summary>
        public string GetVariableValue(string variable) {
            if (variable == "null" || variable == "int") {
                return "-1";
            }
            if (this.Contains(variable)) {
                return this.symbolicTable[variable];
            }
            return "-1"; // some way to return a value that indicates our variable does not contain anything. (-1 if not parsed, etc.)
        }

        public (bool, int) AddVariable(string variable) {

            if (variable == "null" || variable == "int") { // {SPECIAL WORD} SPECIAL WORD CHECKER (2/4.5)
                return (false, Constants.ReservedLHSVariableNameError);
            }
            // This method does not touch symbolicTable before the limit check, so a rejected add
            // leaves the level unchanged, apart from setting the overflow flag.
            if (this.count + 1 > Constants.MaxNodesPerLevel) {
                this.hasVariableOverflow = true;
                return (false, Constants.MaxVariableCountReachedError);
            }
            this.count++;
            this.keys.Add(variable);
            // A declared but unassigned variable starts with the value "null". Add throws if the
            // name is already present at this level.
            this.symbolicTable.Add(variable, "null");
            return (true, 0);
        }

        public (bool, int) AddVariable(string variable, string value) {

            if (variable == "null" || variable == "int") { // {SPECIAL WORD} SPECIAL WORD CHECKER (2/4)
                return (false, Constants.ReservedLHSVariableNameError);
            }

            if (value == "int") { // {SPECIAL WORD} SPECIAL WORD CHECKER (3/4.5)
                return (false, Constants.ReservedRHSVariableNameError);
            }
            // Value checks run in this order: reserved word, null, inaccessible marker, address,
            // identifier, digits. An identifier check placed first would also match "null".
            if (value == "null") {
                // if its a null pointer, we just immediately expect it as a variable but without a reference.
                if (this.count + 1 > Constants.MaxNodesPerLevel) {
                    this.hasVariableOverflow = true;
                    return (false, Constants.MaxVariableCountReachedError);
                }
                this.count++;
                this.keys.Add(variable);
                this.symbolicTable[variable] = value;
                return (true, 0);
            }
            // The capacity check runs first, so a full level reports overflow even when the value
            // is the inaccessible marker.
            if (value == Constants.InaccessibleAddressCode) {
                if (this.count + 1 > Constants.MaxNodesPerLevel) {
                    this.hasVariableOverflow = true;
                    return (false, Constants.MaxVariableCountReachedError);
                }

                // If the value being given to another value is a valid address but has a null value before it, then it's not valid at all!
                return (false, Constants.TriedAccessingNullRHSValue);

            }
            // The pattern is unanchored, so any value containing "&" followed by a letter is
            // stored verbatim as an address.
            if (Regex.IsMatch(value, @"[&]{1}[a-zA-Z]{1}\w*")) {
                if (this.count + 1 > Constants.MaxNodesPerLevel) {
                    this.hasVariableOverflow = true;
                    return (false, Constants.MaxVariableCountReachedError);
                }
                this.count++;
                this.keys.Add(variable);
                this.symbolicTable.Add(variable, value); // if we're not a null pointer, we just add the reference as an address to this variable.
                return (true, 0);
            } else if (Regex.IsMatch(value, @"[a-zA-Z]{1}\w*") || value == "null") {
                if (this.count + 1 > Constants.MaxNodesPerLevel) {
                    this.hasVariableOverflow = true;
                    return (false, Constants.MaxVariableCountReachedError);
                }
                this.count++;
                this.keys.Add(variable);
                // The current value of the named variable is copied, so later changes to it are
                // not followed. The name must already exist at this level, or the Dictionary
                // indexer throws KeyNotFoundException.
                this.symbolicTable.Add(variable, this.symbolicTable[value]); // although untested, it would be assumed that the value contained by said variable.
                return (true, 0);
            } else if (Regex.IsMatch(value, @"\d+")) { // a digit(s)
                if (this.count + 1 > Constants.MaxNodesPerLevel) {
                    this.hasVariableOverflow = true;
                    return (false, Constants.MaxVariableCountReachedError);
                }
                this.count++;
                this.keys.Add(variable);

                // try and catch any digits that go beyond int.MaxValue.
                try {
                    // Parsing normalises the text, e.g. "007" is stored as "7". If int.Parse
                    // throws FormatException or OverflowException, the original text is kept instead.
                    int num = int.Parse(value);
                    this.symbolicTable.Add(variable, num.ToString());
                }
                catch (Exception e) when (e is FormatException || e is OverflowException) {
                    this.symbolicTable.Add(variable, value);
                }
                
                return (true, 0);
            } else {
                return (false, Constants.TriedAccessingNullRHSValue);
            }
        }
        /// <summary>
        /// SetVariable should focus on SETTING a variable as a RHS.
        /// This is because only 2 levels of variables are allowed per RHS, but unlimited levels can be explored.
        /// </summary>
        /// <param name="variable"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public (bool, int) SetVariable(string variable, string value) {
            // we can only have one dereference statement on the RHS, however we can have infinite levels.

            if (variable == "null" || variable == "int") { // {SPECIAL WORD} SPECIAL WORD CHECKER (2/4)
                return (false, Constants.ReservedLHSVariableNameError);
            }

            if (value == "int") { // {SPECIAL WORD} SPECIAL WORD CHECKER (3/4)
                return (false, Constants.ReservedRHSVariableNameError);
            }

            // Assigning null always succeeds and needs no capacity check, because the slot may
            // already exist.
            if (value == "null") {
                // if it's a valid value, we just immediately return true and set it as so.
                this.symbolicTable[variable] = value;
                return (true, 0);
            }
            if (value == Constants.InaccessibleAddressCode) {
                // If the value being given to another value is a valid address but has a null value before it, then it's not valid at all!
                return (false, Constants.TriedAccessingNullRHSValue);
            }
            // The pattern is unanchored, so "a1" and "&b" both pass. Digit-only values reach the
            // numeric branch only because they contain no letter.
            if (Regex.IsMatch(value, @"[&]?[a-zA-Z]{1}\w*")) {
                // &a or &a_m, etc.
                if (value[0] == '&') {
                    // basically if it has an '&', it's a raw address, we can directly assign it,
                    // otherwise we can access it via the RHS as an alias of an address we can directly assign.
                    this.symbolicTable[variable] = value;
                } else {
                    // Copies the value of another name at this level. That name must exist here,
                    // or the indexer throws KeyNotFoundException.
                    this.symbolicTable[variable] = this.symbolicTable[value];
                }
                return (true, 0);
            } else if (Regex.IsMatch(value, @"\d+")) { // a digit(s)
                // try and catch any digits that go beyond int.MaxValue.
                try {
                    // Leading zeros are normalised the same way as in AddVariable.
                    int num = int.Parse(value);
                    this.symbolicTable[variable] = num.ToString();
                } catch (Exception e) when (e is FormatException || e is OverflowException) {
                    this.symbolicTable[variable] = value;
                }
                return (true, 0);
            } else {
                return (false, Constants.TriedAccessingNullRHSValue);
            }

        }

        public bool Contains(string variable) {
            return this.symbolicTable.ContainsKey(variable);
        }
    }
}
