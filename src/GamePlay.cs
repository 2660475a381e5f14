using UnityEngine;

/// <summary>
/// The round itself: a tap stops the moving step, each ended jump lands or drops the balls, the
/// camera's follow point is carried to every stair the ball stands on, and the round ends once
/// every ball has fallen. The first instance to wake keeps Instance.
/// </summary>
public class GamePlay : MonoBehaviour
{
    public static GamePlay Instance;

    public bool isPlayed;
    public bool isAvailableToTap = true;
    /// <summary>
    /// Set by a one-chance step that ran off; the ball then dives at once where the step was.
    /// </summary>
    public bool isStarted;
    public Node currentNode;
    public Node tutorialNode;
    public StairCollider lastStairCollider;
    /// <summary>
    /// Slash mode: the side the next step starts from, 1 or -1.
    /// </summary>
    public int stairCount = 1;
    /// <summary>
    /// Run of perfect drops.
    /// </summary>
    public int combo;
    public bool stairOutOfBound;

    private bool isTutorialSlowed;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Update()
    {
        if (GlobalData.isInTutorial && GlobalData.isInGamePlay)
        {
            // The step slows once, and the tap and the hand are offered only while it is under the
            // ball's path.
            if (!isTutorialSlowed)
            {
                isTutorialSlowed = true;
                StairManager.Instance.SlowDownStairBodyMovement();
            }
            isAvailableToTap = StairManager.Instance.IsToFreezeStairBody();
            ContextMenu.Instance.tutorialHand.SetActive(isAvailableToTap);
        }

        if (Input.GetMouseButtonDown(0) && GlobalData.isInGamePlay && !GlobalData.isInPause && !GlobalData.isInGameOver && isAvailableToTap
            && !GameBehaviour.IsPointerOverUIObject(ContextMenu.Instance.UICanvas, Input.mousePosition))
        {
            StairManager.Instance.FreezeStairBody();
            if (GlobalData.isInTutorial)
            {
                EndTutorial();
            }
        }

        if (BallManager.Instance.isToRotate)
        {
            BallManager.Instance.Rotate();
        }
    }

    void FixedUpdate()
    {
        if (isStarted)
        {
            isStarted = false;
            BallManager.Instance.DoJump(currentNode);
        }
    }

    void EndTutorial()
    {
        GlobalData.isInTutorial = false;
        isAvailableToTap = true;
        ContextMenu.Instance.tutorial.SetActive(false);
        ContextMenu.Instance.tutorialHand.SetActive(false);
        StairManager.Instance.NormalStairBodyMovement();
        StairManager.Instance.ActiveStairsBody();
    }

    /// <summary>
    /// Called every physics step while a stair is under a ball. isTop false means the ball rests on
    /// a face other than a flip step's top: that step drops, and the balls with it.
    /// </summary>
    public void MoveCamera(RaycastHit hit, bool isTop)
    {
        StairCollider stairCollider = hit.collider.GetComponent<StairCollider>();
        if (stairCollider == null || stairCollider == lastStairCollider)
            return;

        lastStairCollider = stairCollider;
        Transform followPoint = CameraFollow.Instance.target.parent;
        followPoint.position = stairCollider.stair.transform.position;
        followPoint.rotation = stairCollider.stair.transform.rotation;

        // The body stops being kinematic once dropped, so a step is dropped only once.
        if (!isTop && stairCollider.stair.rb.isKinematic)
        {
            StairManager.Instance.FallStairBody(stairCollider.stair);
            StairManager.Instance.FallRuby(stairCollider.stair);
            for (int i = 0; i < BallManager.Instance.balls.Length; i++)
            {
                if (!BallManager.Instance.balls[i].isFallen)
                    Fall(BallManager.Instance.balls[i]);
            }
        }
    }

    /// <summary>
    /// Called when a jump ends: a ball with floor under it lands, one without falls, and the ones
    /// left jump on. Landing on a root step, or in the tutorial, scores nothing.
    /// </summary>
    public void CheckFalling()
    {
        if (GlobalData.isInGameOver)
            return;

        bool isLanded = false;
        for (int i = 0; i < BallManager.Instance.balls.Length; i++)
        {
            Ball ball = BallManager.Instance.balls[i];
            if (ball.isFallen)
                continue;
            if (ball.isOnFloor)
                isLanded = true;
            else
                Fall(ball);
        }
        if (!isLanded)
            return;

        BallManager.Instance.Squeeze();
        SoundManager.Instance.PlaySound(SoundManager.Instance.bounce);
        if (GlobalData.isInTutorial)
        {
            BallManager.Instance.DoJump(tutorialNode);
            return;
        }
        if (GlobalData.isInGamePlay && !currentNode.stair.isRoot)
        {
            ScoreManager.Instance.IncreaseScore();
        }
        BallManager.Instance.isToRotate = true;
        BallManager.Instance.DoJump(currentNode.nextNode);
    }

    void Fall(Ball ball)
    {
        ball.isFallen = true;
        ball.isOnFloor = false;
        ball.rb.isKinematic = false;
        ball.rb.useGravity = true;
        SoundManager.Instance.PlaySound(SoundManager.Instance.gameOver);

        for (int i = 0; i < BallManager.Instance.balls.Length; i++)
        {
            if (!BallManager.Instance.balls[i].isFallen)
                return;
        }
        if (!BallManager.Instance.allBallDead)
        {
            BallManager.Instance.allBallDead = true;
            Manage.Instance.DoGameOver();
        }
    }
}
