/*
 * Writes a node's Properties into its name and value text labels whenever SetLabels is called.
 */
using UnityEngine;
using TMPro;

public class ValueSetter : MonoBehaviour
{
    //Performs change on LabelValue when going to the next node.
    public GameObject variableNameObject;
    public GameObject variableValueObject;
    private Properties properties;
    private TextMeshProUGUI variableNameTMP;
    private TextMeshProUGUI variableValueTMP;

    private void Awake()
    {
        properties = this.gameObject.GetComponent<Properties>();
        variableNameTMP = variableNameObject.GetComponent<TextMeshProUGUI>();
        variableValueTMP = variableValueObject.GetComponent<TextMeshProUGUI>();
    }

    public void SetLabels()
    {
        if (properties.visualType == Utilities.Constants.TypeVariable)
        {
            //Black color for BNP Variables.
            variableNameTMP.text = "<color=#" + (properties.isBNP ? "000000" : "ffffff") + ">" + properties.labelValue + "</color>";
            // The literal string "null" is shown as an empty value.
            variableValueTMP.text = properties.value == "null" ? "" : properties.value;
        }
        else
        {
            // Other types get one asterisk per level before the label: level 3, the Properties
            // default, gives "***" then the label; the value text is left as is.
            variableNameTMP.text = new string('*', properties.level) + properties.labelValue;
        }
    }
}
