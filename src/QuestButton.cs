/*
 * Shows the description of quest id in the Book panel two levels up.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestButton : MonoBehaviour
{
    public int id;
    private QuestDB quests;
    void Start()
    {
        quests = FindObjectOfType<QuestDB>();
    }

    public void OnClick()
    {
        transform.parent.parent.GetComponent<Book>().quest_desc.text = quests.quests[id].desc;
    }
}
