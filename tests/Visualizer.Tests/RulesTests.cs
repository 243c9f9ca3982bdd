/*
 * Tests the rules behind every play without the scene: the lexer's and syntax analyser's labels
 * for single lines, and what executing whole programs leaves in the executor. Lines are labelled
 * and then interpreted as Methods does, and each test reads the result from the executor's list of
 * per-line states, its success flag, error code and notification. Failures are checked for the
 * state count and message they leave, limits for the overflow flag and counts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Utilities;
using Xunit;

/// <summary>
/// The rules every play rests on: the lexer's and the syntax analyser's labels, and execution by
/// CodeInterpreter, CodeExecutor, State and Level.
/// </summary>
public class RulesTests
{
    public RulesTests()
    {
        // Points the data folder at a temporary one, so Player.log and any files the code writes
        // land there.
        Application.dataPath = Path.Combine(Path.GetTempPath(), "visualizer-tests", "rules", "Visualizer_Data");
        Directory.CreateDirectory(Application.dataPath);
    }

    [Theory]
    [InlineData("int a;", "t", "DECL", "DECL")]
    [InlineData("int *p = &a;", "t", "BOTH", "BOTH")]
    [InlineData("**q = 9;", "t", "ASSI", "ASSI")]
    [InlineData("// comment", "t", "CMNT", "CMNT")]
    [InlineData("", "t", "NONE", "NONE")]
    [InlineData("int a = ;", "f", "ERR", "f")]
    [InlineData("a = b = 5;", "f", "ERR", "f")]
    [InlineData("int 5.5;", "t", "DECL", "I_NV?")]
    [InlineData("int &a;", "t", "DECL", "I_&V?")]
    [InlineData("int *(&a);", "t", "DECL", "I_DV?")]
    [InlineData("int = 5;", "t", "BOTH", "ERR")]
    [InlineData("int*p = &a;", "t", "BOTH", "BOTH")]
    public void LinesAreLabelledByLexerAndSyntaxAnalyzer(string line, string lexicallyValid, string lexerCase, string syntaxResult)
    {
        // The lexer gives one triple per line: "t" or "f" for lexically valid, the line itself,
        // and the lexer's case.
        string[] lexeme = new LexemeAnalyzer().PerformLexicalAnalysis(line).Single();

        Assert.Equal(new[] { lexicallyValid, line, lexerCase }, lexeme);
        // A lexically invalid line passes through as "f"; a valid one may still get a different
        // result, as "int = 5;" goes from BOTH to ERR.
        Assert.Equal(syntaxResult, new SyntaxAnalyzer().PerformSyntaxAnalysis(lexeme[0], lexeme[1], lexeme[2]));
    }

    /// <summary>
    /// Labels the lines as Methods does, then runs them through the interpreter.
    /// </summary>
    private static CodeExecutor Run(params string[] lines)
    {
        // Each line is labelled on its own, so the labels list lines up with the lines by index.
        var labels = lines.Select(l => new LexemeAnalyzer().PerformLexicalAnalysis(l).Single())
                          .Select(x => new SyntaxAnalyzer().PerformSyntaxAnalysis(x[0], x[1], x[2])).ToList();
        var interpreter = new CodeInterpreter();
        interpreter.PerformCodeInterpretation(Tuple.Create(true, true, lines.ToList(), labels, "", -1, ""));
        return interpreter.CodeExecutor;
    }

    [Fact]
    public void PointerAssignmentChangesThePointedVariable()
    {
        CodeExecutor executor = Run("int a = 5;", "int *p = &a;", "*p = 7;");

        Assert.True(executor.success);
        // Values are kept as strings; a pointer's value is the address text "&a" and it sits on
        // level 1.
        Assert.Equal("7", executor.stateList[^1].GetVariableValue("a"));
        Assert.Equal("&a", executor.stateList[^1].GetVariableValue("p"));
        Assert.Equal(1, executor.stateList[^1].GetVariableLevel("p"));
    }

    [Theory]
    [InlineData(new[] { "int *p;", "p = 5;" }, "Pointers can only be assigned to addresses.")]
    [InlineData(new[] { "int a;", "int a;" }, "variable already exists.")]
    [InlineData(new[] { "int a = 5;", "int **q = &a;" }, "'q' (lv.2) can only access lv. 2-1 = 1, but accessed lv. 0.")]
    [InlineData(new[] { "int a;", "x = 5;" }, "variable 'x' not found.")]
    public void FailingLineStopsExecutionWithItsMessage(string[] lines, string message)
    {
        CodeExecutor executor = Run(lines);
        State last = executor.stateList[^1];

        Assert.False(executor.success);
        // The failing line still gets a state, so there is one state per line.
        Assert.Equal(lines.Length, executor.stateList.Count);
        // The message comes from the last state's priority error when set, otherwise from the
        // executor's notification.
        Assert.Equal(message, last.priorityErrorMessage != "" ? last.priorityErrorMessage : executor.notification);
    }

    [Fact]
    public void SeventhVariableOfALevelOverflows()
    {
        // Seven declarations v1 to v7 on level 0, where six fit.
        CodeExecutor executor = Run(Enumerable.Range(1, 7).Select(n => $"int v{n};").ToArray());

        Assert.False(executor.success);
        Assert.Equal(Constants.MaxVariableCountReachedError, executor.errorCode);
        Assert.True(executor.stateList[^1].levels[0].hasVariableOverflow);
        // The seventh is not added: the count stays at 6 with the overflow flag set.
        Assert.Equal(6, executor.stateList[^1].levels[0].count);
    }

    [Fact]
    public void NumbersBeyondIntAndAFourthPointerLevelDoNotThrow()
    {
        // Values beyond int range are kept as written, and a fourth pointer level fails as an
        // invalid level on the left side.
        CodeExecutor executor = Run("int a = 2147483648;", "a = 9999999999;", "int ****p;");

        Assert.Equal("2147483648", executor.stateList[0].GetVariableValue("a"));
        Assert.Equal("9999999999", executor.stateList[1].GetVariableValue("a"));
        Assert.False(executor.success);
        Assert.Equal(Constants.InvalidLevelAccess_LHS, executor.errorCode);
    }

    [Fact]
    public void EveryLineKeepsItsOwnSnapshot()
    {
        // A comment line still gets its own state, copying the values before it.
        CodeExecutor executor = Run("int a = 5;", "// comment", "a = 9;");

        Assert.Equal(3, executor.stateList.Count);
        Assert.Equal("5", executor.stateList[0].GetVariableValue("a"));
        Assert.Equal("5", executor.stateList[1].GetVariableValue("a"));
        Assert.Equal("9", executor.stateList[2].GetVariableValue("a"));
        // changeList is false for the comment line, which changes nothing.
        Assert.Equal(new[] { true, false, true }, executor.changeList);
    }
}
