using UnityEngine;
using UnityEngine.UI;

public class QuestButton : MonoBehaviour
{
    public int id;
    private QuestDB quest;
    void Start()
    {
        quest = FindObjectOfType<QuestDB>();
    }

    public void OnClick()
    {
        // Needs a Book two levels up.
        transform.parent.parent.GetComponent<Book>().quest_desc.text = quest.quests[id].desc;
    }
}
