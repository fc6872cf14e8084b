/*
 * Fills up to three dialog reply buttons from the dialog database and slides their panel on screen
 * while a conversation runs. Start creates the bd prefab only once, guarded by a static flag in
 * Motherbase, then gives every LineButton the DialogDB and QuestDB it finds. LoadLines must run
 * after Start, because it reads the dialogs reference set there. Update reads Motherbase.speaking
 * every frame to place the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class LinesBackground : MonoBehaviour
{
    private RectTransform rect_transform;
    private float y;
    public float speed;

    public GameObject bd;

    private DialogDB dialogs;
    public GameObject[] lines_objects;
    void Start()
    {
        // Motherbase statics keep their values across scene loads, so a later scene sees the flag
        // already set and does not create a second database.
        if (!Motherbase.dialog_db_instantiated)
        {
            Instantiate(bd);
            Motherbase.dialog_db_instantiated = true;
        }
        
        dialogs = FindObjectOfType<DialogDB>();
        // Every button gets the same two database references.
        foreach (GameObject line in lines_objects)
        {
            line.GetComponent<LineButton>().dialogs = dialogs;
            line.GetComponent<LineButton>().quests = FindObjectOfType<QuestDB>();
        }
        rect_transform = GetComponent<RectTransform>();
        y = -rect_transform.sizeDelta.y;
    }

    
    void Update()
    {
        // When not speaking, the panel drops by its own height, which moves it out of view below
        // its anchor.
        rect_transform.anchoredPosition = new Vector2(0, Motherbase.speaking ? 0 : -rect_transform.sizeDelta.y);
    }

    /// <summary>
    /// Active lines are put in the order of ids into slots 0 to 2, so lines_objects needs at least
    /// three entries. With load_exit_line, the first two slots take any active line, and slot 2
    /// takes only an active line whose option is exit_dialog. For example, ids {4,7,9,12} where 7
    /// is inactive and 12 exits gives slots 4, 9, 12.
    /// </summary>
    public void LoadLines(int[] ids, bool load_exit_line)
    {
        // All slots are switched on first, and the loop at the end hides the ones left unused.
        for (int i = 0; i < lines_objects.Length; i++)
        {
            lines_objects[i].SetActive(true);
        }
        int slot = 0;
        for (int i = 0; i < ids.Length; i++)
        {
            if (load_exit_line)
            {
                if (slot < 2)
                {
                    if (dialogs.lines[ids[i]].active)
                    {
                        lines_objects[slot].transform.GetChild(1).GetComponent<Text>().text = dialogs.lines[ids[i]].text;
                        lines_objects[slot].transform.GetChild(1).GetComponent<Text>().color = dialogs.lines[ids[i]].color;
                        lines_objects[slot].GetComponent<LineButton>().line_id = ids[i];
                        lines_objects[slot].GetComponent<LineButton>().assigned = true;
                        lines_objects[slot].GetComponent<LineButton>().pressed = false;
                        lines_objects[slot].GetComponent<LineButton>().hover_object.SetActive(false);
                        slot++;
                    }
                }
                else if (slot == 2)
                {
                    if (dialogs.lines[ids[i]].active && dialogs.lines[ids[i]].options == DialogDB.DialogOption.exit_dialog)
                    {
                        lines_objects[slot].transform.GetChild(1).GetComponent<Text>().text = dialogs.lines[ids[i]].text;
                        lines_objects[slot].transform.GetChild(1).GetComponent<Text>().color = dialogs.lines[ids[i]].color;
                        lines_objects[slot].GetComponent<LineButton>().line_id = ids[i];
                        lines_objects[slot].GetComponent<LineButton>().assigned = true;
                        lines_objects[slot].GetComponent<LineButton>().pressed = false;
                        lines_objects[slot].GetComponent<LineButton>().hover_object.SetActive(false);
                        slot++;
                    }
                }
            }
            else if (slot < 3)
            {
                if (dialogs.lines[ids[i]].active)
                {
                    lines_objects[slot].transform.GetChild(1).GetComponent<Text>().text = dialogs.lines[ids[i]].text;
                    lines_objects[slot].transform.GetChild(1).GetComponent<Text>().color = dialogs.lines[ids[i]].color;
                    lines_objects[slot].GetComponent<LineButton>().line_id = ids[i];
                    lines_objects[slot].GetComponent<LineButton>().assigned = true;
                    lines_objects[slot].GetComponent<LineButton>().pressed = false;
                    lines_objects[slot].GetComponent<LineButton>().hover_object.SetActive(false);
                    slot++;
                }
            }
        }
        // Cleared slots are marked unassigned before they are hidden.
        for (int i = slot; i < 3; i++)
        {
            lines_objects[i].GetComponent<LineButton>().assigned = false;
            lines_objects[i].SetActive(false);
        }
    }
}
