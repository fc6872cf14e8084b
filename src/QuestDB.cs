/*
 * Table of quests edited in the Inspector. Markers and QuestButton look quests up by array
 * position, not by the id field, so the order of entries matters.
 */
using UnityEngine;

public class QuestDB : MonoBehaviour
{
    [System.Serializable]
    public class Quest
    {
        public int id;
        public string name;
        [TextArea]
        public string desc;
        public bool avialable;
        public int[] enable_lines;
        public int[] disable_lines;
        public int[] enable_quests;
        public int[] disable_quests;
        public int money_bonus;
        public int karma_bonus;
        public int time_cost;
        public int marker_id;
        public bool trigger_special_event;
        public int event_id;
    }

    public Quest[] quests;
}
