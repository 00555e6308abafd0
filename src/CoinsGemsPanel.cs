/*
 * Shows the saved coin or gem balance in a text element and animates changes to it. The first
 * setCoinsGems call of a run splits the amount into steps, and each call, including that first
 * one, adds one step to the displayed number. removeCoinsGems flashes the text red and shows the
 * saved balance for one second. At the end of either animation, the scale is reversed and the
 * colour restored from initialColor.
 */
using UnityEngine;
using UnityEngine.UI;


public class CoinsGemsPanel : MonoBehaviour {

    public GameObject textElement;
    int ammount;
    int valuePerIteration;
    int lastValue;
    bool isFirstValue;
    int countIteration;
    [System.Serializable]
    public enum elementType
    {
        ET_COINS,
        ET_GEMS
    }
    public elementType type;
    Color initialColor;
    bool isRemoving;

    // Use this for initialization
    void Start () {

        SGamePackageSave gameSave = SGamePackageSave.GetInstance();
        
        if(type==elementType.ET_COINS)
        {
            textElement.GetComponent<Text>().text = gameSave.m_Coins.ToString();
        }
        else
        {
            textElement.GetComponent<Text>().text = gameSave.m_Gems.ToString();
        }

        
    }
	
    void  startScaleAdd()
    {
        // A red flash still showing is not taken as the initial colour.
        if (!isRemoving)
            initialColor = textElement.GetComponent<Text>().color;
        textElement.GetComponent<UIScaleTween>().PlayTween();
        textElement.GetComponent<Text>().color = Color.green;
        
    }

    public void  removeCoinsGems(int _ammount)
    {
        startScaleRemove();
    }

    void startScaleRemove()
    {
        // Neither a red flash nor a green add run still showing is taken as the initial colour.
        if (!isRemoving && !isFirstValue)
            initialColor = textElement.GetComponent<Text>().color;
        isRemoving = true;
        textElement.GetComponent<UIScaleTween>().PlayTween();
        textElement.GetComponent<Text>().color = Color.red;
        if (type == elementType.ET_COINS)
        {
            textElement.GetComponent<Text>().text = SGamePackageSave.GetInstance().m_Coins.ToString();
        }
        else
        {
            textElement.GetComponent<Text>().text = SGamePackageSave.GetInstance().m_Gems.ToString();
        }
        // endScaleRemove runs one second later through Invoke.
        Invoke("endScaleRemove", 1);
    }
    void endScaleRemove()
    {
        isRemoving = false;
        textElement.GetComponent<UIScaleTween>().ReverseTween();
        textElement.GetComponent<Text>().color = initialColor;
    }
    /// <summary>
    /// Meant to be called once per step; _ammount is read only on the first call of a run.
    /// </summary>
    public  void   setCoinsGems(int _ammount = 0)
    {
        GetComponent<UIScaleTween>().PlayTween();
        if (!isFirstValue)
        {
            ammount = _ammount;
            isFirstValue = true;
            startScaleAdd();
            calculateValues();
        }
        

        add();

    }

    /// <summary>
    /// Picks 3, 5 or 10 steps by size and puts the remainder of the division on the last step, so
    /// the steps add up to the amount. Example: 23 gives 5 steps of 4, with the last step 4 + 3 =
    /// 7, totalling 23.
    /// </summary>
    void calculateValues()
    {
        int countv = 0;
        if (ammount < 11)
        {
            countv = 3;
        }else if(ammount >= 11 && ammount <= 50)
        {
            countv = 5;
        }else 
        {
            countv = 10;
        }

        valuePerIteration = ammount / countv;
        lastValue = valuePerIteration + (ammount % countv);
        countIteration = countv;
    }
    /// <summary>
    /// Parses the displayed number and adds one step to it. The call that brings the count to zero
    /// adds the last step, restores scale and colour, and clears isFirstValue so the next call
    /// starts a new run.
    /// </summary>
    void add()
    {
        countIteration--;
        int currentValue = int.Parse( textElement.GetComponent<Text>().text);
        if (countIteration == 0)
        {
            textElement.GetComponent<Text>().text = (currentValue + lastValue).ToString();
            textElement.GetComponent<UIScaleTween>().ReverseTween();
            textElement.GetComponent<Text>().color = initialColor;
            isFirstValue = false;
        }
        else
        {
            textElement.GetComponent<Text>().text = (currentValue + valuePerIteration).ToString();
        }
    }
}
