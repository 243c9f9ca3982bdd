/*
 * Keeps a symbol store of four Level objects, indexed by pointer level 0 to 3, and runs the
 * declarations and assignments of a small C-like pointer language against it. AddVariable handles
 * declarations and SetVariable handles assignments. Both read the pointer level of an expression
 * from its '*' and '&' characters, resolve values by following each variable's stored value from
 * level to level, check that the two sides' levels agree, and then hand storage to the matching
 * Level. Each public operation first clears the log and the play outputs. It then fills them
 * (animatedVariables, variableLevels, transmutatedValues, instantiatedValue, priorityErrorMessage)
 * for the caller to read afterwards, and returns a (bool, int) pair whose int is a Constants code.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;

namespace Utilities
{
    /// <summary>
    /// The public fields are the per-operation outputs a caller reads after a call. i, j,
    /// variableName and logCount are private scratch shared between methods, so a call can
    /// overwrite values another method is still relying on.
    /// </summary>
    [Serializable]
    public class State
    {
        public int iterationNumber;
        /// <summary>
        /// Holds the cleaned LHS and RHS names of the last operation; the RHS half stays empty when
        /// the RHS resolves to a numeric literal.
        /// </summary>
        public (string, string) transmutatedValues;
        public string accessedRHSValue;
        /// <summary>
        /// Set to the numeric literal or "null" being stored by the current operation, otherwise
        /// left empty after the reset.
        /// </summary>
        public string instantiatedValue;
        /// <summary>
        /// True when the resolved LHS of the last SetVariable contains any digit run; the match is
        /// unanchored, so a name like "a1" also sets it.
        /// </summary>
        public bool hasIncorrectLHSTransmutatedValues;
        public (string, string) animatedVariables;
        /// <summary>
        /// Both halves start as Constants.levelUnassigned and are overwritten by UpdateLHSReference
        /// and UpdateRHSReference with the level each variable is stored on.
        /// </summary>
        public (int, int) variableLevels;
        /// <summary>
        /// Only the constructor clears this, so a message stays in place until a later failing
        /// operation overwrites it.
        /// </summary>
        public string priorityErrorMessage;
        /// <summary>
        /// SetVariable reads i after its search loop to learn which level holds the LHS variable,
        /// so any loop using i between that search and the level calculation would change the
        /// result.
        /// </summary>
        private int i, j;
        private string variableName;
        /// <summary>
        /// Accumulates numbered entries written by Log since the last ResetLog.
        /// </summary>
        public string log;
        private int logCount;

        /// <summary>
        /// The array index equals the pointer level, so level numbers outside 0 to 3 are rejected
        /// before any index is used.
        /// </summary>
        public Level[] levels = new Level[4];

        public State()
        {
            // Each Level is built with its own index, which GetVariableLevel later reads back
            // through Level.level.
            for (i = 0; i < 4; i++)
            {
                levels[i] = new Level(i);
            }
            animatedVariables = new ("", "");
            variableLevels = new (Constants.levelUnassigned, Constants.levelUnassigned);
            transmutatedValues = new ("", "");
            accessedRHSValue = "";
            instantiatedValue = "";
            priorityErrorMessage = "";
        }

        // Should be called every time an operation is performed. This is to prevent interfering with other blocks.
        private void ResetLevelReference()
        {
            // Clears only the animation outputs and instantiatedValue; transmutatedValues and the
            // related fields are cleared separately by ResetTranscribedValues.
            animatedVariables = new ("", "");
            variableLevels = (Constants.levelUnassigned, Constants.levelUnassigned);
            instantiatedValue = "";
        }

        private void UpdateRHSReference(string variable, int level)
        {
            // A digit-only RHS is logged but leaves the RHS halves of animatedVariables and
            // variableLevels unchanged, so after a reset they stay "" and levelUnassigned.
            if (Regex.IsMatch(variable, @"^\d+$")) // If the variable declared is a number, it's invalid! 
            {
                Log($"Logged RHS \'variable\' but number! \'{variable}\'.");
                return;
            }
            Log($"Logged RHS variable: '{variable}' (level {level})");
            animatedVariables = (animatedVariables.Item1, variable);
            variableLevels = (variableLevels.Item1, level);
        }

        private void UpdateLHSReference(string variable, int level)
        {
            Log($"Logged LHS variable: '{variable}' (level {level})");
            animatedVariables = (variable, animatedVariables.Item2);
            variableLevels = (level, variableLevels.Item2);
        }

        private void UpdateLevels((string, string) variables, (int, int) levels)
        {
            // LHS is recorded before RHS, which also fixes the order of the two log entries.
            UpdateLHSReference(variables.Item1, levels.Item1);
            UpdateRHSReference(variables.Item2, levels.Item2);
        }

        /// <summary>
        /// Does not touch log or priorityErrorMessage; log is cleared by ResetLog, which every
        /// public mutating call runs alongside this.
        /// </summary>
        private void ResetPlayVariables()
        {
            ResetTranscribedValues();
            ResetLevelReference();
        }

        public int GetVariableCount()
        {
            // Sums the symbolicTable sizes of all four levels, giving the total number of stored
            // variables.
            int max = 0;
            for (i = 0; i < 4; i++)
            {
                max += levels[i].symbolicTable.Count;
            }
            return max;
        }

        private bool IsVariableFormat(string expression)
        {
            // Rejects text containing a space, '*', a parenthesis or '!', and also the reserved
            // words; '&' and digits pass, so "a1" is true and "*a" is false. It only chooses
            // between two error messages.
            foreach (char c in expression)
            {
                if (c == ' ' || c == '*' || c == '(' || c == ')' || c == '!')
                {
                    return false;
                }
            }
            if (expression == "null")
            {
                return false;
            }
            if (expression == "int")
            {
                return false;
            }
            return true;
        }

        public List<string> GetVariablesList()
        {
            List<string> variables = new List<string>();
            for (int i = 0; i < 4; i++)
            {
                // Variables come out level 0 first, then in each level's own key order.
                foreach (string key in levels[i].keys)
                {
                    variables.Add(key);
                }
            }
            return variables;
        }

        public List<(string, string)> GetVariablesAndValuesList()
        {
            List<(string, string)> variablesAndValues = new List<(string, string)>();
            for (int i = 0; i < 4; i++)
            {
                foreach (string key in levels[i].keys)
                {
                    // Pairs each key with its symbolicTable entry, so every key in keys must also
                    // be present in symbolicTable.
                    variablesAndValues.Add((key, levels[i].symbolicTable[key]));
                }
            }
            return variablesAndValues;
        }

        private void Log(string str)
        {
            // Collapses runs of whitespace to one space, trims, and prefixes a counter that starts
            // at 1 after ResetLog. For example, a first call with "a   b" appends a newline, a
            // fixed indent and "[1] a b".
            log += $"\n                      [{++logCount}] {Regex.Replace(str, @"\s{2,}", " ").Trim()}";
        }

        private void ResetLog()
        {
            // Run at the start of every AddVariable and SetVariable, so log only describes the
            // latest operation.
            log = "";
            logCount = 0;
        }

        private string RemoveAddressCharacter(string variable)
        {
            // Drops only '&' characters and keeps everything else, so "&&a" becomes "a".
            string c = "";
            foreach (char letter in variable)
            {
                if (letter == '&')
                {
                    continue;
                }
                c += $"{letter}";
            }
            return c;
        }

        private int GetAddressCount(string rawVariable)
        {
            // Counts every '&' anywhere in the text, not only leading ones.
            int c = 0;
            foreach (char ch in rawVariable)
            {
                if (ch == '&')
                {
                    c++;
                }
            }
            return c;
        }
        
        private int GetAsteriskCount(string rawVariable)
        {
            int c = 0;
            foreach (char ch in rawVariable)
            {
                if (ch == '*')
                {
                    c++;
                }
            }
            return c;
        }

        /// <summary>
        /// Strips '*', '(', ')' and '&amp;' but keeps spaces, so "*(&amp;a)" becomes "a" while "*
        /// a" becomes " a". All level lookups go through this, so whitespace in a name stays
        /// significant.
        /// </summary>
        private string CleanExpressionString(string expression)
        {
            string newString = "";
            foreach (char ch in expression)
            {
                if (ch == '*' || ch == '(' || ch == ')' || ch == '&')
                {
                    continue;
                }
                newString += $"{ch}";
            }
            return newString;
        }

        private (int, string) AcquirePointerLevelAndVariableNameUsingName(string variable)
        {
            // Counts '*' as the pointer level and keeps every other character, including '&',
            // parentheses and spaces: "**p" gives (2, "p") and "* *p" gives (2, " p").
            int pointerLevel = 0;
            string jointlyReferencedVariable = "";
            foreach (char ch in variable)
            {
                if (ch == '*')
                {
                    pointerLevel++;
                    continue;
                }
                jointlyReferencedVariable += $"{ch}";
            }
            return (pointerLevel, jointlyReferencedVariable);
        }

        // This adds variable without assigning a value. If the variable should have an initial value, use AddVariable(variable, value) instead.
        public (bool, int) AddVariable(string variable)
        {
            // Clears the log and outputs first so they reflect only this declaration.
            ResetLog();
            ResetPlayVariables();

            // Check whether the variable being declared is one of the reserved words.
            if (variable == "null" || variable == "int")
            {
                return (false, Constants.ReservedLHSVariableNameError);
            }
            
            // Check whether the variable already exists on any of the levels.
            for (i = 0; i < 4; i++)
            {
                // The check uses the cleaned name across all four levels, so a name may exist on
                // at most one level, whatever its '*' count.
                if (levels[i].Contains(CleanExpressionString(variable)))
                {
                    return (false, Constants.VariableAlreadyExistent);
                }
            }

            // A declaration without a value has no RHS, so that half stays empty.
            transmutatedValues = ($"{CleanExpressionString(variable)}", "");

            (int, string) pointerLevelAndVariableName = AcquirePointerLevelAndVariableNameUsingName(variable);
            // j is the declared pointer level; for "**p", j is 2 and variableName is "p".
            j = pointerLevelAndVariableName.Item1;
            variableName = pointerLevelAndVariableName.Item2;

            // Only levels 0 to 3 exist, so "****p" (j = 4) is refused before levels[j] is indexed.
            if (j > 3)
            {
                return (false, Constants.InvalidLevelAccess_LHS);
            }

            UpdateLHSReference(variableName, j);
            
            // The Level's own (bool, int) result is passed back unchanged.
            return levels[j].AddVariable(variableName);
        }

        // This adds a variable with an initial value assigned to it. If the variable should have no initial value, use AddVariable() instead.
        public (bool, int) AddVariable(string variable, string value)
        {
            ResetLog();
            ResetPlayVariables();

            // value is overwritten by its resolved form just below, so actualValue keeps the raw
            // RHS text for the level check and the error messages.
            string actualValue = value;
            // Clean 'variable' of '*' characters if any (they should not matter for checking for).
            string cleanVariable = CleanExpressionString(variable);
            // Check whether the variable being declared is one of the reserved words.
            if (cleanVariable == "null" || cleanVariable == "int")
            {
                return (false, Constants.ReservedLHSVariableNameError);
            }

            // value = int a = var b;> case: 'var b' is syntactically parseable. Other case: int a = 123; >> 'a' is an integer that has an immediate value; syntactically correct!
            value = GetExpressionValue(value);
            // The RHS went through a null pointer before its last step, or was a literal with '*'
            // applied.
            if (value == Constants.InaccessibleAddressCode)
            {
                return (false, Constants.RHSResultsToInaccessibleValue);
            }
            // cleanValue strips address and pointer marks from the resolved value, for example
            // "&a" becomes "a".
            string cleanValue = CleanExpressionString(value);

            // Assign the literal value only if it exists!
            if (Regex.IsMatch(cleanValue, @"^\d+"))
            {
                // The pattern is anchored only at the start, so any cleaned value beginning with
                // digits counts as a literal.
                instantiatedValue = cleanValue;
            }

            transmutatedValues = ($"{CleanExpressionString(variable)}", Regex.IsMatch(cleanValue, @"^\d+") ? "" : cleanValue);

            Log($"Acquired variable: '{variable}'");
            Log($" Cleaned variable: '{cleanVariable}' (for checking between levels)");
            Log($"   Original value: '{actualValue}'");
            Log($" Expression value: '{value}'");

            // This runs before the duplicate check, so for a new name GetVariableLevel returns -1
            // and that is the LHS level recorded.
            UpdateLHSReference(cleanVariable, GetVariableLevel(cleanVariable));

            // Check for already existent variables among those variables (state exceptions should only return Invalid Declaration).
            for (i = 0; i < 4; i++)
            {
                if (levels[i].Contains(cleanVariable))
                {
                    return (false, Constants.VariableAlreadyExistent);
                }
            }

            // Using the expression value, add the new variable while checking for address-types and null-type (invalid cases but according to original CProg).
            if (Regex.IsMatch(value, @"^\s*\d+\s*$")) // Accepts whitespaces as well at the start and end.
            {
                // A resolved numeric value includes a copied one: with a holding "5", "int b = a"
                // resolves the RHS to "5" and stores 5 in b.
                instantiatedValue = value ?? "";
                Log($"Acquired value is a numerical value.");
                (int, string) pointerLevelAndVariableName = AcquirePointerLevelAndVariableNameUsingName(variable);
                j = pointerLevelAndVariableName.Item1;
                variableName = pointerLevelAndVariableName.Item2;
                // Any '*' on the LHS with a numeric RHS is refused; "int *p = 5" fails with
                // InvalidLevelAccess_LHS and sets the message.
                if (GetAsteriskCount(variable) != 0)
                {
                    priorityErrorMessage = "Pointers can only be assigned to addresses.";
                    return (false, Constants.InvalidLevelAccess_LHS);
                }
                // No '*' was counted here, so j is 0 and the number lands on level 0.
                return levels[j].AddVariable(variableName, value);
            }
            else
            {
                Log($"Acquired value is not a numerical value.");
                // GetExpressionValue returns "null" for a literal null and also when the final
                // step of a chain lands on a variable holding null.
                if (value == "null") // 'variable' was previously evaluated; so it may contain a '*' identifier.
                {
                    instantiatedValue = value ?? "";
                    (int, string) pointerLevelAndVariableName = AcquirePointerLevelAndVariableNameUsingName(variable);
                    j = pointerLevelAndVariableName.Item1;
                    variableName = pointerLevelAndVariableName.Item2;
                    // This should be completely separate from level-non-zero case since users should not be able to assign 'null' to non-pointer variables.
                    // Example: int * * * p = null; >> This works. 'null' can be set to all levels using the assumed entry, null!
                    if (j == 0)
                    {
                        // Level 0 variables are plain ints and may not hold null, so this is
                        // checked before the range check.
                        return (false, Constants.CannotAssignNullToIntVariable);
                    }
                    if (j > 3)
                    {
                        return (false, Constants.InvalidLevelAccess_LHS);
                    }
                    Log($"Attempting: levels[{j}].AddVariable({cleanVariable}, {value});");
                    return levels[j].AddVariable(cleanVariable, value);
                }
                else
                {
                    // This should be the case for raw (using cleanVariable string variable) and nonzero-level variables.
                    (int, string) pointerLevelAndVariableName = AcquirePointerLevelAndVariableNameUsingName(variable);
                    j = pointerLevelAndVariableName.Item1;
                    variableName = pointerLevelAndVariableName.Item2;
                    // Level of the raw RHS: "&a" with a on level 0 gives 1, "p" on level 1 gives
                    // 1, and "*p" gives 0.
                    int resultingLevel = GetExpressionResultingLevel(actualValue);
                    if (j > 3)
                    {
                        return (false, Constants.InvalidLevelAccess_LHS);
                    }
                    // The LHS '*' count must equal the RHS level. For "int *q = p", where p is on
                    // level 1 and holds "&a", the level is 1 and q stores "&a".
                    if (GetAsteriskCount(variable) == resultingLevel)
                    {
                        return levels[j].AddVariable(variableName, value);
                    }
                    else
                    {
                        // Only the first matching case sets priorityErrorMessage, and every path
                        // here returns InvalidLevelAccess_RHS.
                        if (j == 0)
                        {
                            priorityErrorMessage = $"'{variableName}' (lv.0) can only be assigned literal values.";
                        }
                        else if (GetVariableLevel(CleanExpressionString(actualValue)) == -1)
                        {
                            // Compares the cleaned raw RHS text with the not-found code itself.
                            if (CleanExpressionString(actualValue) == Constants.NoSuchValueBecauseNonExistent)
                            {
                                priorityErrorMessage = $"RHS does not reference a valid value.";
                            }
                            else if (IsVariableFormat(CleanExpressionString(actualValue)))
                            {
                                priorityErrorMessage = $"RHS variable '{CleanExpressionString(actualValue)}' does not exist.";
                            }
                            else
                            {
                                priorityErrorMessage = $"RHS expression '{actualValue}' does not reference a valid value.";
                            }
                        }
                        else if (j == 0)
                        {
                            priorityErrorMessage = $"'{CleanExpressionString(variableName)}' is a non-pointer variable that cannot store addresses!";
                        }
                        else
                        {
                            // For example, with j = 2 and an RHS on level 0 the message reads "'p'
                            // (lv.2) can only access lv. 2-1 = 1, but accessed lv. 0."
                            priorityErrorMessage = $"'{variableName}' (lv.{j}) can only access lv. {j}-1 = {j-1}, but accessed lv. {GetVariableLevel(CleanExpressionString(actualValue))}.";
                        }
                        return (false, Constants.InvalidLevelAccess_RHS);
                    }
                }
            }
        }

        public (bool, int) SetVariable(string value1, string value2)
        {
            // Clears the log and outputs so they only describe this assignment.
            ResetLog();
            ResetPlayVariables();

            // Raw RHS text, kept for the null test and error messages after value2 is resolved.
            string actualValue = value2;
            string cleanValue1 = CleanExpressionString(value1);
            string cleanValue2 = CleanExpressionString(value2);
            // Check whether the variable being declared is one of the reserved words.
            if (cleanValue1 == "null" || cleanValue1 == "int")
            {
                return (false, Constants.ReservedLHSVariableNameError);
            }
            // Check whether the variable being declared is one of the reserved words.
            if (cleanValue2 == "int")
            {
                // Only the RHS name "int" is refused; "null" is a valid RHS.
                return (false, Constants.ReservedRHSVariableNameError);
            }
            // Leaves i at the level holding the cleaned LHS, or at 4 if no level holds it. For
            // "*p" with p on level 1, i is 1.
            for (i = 0; i < 4; i++)
            {
                if (levels[i].Contains(cleanValue1))
                {
                    break;
                }
            }
            // An unknown LHS is refused unless the RHS is exactly "null".
            if (value2 != "null" && i == 4)
            {
                return (false, Constants.LHSResultsToInaccessibleValue);
            }

            // Resolves the LHS to the address it writes to: "p" gives "&p", and "*p" with p
            // holding "&a" gives "&a".
            string referencedValue = GetExpressionValueReference(value1);
            if (referencedValue == Constants.InaccessibleAddressCode || referencedValue == Constants.NoSuchValueBecauseNonExistent)
            {
                return (false, Constants.LHSResultsToInaccessibleValue);
            }
            // Cleaning gives the bare name of the variable actually written, such as "a".
            string transmutatedValue1 = CleanExpressionString(referencedValue);

            // value=int a = var b; case: 'var b' is syntactically parseable. Other case: int a = 123; >> 'a' is an integer that has an immediate value; syntactically correct!
            string expressionValue2 = GetExpressionValue(value2);
            if (expressionValue2 == Constants.InaccessibleAddressCode)
            {
                return (false, Constants.RHSResultsToInaccessibleValue);
            }
            // An LHS that resolves to a number is refused; for "*a" where a holds 5, the reference
            // is "5". The pattern also accepts a leading '-'.
            if (Regex.IsMatch(transmutatedValue1, @"^-?\d+$")) // Changed this from "^\d+$" to "^-?\d+$" to check literal values alone.
            {
                return (false, Constants.CannotAssignValueToLiteralValue);
            }
            string transmutatedValue2 = CleanExpressionString(expressionValue2);

            // Assign the literal value only if it exists!
            if (Regex.IsMatch(transmutatedValue2, @"^\d+"))
            {
                instantiatedValue = transmutatedValue2;
            }

            transmutatedValues = ($"{CleanExpressionString(transmutatedValue1)}", Regex.IsMatch(transmutatedValue2, @"^\d+") ? "" : transmutatedValue2);
            // The pattern is unanchored, so any digit in the resolved name sets the flag.
            hasIncorrectLHSTransmutatedValues = Regex.IsMatch(transmutatedValue1, @"\d+");

            Log($"Acquired value {(Regex.IsMatch(value2, @"^\s*\d+\s*$") ? "is" : "is not")} a numerical value.");
            Log($"  Acquired value1: '{value1}'");
            Log($"   Cleaned value1: '{cleanValue1}' (for checking between levels)");
            Log($" Referenced value: '{transmutatedValue1}' ({GetExpressionResultingLevel(transmutatedValue1)})");
            Log($"  Acquired value2: '{value2}'");
            Log($"   Cleaned value2: '{cleanValue2}' (for checking between levels)");
            Log($" Expression value: '{expressionValue2}'");

            // Obtain declared pointer level via the asterisks depending on where the asterisks are located (zero-level: < 1, pre-assignment; 1-level: > 0).
            if (Regex.IsMatch(value2, @"^\s*\d+\s*$")) // Accepts whitespaces as well at the start and end. Comparing 'value2' rather than 'transmutedValue2'.
            {
                // The branch tests the raw value2, so an RHS variable that resolves to a number
                // takes the else branch instead.
                instantiatedValue = value2 ?? "";
                
                UpdateLHSReference(CleanExpressionString(transmutatedValue1), GetVariableLevel(CleanExpressionString(transmutatedValue1)));

                // A literal may only be written into a level-0 variable, and the resolved target
                // must not itself be a literal.
                if (GetExpressionResultingLevel(transmutatedValue1) == 0 && !Regex.IsMatch(transmutatedValue1, @"^\s*\d+\s*$"))
                {
                    // Level of the written variable: the LHS's own level minus '*' plus '&'. For
                    // "*p = 5" with p on level 1 holding "&a", j = 1 - 1 + 0 = 0, so "a" on level
                    // 0 receives 5.
                    j = i - GetAsteriskCount(value1) + GetAddressCount(value1);
                    // A j outside 0 to 3 means the chain reached past the available levels.
                    if (j < 0 || j > 3)
                    {
                        return (false, Constants.TriedAccessingNullRHSValue);
                    }
                    Log($"   Cleaned value2: '{cleanValue2}' (for checking between levels)");
                    Log($"   Executing code: levels[{j}].SetVariable('{transmutatedValue1}', {expressionValue2})");
                    Log($"          Result: {levels[j].SetVariable(transmutatedValue1, expressionValue2)}");
                    // Returns the Level's own (bool, int) result unchanged.
                    return levels[j].SetVariable(transmutatedValue1, expressionValue2);
                }
                else
                {
                    // A target on a pointer level cannot receive a numeric literal.
                    priorityErrorMessage = "Pointers can only be assigned to addresses.";
                    return (false, Constants.InvalidLevelAccess_LHS);
                }
            }
            else
            {
                Log($"LHS ({GetExpressionResultingLevel(transmutatedValue1)}) vs RHS ({GetVariableLevel(CleanExpressionString(expressionValue2))})");
                if (actualValue == "null" || CleanExpressionString(expressionValue2) == "null") // 'variable' was previously evaluated; may contain an '{' character identifier.
                {
                    instantiatedValue = "null";
                    UpdateLHSReference(CleanExpressionString(transmutatedValue1), GetVariableLevel(CleanExpressionString(transmutatedValue1)));
                    // Uses the same target-level formula as the numeric branch; checking j == 0
                    // first gives level-0 targets the null-specific code.
                    j = i - GetAsteriskCount(value1) + GetAddressCount(value1);
                    if (j == 0)
                    {
                        return (false, Constants.CannotAssignNullToIntVariable);
                    }
                    if (j < 0 || j > 3)
                    {
                        return (false, Constants.TriedAccessingNullRHSValue);
                    }
                    return levels[j].SetVariable(transmutatedValue1, "null");
                }
                // This should be the case for raw (using value1 string variable) and nonzero-level variables.
                UpdateLevels((CleanExpressionString(transmutatedValue1), CleanExpressionString(expressionValue2)), (GetVariableLevel(CleanExpressionString(transmutatedValue1)), GetVariableLevel(CleanExpressionString(expressionValue2))));
                // lhsLevel is the level of the cleaned target name, and rhsLevel the level of the
                // resolved RHS; only equal levels proceed.
                int lhsLevel = GetExpressionResultingLevel(transmutatedValue1);
                int rhsLevel = GetExpressionResultingLevel(expressionValue2);

                if (lhsLevel == rhsLevel)
                {
                    // For "p = &b" with p on level 1 and b on level 0, both levels are 1 and j = 1
                    // - 0 + 0 = 1, so levels[1] stores "&b" under p.
                    j = i - GetAsteriskCount(value1) + GetAddressCount(value1);
                    if (j < 0 || j > 3)
                    {
                        return (false, Constants.TriedAccessingNullRHSValue);
                    }
                    Log($"   Cleaned value2: '{cleanValue2}' (for checking between levels)");
                    Log($"   Executing code: levels[{j}].SetVariable('{transmutatedValue1}', {expressionValue2})");
                    Log($"          Result: (resultingLevel = {j}) {levels[j].SetVariable(transmutatedValue1, expressionValue2)}");
                    return levels[j].SetVariable(transmutatedValue1, expressionValue2);
                }
                else
                {
                    // The resolved RHS names no stored variable, so the message depends on whether
                    // its text looks like a variable name.
                    if (GetVariableLevel(CleanExpressionString(expressionValue2)) == -1)
                    {
                        if (IsVariableFormat(CleanExpressionString(expressionValue2)))
                        {
                            priorityErrorMessage = $"RHS variable '{CleanExpressionString(expressionValue2)}' does not exist.";
                        }
                        else
                        {
                            priorityErrorMessage = $"RHS expression '{actualValue}' does not reference a valid value.";
                        }
                    }
                    else
                    {
                        // The LHS level decides between the non-pointer message and the
                        // level-mismatch message.
                        int lhs = GetVariableLevel(CleanExpressionString(transmutatedValue1));
                        if (lhs == 0)
                        {
                            priorityErrorMessage = $"'{CleanExpressionString(transmutatedValue1)}' is a non-pointer variable that cannot store addresses!";
                        }
                        else
                        {
                            priorityErrorMessage = $"'{CleanExpressionString(transmutatedValue1)}' (lv.{lhs}) can only access lv. {lhs}-1 = {lhs-1}, but accessed lv. {GetVariableLevel(CleanExpressionString(expressionValue2))}.";
                        }
                    }
                    return (false, Constants.InvalidLevelAccess_RHS);
                }
            }
        }

        public string GetVariableValue(string variable)
        {
            // The literal null resolves to itself without a lookup.
            if (variable == "null")
            {
                return $"null";
            }
            // Names are unique across levels, so the first level holding the name gives its value;
            // otherwise the fixed literal string below is returned.
            foreach(Level level in levels)
            {
                if (level.Contains(variable))
                {
                    return level.GetVariableValue(variable);
                }
            }
            return "0sP7l9aK2hW8bX0nY3gR6vI1qU5fC2mT9jH4eD7oL8pZ5yN2xG1";
        }

        public int GetVariableLevel(string variable)
        {
            // Returns Level.level of the first level holding the name, and -1 when none does.
            foreach (Level level in levels)
            {
                if (level.Contains(variable))
                {
                    return level.level;
                }
            }
            return -1;
        }

        // Extent 0 does not mean any value, but the variable itself.
        // Ex.) GetVariableValue(***a, 4) --> returns the value assigned to **a.
        public string GetVariableValue(string variable, int extent)
        {
            // Each step looks up the previous step's stored value exactly as stored, without
            // stripping '&'. With extent 0 the name is returned unchanged, and a failed lookup
            // returns InaccessibleAddressCode.
            string currentVariable = $"{variable}";
            int step, levelIndex;
            for (step = 0; step < extent; step++)
            {
                for (levelIndex = 0; levelIndex < 4; levelIndex++)
                {
                    if (levels[levelIndex].Contains(currentVariable))
                    {
                        currentVariable = levels[levelIndex].GetVariableValue(currentVariable);
                        break;
                    }
                }
                if (levelIndex == 4)
                {
                    return Constants.InaccessibleAddressCode;
                }
            }
            return currentVariable;
        }

        private int GetExtentValue(string rawExpression)
        {
            // Each '*' adds one and each '&' subtracts one: "**p" gives 2 and "*&&a" gives -1.
            int c = 0;
            foreach (char ch in rawExpression)
            {
                if (ch == '*')
                {
                    c++;
                }
                else if (ch == '&')
                {
                    c--;
                }
            }
            return c;
        }

        public string GetExpressionValue(string expression)
        {
            // An expression starting with '&' is already an address and is returned unchanged. An
            // empty string would throw here because of the index.
            if (expression[0] == '&' || expression == "null")
            {
                return expression;
            }
            // The extent is the number of lookups to make: "a" gives 1 (read a's value), "*p"
            // gives 2, and "*&&a" gives 0.
            int extent = GetExtentValue(expression) + 1; // Minimum extent is '&x'.
            if (Regex.IsMatch(expression, @"^\s*\d+\s*$"))
            {
                return extent == 1 ? expression : Constants.InaccessibleAddressCode;
            }

            // The root name must exist on some level before any lookup is made.
            if (GetVariableLevel(CleanExpressionString(expression)) == -1)
            {
                Log("GetVariableLevel(\"" + CleanExpressionString(expression) + "\") == -1");
                return Constants.NoSuchValueBecauseNonExistent;
            }
            string variable = CleanExpressionString(expression);
            int step, levelIndex;
            // With p on level 1 holding "&a" and a holding "5": "*p" runs two steps, p→"a" then
            // a→"5", and returns "5"; "p" runs one step and returns "&a".
            for (step = 0; step < extent; step++)
            {
                variable = CleanExpressionString(variable);
                for (levelIndex = 0; levelIndex < 4; levelIndex++)
                {
                    if (levels[levelIndex].Contains(variable))
                    {
                        variable = levels[levelIndex].GetVariableValue(variable);
                        break;
                    }
                }
                if (levelIndex != 4)
                {
                    if (variable == "null")
                    {
                        // Null is only a valid result on the last step; meeting null earlier means
                        // dereferencing a null pointer.
                        return step == extent - 1 ? $"null" : Constants.InaccessibleAddressCode; // This prevents the string from being cleaned afterwards.
                    }
                    else
                    {
                        variable = CleanExpressionString(variable);
                    }
                }
                else
                {
                    Log($"j==4: variable '" + variable + "' not found.");
                    return Constants.NoSuchValueBecauseNonExistent;
                }
            }

            // A non-numeric result gets a leading '&' to mark it as an address.
            return Regex.IsMatch(variable, @"^\s*\d+\s*$") ? variable : "&" + variable;
        }

        // Same as 'GetExpressionValue' but disregards the last level value, accessing its reference instead.
        public string GetExpressionValueReference(string expression)
        {
            // Same entry rules as GetExpressionValue, but a literal has no reference to return.
            if (expression[0] == '&' || expression == "null")
            {
                return expression;
            }
            int extent = GetExtentValue(expression) + 1; // Minimum extent is '&x'.
            if (Regex.IsMatch(expression, @"^\s*\d+\s*$"))
            {
                return Constants.NoObtainableVariableReference;
            }

            if (GetVariableLevel(CleanExpressionString(expression)) == -1)
            {
                Log("GetVariableLevel(\"" + CleanExpressionString(expression) + "\") == -1");
                return Constants.NoSuchValueBecauseNonExistent;
            }
            // One fewer lookup leaves the variable that holds the value: "*p" with p holding "&a"
            // stops at "a", and plain "p" makes no lookup and gives "&p".
            extent -= 1; // Disregard the last level value, accessing its reference instead.
            string variable = CleanExpressionString(expression);
            int step, levelIndex;
            for (step = 0; step < extent; step++)
            {
                variable = CleanExpressionString(variable);
                for (levelIndex = 0; levelIndex < 4; levelIndex++)
                {
                    if (levels[levelIndex].Contains(variable))
                    {
                        variable = levels[levelIndex].GetVariableValue(variable);
                        break;
                    }
                }
                if (levelIndex != 4)
                {
                    // Null at any step means the target would be behind a null pointer.
                    if (variable == "null")
                    {
                        // The target itself would be behind null, so it cannot be reached.
                        return Constants.InaccessibleAddressCode;
                    }
                    else
                    {
                        variable = CleanExpressionString(variable);
                    }
                }
                else
                {
                    Log($"j==4: variable '" + variable + "' not found.");
                    return Constants.NoSuchValueBecauseNonExistent;
                }
            }

            return Regex.IsMatch(variable, @"^\s*\d+\s*$") ? variable : "&" + variable;
        }

        public int GetExpressionResultingLevel(string expression)
        {
            // A bare number counts as level 0.
            if (Regex.IsMatch(expression, @"^\s*\d+\s*$"))
            {
                return 0;
            }

            int level = GetVariableLevel(CleanExpressionString(expression));
            if (level == -1)
            {
                return -1;
            }
            // A leading '&' always adds exactly one level, however many '&' follow.
            if (expression[0] == '&')
            {
                return level + 1;
            }
            // Otherwise the level is the stored level minus (stars minus ampersands): "*p" with p
            // on level 1 gives 0. "**p" gives -1, the same value as the not-found code.
            int extent = GetExtentValue(expression);
            return level - extent;
        }

        public int[] GetVariableCountArray()
        {
            // Per-level variable counts in level order 0 to 3, read from each Level's count.
            return new [] { levels[0].count, levels[1].count, levels[2].count, levels[3].count };
        }

        public bool[] GetVariableOverflowArray()
        {
            // Per-level overflow flags in the same order.
            return new [] { levels[0].hasVariableOverflow, levels[1].hasVariableOverflow, levels[2].hasVariableOverflow, levels[3].hasVariableOverflow };
        }


        public void ResetTranscribedValues()
        {
            // Public so callers can clear these fields; ResetPlayVariables also calls it at the
            // start of each operation.
            transmutatedValues = ("", "");
            hasIncorrectLHSTransmutatedValues = false;
            accessedRHSValue = "";
        }
    }
}
