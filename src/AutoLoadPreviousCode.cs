using System.Linq;
using TMPro;
using UnityEngine;
using Utilities;

public class AutoLoadPreviousCode : MonoBehaviour
{
    private Methods Methods;

    void Awake()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();

        // Reads the code saved on quit; when nothing is stored, the else branch logs and leaves
        // the fields untouched.
        string previousCode = UserPreferences.GetValue("previousCode", null)?.ToString();

        if (!string.IsNullOrEmpty(previousCode))
        {
            // A trailing newline is added so the text ends one line past the saved code.
            GameObject.FindGameObjectWithTag("Code InputField").GetComponent<TMP_InputField>().text = previousCode + '\n';
            GameObject.FindGameObjectWithTag("Code Highlighted InputField").GetComponent<TMP_InputField>().text = previousCode + '\n';

            string lineNumberText = "";

            // Loop bound is newline count plus two, inclusive, giving one number per line plus one
            // for the added trailing newline. Example: "a\nb" has one newline, so it writes 1 to 3.
            for (int i = 1; i <= previousCode.Count(c => c == '\n') + 1 + 1; i++)
            {
                lineNumberText += $"{i}\n";
            }
            // Drops the final '\n' so the number column does not end with an empty line.
            lineNumberText = lineNumberText.Substring(0, lineNumberText.Length - 1);

            GameObject.FindGameObjectWithTag("Newline InputField").GetComponent<TMP_InputField>().text = lineNumberText ?? "";
            GameObject.FindGameObjectWithTag("Newline Highlighted InputField").GetComponent<TMP_InputField>().text = lineNumberText ?? "";
        }
        else
        {
            Debug.Log("No previous code found in user preferences.");
        }
    }
}
