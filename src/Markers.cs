/*
 * Shows the map marker of every current quest and hides all the others.
 */
using UnityEngine;

public class Markers : MonoBehaviour
{
    public GameObject[] markers;
    private QuestDB quests;
    void Start()
    {
        quests = FindObjectOfType<QuestDB>();
        Refresh();
    }

    public void Refresh()
    {
        // Refresh clears every marker first, so markers for quests that are no longer current
        // disappear.
        foreach (GameObject m in markers)
        {
            m.SetActive(false);
        }

        for (int i = 0; i < Motherbase.current_quests.Count; i++)
        {
            markers[quests.quests[Motherbase.current_quests[i]].marker_id].SetActive(true);
        }
    }
}
