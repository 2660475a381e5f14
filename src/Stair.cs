/*
 * Drives one step of the stack across game modes chosen by the string GameModeManager.GAME_MODE.
 * OnEnable and Start reset the step and color it. SetPosition then picks a start offset and
 * direction, and Update slides or spins Body each frame while isToMove is set. When the step is
 * placed, SetToFixPosition snaps it and SetFixedStairScale trims or regrows it against the
 * previous step, drops rubble and updates the combo. The static spawn timer is shared by every
 * step: CheckQuickSpawn must run before SetPosition for that step to see the current gap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Stair : MonoBehaviour
{
    /// <summary>
    /// Combos 1 to 3 only play a sound; every perfect placement after the third also regrows Body's
    /// z length.
    /// </summary>
    private const int COMBO_START_GAIN = 3;
    /// <summary>
    /// Perfect placements above the third add this much z length. SetToFixPosition also uses it as
    /// the snap distance.
    /// </summary>
    private const float STACK_BOUNDS_GAIN = 0.2f;
    /// <summary>
    /// Upper limit for regrown z length, e.g. 0.9 + 0.2 is clamped to 1.
    /// </summary>
    private const float BOUNDS_SIZE = 1f;
    /// <summary>
    /// Largest z offset that still counts as a perfect placement in SetFixedStairScale. It is also
    /// passed to Body.transform.Move in SetToFixPosition.
    /// </summary>
    private const float ERROR_MARGIN = 0.1f;

    public MeshRenderer meshRenderer;
    public MeshFilter meshFilter;

    public Rigidbody rb;
    public BoxCollider boxCollider;

    /// <summary>
    /// Re-rolled in Start and OnEnable. Move divides deltaTime by it, so 2 gives 0.5 z units per
    /// second. After a quick spawn, SetPosition also uses it as the start z or angle.
    /// </summary>
    public float moveDuration;
    public float lastMoveDuration;

    public bool isToMove;
    public bool isRoot;
    public StairBox stairBox;
    public GameObject Body;
    /// <summary>
    /// Sign of z travel (+1 or -1). Move reverses it at the ends, and SetToFixPosition reads it to
    /// tell whether Body has already passed the last fixed step.
    /// </summary>
    public float moveDirection = 1;

    public Node node;
    public Ruby ruby;
    public OneChanceSpawnPosition spawnPosition;
    /// <summary>
    /// Both values are refreshed on every one_chance Move frame.
    /// </summary>
    private float randomMovementSpeed;
    private float factor;

    public bool isMainRoot;

    public GameObject rubble;
    public Land land;

    private float zRot;
    private float setPosZ;

    /// <summary>
    /// Set only in flip mode by SetToFixPosition, and true only when the angle ends within 45
    /// degrees of zero. OnEnable clears it.
    /// </summary>
    public bool perfactMatch;

    /// <summary>
    /// Only y is used, as Body's working z length. SetFixedStairScale reloads it from
    /// StairManager's lastActiveStair on each call.
    /// </summary>
    private Vector2 stairBounds = new Vector2(1f, 1f);

    /// <summary>
    /// Base spin rate in degrees per second. Rotate multiplies it by 1.25, so 250 gives 312.5
    /// degrees per second.
    /// </summary>
    [HideInInspector] public float rotation = 250f;

    public Obstacles obstacles;

    public bool isToShowDiamond;
    private float zPos;

    /// <summary>
    /// Static, so all steps share one clock. msBetweenTwoSpawns holds the gap between the two
    /// latest CheckQuickSpawn calls.
    /// </summary>
    static DateTime lastTimeToSpawn;
    static int msBetweenTwoSpawns;

    /// <summary>
    /// Flip-mode root steps keep their own color; every other step gets the movement color.
    /// </summary>
    private void Start()
    {
        if (GameModeManager.GAME_MODE == "flip")
        {
            if (!isRoot)
            {
                SetColor(ColorBank.Instance.stairMovementColor, null);
            }
        } else {
            SetColor(ColorBank.Instance.stairMovementColor, null);
        }

        moveDuration = UnityEngine.Random.Range(Difficulty.MIN_STAIR_MOVE_DURATION, Difficulty.MAX_STAIR_MOVE_DURATION);
    }

    /// <summary>
    /// Runs on every activation, so re-enabled steps start still, uncolored by earlier play and
    /// with fresh timings.
    /// </summary>
    private void OnEnable()
    {
        if (GameModeManager.GAME_MODE == "flip") {
            // The integer overload excludes the maximum, so the spin rate is 250 to 349.
            rotation = UnityEngine.Random.Range(250, 350);
            perfactMatch = false;
        }

        // Skipped while ColorBank has no instance; Start still colors the step later.
        if (ColorBank.Instance != null)
        {
            SetColor(ColorBank.Instance.stairMovementColor);
        }

        isToMove = false;
        moveDuration = UnityEngine.Random.Range(Difficulty.MIN_STAIR_MOVE_DURATION, Difficulty.MAX_STAIR_MOVE_DURATION);

        if (GameModeManager.GAME_MODE == "slash")
        {
            // In slash mode, non-main-root steps restore Body and rubble to the identity transform
            // and hide both, undoing earlier trims and falls.
            if (!isMainRoot) {
                Body.transform.localPosition = PV.V_0_0_0;
                Body.transform.localRotation = Quaternion.identity;
                Body.transform.localScale = PV.V_1_1_1;
                Body.SetActive(false);

                if (rubble != null)
                {
                    rubble.transform.localPosition = PV.V_0_0_0;
                    rubble.transform.localRotation = Quaternion.identity;
                    rubble.transform.localScale = PV.V_1_1_1;
                    rubble.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Only non-root steps that have a land get recolored, using ColorBank.GetColor on the land
    /// mesh.
    /// </summary>
    public void SetLandColor() {
        if (ColorBank.Instance != null && land != null && !isRoot) {
            SetColor(ColorBank.Instance.GetColor(), land.landMeshFilter.mesh);
        }
    }

    /// <summary>
    /// The value is the elapsed milliseconds since the previous call by any step. SetPosition
    /// treats 200 or less as a quick spawn.
    /// </summary>
    public static void CheckQuickSpawn()
    {
        DateTime now = System.DateTime.Now;
        TimeSpan span = now - lastTimeToSpawn;
        lastTimeToSpawn = now;
        msBetweenTwoSpawns = (int)span.TotalMilliseconds;
    }

    public void SetPosition()
    {
        // Root steps keep their placement.
        if (!isRoot)
        {
            if (GameModeManager.GAME_MODE == "slash") {
                // Start z is the stair count, and direction points back toward zero: stairCount 3
                // gives z 3 and direction -1.
                zPos = GamePlay.Instance.stairCount;
                moveDirection = zPos <= 0 ? 1 : -1;
                Body.transform.localPosition = new Vector3(0, 0, zPos);
            } else if (GameModeManager.GAME_MODE == "one_chance") {
                // Steps at or below -0.75 move forward; all others move back.
                zPos = UnityEngine.Random.Range(spawnPosition.spawnMinPos, spawnPosition.spawnMaxPos);
                moveDirection = zPos <= -0.75f ? 1 : -1;
                Body.transform.localPosition = new Vector3(0, 0, zPos);
            } else {
                // Float overload, so -1 to 1 inclusive. A positive value such as 0.4 heads the
                // step back with direction -1. On a quick spawn, moveDuration replaces zPos as the
                // start z.
                zPos = UnityEngine.Random.Range(-1, 1f);
                moveDirection = zPos <= 0 ? 1 : -1;
                Body.transform.localPosition = new Vector3(0, 0, msBetweenTwoSpawns <= 200 ? moveDuration : zPos);
            }

            // Vanish falls through the default branch above, then starts at 80% alpha.
            if (GameModeManager.GAME_MODE == "vanish") {
                var color = meshRenderer.material.color;
                meshRenderer.material.color = new Color(color.r, color.g, color.b, 0.8f);
            }

            // Flip also ran the default branch, but its position is overwritten here. The
            // randomness moves to the z angle, which on a quick spawn is moveDuration.
            if (GameModeManager.GAME_MODE == "flip") {
                zRot = UnityEngine.Random.Range(0, 360);
                Body.transform.localPosition = PV.V_0_0_0;
                Body.transform.localEulerAngles = new Vector3(0, 0, msBetweenTwoSpawns <= 200 ? moveDuration : zRot);
            }
        }
    }

    /// <summary>
    /// Gives the moving step the same z length as the previous one, so a trimmed stack stays
    /// trimmed. The main root keeps its own scale.
    /// </summary>
    public void SetActiveStairScale(Stair lastStair)
    {
        if (!isMainRoot)
        {
            Body.transform.localScale = new Vector3(Body.transform.localScale.x, Body.transform.localScale.y, lastStair.Body.transform.localScale.z);
        }
    }

    /// <summary>
    /// Compares this Body's z with lastStair's to decide between a miss and a perfect placement.
    /// The starting length comes from StairManager.lastActiveStair, not from the parameter.
    /// </summary>
    public void SetFixedStairScale(Stair lastStair) {
        var stairTransform = Body.transform;
        var lastStairTransform = lastStair.Body.transform;
        float distance = lastStairTransform.localPosition.z - stairTransform.localPosition.z;
        stairBounds.y = StairManager.Instance.lastActiveStair.Body.transform.localScale.z;

        // Miss: the offset is removed from the length. Example: length 1, last z 0, this z 0.3
        // gives distance -0.3 and a new length of 0.7.
        if (Mathf.Abs(distance) > ERROR_MARGIN) {
            GamePlay.Instance.combo = 0;

            // The freeze sound plays only while the stack has not already gone out of bounds.
            if (!GamePlay.Instance.stairOutOfBound) {
                SoundManager.Instance.PlaySound(SoundManager.Instance.freeze);
            }

            stairBounds.y -= Mathf.Abs(distance);

            // If no overlap is left, the step and ruby fall and slash-mode ball-fall flags are
            // set. No rubble or resize follows.
            if (stairBounds.y <= 0) {
                GlobalData.isToFallBallInSlashMode = true;
                GamePlay.Instance.stairOutOfBound = true;
                StairManager.Instance.FallStairBody();
                StairManager.Instance.FallRuby();
                return;
            }

            var rubbleZPosition = lastStairTransform.localPosition.z + (stairTransform.localPosition.z / 2);
            // Rubble is centered on this step's outer edge, at z plus or minus half its untrimmed
            // length (0.3 + 0.5 = 0.8 in the example). Its z size equals the cut-off offset.
            rubble.GetComponent<Rubble>().CreateRubble(rubble, new Vector3(lastStairTransform.localPosition.x, lastStairTransform.localPosition.y, stairTransform.localPosition.z < 0 ? stairTransform.localPosition.z - (stairTransform.localScale.z / 2) : stairTransform.localPosition.z + (stairTransform.localScale.z / 2)), new Vector3(stairTransform.localScale.x, stairTransform.localScale.y, Mathf.Abs(distance)));
            rubble.SetActive(true);
            rubble.GetComponent<Rubble>().SetColorWithGlow(StairManager.Instance.stairColor);

            stairTransform.localScale = new Vector3(stairTransform.localScale.x, stairTransform.localScale.y, stairBounds.y);

            // The inverse scale offsets the non-uniform parent scale: a 0.7 body gives the ruby a
            // z scale of about 1.43.
            if (ruby != null) {
                ruby.gameObject.transform.localScale = new Vector3(ruby.gameObject.transform.localScale.x, ruby.gameObject.transform.localScale.y, 1f / Body.transform.localScale.z);
            }

            stairTransform.localPosition = new Vector3(lastStairTransform.localPosition.x, stairTransform.localPosition.y, rubbleZPosition - (lastStairTransform.localPosition.z / 2));
        } else {
            // Perfect placement: the combo grows and the bonus effect shows every time.
            GamePlay.Instance.combo++;
            BonusScoreHandler.Instance.ShowBonusEffect();

            if (GamePlay.Instance.combo <= COMBO_START_GAIN) {
                if (GamePlay.Instance.combo == 1) {
                    SoundManager.Instance.PlaySound(SoundManager.Instance.prefect01);
                } else if (GamePlay.Instance.combo == 2) {
                    SoundManager.Instance.PlaySound(SoundManager.Instance.prefect02);
                } else if (GamePlay.Instance.combo == 3) {
                    SoundManager.Instance.PlaySound(SoundManager.Instance.prefect03);
                }
            }
            

            if (GamePlay.Instance.combo > COMBO_START_GAIN)
            {
                SoundManager.Instance.PlaySound(SoundManager.Instance.prefectGrow);

                // Regrowth per perfect placement: 0.7 becomes 0.9, then 1.0 (clamped).
                stairBounds.y += STACK_BOUNDS_GAIN;

                if (stairBounds.y > BOUNDS_SIZE)
                {
                    stairBounds.y = BOUNDS_SIZE;
                }

                var rubbleZPosition = lastStairTransform.localPosition.z + (stairTransform.localPosition.z / 2);
                stairTransform.localScale = new Vector3(stairTransform.localScale.x, stairTransform.localScale.y, stairBounds.y);
                if (ruby != null) {
                    ruby.gameObject.transform.localScale = new Vector3(ruby.gameObject.transform.localScale.x, ruby.gameObject.transform.localScale.y, 1f / Body.transform.localScale.z);
                }
                stairTransform.localPosition = new Vector3(lastStairTransform.localPosition.x, stairTransform.localPosition.y, rubbleZPosition - (lastStairTransform.localPosition.z / 2));
            }

            stairTransform.localPosition = new Vector3(lastStairTransform.localPosition.x, stairTransform.localPosition.y, lastStairTransform.localPosition.z);
        }
    }

    /// <summary>
    /// Fades from the movement color to the target color over about half a second instead of
    /// changing it at once.
    /// </summary>
    public void SetColorWithGlow(Color color, Mesh mesh = null) {
        StartCoroutine(SettingColor(color, mesh));
    }

    /// <summary>
    /// Outside vanish mode, every vertex of the mesh gets the color; the default mesh is this
    /// step's own. Vanish uses the material color instead, because FadeEffect animates that
    /// material's alpha.
    /// </summary>
    public void SetColor(Color color, Mesh mesh = null) {
        if (GameModeManager.GAME_MODE != "vanish") {
            if (mesh == null) {
                mesh = meshFilter.mesh;
            }

            Vector3[] vertices = mesh.vertices;
            Color[] colors = new Color[vertices.Length];
            
            for (int i = 0; i < vertices.Length; i++) {
                colors[i] = color;
            }

            mesh.colors = colors;
        } else {
            meshRenderer.material.color = color;
        }
    }

    /// <summary>
    /// Outside the tutorial the ruby is hidden, then shown with a 1 in 4 chance, since the integer
    /// Range gives 0 to 3. Spike mode also records the result and passes it to the obstacles.
    /// </summary>
    public void SetDiamondStatus() {
        if (ruby != null && !GlobalData.isInTutorial) {  
            ruby.gameObject.SetActive(false);

            if (GameModeManager.GAME_MODE == "spike") {
                int randomIndex = UnityEngine.Random.Range(0, 4);

                if (randomIndex == 0) {
                    ruby.gameObject.SetActive(true);
                    isToShowDiamond = true;
                    SetObstacleStatus();
                } else {
                    isToShowDiamond = false;
                    SetObstacleStatus();
                }
            } else {
                ruby.gameObject.SetActive(UnityEngine.Random.Range(0, 4) == 0);
            }

            if (GameModeManager.GAME_MODE == "slash") {
                ruby.gameObject.transform.localScale = new Vector3(ruby.gameObject.transform.localScale.x, ruby.gameObject.transform.localScale.y, 1f / Body.transform.localScale.z);
            }
        }

        // In spike mode during the tutorial, the obstacles switch to tutorial mode whether or not
        // a ruby exists.
        if (GameModeManager.GAME_MODE == "spike" && GlobalData.isInTutorial && obstacles != null) {
            obstacles.ActiveTutorial();
        }
    }

    public void SetObstacleStatus() {
        if (obstacles != null) {
            obstacles.Active(isToShowDiamond);
        }
    }

    /// <summary>
    /// t grows by deltaTime / 0.5, about 30 frames at 60 fps. Color.Lerp clamps t, so an overshoot
    /// past 1 still lands exactly on the target.
    /// </summary>
    IEnumerator SettingColor(Color color, Mesh mesh = null) {
        float t = 0;
	    while (t < 1){
	        t += Time.deltaTime / 0.5f;

            if (GameModeManager.GAME_MODE != "vanish") {
                if (mesh == null) {
                    mesh = meshFilter.mesh;
                }

                Vector3[] vertices = mesh.vertices;
                Color[] colors = new Color[vertices.Length];

                for (int i = 0; i < vertices.Length; i++) {
                    colors[i] = Color.Lerp(ColorBank.Instance.stairMovementColor, color, t);
                }

                mesh.colors = colors;
            } else {
                meshRenderer.material.color = Color.Lerp(ColorBank.Instance.stairMovementColor, color, t);
            }
            
            // Waits one frame per step.
            yield return true;
	    }
    }

    /// <summary>
    /// Called when a step is placed. Flip mode grades and snaps the angle; the other modes may pull
    /// Body onto the last fixed step's z.
    /// </summary>
    public void SetToFixPosition() {
        if (GameModeManager.GAME_MODE == "flip") {
            var angle = Body.transform.localEulerAngles.z;

            // Euler z is in [0, 360), so this test means within 45 degrees of upright. Within 5
            // degrees it snaps fully and shows the bonus; otherwise it snaps to a fixed tilt on
            // that side.
            if (angle <= 45 || angle >= 315) {
                perfactMatch = true;

                if (angle <= 5 || angle >= 355) {
                    BonusScoreHandler.Instance.ShowBonusEffect();
                    Body.transform.localEulerAngles = PV.V_0_0_0;
                } else if (angle <= 45) {
                    Body.transform.localEulerAngles = PV.V_0_0_10;
                } else if (angle >= 315) {
                    Body.transform.localEulerAngles = PV.V_0_0_M10;
                }
            } else if (angle <= 135 && angle >= 46) {
                perfactMatch = false;
            } else if (angle <= 225 && angle >= 136) {
                perfactMatch = false;
            } else if (angle <= 314 && angle >= 226) {
                perfactMatch = false;
                Body.transform.localEulerAngles = PV.V_0_0_270;
            }
        } else {
            var distance = StairManager.Instance.lastFixedStair.Body.transform.localPosition.z - Body.transform.localPosition.z;

            // Stops if Body has already reached or passed the last fixed step in its travel
            // direction. Example: last z 0, Body at -0.15 moving -1 gives distance 0.15 and
            // returns.
            if (moveDirection == -1 && distance >= 0) {
                return;
            }

            if (moveDirection == 1 && distance <= 0) {
                return;
            }

            // Still approaching and closer than 0.2: Body is pulled to the last z and the bonus
            // shows. Example: Body at 0.15 moving -1. Slash mode skips this, since
            // SetFixedStairScale does the aligning there.
            if (Mathf.Abs(StairManager.Instance.lastFixedStair.Body.transform.localPosition.z - Body.transform.localPosition.z) < STACK_BOUNDS_GAIN && GameModeManager.GAME_MODE != "slash") {
                Body.transform.Move(new Vector3(0, 0, StairManager.Instance.lastFixedStair.Body.transform.localPosition.z), ERROR_MARGIN, null);
                BonusScoreHandler.Instance.ShowBonusEffect();
            }
        }
    }

    private void Update()
    {
        // All step motion and fading pause while the featured ad UI is open.
        if (FeaturedAdUi.isOpen) {
            return;
        }

        if (isToMove && Body.activeSelf && !isRoot) {
            if (GameModeManager.GAME_MODE == "flip") {
                Rotate();
            } else {
                Move();
            }
        } else {
            // A vanish step that is not moving fades back toward full opacity.
            if (GameModeManager.GAME_MODE == "vanish") {
                FadeEffect(1f);
            }
        }

        if (GameModeManager.GAME_MODE == "spike" && obstacles != null) {
            DeactiveSpike();
        }
    }

    private void Move()
    {
        if (GameModeManager.GAME_MODE != "one_chance")
        {
            // pos receives the position after the step. Direction flips only after crossing plus
            // or minus 1, so one frame can overshoot slightly.
            Vector3 pos = Body.transform.localPosition += new Vector3(0, 0, moveDirection) * (Time.deltaTime / moveDuration);

            if (GameModeManager.GAME_MODE != "vanish") {
                if (Body.transform.localPosition.z >= 1f)
                {
                    moveDirection = -1;
                }

                if (Body.transform.localPosition.z <= -1f)
                {
                    moveDirection = 1;
                }
            } else {
                if (Body.transform.localPosition.z >= 1f) {
                    moveDirection = -1;
                }

                if (Body.transform.localPosition.z <= -1f) {
                    moveDirection = 1;
                }
            }

            // Vanish steps fade out while within 0.75 of the center and fade in near the ends.
            if (GameModeManager.GAME_MODE == "vanish") {
                if (pos.z < 0.75f && pos.z > -0.75f) {
                    FadeEffect(0f);
                } else {
                    FadeEffect(1f);
                }
            }
        }
        else
        {
            // A new speed factor is drawn from the list every frame, so one_chance speed changes
            // from frame to frame.
            factor = Difficulty.oneChanceFixedStairSpeed[UnityEngine.Random.Range(0, Difficulty.oneChanceFixedStairSpeed.Count)];
            randomMovementSpeed = Difficulty.ONE_CHANCE_STAIR_RANDOM_SPEED;

            Body.transform.localPosition += new Vector3(0, 0, moveDirection) * (Time.deltaTime / moveDuration) * randomMovementSpeed * factor;

            // One_chance steps never bounce. Passing 1.5 either way loses the round: movement
            // stops, the ball-fall flag and isStarted are set, and the step and ruby fall.
            if (Body.transform.localPosition.z >= 1.5f || Body.transform.localPosition.z <= -1.5f)
            {
                GlobalData.isToFallBallInOneChanceMode = true;
                isToMove = false;
                GamePlay.Instance.isStarted = true;
                StairManager.Instance.FallStairBody();
                StairManager.Instance.FallRuby();
            }
        }
    }

    private void Rotate()
    {
        Body.transform.localPosition = PV.V_0_0_0;
        // Body stays at the origin and turns clockwise about z. A rate of 300 gives 375 degrees
        // per second, about one turn in 0.96 seconds.
        Body.transform.localEulerAngles += new Vector3(0, 0, -rotation * Time.deltaTime * 1.25f);
    }

    private void FadeEffect(float finalValue) {
        var color = meshRenderer.material.color;
        var currentAlpha = meshRenderer.material.color.a;
        // Each frame the alpha covers deltaTime × 15 of the remaining gap, about a quarter per
        // frame at 60 fps. Mathf.Lerp clamps, so frames longer than 1/15 second jump straight to
        // the target.
        meshRenderer.material.color = new Color(color.r, color.g, color.b, Mathf.Lerp(currentAlpha, finalValue, Time.deltaTime * 15));
    }

    private void DeactiveSpike() {
        for (int i = 0; i < BallManager.Instance.balls.Length; i++) {
            // Each ball whose world y is below Body triggers one Deactive call, so several balls
            // below give several calls in the same frame.
            if (BallManager.Instance.balls[i].gameObject.transform.position.y < Body.transform.position.y && obstacles != null) {
                obstacles.Deactive();
            }
        }
    }
}
