/*
 * Stores a string-keyed dictionary as two parallel string lists that JsonUtility can serialize,
 * and rebuilds typed values when read back.
 */
using System.Collections.Generic;

[System.Serializable]
public class SerializableDictionary
{
    public List<string> keys = new List<string>();
    public List<string> values = new List<string>();

    public Dictionary<string, object> dictionary
    {
        // Each access builds a new dictionary from the lists, so changes made to it are not
        // written back.
        get { return ToDictionary(); }
    }

    public SerializableDictionary()
    {
    }

    // Convert Dictionary to Serializable Format
    public SerializableDictionary(Dictionary<string, object> dict)
    {
        foreach (var pair in dict)
        {
            keys.Add(pair.Key);
            values.Add(pair.Value.ToString()); // Store as string (convert back later)
        }
    }

    private Dictionary<string, object> ToDictionary()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();

        // Values are read at the same index as keys, and a repeated key keeps its last value. Each
        // value is tried as bool, then int, then float, else kept as text: "true" gives true, "42"
        // gives 42, "2.5" gives 2.5f.
        for (int i = 0; i < keys.Count; i++)
        {
            string key = keys[i];
            string value = values[i];

            // Try to parse it back into a proper type
            if (bool.TryParse(value, out bool boolValue))
                dict[key] = boolValue;
            else if (int.TryParse(value, out int intValue))
                dict[key] = intValue;
            else if (float.TryParse(value, out float floatValue))
                dict[key] = floatValue;
            else
                dict[key] = value; // Default to string
        }

        return dict;
    }
}
