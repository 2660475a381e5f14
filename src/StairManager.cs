using System.Collections.Generic;
using UnityEngine;

public class StairManager : MonoBehaviour
{
    /// <summary>
    /// Only the first StairManager to wake sets this; any later instance leaves it unchanged and
    /// stays alive.
    /// </summary>
    public static StairManager Instance;
    public GameObject[] stairPrefabs;
    public List<GameObject> preloadStairs = new List<GameObject>();
    /// <summary>
    /// Kept in spawn order. The last box's final node is linked to each new box's first node, so
    /// the stairs form one chain that ActiveStairsBody walks.
    /// </summary>
    public List<GameObject> activeStairs = new List<GameObject>();
    public GameObject lastSpawnedStair;
    /// <summary>
    /// The stair that is moving now and that the player freezes. lastFixedStair holds the one
    /// frozen before it.
    /// </summary>
    public Stair lastActiveStair;
    public Stair lastFixedStair;
    public Material iosStairMat;
    /// <summary>
    /// Incremented only in flat mode by SetRotation, so in other modes every box gets
    /// stairBoxNumber 0.
    /// </summary>
    private int stairBoxCount;
    Vector3 angle;
    public Color stairColor;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
    void Start()
    {
        // Five boxes are spawned up front. The first has no lastSpawnedStair yet, so it stays at
        // the origin with zero rotation.
        for (int i = 0; i < 5; i++)
        {
            Active(true);
        }
        if (GameModeManager.GAME_MODE == "slash" || GameModeManager.GAME_MODE == "one_chance")
        {
            preloadStairs.RemoveAt(0);
        }
        // lastActiveStair must already be set before Start runs, because this code only reads it.
        lastActiveStair.Body.SetActive(true);
        lastActiveStair.SetColor(ColorBank.Instance.GetColor());
    }
    void Update()
    {
        // Each frame spawns at most one box and removes at most one.
        if (GameModeManager.GAME_MODE != "reverse")
        {
            Active(IsBottomOutOfScreenClassicMode());
            Deactive(IsTopOutOfScreenClassicMode());
        }
        else
        {
            Active(IsTopOutOfScreenReverseMode());
            Deactive(IsBottomOutOfScreenReverseMode());
        }
    }
    bool IsBottomOutOfScreenClassicMode()
    {
        StairBox stairBox = lastSpawnedStair.GetComponent<StairBox>();
        GameObject lastStep = stairBox.stairs[stairBox.stairs.Length - 1];
        // Keeps spawning while the newest box's last step is higher on screen than 100 pixels
        // below the bottom edge. For example, y = -50 spawns and y = -150 does not.
        if (CameraFollow.Instance.mainCam.WorldToScreenPoint(lastStep.transform.position).y > (-100))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Despite its name, this returns the first active box whose last step is more than 100 pixels
    /// above the top edge, or null. Deactive ignores null.
    /// </summary>
    GameObject IsTopOutOfScreenClassicMode()
    {
        for (int i = 0; i < activeStairs.Count; i++)
        {
            StairBox stairBox = activeStairs[i].GetComponent<StairBox>();
            GameObject lastStep = stairBox.stairs[stairBox.stairs.Length - 1];
            if (CameraFollow.Instance.mainCam.WorldToScreenPoint(lastStep.transform.position).y > Screen.height + 100)
            {
                return stairBox.gameObject;
            }
        }
        return null;
    }
    bool IsTopOutOfScreenReverseMode()
    {
        StairBox stairBox = lastSpawnedStair.GetComponent<StairBox>();
        GameObject lastStep = stairBox.stairs[stairBox.stairs.Length - 1];
        // Reverse mode mirrors the classic check: it spawns while the newest box's last step is
        // below Screen.height + 100.
        if (CameraFollow.Instance.mainCam.WorldToScreenPoint(lastStep.transform.position).y < Screen.height + 100)
        {
            return true;
        }
        return false;
    }
    GameObject IsBottomOutOfScreenReverseMode()
    {
        for (int i = 0; i < activeStairs.Count; i++)
        {
            StairBox stairBox = activeStairs[i].GetComponent<StairBox>();
            GameObject lastStep = stairBox.stairs[stairBox.stairs.Length - 1];
            // A box is removed once its last step drops below 100 pixels, which is still inside
            // the bottom edge.
            if (CameraFollow.Instance.mainCam.WorldToScreenPoint(lastStep.transform.position).y < 100)
            {
                return stairBox.gameObject;
            }
        }
        return null;
    }
    void Active(bool isTrigger)
    {
        if (isTrigger == true)
        {
            GameObject _stair = ObjectPool.Get.Object(stairPrefabs[Random.Range(0, stairPrefabs.Length)], gameObject.transform, preloadStairs);
            // The pooled object is reset before SetRotation and SetPosition. Those two methods add
            // to the previous box's rotation and copy its position.
            _stair.transform.position = Vector3.zero;
            _stair.transform.rotation = Quaternion.Euler(Vector3.zero);
            if (lastSpawnedStair != null)
            {
                SetRotation(_stair);
                SetPosition(_stair);
            }
            _stair.gameObject.SetActive(true);
            if (activeStairs.Count > 0)
            {
                // Links the previous box's last node to this box's first node, so nextNode is
                // ready before ActiveStairsBody reaches it.
                StairBox lastActiveStairBox = activeStairs[activeStairs.Count - 1].GetComponent<StairBox>();
                lastActiveStairBox.stairInfos[lastActiveStairBox.stairInfos.Length - 1].node.nextNode = GetNextNode(_stair);
            }
            activeStairs.Add(_stair);
            lastSpawnedStair = _stair;
            // This runs after SetRotation, so in flat mode the box gets the count that was already
            // incremented.
            _stair.GetComponent<StairBox>().stairBoxNumber = stairBoxCount;
        }
    }
    /// <summary>
    /// Moves lastActiveStair one node along the chain, shows its body and starts it moving.
    /// lastFixedStair keeps the stair it leaves.
    /// </summary>
    public void ActiveStairsBody()
    {
        if(!GamePlay.Instance.stairOutOfBound && lastActiveStair != null)
        {
            lastFixedStair = lastActiveStair;
            //next stair
            lastActiveStair.node.nextNode.stair.Body.SetActive(true);
            lastActiveStair = lastActiveStair.node.nextNode.stair;
            lastActiveStair.isToMove = true;
            Stair.CheckQuickSpawn();
            lastActiveStair.SetPosition();

            if (GameModeManager.GAME_MODE == "slash")
            {
                lastActiveStair.SetActiveStairScale(lastFixedStair);
            }
            if(GameModeManager.GAME_MODE == "flip" && ColorBank.Instance != null && lastActiveStair.land!= null && lastActiveStair.isRoot == false)
            {
                lastActiveStair.SetColor(ColorBank.Instance.GetColor(),lastActiveStair.land.landMeshFilter.mesh);
            }
            lastActiveStair.SetDiamondStatus();
            // Root stairs are not played. They are placed at once at their local origin, coloured,
            // and skipped by recursing. This repeats until a stair that is not a root becomes
            // active.
            if (lastActiveStair.isRoot == true)
            {
                lastActiveStair.isToMove = false;
                lastActiveStair.Body.transform.localPosition = Vector3.zero;
                lastActiveStair.SetColor(ColorBank.Instance.GetColor());
                ActiveStairsBody();
            }
        }
    }
    /// <summary>
    /// Only hides the box and drops it from activeStairs. lastSpawnedStair is not changed.
    /// </summary>
    void Deactive(GameObject stairBox)
    {
        if (stairBox != null)
        {
            stairBox.SetActive(false);
            activeStairs.Remove(stairBox);
        }
    }
    public void FreezeStairBody()
    {
        if (GameModeManager.GAME_MODE != "slash")
        {
            SoundManager.Instance.PlaySound(SoundManager.Instance.freeze);
        }
        // The steps run in this order: stop, snap into place, colour, scale in slash mode, then
        // move to the next stair. The next stair is skipped during the tutorial.
        lastActiveStair.isToMove = false;
        // Saved so other code can read the colour given to the last frozen stair.
        stairColor = ColorBank.Instance.GetColor();

        lastActiveStair.SetToFixPosition();

        if (GameModeManager.GAME_MODE == "flip")
        {
            if (lastActiveStair.perfactMatch == true)
            {
                lastActiveStair.SetColorWithGlow(stairColor);
            }
            else
            {
                // In flip mode, a freeze that is not a perfect match greys both the stair and its
                // land mesh.
                lastActiveStair.SetColorWithGlow(Color.gray);
                if (lastActiveStair.land != null)
                {
                    lastActiveStair.SetColorWithGlow(Color.gray, lastActiveStair.land.landMeshFilter.mesh);
                }
            }
        }
        else
        {
            lastActiveStair.SetColorWithGlow(stairColor);
        }
        if (GameModeManager.GAME_MODE == "slash")
        {
            // Toggles stairCount. A value of 1 becomes -1, and any other value becomes 1.
            if (GamePlay.Instance.stairCount == 1)
            {
                GamePlay.Instance.stairCount = -1;
            }
            else
            {
                GamePlay.Instance.stairCount = 1;
            }
            // lastFixedStair is still the previous stair here, because ActiveStairsBody only
            // updates it after this.
            lastActiveStair.SetFixedStairScale(lastFixedStair);
        }
        if(GlobalData.isInTutorial == false)
        {
            ActiveStairsBody();
        }
    }
    /// <summary>
    /// Drops the given stair, or lastActiveStair when none is passed. It shrinks toward zero scale
    /// and turns its rigidbody into a falling, spinning physics body.
    /// </summary>
    public void FallStairBody(Stair stair = null)
    {
        Stair currentStair = lastActiveStair;
        if (stair != null)
        {
            currentStair = stair;
        }
        else
        {
            currentStair = lastActiveStair;
        }
        if(GameModeManager.GAME_MODE == "flip" && currentStair.land!=null)
        {
            // Reparents the land so it follows the same parent that Zoom shrinks.
            currentStair.land.transform.SetParent(currentStair.meshFilter.transform.parent);
        }
        TransformService.Zoom(currentStair.meshFilter.transform.parent, Vector3.zero, 2f);
        currentStair.isToMove = false;
        // This is set before angularVelocity so the spin of about 10 around the body's local back
        // axis is not clamped to Unity's lower default limit.
        currentStair.rb.maxAngularVelocity = 10f;
        currentStair.rb.angularVelocity = currentStair.Body.transform.InverseTransformVector(Vector3.back) * 10f;
        currentStair.rb.isKinematic = false;
        currentStair.rb.AddForce(Vector3.down * 170f);
        if (currentStair.ruby != null)
        {
            // Moves the ruby under the stair's root object.
            currentStair.ruby.gameObject.transform.parent = currentStair.gameObject.transform;
        }
    }
    public void FallRuby(Stair stair = null)
    {
        Stair currentStair = lastActiveStair;
        if (stair != null)
        {
            currentStair = stair;
        }
        else
        {
            currentStair = lastActiveStair;
        }
        // Runs only for a ruby that is visible. Each call adds a new Rigidbody to it.
        if (currentStair.ruby != null && currentStair.ruby.gameObject.activeSelf)
        {
            Rigidbody rb = currentStair.ruby.gameObject.AddComponent<Rigidbody>();
            rb.useGravity = false;
            rb.angularVelocity = currentStair.Body.transform.InverseTransformVector(Vector3.back) * 10f;
            // Acceleration mode used once adds 230 × fixedDeltaTime of downward speed. At 0.02
            // that is 4.6 units per second, and with gravity off the ruby keeps that speed.
            rb.AddForce(Vector3.down * 230f, ForceMode.Acceleration);
        }
    }
    public bool IsToFreezeStairBody()
    {
        if (GameModeManager.GAME_MODE == "flip")
        {
            // localEulerAngles are in the range 0–360, so a tilt of -20 reads as 340. Any tilt
            // within 30 degrees of upright counts.
            if (lastActiveStair.Body.transform.localEulerAngles.z <= 30f || lastActiveStair.Body.transform.localEulerAngles.z >= 330f)
            {
                return true;
            }
            return false;
        }
        else
        {
            // Other modes freeze when the body is within 0.25 of its local origin on z. For
            // example, 0.2 freezes and -0.3 does not.
            return Mathf.Abs(lastActiveStair.Body.transform.localPosition.z) < 0.25f;
        }
    }
    public void SlowDownStairBodyMovement()
    {
        // A longer moveDuration slows the stair. NormalStairBodyMovement sets it back to 0.5.
        lastActiveStair.moveDuration = 3;
        if (GameModeManager.GAME_MODE == "flip")
        {
            // The integer Random.Range excludes its maximum, so this gives 10–49. The normal range
            // is 250–349.
            lastActiveStair.rotation = UnityEngine.Random.Range(10, 50);
        }
    }
    public void NormalStairBodyMovement()
    {
        lastActiveStair.moveDuration = 0.5f;
        if (GameModeManager.GAME_MODE == "flip")
        {
            lastActiveStair.rotation = UnityEngine.Random.Range(250, 350);
        }
    }
    Node GetNextNode(GameObject lastStairBox)
    {
        // A box's entry point is the node of its first stair info.
        return lastStairBox.GetComponent<StairBox>().stairInfos[0].node;
    }
    void SetRotation(GameObject stairBox)
    {
        // Flat mode alternates the turn. Count 1 is odd and gives -90 on y, count 2 gives +90, so
        // the boxes zigzag. Other modes either keep the same heading or turn -90 for every box.
        if (GameModeManager.GAME_MODE == "flat")
        {
            stairBoxCount += 1;
            if (stairBoxCount % 2 == 0)
            {
                angle = PV.V_0_90_0;
            }
            else
            {
                angle = PV.V_0_M90_0;
            }
            stairBox.transform.rotation = Quaternion.Euler(lastSpawnedStair.transform.rotation.eulerAngles + angle);
        }
        else if ((GameModeManager.GAME_MODE == "slash") || (GameModeManager.GAME_MODE == "one_chance") || (GameModeManager.GAME_MODE == "multiple"))
        {
            stairBox.transform.rotation = Quaternion.Euler(lastSpawnedStair.transform.rotation.eulerAngles);
        }
        else
        {
            stairBox.transform.rotation = Quaternion.Euler(lastSpawnedStair.transform.rotation.eulerAngles + PV.V_0_M90_0);
        }

    }
    void SetPosition(GameObject stairBox)
    {
        GameObject lastStair = null;

        if (GameModeManager.GAME_MODE == "flat" || GameModeManager.GAME_MODE == "slash" || GameModeManager.GAME_MODE == "one_chance" || GameModeManager.GAME_MODE == "multiple")
        {
            // These modes continue from the box's nextStairBoxNode. The others start the new box
            // at the previous box's last step.
            lastStair = lastSpawnedStair.GetComponent<StairBox>().nextStairBoxNode;
        }
        else
        {
            lastStair = lastSpawnedStair.GetComponent<StairBox>().stairs[lastSpawnedStair.GetComponent<StairBox>().stairs.Length - 1];
        }

        stairBox.transform.position = lastStair.transform.position;
    }
}
