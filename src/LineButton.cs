/*
 * One dialog slot. Hovering shows its highlight. A click acts once on the assigned line: it ends
 * the dialog or takes the line's quest, then loads the line's follow-up lines.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LineButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public int line_id;
    public bool assigned;
    public bool pressed;
    public GameObject hover_object;

    public DialogDB dialogs;
    public QuestDB quests;

    public void OnPointerEnter(PointerEventData eventData)
    {
        hover_object.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!pressed)
        {
            hover_object.SetActive(false);
        }
    }

    public void OnClick()
    {
        if (!assigned || pressed)
        {
            return;
        }
        // The flag is set before the line acts, so a second click on the same slot does nothing
        // and the highlight stays on after the pointer leaves.
        pressed = true;
        DialogDB.Line line = dialogs.lines[line_id];
        if (line.options == DialogDB.DialogOption.exit_dialog)
        {
            Motherbase.speaking = false;
        }
        else if (line.options == DialogDB.DialogOption.take_quest && quests.quests[line.quest_id].avialable && !Motherbase.current_quests.Contains(line.quest_id))
        {
            Motherbase.current_quests.Add(line.quest_id);
            FindObjectOfType<Markers>().Refresh();
        }
        if (line.next_lines.Length > 0)
        {
            FindObjectOfType<LinesBackground>().LoadLines(line.next_lines, true);
        }
    }
}
