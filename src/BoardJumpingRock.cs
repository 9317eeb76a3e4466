/*
 * Drives one moving obstacle on the draw-and-swipe board. setUp picks random colour sprites and
 * leaves the rock idle, and startTheJumpingRock starts a countdown. When the countdown passes the
 * gap between jumps, Update reports the rock's ID to the board controller. changePosition starts a
 * lerp to a new spot, and finishing that lerp restarts the countdown. Both timers use -1 to mean
 * off, and setPause freezes them by making Update return early.
 */
using UnityEngine;

public class BoardJumpingRock : MonoBehaviour
{
    private BoardControllerDrawAndSwipe boardControllerDrawAndSwipe;

    public Animator jumpingRockAnimation;
    public int jumpingRockAnimationSeconds = 1;
    public UnityEngine.UI.Image jumpingRockImageTop;
    public UnityEngine.UI.Image jumpingRockImageBottom;
    public UnityEngine.UI.Image jumpingRockImageCatch;

    float timeBetweenJumps;
    /// <summary>
    /// -1 means no countdown. It is set to -1 right after a jump is requested, so only a finished
    /// move or startTheJumpingRock starts the next wait.
    /// </summary>
    float nextJumpTimer;
    /// <summary>
    /// -1 means no move is running; otherwise it holds the seconds elapsed in the current move.
    /// </summary>
    float animationTime = -1;

    Vector3 initialPosition;
    Vector3 finalPosition;

    int jumpingRockID;
    int row;
    int col;
    bool pause = false;

    void Update()
    {
        if (pause) { return; }

        if (animationTime != -1)
        {
            // Progress is elapsed time over duration; with the default of 1 second, 0.25 s elapsed
            // puts the rock a quarter of the way there.
            if (animationTime <= jumpingRockAnimationSeconds * 1.0f)
            {
                GetComponent<RectTransform>().localPosition = Vector3.Lerp(this.initialPosition, this.finalPosition, (animationTime / (jumpingRockAnimationSeconds * 1.0f)));
                animationTime += Time.deltaTime;
            }
            else
            {
                // Snaps to the exact target, since the last lerp step may stop short of it, then
                // starts the wait for the next jump.
                transform.localPosition = finalPosition;
                animationTime = -1;
                nextJumpTimer = 0;
            }
        }

        if (nextJumpTimer != -1)
        {
            if (nextJumpTimer <= timeBetweenJumps)
            {
                nextJumpTimer += Time.deltaTime;
            }
            else if (nextJumpTimer != -1)
            {
                // Fires once per countdown, because the timer is set to -1 straight after the
                // call.
                boardControllerDrawAndSwipe.onJumpingRocksJump(jumpingRockID);
                nextJumpTimer = -1;
            }
        }
    }

    public void setUp(int jumpingRockIDParam, int timeBetweenJumpsParam, BoardControllerDrawAndSwipe boardControllerDrawAndSwipeParam)
    {
        // Integer range 0–5; 0 matches no case and keeps the sprites already assigned.
        int jumpingRockAnimationRandom = (Random.Range(0, 6));

        switch (jumpingRockAnimationRandom)
        {
            case 1:
                jumpingRockImageTop.sprite = Resources.Load<Sprite>("Sprites/Icons/img_stapler-green-top");
                jumpingRockImageBottom.sprite = Resources.Load<Sprite>("Sprites/Icons/img_stapler-green-bottom");
                break;
            case 2:
                jumpingRockImageTop.sprite = Resources.Load<Sprite>("Sprites/Icons/img_stapler-pink-top");
                jumpingRockImageBottom.sprite = Resources.Load<Sprite>("Sprites/Icons/img_stapler-pink-bottom");
                break;
            case 3:
                jumpingRockImageTop.sprite = Resources.Load<Sprite>("Sprites/Icons/img_stapler-purple-top");
                jumpingRockImageBottom.sprite = Resources.Load<Sprite>("Sprites/Icons/img_stapler-purple-bottom");
                break;
            case 4:
                jumpingRockImageTop.sprite = Resources.Load<Sprite>("Sprites/Icons/img_stapler-red-top");
                jumpingRockImageBottom.sprite = Resources.Load<Sprite>("Sprites/Icons/img_stapler-red-bottom");
                break;
            case 5:
                jumpingRockImageTop.sprite = Resources.Load<Sprite>("Sprites/Icons/img_stapler-yellow-top");
                jumpingRockImageBottom.sprite = Resources.Load<Sprite>("Sprites/Icons/img_stapler-yellow-bottom");
                break;
        }
        jumpingRockImageCatch.gameObject.SetActive(false);

        this.jumpingRockID = jumpingRockIDParam;
        this.timeBetweenJumps = timeBetweenJumpsParam;
        // -1 keeps the rock still until startTheJumpingRock is called.
        this.nextJumpTimer = -1;
        boardControllerDrawAndSwipe = boardControllerDrawAndSwipeParam;
        pause = false;
    }

    public void startTheJumpingRock()
    {
        if (pause) { setPause(false); }
        this.nextJumpTimer = 0;
    }

    public int getJumpingRockID()
    {
        return jumpingRockID;
    }

    public void changePosition(Vector3 position)
    {
        // Starts from the current local position so the lerp in Update begins where the rock is.
        this.initialPosition = this.GetComponent<RectTransform>().localPosition;
        this.finalPosition = position;
        animationTime = 0;
        jumpingRockAnimation.Play("Jump", 0, 0.0f);
    }

    public Vector3 getPosition()
    {
        return transform.localPosition;
    }

    public void setRow(int rowParam)
    {
        this.row = rowParam;
    }

    public void setCol(int colParam)
    {
        this.col = colParam;
    }

    public int getRow()
    {
        return row;
    }

    public int getCol()
    {
        return col;
    }

    /// <summary>
    /// Pausing hides the bottom image. Resuming during a move shows it again and replays the
    /// Default animation state from its start.
    /// </summary>
    public void setPause(bool pauseParam)
    {
        this.pause = pauseParam;
        if (this.pause == true)
        {
            jumpingRockImageBottom.gameObject.SetActive(false);
        }
        else
        {
            jumpingRockImageBottom.gameObject.SetActive(true);
            if (animationTime != -1)
            {
                jumpingRockAnimation.Play("Default", 0, 0.0f);
            }
        }
    }
}
