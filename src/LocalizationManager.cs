using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serves the localized strings of Resources/Localization: one row an id, then one column a
/// GameManagerBehaviour.Language in the enum's order, separated by tabs.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
    private Dictionary<int, string[]> texts;

    void Awake()
    {
        texts = new Dictionary<int, string[]>();
        TextAsset data = (TextAsset)Resources.Load("Localization", typeof(TextAsset));
        foreach (string line in data.text.Split('\n'))
        {
            string[] cells = line.TrimEnd('\r').Split('\t');
            int id;
            if (int.TryParse(cells[0], out id))
            {
                texts[id] = cells;
            }
        }
    }

    public string GetText(GameManagerBehaviour.Language language, int id)
    {
        string[] cells = texts[id];
        int column = 1 + (int)language;
        // An empty cell falls back to English.
        if (column < cells.Length && cells[column].Length > 0)
        {
            return cells[column];
        }
        return cells[1];
    }
}
