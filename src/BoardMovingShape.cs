/*
 * Runs one moving shape's jump cycle. After setUp, startTheMovingShape plays the appear animation
 * and zeroes the timer; Update counts it up and, once it passes timeBetweenJumps, asks the board
 * controller to move this shape and parks the timer at -1. changePosition stores a target and
 * plays the disappear animation, playAppearAnimation moves the parent to that target, and
 * animationEnded restarts the timer for the next jump.
 */
using UnityEngine;

public class BoardMovingShape : MonoBehaviour
{

    public Animator movingShapeAnimation;

    private BoardControllerDrawAndSwipe boardControllerDrawAndSwipe;

    private float timeBetweenJumps;
    /// <summary>
    /// -1 means stopped; any other value is the seconds since the last restart.
    /// </summary>
    private float nextJumpTimer;
    private Vector3 finalPosition;

    private int movingShapeID;

    private bool isAnimatingBeforeMove;
    private bool isAnimatingAfterMove;

    private bool pause; 

    /// <summary>
    /// Resumes whichever move animation was still in progress when the object was disabled.
    /// </summary>
    void OnEnable()
    {
        if(isAnimatingBeforeMove)
        {
            playDisappearAnimation();
        }

        if (isAnimatingAfterMove)
        {
            playAppearAnimation();
        }
    }

    // Update is called once per frame
    void Update()
    {

        if(pause)
        {
            return;
        }

        if (nextJumpTimer != -1)
        {
            // With timeBetweenJumps at 3, the move fires on the first frame after the timer passes
            // 3 s, and the timer then stays at -1 until it is restarted.
            if (nextJumpTimer <= timeBetweenJumps)
            {
                nextJumpTimer += Time.deltaTime;
            }
            else
            {
                boardControllerDrawAndSwipe.onMovingShapesMove(movingShapeID);
                nextJumpTimer = -1;
            }
        }
    }

    public void setUp(int movingShapeIDParam, int timeBetweenJumpsParam, BoardControllerDrawAndSwipe boardControllerDrawAndSwipeParam)
    {
        movingShapeID = movingShapeIDParam;
        timeBetweenJumps = timeBetweenJumpsParam * 1f;
        nextJumpTimer = -1;
        boardControllerDrawAndSwipe = boardControllerDrawAndSwipeParam;
        isAnimatingBeforeMove = false;
        isAnimatingAfterMove = false;
        pause = false;

        // Gives a random scale between 0.7 and 1.3 on X and Y, while Z stays 1.
        float newScale = Random.Range(-0.3f, 0.3f);
        transform.parent.localScale = new Vector3(1 + newScale, 1 + newScale, 1); /* Randomize the scale of the moving shape*/
    }

    public void startTheMovingShape()
    {
        if (pause)
        {
            setPause(false);
        }

        playAppearAnimation();
        nextJumpTimer = 0;
    }

    public int getMovingShapeID()
    {
        return movingShapeID;
    }

    public void changePosition(Vector3 position)
    {
        finalPosition = position;
        playDisappearAnimation();
    }

    public Vector3 getPosition()
    {
        // While disappearing, this reports the destination rather than the current spot, so
        // callers see where the shape is heading.
        return isAnimatingBeforeMove == true ? finalPosition : transform.parent.transform.localPosition;
    }

    public void playDisappearAnimation()
    {
        movingShapeAnimation.Play("anim_moving_shape_disappear");
        isAnimatingBeforeMove = true;
    }

    public void playAppearAnimation()
    {
        transform.parent.GetComponent<RectTransform>().localPosition = finalPosition;
        isAnimatingBeforeMove = false;
        isAnimatingAfterMove = true;
        movingShapeAnimation.Play("anim_moving_shape_appear");  
    }

    public void animationEnded()
    {
        isAnimatingBeforeMove = false;
        isAnimatingAfterMove = false;
        // Restarting the timer here begins the wait for the next jump.
        nextJumpTimer = 0;
    }

    public void setPause(bool pauseParam)
    {
        pause = pauseParam;
    }
}
