/*
 * Static game state shared by all scripts. Being static, it lasts across scene loads and must be
 * reset by hand, as Menu and Locomotion do.
 */
using System.Collections.Generic;
using UnityEngine;

public class Motherbase : MonoBehaviour
{
    public static bool dialog_db_instantiated = false;

    public static bool speaking;
    public static bool book_opened;

    public static int karma;
    public static int money;
    public static int time;

    
    /// <summary>
    /// Holds quest indexes into QuestDB.quests.
    /// </summary>
    public static List<int> current_quests = new List<int>();

    public static int location_id = 0;

    public static bool paused;

    public static bool from_menu;

    public static bool transition;

    public static bool cutscene;
}
