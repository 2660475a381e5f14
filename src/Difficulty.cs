/*
 * Holds score-keyed tables of stair move and ball jump durations and copies matching entries into
 * static fields that other code reads. Awake seeds the statics from the key-0 entries. Each frame,
 * Update checks whether the current ScoreManager.score is a table key and, if so, replaces them.
 * Values therefore change only at listed scores and persist between them. One-chance mode updates
 * its own jump and random-speed statics instead of BALL_JUMP_DURATION. GetLastDifficulty restores
 * the LAST_ values, or fixed one-chance values.
 */
using System.Collections.Generic;
using UnityEngine;
public class Difficulty : MonoBehaviour
{
    public static Difficulty Instance;
    /// <summary>
    /// The minimum speed duration for STAIR_MOVE_DURATION.
    /// </summary>
    public static float MIN_STAIR_MOVE_DURATION;
    /// <summary>
    /// Must contain every key of stairMoveMaxDurationList, because Update tests only that table
    /// before indexing this one.
    /// </summary>
    public Dictionary<int, float> stairMoveMinDurationList = new Dictionary<int, float>
    {
        {0,  0.4000001f }, {10, 0.4000001f }, {20, 0.4000001f },
    };
    /// <summary>
    /// The maximum speed duration for STAIR_MOVE_DURATION.
    /// </summary>
    public static float MAX_STAIR_MOVE_DURATION;
    /// <summary>
    /// At score 20 the max becomes 0.5120990 while the min stays 0.4000001.
    /// </summary>
    public Dictionary<int, float> stairMoveMaxDurationList = new Dictionary<int, float>
    {
        {0,   0.599999f }, {10, 0.599999f }, {20, 0.5120990f },
    };
    /// <summary>
    /// The speed duration between every jump.
    /// </summary>
    public static float BALL_JUMP_DURATION;
    /// <summary>
    /// The only duration static given an initial value; this class never changes it.
    /// </summary>
    public static float FLIP_BALL_JUMP_DURATION = 1f;
    /// <summary>
    /// Read by GetLastDifficulty; this class never assigns the LAST_ fields.
    /// </summary>
    public static float LAST_BALL_JUMP_DURATION;
    public static float LAST_MIN_STAIR_MOVE_DURATION;
    public static float LAST_MAX_STAIR_MOVE_DURATION;
    public static float ONE_CHANCE_BALL_JUMP_DURATION;
    public static float ONE_CHANCE_STAIR_RANDOM_SPEED;
    /// <summary>
    /// The speed duration between every jump.
    /// </summary>
    public Dictionary<int, float> ballJumpDuration = new Dictionary<int, float>
    {
        {0,   1f},  {1, 1f},  {10, 0.8f},  {20, 0.7f}, {30, 0.6f}, {100, 0.55f },
    };
    /// <summary>
    /// Not read within this class.
    /// </summary>
    public static List<float> oneChanceFixedStairSpeed = new List<float> { 1f, 1.5f, 1.75f, 2.0f, 2.5f, 5.0f, 6.0f };
    public Dictionary<int, float> oneChanceBallJumpDuration = new Dictionary<int, float>
    {
        {0,   0.7f},  {1, 0.6f},  {10, 0.55f},  {20, 0.5f}, {30, 0.4f}, {100, 0.3f },
    };
    public Dictionary<int, float> oneChanceStairRandomSpeed = new Dictionary<int, float>
    {
        {0,   0.3f},  {1, 0.35f},  {10, 0.4f},  {20, 0.45f}, {30, 0.5f}, {100, 0.55f },
    };

    void Awake()
    {
        if (Instance == null)
            Instance = this;
        else
            Instance = null;

        // Key 0 must exist in each table indexed here, or the lookup throws KeyNotFoundException.
        MIN_STAIR_MOVE_DURATION = stairMoveMinDurationList[0];
        MAX_STAIR_MOVE_DURATION = stairMoveMaxDurationList[0];
        BALL_JUMP_DURATION = ballJumpDuration[0];

        ONE_CHANCE_BALL_JUMP_DURATION = oneChanceBallJumpDuration[0];
        ONE_CHANCE_STAIR_RANDOM_SPEED = oneChanceStairRandomSpeed[0];
    }

    void Update()
    {
        // Between keys, for example at score 15, the values set at score 10 remain in force.
        if (stairMoveMaxDurationList.ContainsKey(ScoreManager.score))
        {
            MIN_STAIR_MOVE_DURATION = stairMoveMinDurationList[ScoreManager.score];
            MAX_STAIR_MOVE_DURATION = stairMoveMaxDurationList[ScoreManager.score];
        }

        // Jump tables share keys with ballJumpDuration; a one-chance table lacking one of its
        // keys would throw. For example at score 10, one chance gives jump 0.55 and random speed
        // 0.4.
        if (ballJumpDuration.ContainsKey(ScoreManager.score))
        {
            if (GameModeManager.GAME_MODE == GameModeManager.ONE_CHANCE)
            {
                ONE_CHANCE_BALL_JUMP_DURATION = oneChanceBallJumpDuration[ScoreManager.score];
                ONE_CHANCE_STAIR_RANDOM_SPEED = oneChanceStairRandomSpeed[ScoreManager.score];
            }
            else
            {
                BALL_JUMP_DURATION = ballJumpDuration[ScoreManager.score];
            }
        }
    }

    /// <summary>
    /// In one-chance mode it sets 0.3 and 0.7, the key-0 entries of the one-chance tables, instead
    /// of saved values.
    /// </summary>
    public static void GetLastDifficulty()
    {
        MIN_STAIR_MOVE_DURATION = Difficulty.LAST_MIN_STAIR_MOVE_DURATION;
        MAX_STAIR_MOVE_DURATION = Difficulty.LAST_MAX_STAIR_MOVE_DURATION;
        if (GameModeManager.GAME_MODE == GameModeManager.ONE_CHANCE)
        {
            ONE_CHANCE_STAIR_RANDOM_SPEED = 0.3f;
            ONE_CHANCE_BALL_JUMP_DURATION = 0.7f;
        }
        else
        {
            BALL_JUMP_DURATION = Difficulty.LAST_BALL_JUMP_DURATION;
        }
    }
}
