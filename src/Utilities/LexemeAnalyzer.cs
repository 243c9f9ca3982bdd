using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Utilities
{
    /// <summary>
    /// First pass over the editor text: marks each line lexically valid or invalid and gives it a
    /// case label for SyntaxAnalyzer.
    /// </summary>
    public class LexemeAnalyzer : MonoBehaviour
    {
        List<string[]> ret_list;
        string[] splittedString;
        string[] tempSplittedString;

        // Declaration expressions includes:
        // char c; (character_declaration)
        // int a; (declaration)
        // int a = 4, b = 2;* (multiple_declaration)
        // *** int a; (pointer_declaration)
        // char * * * s; (pointer_character_declaration)
        // char *s[10]; (array_declaration)

        // Declares the variable as an address.
        // int v = a; // variable has a b-value of 'a'.
        // int v = *a; // variable has a b-value of what is in 'a'.
        // int v = **a; // variable has a b-value of *(*a). (referencing the spot of memory pointed to by 'a')
        // int v = **&a; // variable has a b-value of *(*(a)). (referencing the spot of memory pointed to by a)
        // int v = &a; // variable has a b-value of a(its address).
        // int v = *&a; // variable has a b-value of *(a)(its address, resolved).
        // int v = *&&&&a; // variable has a b-value of *(*(*(*(a))))(its address, fully resolved). (current authority's C compiler supports up to quadruple pointer access, resorting to undefined behavior after.)

        // Assignment expressions includes:
        // c = K;
        // s[20] = p;
        
        // Assigns an address to the variable.
        // *a = v; // variable has a b-value of 'v'.
        // ***a = v; // variable has a b-value of 'v'.
        // *a = *v; // variable has a b-value of 'v'.
        // *a = **v; // variable has a b-value of 'v'.
        // *a = &v; // variable has a b-value of '&v'.
        // **a = *&v; // variable has a b-value of '&v'.

        bool CheckIfParseableDeclaration(string str)
        {
            // Declaration "int [*...] name;" with a name that starts with underscores or a letter.
            if (Regex.IsMatch(str, @"^\s*(int)\b\s*[*]*\s*[_]*[A-Za-z]{1}\w*\s*[;]{1}\s*$"))
            {
                return true;
            }
            // The later checks deliberately accept malformed declarations (numbers, addresses) as
            // lexically valid, so SyntaxAnalyzer can report a specific error for each instead of a
            // generic invalid line.
            if (Regex.IsMatch(str, @"^\s*[*]*\s*\d+\s*[;]{1}\s*$")) // This should be invalid; among declaration-capable C-expressions.
            {
                return true;
            }            
            if (Regex.IsMatch(str, @"^\s*(int)\s*[*]*\d*[.]{1}\d+\s*[;]{1}\s*$")
                || Regex.IsMatch(str, @"^\s*(int)\s*[*]*\d+[.]{1}\d*\s*[;]{1}\s*$")) // Error: Number Declaration.
            {
                return true;
            }           
            if (Regex.IsMatch(str, @"^\s*(int)\s*[&]+\w+\s*[;]{1}\s*$")) // This should also be false. (For some reason, compilers can handle this.)
            {
                return true;
            }
            if (Regex.IsMatch(str, @"^\s*(int)\s*[*]+[(]{1}[&]+\w+\s*[)]{1}\s*[;]{1}\s*$")) // Handling 'int *(&a);' being declared as address.
            {
                return true;
            }
            return false;
        }

        bool CheckIfParseableStatementRHS(string str)
        {
            if (Regex.IsMatch(str, @"^\s*[*]*\s*[_]*[A-Za-z]{1}\w*\s*[;]{1}\s*$")) 
            {
                return true;
            }
            if (Regex.IsMatch(str, @"^\s*[*]*\s*\d+\s*[;]{1}\s*$"))
            {
                return true;
            }
            if (Regex.IsMatch(str, @"^\s*[&]+\w+\s*[;]{1}\s*$"))
            {
                return true;
            }
            if (Regex.IsMatch(str, @"^\s*[*]+[(]{1}[&]+\w+\s*[)]{1}\s*[;]{1}\s*$")) // Handling 'int *(&a);' being declared as address.
            {
                return true;
            }
            return false;
        }

        bool CheckIfParseableStatementLHS(string str)
        {
            // Accepts an optional "int" before the LHS, so declarations with an initializer and
            // plain assignments share this check.
            if (Regex.IsMatch(str, @"^\s*(int)?\s*[*]*\s*\w+\s*$"))
            {
                return true;
            }
            if (Regex.IsMatch(str, @"^\s*(int)?\s*[&]+\w+\s*$")) // This should also be false since you cannot assign an address to a variable.
            {
                return true;
            }
            if (Regex.IsMatch(str, @"^\s*(int)?\s*[*]+[(]{1}[&]+\w+\s*[)]{1}\s*$")) // Handling 'int *(&a);' being declared as address.
            {
                return true;
            }
            return false;
        }

        public List<string[]> PerformLexicalAnalysis(string str)
        {
            ret_list = new List<string[]>();
            // Lines are split on '\n' only, so a '\r' left from CRLF text stays at the end of the
            // line; the \s* anchors in the patterns accept it.
            splittedString = str.Split('\n');

            foreach (String string_line in splittedString) // Gets each line and checks whether it is invalid. If it is, it turns the whole location to red. Else, proceed on analysis.
            {
                // Only truly empty lines count as empty; a line of spaces falls through to the
                // declaration check and is reported invalid.
                if (string_line.Length == 0) // 'string_line.Length == 0' for empty strings with no newline keystroke.
                {
                    ret_list.Add(new string[]{ Constants.LexicallyValid, string_line, Constants.EmptyLineCase }); // empty lines
                    continue;
                }
                else if (Regex.IsMatch(string_line, @"^\s*[/]{2}.*$")) // comments
                {
                    ret_list.Add(new string[]{ Constants.LexicallyValid, string_line, Constants.CommentLineCase }); // comment line
                    continue;
                }
                if (!string_line.Contains('=')) // Check for any declarative line since they don't have any equals signs, unlike assignment statements.
                {
                    if (CheckIfParseableDeclaration(string_line))
                    {
                        ret_list.Add(new string[]{ Constants.LexicallyValid, string_line, Constants.DeclarationCase });
                    }
                    else
                    {
                        ret_list.Add(new string[]{ Constants.LexicallyInvalid, string_line, Constants.InvalidLineCase }); // If it is not, then it is one of the following cases: pass, pass, fail, pass, fail, fail.
                    }
                    continue;
                }

                // Rejected before Split so that exactly two parts reach the LHS and RHS checks.
                if (Regex.IsMatch(string_line, @"^.*[=]{1}.*[=]{1}.*$")) // Lines with more than one equals sign are invalid.
                {
                    ret_list.Add(new string[]{ Constants.LexicallyInvalid, string_line, Constants.InvalidLineCase });
                    continue;
                }
                tempSplittedString = string_line.Split("="); // A line with a single equals sign happens to be an assignment statement or an invalid line/character.
                if (CheckIfParseableStatementLHS(tempSplittedString[0]) && CheckIfParseableStatementRHS(tempSplittedString[1]))
                {
                    // "int" must be followed by whitespace or '*' to count as a declaration, so
                    // "integer = 5;" counts as a plain assignment.
                    ret_list.Add(new string[]{ Constants.LexicallyValid, string_line, Regex.IsMatch(tempSplittedString[0], @"^\s*int([*]+\s*|\s+[*]*|\s+[*]*\s+).*") ? Constants.DeclaredAssignmentCase : Constants.AssignmentCase });
                }
                else
                {
                    ret_list.Add(new string[]{ Constants.LexicallyInvalid, string_line, Constants.InvalidLineCase });
                }
            }
            return ret_list;
        }
    }
}
