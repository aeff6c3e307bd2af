using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// One undo step: the plan data objects an edit changed, each with a JSON copy of its state from
/// before the edit. Swap puts the copies back into the objects and keeps the states they replace,
/// so the same record serves the redo.
/// </summary>
public class UndoRedoRecord
{
    static readonly JsonSerializerSettings replaceSettings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };

    /// <summary>The kind of edit (ThreeDUndoOrRedoType or UndoOrRedoType), or null.</summary>
    public object type;
    /// <summary>The JSON command of the edit, when it came as one.</summary>
    public string json;
    public List<object> targets = new List<object>();
    public List<string> states = new List<string>();

    public UndoRedoRecord(object type, string json, params object[] datas)
    {
        this.type = type;
        this.json = json;
        foreach (object data in datas)
        {
            if (data != null && !targets.Contains(data))
            {
                targets.Add(data);
                states.Add(JsonConvert.SerializeObject(data));
            }
        }
    }

    /// <summary>
    /// Restores the kept states into the objects and keeps their current states instead. Returns
    /// copies of the objects as they were before the swap.
    /// </summary>
    public List<object> Swap()
    {
        List<object> before = new List<object>();
        for (int i = 0; i < targets.Count; i++)
        {
            string now = JsonConvert.SerializeObject(targets[i]);
            before.Add(JsonConvert.DeserializeObject(now, targets[i].GetType()));
            JsonConvert.PopulateObject(states[i], targets[i], replaceSettings);
            states[i] = now;
        }
        return before;
    }
}
