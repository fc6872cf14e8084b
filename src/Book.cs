/*
 * Shows the taken quests. Each time the book object becomes active, OnEnable gives one button to
 * each entry of Motherbase.current_quests, up to the number of buttons, and sets its label to that
 * quest's name. Close clears book_opened and hides the book.
 */
using UnityEngine;
using UnityEngine.UI;

public class Book : MonoBehaviour
{
    public Text quest_desc;
    public QuestButton[] buttons;

    void OnEnable()
    {
        QuestDB quests = FindObjectOfType<QuestDB>();
        for (int i = 0; i < buttons.Length; i++)
        {
            bool shown = i < Motherbase.current_quests.Count;
            buttons[i].gameObject.SetActive(shown);
            if (shown)
            {
                buttons[i].id = Motherbase.current_quests[i];
                buttons[i].GetComponent<Text>().text = quests.quests[buttons[i].id].name;
            }
        }
    }

    public void Close()
    {
        Motherbase.book_opened = false;
        gameObject.SetActive(false);
    }
}
