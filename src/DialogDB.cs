/*
 * Holds the dialog lines as data that quests and line buttons switch on and off. The object
 * survives scene loads, so those switches carry across door transitions.
 */
using UnityEngine;

public class DialogDB : MonoBehaviour
{
    public enum DialogOption { none, exit_dialog, take_quest }

    [System.Serializable]
    public class Line
    {
        public string text;
        public Color color;
        public bool active;
        public DialogOption options;
        public int quest_id;
        public int[] next_lines = new int[0];
    }

    public Line[] lines;

    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }
}
