/*
 * Completes a quest when its marker is clicked. It drops the quest from the taken list, adds its
 * money, karma and time, and switches dialog lines and quest availability. It can also launch a
 * special event, and it always refreshes the markers.
 */
using UnityEngine;

public class EventStart : MonoBehaviour
{
    public int quest_id;

    public void OnMouseDown()
    {
        QuestDB quests = FindObjectOfType<QuestDB>();
        QuestDB.Quest quest = quests.quests[quest_id];
        DialogDB dialogs = FindObjectOfType<DialogDB>();
        Motherbase.current_quests.Remove(quest_id);
        Motherbase.money += quest.money_bonus;
        Motherbase.karma += quest.karma_bonus;
        Motherbase.time += quest.time_cost;
        foreach (int i in quest.enable_lines)
        {
            dialogs.lines[i].active = true;
        }
        // Disabling runs after enabling, so an index found in both lists ends disabled.
        foreach (int i in quest.disable_lines)
        {
            dialogs.lines[i].active = false;
        }
        foreach (int i in quest.enable_quests)
        {
            quests.quests[i].avialable = true;
        }
        // Quest 2 names itself in both lists and so ends unavailable.
        foreach (int i in quest.disable_quests)
        {
            quests.quests[i].avialable = false;
        }
        if (quest.trigger_special_event)
        {
            FindObjectOfType<SpecialEvents>().LaunchEvent(quest.event_id);
        }
        FindObjectOfType<Markers>().Refresh();
    }
}
