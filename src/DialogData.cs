/*
 * Stores a dialog as an asset: an ordered list of LineData, each pairing a line of text with
 * whether the monster or the king speaks it.
 */
using UnityEngine;

public class DialogData : ScriptableObject {
    [SerializeField]
    private LineData[] lineDatas;

    public LineData[] LineDatas {
        get {
            return lineDatas;
        }
    }

    public enum Speaker {
        Monster,
        King
    }
}

[System.Serializable]
public class LineData {
    [SerializeField]
    private DialogData.Speaker speaker;
    [SerializeField]
    private string line;

    /// <summary>
    /// Lines made in code default to the monster as speaker.
    /// </summary>
    public LineData(string l) {
        line = l;
        speaker = DialogData.Speaker.Monster;
    }
    public DialogData.Speaker Speaker {
        get {
            return speaker;
        }
    }
    public string Line {
        get {
            return line;
        }
    }
}
