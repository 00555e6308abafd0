/*
 * Turns a press on the screen into a reaction from the character. Presses over UI, or while the
 * standard component disables taps, are ignored. Otherwise the start point is stored, and 0.3 s
 * later StartAnimation measures how far the pointer moved and raycasts from the main camera. It
 * picks an animation by the tag of the body part hit, or on a miss a look direction from a 3x3
 * grid of the screen. Each reaction sets Taps plus its own animator parameter, and the matching
 * public End method clears them and resets the character. Some End methods reschedule the check so
 * a held press keeps reacting. Pats and tickles also report start and stop to SGameIA.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class Taps : MonoBehaviour
{
    public Animator animator;
    public Standard standard;

    RaycastHit hit;
    Vector2 startPos;
    Vector2 endPos;
    float swipeDistance;
    Ray ray;
    Vector2 position;
    /// <summary>
    /// isPressed spans one press, isReleased marks a release before the delayed check ran, and
    /// animationStarted marks that the check has run for this press.
    /// </summary>
    bool isPressed;
    bool isReleased;
    bool animationStarted;
    /// <summary>
    /// Counts delayed checks, reschedules included, since the last endTickles.
    /// </summary>
    int numTicklesTaps;
    void Update()
    {
        // Presses on UI elements, by mouse or by the first touch, never reach the character.
        if (EventSystem.current.IsPointerOverGameObject() || (Input.touchCount > 0 && EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)))
            return;


        if (standard && standard.disabledTaps)
            return;

        if (!isPressed && (Input.touchCount > 0
            && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetMouseButtonDown(0))
        {
            isPressed = true;
            isReleased = false;
            animationStarted = false;
            if (Input.touchCount > 0)
            {
                startPos = Input.GetTouch(0).position;
            }
            else
            {
                startPos = Input.mousePosition;
            }

            // The delay gives the pointer time to move, so a swipe can be told from a tap.
            Invoke("StartAnimation", 0.3f);

        }

        // A release after the reaction has run closes the press and cancels any rescheduled check.
        if (isPressed && animationStarted && ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended) || Input.GetMouseButtonUp(0)))
        {
            CancelInvoke("StartAnimation");
            isPressed = false;
            animationStarted = false;

        }
        // A tap released before the 0.3 s delay still gets its reaction, which then ends the press.
        else if (isPressed && ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended) || Input.GetMouseButtonUp(0)))
        {
            isReleased = true;
        }
    }
    void StartAnimation()
    {
        if (!animationStarted && isPressed)
        {
            animationStarted = true;
            // No finger is down after an early release, so RestartAnimation must not react again.
            isPressed = !isReleased;

            if (Input.touchCount > 0)
            {
                endPos = Input.GetTouch(0).position;
            }
            else
            {
                endPos = Input.mousePosition;
            }
            // Distance in pixels from the press to the current pointer: under 20 counts as a tap,
            // anything more as a swipe.
            swipeDistance = (endPos - startPos).magnitude;

            AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);

            numTicklesTaps++;

            // The sixth and later checks during the first tickle animation drop its bools and
            // switch to tickle type 2 after 0.1 s.
            if (numTicklesTaps > 5 && stateInfo.IsName("Cosquillas01"))
            {
                //En el tipo 1 de cosquillas si tocamos mucho se pasa al tipo2 de cosquillas
                animator.SetBool("Taps", false);
                animator.SetBool("Tickles", false);
                Invoke("ticklesType2", 0.1f);
            }

            // Reactions start only from states tagged Idle, so a running animation is not replaced
            // by a new hit.
            if (stateInfo.IsTag("Idle"))
            {

                if (Input.touchCount > 0)
                {
                    ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                    position = Input.GetTouch(0).position;
                }
                else
                {
                    ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    position = Input.mousePosition;
                }

               
                

                if (Physics.Raycast(ray.origin, ray.direction * 40.0f, out hit))
                {
                    // Head and body split by swipe distance: 12 px on the head sneezes and 50 px
                    // pats it; on the body, tickles or a stomach pat.
                    if (hit.transform.tag == "head")
                    {
                        if (swipeDistance < 20.0f)
                            Sneeze();
                        else
                            PatsOnHead();
                    }
                    else if (hit.transform.tag == "body")
                    {
                        if (swipeDistance < 20.0f)
                            ticklesType1();
                        else
                            PatsOnStomach();

                    }
                    else if (hit.transform.tag == "right_foot")
                    {
                        HoldRightFootAndJump();
                    }
                    else if (hit.transform.tag == "left_foot")
                    {
                        HoldLeftFootAndJump();
                    }
                    else if (hit.transform.tag == "right_hand")
                    {
                        ShakeRightHand();
                    }
                    else if (hit.transform.tag == "left_hand")
                    {
                        ShakeLeftHand();
                    }
                    else
                    {
                        // Legs react only to a press that moved; an exactly still press on a leg
                        // does nothing.
                        if (swipeDistance != 0.0f)
                        {
                            if (hit.transform.tag == "left_leg" || hit.transform.tag == "right_leg")
                            {
                                fallInAFunnyWay();
                            }
                        }
                    }

                }
                else
                {
                    //Horizontal position
                    string positionY;
                    string positionX;
                    // The screen is cut into thirds with integer division. With a width of 1080, x
                    // below 360 is left, 360-719 is middle, and 720 and up is right.
                    if (position.x < Screen.width / 3)
                    {
                        positionX = "left";
                    }
                    else if (position.x >= Screen.width / 3 && position.x < Screen.width * 2 / 3)
                    {
                        positionX = "middle";
                    }
                    else
                    {
                        positionX = "right";
                    }
                    //Vertical position

                    if (position.y < Screen.height / 3)
                    {
                        positionY = "down";
                    }
                    else if (position.y >= Screen.height / 3 && position.y < Screen.height * 2 / 3)
                    {
                        positionY = "middle";
                    }
                    else
                    {
                        positionY = "up";
                    }

                    //Y at up
                    if (positionY == "up" && positionX == "left")
                    {
                        LookAtLeftUp();
                    }
                    else if (positionY == "up" && positionX == "middle")
                    {
                        LookAtUp();
                    }
                    else if (positionY == "up" && positionX == "right")
                    {
                        LookAtRightUp();
                    }

                    //Y at middle
                    if (positionY == "middle" && positionX == "left")
                    {
                        LookAtLeft();
                    }
                    else if (positionY == "middle" && positionX == "right")
                    {
                        LookAtRight();
                    }

                    //Y at Down
                    if (positionY == "down" && positionX == "left")
                    {
                        LookAtLeftDown();
                    }
                    else if (positionY == "down" && positionX == "middle")
                    {
                        LookAtDown();
                    }
                    else if (positionY == "down" && positionX == "right")
                    {
                        LookAtRightDown();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs the check again 0.1 s later for the same press. StartAnimation reacts only while
    /// isPressed is still true, so a held press keeps reacting and a released one does not.
    /// </summary>
    void RestartAnimation()
    {
        animationStarted = false;
        CancelInvoke("StartAnimation");
        Invoke("StartAnimation", 0.1f);
    }

    /// <summary>
    /// Clears every reaction flag at once and reports tickles as stopped to SGameIA; pats are not
    /// reported here.
    /// </summary>
    public void stopTaps()
    {
        animator.SetBool("Taps", false);
        animator.SetBool("PatsOnStomach", false);
        animator.SetBool("PatsOnHead", false);
        animator.SetBool("Tickles", false);
        animator.SetBool("JumpRight", false);
        animator.SetBool("JumpLeft", false);
        animator.SetBool("ShakeRightHand", false);
        animator.SetBool("ShakeLeftHand", false);
        animator.SetBool("Sneeze", false);
        animator.SetBool("FallInAFunny", false);
        animator.SetBool("LookAt", false);
        SGameIA.recalculateIAWithAction(SGameIA.TICKLES, false);
    }

    /// <summary>
    /// Clears the pat bools so a body tap replaces a pat, then reports tickles to SGameIA as
    /// stopped and started again.
    /// </summary>
    void ticklesType1()
    {
        animator.SetBool("Taps", true);
        animator.SetBool("Tickles", true);
        animator.SetInteger("TicklesType", 1);
        animator.SetBool("PatsOnHead", false);
        animator.SetBool("PatsOnStomach", false);
        SGameIA.recalculateIAWithAction(SGameIA.TICKLES, false);
        SGameIA.recalculateIAWithAction(SGameIA.TICKLES, true);
    }

    void ticklesType2()
    {
        animator.SetBool("Taps", true);
        animator.SetBool("Tickles", true);
        animator.SetInteger("TicklesType", 2);
        SGameIA.recalculateIAWithAction(SGameIA.TICKLES, false);
        SGameIA.recalculateIAWithAction(SGameIA.TICKLES, true);
    }

    /// <summary>
    /// Resets the counter, so the type-2 switch needs six more checks. Unlike the pat, jump and
    /// fall endings, it does not reschedule a check.
    /// </summary>
    public void endTickles()
    {
        animator.SetBool("Taps", false);
        animator.SetBool("Tickles", false);
        standard.resetPocoyo();
        SGameIA.recalculateIAWithAction(SGameIA.TICKLES, false);
        SGameIA.recalculateIAWithAction(SGameIA.PATS, false);
        numTicklesTaps = 0;
    }

    void HoldRightFootAndJump()
    {
        animator.SetBool("Taps", true);
        animator.SetBool("JumpRight", true);
    }
    void HoldLeftFootAndJump()
    {
        animator.SetBool("Taps", true);
        animator.SetBool("JumpLeft", true);
    }
    /// <summary>
    /// Clears both jump sides because either one may have played; the check is then rescheduled for
    /// a held press.
    /// </summary>
    public void EndHoldAndJump()
    {

        animator.SetBool("Taps", false);
        animator.SetBool("JumpRight", false);
        animator.SetBool("JumpLeft", false);
        standard.resetPocoyo();
        RestartAnimation();

    }
    void ShakeRightHand()
    {
        animator.SetBool("Taps", true);
        animator.SetBool("ShakeRightHand", true);
    }
    void ShakeLeftHand()
    {
        animator.SetBool("Taps", true);
        animator.SetBool("ShakeLeftHand", true);
    }
    /// <summary>
    /// No reschedule here, and none in EndSneeze or endLookAt, so a held press does not retrigger
    /// after these.
    /// </summary>
    public void EndShakeHand()
    {
        animator.SetBool("Taps", false);
        animator.SetBool("ShakeRightHand", false);
        animator.SetBool("ShakeLeftHand", false);
        standard.resetPocoyo();
  
    }
    void Sneeze()
    {
        animator.SetBool("Taps", true);
        animator.SetBool("Sneeze", true);
    }
    public void EndSneeze()
    {
        animator.SetBool("Taps", false);
        animator.SetBool("Sneeze", false);
        standard.resetPocoyo();
    }
    void PatsOnHead()
    {
        animator.SetBool("Taps", true);
        animator.SetBool("PatsOnHead", true);
        SGameIA.recalculateIAWithAction(SGameIA.PATS, false);
        SGameIA.recalculateIAWithAction(SGameIA.PATS, true);
    }
    public void EndPatsOnHead()
    {
        animator.SetBool("Taps", false);
        animator.SetBool("PatsOnHead", false);
        standard.resetPocoyo();
        SGameIA.recalculateIAWithAction(SGameIA.PATS, false);
        RestartAnimation();

    }
    void PatsOnStomach()
    {
        animator.SetBool("Taps", true);
        animator.SetBool("PatsOnStomach", true);
        SGameIA.recalculateIAWithAction(SGameIA.PATS, false);
        SGameIA.recalculateIAWithAction(SGameIA.PATS, true);
    }
    public void EndPatsOnStomach()
    {
        animator.SetBool("Taps", false);
        animator.SetBool("PatsOnStomach", false);
        standard.resetPocoyo();
        SGameIA.recalculateIAWithAction(SGameIA.PATS, false);
        RestartAnimation();
    }

    void fallInAFunnyWay()
    {

        animator.SetBool("Taps", true);
        animator.SetBool("FallInAFunny", true);
        // The int range excludes 3, so the fall type is 1 or 2.
        animator.SetInteger("FallInAFunnyType", Random.Range(1, 3));
    }
    public void endFallInFunnyWay()
    {
        animator.SetBool("Taps", false);
        animator.SetBool("FallInAFunny", false);
        standard.resetPocoyo();
        RestartAnimation();
    }

    /// <summary>
    /// LookAtType numbers the eight directions counterclockwise: 1 up-right, 2 up, 3 up-left, 4
    /// left, 5 down-left, 6 down, 7 down-right, 8 right.
    /// </summary>
    void LookAtLeftUp()
    {

        animator.SetBool("Taps", true);
        animator.SetBool("LookAt", true);
        animator.SetInteger("LookAtType", 3);
    }
    void LookAtUp()
    {
        animator.SetBool("Taps", true);
        animator.SetBool("LookAt", true);
        animator.SetInteger("LookAtType", 2);
    }
    void LookAtRightUp()
    {
        animator.SetBool("Taps", true);
        animator.SetBool("LookAt", true);
        animator.SetInteger("LookAtType", 1);
    }
    void LookAtRight()
    {
        animator.SetBool("Taps", true);
        animator.SetBool("LookAt", true);
        animator.SetInteger("LookAtType", 8);
    }
    void LookAtRightDown()
    {

        animator.SetBool("Taps", true);
        animator.SetBool("LookAt", true);
        animator.SetInteger("LookAtType", 7);
    }
    void LookAtDown()
    {
        animator.SetBool("Taps", true);
        animator.SetBool("LookAt", true);
        animator.SetInteger("LookAtType", 6);
    }
    void LookAtLeftDown()
    {
        animator.SetBool("Taps", true);
        animator.SetBool("LookAt", true);
        animator.SetInteger("LookAtType", 5);
    }
    void LookAtLeft()
    {
        animator.SetBool("Taps", true);
        animator.SetBool("LookAt", true);
        animator.SetInteger("LookAtType", 4);
    }
    /// <summary>
    /// Also clears FallInAFunny along with the look flags before resetting the character.
    /// </summary>
    public void endLookAt()
    {
        animator.SetBool("Taps", false);
        animator.SetBool("LookAt", false);
        animator.SetBool("FallInAFunny", false);
        standard.resetPocoyo();
    }
}
