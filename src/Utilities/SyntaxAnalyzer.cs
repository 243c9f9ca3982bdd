using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Utilities
{
    /// <summary>
    /// Second pass: takes each lexer result and returns a case label or a specific error constant
    /// for the line.
    /// </summary>
    public class SyntaxAnalyzer : MonoBehaviour
    {
        List<string[]> ret_list;
        string[] splittedString;
        string[] tempSplittedString;

        string ReturnDeclarationSyntacticalResult(string str)
        {
            // Same patterns the lexer accepts; checked first so valid declarations never fall into
            // the error branches below.
            if (Regex.IsMatch(str, @"^\s*(int)\s*[*]*\s*[a-zA-Z_]{1}\w*\s*[;]{1}\s*$"))
            {
                return Constants.DeclarationCase;
            }
            if (Regex.IsMatch(str, @"^\s*(int)\s*[*]*\d*[.]{1}\d+\s*[;]{1}\s*$")
                || Regex.IsMatch(str, @"^\s*(int)\s*[*]*\d+[.]{1}\d*\s*[;]{1}\s*$")
                || Regex.IsMatch(str, @"^\s*(int)\s*[*]*\d+\s*[;]{1}\s*$")) // Error: Number Declaration.
            {
                return Constants.ErrorNumberDeclared;
            }           
            if (Regex.IsMatch(str, @"^\s*(int)\s*[&]+\w+\s*[;]{1}\s*$")) 
            {
                return Constants.ErrorAddressDeclared;
            }
            // Fallback for remaining lexically valid declarations such as "int *(&a);".
            return Constants.ErrorDirectValueDeclared;
        }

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

        bool CheckIfSyntacticallyParseableStatementRHS(string str)
        {
            if (Regex.IsMatch(str, @"^\s*[*]*\s*\w+\s*[;]{1}\s*$")) 
            {
                return true;
            }
            if (Regex.IsMatch(str, @"^\s*[&]+\w+\s*[;]{1}\s*$"))
            {
                return true;
            }
            if (Regex.IsMatch(str, @"^\s*[*]+[(]{1}[&]+\w+\s*[)]{1}\s*[;]{1}\s*$")) 
            {
                return true;
            }
            return false;
        }

        bool CheckIfSyntacticallyParseableStatementLHS(string str)
        {
            // Rejects "int" alone (with any asterisks) as an LHS so the keyword cannot be taken as
            // a variable name.
            if (Regex.IsMatch(str, @"^\s*[*]*int\s*[*]*\s*$"))
            {
                return false;
            }
            // The name must start with a letter, so a name starting with an underscore or a digit
            // is rejected here, unlike in the lexer.
            if (Regex.IsMatch(str, @"^\s*(int)?\s*[*]*\s*[a-zA-Z]+\w*\s*$"))
            {
                return true;
            }
            if (Regex.IsMatch(str, @"^\s*[*]+[(]{1}[&]+\w+\s*[)]{1}\s*$")) 
            {
                return true;
            }
            if (Regex.IsMatch(str, @"^\s*(int)?\s*[*]*\s*\w*\s*$")) // Has to go after the letter case.
            {
                return false;
            }
            if (Regex.IsMatch(str, @"^\s*(int)?\s*[*]*\s*\d+\s*$")) 
            {
                return false;
            }
            if (Regex.IsMatch(str, @"^\s*(int)?\s*[*]*\d*[.]{1}\d+\s*[;]{1}\s*$")
                || Regex.IsMatch(str, @"^\s*(int)?\s*[*]*\d+[.]{1}\d*\s*[;]{1}\s*$")) // Error: Number Declaration.
            {
                return false;
            }           
            if (Regex.IsMatch(str, @"^\s*(int)?\s*[&]+\w+\s*$")) // This should also be false since you cannot assign an address to a variable.
            {
                return false;
            }
            // Every other shape is rejected; the earlier false branches only record which shapes
            // are known to fail.
            return false;
        }
        public string PerformSyntaxAnalysis(string IsValid, string ActualLine, string Classification)
        {
            // No analysis required for invalid lines here, as they will not pass the compilation stage anyway.
            if (IsValid == Constants.LexicallyInvalid)
            {
                return Constants.SyntacticallyInvalid;
            }
            else if (Classification == Constants.EmptyLineCase) // empty lines
            {
                return Constants.EmptyLineCase;
            }
            else if (Classification == Constants.CommentLineCase) // comments
            {
                return Constants.CommentLineCase;
            }
            else if (Classification == Constants.DeclarationCase) // declarations
            {
                return ReturnDeclarationSyntacticalResult(ActualLine);
            }

            // Reached only for lexically valid assignments, which the lexer guarantees contain
            // exactly one '='.
            tempSplittedString = ActualLine.Split("="); // If there is no declaration, then it happens to be an assignment statement or an invalid line/character.
            if (CheckIfSyntacticallyParseableStatementLHS(tempSplittedString[0]) && CheckIfSyntacticallyParseableStatementRHS(tempSplittedString[1]))
            {
                return Regex.IsMatch(tempSplittedString[0], @"^\s*int([*]+\s*|\s+[*]*|\s+[*]*\s+).*") ? Constants.DeclaredAssignmentCase : Constants.AssignmentCase;
            }
            else
            {
                return Constants.InvalidLineCase;
            }
        }
    }
}
