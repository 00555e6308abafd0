/*
 * Flips one card between its front and reverse faces in two halves. The first tween turns the card
 * to 90 degrees, and its completion callback swaps the active face and continues to 180, or back
 * to 0 when resetting. The component also shakes the card with a sound. It stores the card type
 * and reverse image taken from a managerCards.CardInfo and tracks whether the card has been
 * turned.
 */
using UnityEngine;
using UnityEngine.UI;

public class cardBehaviour : MonoBehaviour
{
    public GameObject front;
    public GameObject reverse;

    UIRotationTween rotationCard;
    UIShakeTween shakeCard;
    managerCards.CardType cardType;
    bool isUsed;

    void Start()
    {
        front.SetActive(true);
        reverse.SetActive(false);
        rotationCard = GetComponent<UIRotationTween>();
        shakeCard = GetComponent<UIShakeTween>();

        if (rotationCard == null)
        {
            Debug.LogWarning("Falta la rotación en la carta: " + this.name);
        }

    }

    public void playShake()
    {
        SSoundManager.GetInstance().playSoundFX(TypeSound.TS_CARDGAME_SHAKE, false);
        shakeCard.PlayTween();
    }

    public void playRotation()
    {
        SSoundManager.GetInstance().cardGameTurnCardFX();
        isUsed = true;
        rotationCard.From = new Vector3(0, 0, 0);
        rotationCard.To = new Vector3(0, 90, 0);
        rotationCard.PlayTween(true);
        // The second half runs on completion and removes itself, so later tweens on this component
        // do not call it again.
        rotationCard.OnCompleted.AddListener(playRotationStepTwo);
    }

    public void playRotationStepTwo()
    {
        rotationCard.OnCompleted.RemoveListener(playRotationStepTwo);

        front.SetActive(false);
        reverse.SetActive(true);

        // Starts from the current rotation, so the second half continues where the first ended.
        rotationCard.From = this.transform.rotation.eulerAngles;
        rotationCard.To = new Vector3(0, 180, 0);
        rotationCard.PlayTween(true);

    }

    public void resetRotation()
    {
        SSoundManager.GetInstance().cardGameTurnCardFX();
        rotationCard.From = this.transform.rotation.eulerAngles;
        rotationCard.To = new Vector3(0, 90, 0);

        // Subscribed before playing, with the same one-shot pattern as playRotation.
        rotationCard.OnCompleted.AddListener(resetRotationStepTwo);
        rotationCard.PlayTween(true);
    }

    public void resetRotationStepTwo()
    {
        rotationCard.OnCompleted.RemoveListener(resetRotationStepTwo);
        front.SetActive(true);
        reverse.SetActive(false);
        rotationCard.From = this.transform.rotation.eulerAngles;
        rotationCard.To = new Vector3(0, 0, 0);
        rotationCard.PlayTween(true);
        // isUsed goes false only once the card is face-up again, while playRotation sets it true
        // at the start of the turn.
        isUsed = false;

    }

    public void enableButton(bool enable)
    {
        GetComponent<Button>().interactable = enable;
    }
    public void setInfo(ref managerCards.CardInfo info)
    {
        cardType = info.type;
        // Expects the Image showing the card picture on the first child of the reverse face's
        // first child.
        reverse.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().overrideSprite = info.image;
    }

    public managerCards.CardType getCardType()
    {
        return cardType;
    }

    public bool getUsedCard()
    {
        return isUsed;
    }

    public void setUsedCard(bool used)
    {
        isUsed = used;
    }

}
