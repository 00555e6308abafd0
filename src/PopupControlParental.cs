using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Parental gate shown before a real-money purchase: a multiplication with one right answer among
/// the answer buttons. The right answer raises acceptBuy; a wrong one asks a new question; closing
/// raises noAcceptBuy.
/// </summary>
public class PopupControlParental : MonoBehaviour
{
    public System.Action acceptBuy;
    public System.Action noAcceptBuy;

    /// <summary>Shows the question, e.g. "7 x 8".</summary>
    public Text question;
    /// <summary>The labels of the answer buttons; button i calls answer(i).</summary>
    public Text[] answers;

    private int m_RightAnswer = -1;

    void OnEnable()
    {
        newQuestion();
    }

    /// <summary>
    /// Two factors from 3 to 9; the wrong answers are other products near the right one.
    /// </summary>
    private void newQuestion()
    {
        int a = Random.Range(3, 10);
        int b = Random.Range(3, 10);
        question.text = a + " x " + b;
        m_RightAnswer = Random.Range(0, answers.Length);
        for (int i = 0; i < answers.Length; i++)
        {
            int offset = i - m_RightAnswer;
            answers[i].text = (a * b + offset * a).ToString();
        }
    }

    public void answer(int index)
    {
        if (index == m_RightAnswer)
        {
            if (acceptBuy != null)
            {
                acceptBuy();
            }
        }
        else
        {
            newQuestion();
        }
    }

    public void close()
    {
        SSoundManager.GetInstance().playSoundFX(TypeSound.TS_POPUP_2);
        if (noAcceptBuy != null)
        {
            noAcceptBuy();
        }
    }
}
