/*
 * Drives one player ball. Each physics step it casts a short ray downward to decide whether it
 * stands on a stair, and tells GamePlay to move the camera. It also plays a squeeze animation on
 * its mesh and reacts to trigger contacts: rubies touched before game over are collected, and in
 * spike mode a spike ends the run. Awake clears the global fall flags for slash and one-chance
 * modes.
 */
using UnityEngine;
using System.Collections;

public class Ball : MonoBehaviour 
{
    public Rigidbody rb;
    public BoxCollider boxCollider;
    public MeshRenderer meshRenderer;
    public GameObject defaultMesh;
    public GameObject ballMesh;
    public GameObject ballMeshParent;
    public GameObject ballEffect;
    public LayerMask layerMask;

    public bool isBall;
    public bool isOnFloor;
    public bool isFallen;
    [HideInInspector]public bool deadBySpike;

    /// <summary>
    /// Per-ball offset added to the jump destination in BallManager.Jump; it starts as zero.
    /// </summary>
    public Vector3 offSetZ = Vector3.zero.normalized;

    void Awake ()
    {
        GlobalData.isToFallBallInSlashMode = false;
        GlobalData.isToFallBallInOneChanceMode = false;
        deadBySpike = false;
    }

    void FixedUpdate ()
    {
        // A fallen ball neither updates isOnFloor nor moves the camera.
        if(isFallen)
            return;

        RaycastHit hit;
        // Only colliders on layerMask within 0.4 units below the ball count as floor.
        if(Physics.Raycast (transform.position, -Vector3.up, out hit, 0.4f, layerMask))
        {
            if(GameModeManager.GAME_MODE=="flip")
            {
                // In flip mode a hit counts as the stair top only when the hit normal equals the
                // stair's up vector, both in world space.
                Vector3 stairUp = hit.collider.gameObject.transform.up;
                Vector3 hitNormal = hit.normal;

                // Unity's Vector3 equality is approximate, so normals that differ only slightly
                // still match. A hit on a side face fails the test and takes the false branch.
                if(hitNormal==stairUp)
                {
                    if(!isFallen)
                    {
                        GamePlay.Instance.MoveCamera (hit, true);
                        isOnFloor = true;
                    }
                }
                else
                {
                    if(!isFallen)
                    {
                        // A hit that is not the top clears lastStairCollider before MoveCamera
                        // gets false, but the ball still counts as on the floor.
                        GamePlay.Instance.lastStairCollider = null;
                        GamePlay.Instance.MoveCamera (hit, false);
                        isOnFloor = true;
                    }
                }
            }
            else
            {
                if(!isFallen)
                {
                    GamePlay.Instance.MoveCamera (hit, true);
                    isOnFloor = true;
                }
            }
        }
        else if(!GlobalData.isInTutorial)
        {
            isOnFloor = false;
            GamePlay.Instance.lastStairCollider = null;
        }
    }
    
    public IEnumerator Squeeze ()
    {
        if(gameObject.activeSelf && ballMesh != null)
        {
            // isBall chooses between the PV ball squeeze and initial values and the PV.V_1_P75_1
            // and PV.V_1_1_1 values. Each branch zooms with 0.05, yields PV.P2, then zooms back
            // with 0.3.
            if(isBall)
            {
                StartCoroutine (Actions.ZoomTo (ballMesh, PV.BALL_SQUEEZE_POSITION, 0.05f));
                yield return PV.P2;
                StartCoroutine (Actions.ZoomTo (ballMesh, PV.BALL_INITIAL_POSITION, 0.3f));
            }
            else
            {
                StartCoroutine (Actions.ZoomTo (ballMesh, PV.V_1_P75_1, 0.05f));
                yield return PV.P2;
                StartCoroutine (Actions.ZoomTo (ballMesh, PV.V_1_1_1, 0.3f));
            }
        }
    }

    void OnTriggerEnter (Collider colliderInfo)
    {
        RubyCollider rubyCollider = colliderInfo.gameObject.GetComponent <RubyCollider> ();
        if(rubyCollider!=null && GlobalData.isInGameOver==false)
        {
            // The ruby's parent object is hidden, not just the collider, and the pooled effect is
            // placed at the ruby's position.
            rubyCollider.transform.parent.gameObject.SetActive (false);
            ScoreManager.GiveCurrency ();
            GameObject effect = ObjectPool.Get.Object(Manage.Instance.rubyEffectParticle, Manage.Instance.rubyEffectsParent.transform, Manage.Instance.rubyParticleList);
            effect.SetActive (true);
            effect.transform.position = rubyCollider.transform.position;
            effect.GetComponent <ParticleSystem>().Play ();
            SoundManager.Instance.PlaySound (SoundManager.Instance.ruby);
        }

        if(GameModeManager.GAME_MODE=="spike" && GlobalData.isInTutorial==false && GlobalData.isInGamePlay==true)
        {
            SpikeCollider spikeCollider = colliderInfo.gameObject.GetComponent <SpikeCollider> ();
            if(spikeCollider!=null)
            {
                deadBySpike = true;
                // Every ball in BallManager.balls is deactivated and gets a destroy effect at its
                // position before the game-over call.
                for (int i=0;i<BallManager.Instance.balls.Length;i++)
                {
                    BallManager.Instance.balls[i].gameObject.SetActive (false);
                    EffectManager.Instance.Play (EffectManager.Instance.destroyEffect, BallManager.Instance.balls[i].transform.position);
                }
                SoundManager.Instance.PlaySound (SoundManager.Instance.spike);
                Manage.Instance.DoGameOver ();
            }
        }
    }
}
