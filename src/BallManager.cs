/*
 * Moves all active balls together along a jump arc toward the next node, one step per physics
 * update. DoJump records the target node and each ball's start position, then sets isJumped.
 * FixedUpdate then calls Jump, which picks a duration for the game mode and advances a 0-to-1
 * progress value. When progress reaches 1, Jump clears the flag and asks GamePlay to check for a
 * fall.
 */
using UnityEngine;

public class BallManager : MonoBehaviour 
{
    public static BallManager Instance;

    public bool isJumped;
    public bool isToRotate;
    public bool isPlayed;
    public Node nextNode;
    public Ball[] balls;

    public float jumpHeight = 1.2f;
    public float jumpDuration = 1f;
    public float rotationSpeed = 2f;
    private float jumpTime = 0f;
    private float rotateTime = 0f;
    private Vector3[] startPositions;

    public bool allBallDead;

    void Awake ()
    {
        if(Instance == null)
        {
            Instance = this;
        }

        // The inspector array needs at least three balls, and only multiple mode activates all
        // three.
        if(GameModeManager.GetGameMode () == "multiple")
        {
            balls [0].gameObject.SetActive (true);
            balls [1].gameObject.SetActive (true);
            balls [2].gameObject.SetActive (true);
        }
        else
        {
            balls [0].gameObject.SetActive (true);
            balls [1].gameObject.SetActive (false);
            balls [2].gameObject.SetActive (false);        
        }

        // FindObjectsOfType returns only active Ball objects, so the array is rebuilt from the
        // balls left active above. startPositions is sized to match and uses the same indices.
        balls = FindObjectsOfType <Ball>();
        startPositions = new Vector3[balls.Length];
    }
    void FixedUpdate ()
    {
        if(Instance.isJumped == true)
        {
            Instance.Jump ();
        }
    }
    public void DoJump (Node node)
    {
        nextNode = node;
        isJumped = true;
        for (int i = 0; i < balls.Length; i++) 
        {
            startPositions [i] = balls [i].gameObject.transform.position;
        }
    }

    public void Jump ()
    {
        if(GameModeManager.GAME_MODE=="one_chance")
        {
            for (int i = 0; i< balls.Length; i++) 
            {
                if(balls[i].isOnFloor)
                {
                    // When several balls are on the floor, the last one checked sets jumpDuration.
                    // A distance over 2.35 units from the last fixed stair shortens the jump by
                    // 0.25.
                    float distance = Vector3.Distance (StairManager.Instance.lastFixedStair.Body.transform.position, balls[i].transform.position);
                    if(GlobalData.isToFallBallInOneChanceMode == true)
                    {
                        jumpDuration = 0.3f;
                    }
                    else 
                    {
                        if(distance > 2.35f)
                            jumpDuration = Difficulty.ONE_CHANCE_BALL_JUMP_DURATION - 0.25f;
                        else
                            jumpDuration = Difficulty.ONE_CHANCE_BALL_JUMP_DURATION;
                    }   
                }
            }
        }
        else if(GameModeManager.GAME_MODE=="slash")
        {
            if(GlobalData.isToFallBallInSlashMode == true)
            {
                jumpDuration = 0.3f;
            }
            else
            {
                jumpDuration = Difficulty.BALL_JUMP_DURATION;
            }
        }
        else if(GameModeManager.GAME_MODE=="flip")
        {
            jumpDuration = Difficulty.FLIP_BALL_JUMP_DURATION;
        }
        else
        {
            jumpDuration = Difficulty.BALL_JUMP_DURATION;
        }

        GamePlay.Instance.currentNode = nextNode;
        if(jumpTime < 1)
        {
            // With a fixed step of 0.02 and jumpDuration 1, progress reaches 1 after 50 steps.
            jumpTime += Time.fixedDeltaTime / jumpDuration;
            Vector3 heightMod = Vector3.up * Mathf.Sin (Mathf.PI * jumpTime);
            // Sin turns negative once progress passes 1, so the lift is clamped at zero. At
            // progress 0.5 the lift is 1, which puts the ball jumpHeight above the midpoint.
            heightMod.y = heightMod.y < 0 ? 0 : heightMod.y;
            for (int i = 0; i < balls.Length; i++)
            {
                if(balls[i].isFallen==false)
                {
                    Vector3 dest = (nextNode.transform.position) + balls[i].offSetZ;
                    balls[i].rb.MovePosition (Vector3.Lerp (startPositions [i], dest, jumpTime) + heightMod * jumpHeight );
                }
            }
        }
        else
        {
            // The step that finds progress at or above 1 moves no ball. It resets state for the
            // next DoJump and then calls CheckFalling.
            isJumped = false;
            jumpTime = 0;
            GamePlay.Instance.CheckFalling ();
        }
    }

    public void Rotate ()
    {
        if(rotateTime < 1)
        {
            // rotateTime reaches 1 after about one second of calls. Each call blends by rotateTime
            // from the local rotation toward that rotation turned rotationSpeed degrees about y
            // and z, and writes the result as the world rotation.
            rotateTime += Time.deltaTime / 1f;
            for (int i = 0; i < balls.Length; i++)
            {
                balls[i].ballMeshParent.transform.rotation = Quaternion.Slerp (balls[i].ballMeshParent.transform.localRotation, balls[i].ballMeshParent.transform.localRotation * Quaternion.Euler ((Vector3.forward+Vector3.up) * rotationSpeed), rotateTime);
            }
        }
        else
        {
            rotateTime = 0;
            isToRotate = false;
        }
    }
    public void Squeeze ()
    {
        for (int i = 0; i < balls.Length; i++)
        {
            // The coroutines run on this manager, and Ball.Squeeze itself skips balls that are
            // inactive or have no mesh.
            StartCoroutine (balls[i].Squeeze ());
        }
    }
}
