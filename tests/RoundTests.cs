/*
 * Plays rounds through TestGame and steers them by hand: the helpers wait for the sliding step,
 * halt it, set its position, direction or angle directly and then send a tap, so each outcome
 * rests on placement rather than timing. FreezeAt and FlipAt clear isToMove before placing the
 * step, and the tap judges that placement. Checks then poll with TestGame.WaitFor, whose optional
 * second argument limits the wait, on ScoreManager, GlobalData flags, the balls and the steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rounds of the nine modes, the tutorial, pause, rubies and the featured ad,
/// and the rules they rest on: Difficulty's tables, a step trimmed, snapped or dropped, flip's
/// angle bands, spikes by the gem rule, the tutorial's tap window and GamePlay's own rules.
/// </summary>
public class RoundTests
{
    [Fact]
    public void ClassicRoundScoresEachLandingAndEndsInGameOver()
    {
        TestGame.StartInMode("classic");
        TestGame.Run("press Manage DoPlay");
        for (int i = 0; i < 3; i++)
        {
            TestGame.TapInPlace();
        }
        // Three taps must yield at least three points; with no more taps, the round then ends on
        // its own within 20 seconds.
        Assert.True(TestGame.WaitFor(() => ScoreManager.score >= 3));
        Assert.True(TestGame.WaitFor(() => GlobalData.isInGameOver, 20));
        TestGame.Run("wait 3");
        string shown = TestGame.Shown();
        Assert.Contains("UIGameOverScore: " + ScoreManager.score, shown);
        // The final score is saved as classic's best under key_hs, with no mode suffix, unlike
        // key_hs_reverse.
        Assert.Equal(ScoreManager.score, PlayerPrefs.GetInt("key_hs"));
    }

    [Fact]
    public void ReverseRoundClimbsTheStairs()
    {
        Play("reverse");
        float startY = Ball().transform.position.y;
        Stair fifth = null;
        for (int i = 0; i < 5; i++)
        {
            // Each stop at the last step's z is perfect and adds a step; in reverse the stack
            // climbs, so after five the ball must be over 2.4 higher.
            fifth = FreezeAt(LastZ());
        }
        Assert.True(LandsOn(fifth, 10));
        Assert.True(Ball().transform.position.y > startY + 2.4f);
        // Five perfect stops score exactly five.
        Assert.True(TestGame.WaitFor(() => ScoreManager.score == 5));
    }

    [Fact]
    public void FlatRoundZigzagsItsBoxes()
    {
        Play("flat");
        List<GameObject> boxes = StairManager.Instance.activeStairs;
        for (int i = 1; i < boxes.Count; i++)
        {
            // Neighbouring boxes alternate by a quarter turn: box 1 turns -90 from box 0, box 2
            // turns +90 from box 1, and so on.
            float turn = Turn(boxes[i - 1].transform.rotation.eulerAngles.y, boxes[i].transform.rotation.eulerAngles.y);
            Assert.Equal(i % 2 == 0 ? 90f : -90f, turn, 1);
        }
        Stair fifth = null;
        for (int i = 0; i < 5; i++)
        {
            fifth = FreezeAt(LastZ());
        }
        // The fifth stopped step must be a new box, not the first one listed.
        Assert.NotSame(boxes[0], fifth.stairBox.gameObject);
        Assert.True(LandsOn(fifth, 10));
    }

    [Fact]
    public void OneChanceStepRunsOffAndTakesTheBall()
    {
        Play("one_chance");
        Stair step = Moving();
        // The ball must already be heading for this step when the step is pushed near its end.
        Assert.True(TestGame.WaitFor(() => GamePlay.Instance.currentNode == step.node));
        // The step nears the end of its slide while the ball is on its way to it.
        step.Body.transform.localPosition = new Vector3(0, 0, 1.45f * step.moveDirection);
        // Within a second the fall flag is set and the step has run on to between 1.5 and 1.6 from
        // centre, past the 1.45 it was set at.
        Assert.True(TestGame.WaitFor(() => GlobalData.isToFallBallInOneChanceMode, 1));
        Assert.InRange(Mathf.Abs(step.Body.transform.localPosition.z), 1.5f, 1.6f);
        // The ball dives at once where the step was.
        Assert.True(TestGame.WaitFor(() => GlobalData.isInGameOver, 0.4f));
        // The step is left to physics (no longer kinematic), the ball has fallen and no point was
        // scored.
        Assert.False(step.rb.isKinematic);
        Assert.True(Ball().isFallen);
        Assert.Equal(0, ScoreManager.score);
    }

    [Fact]
    public void VanishStepFadesOutMidwayAndBackAtTheEnds()
    {
        Play("vanish");
        Stair step = Moving();
        Func<float> z = () => Mathf.Abs(step.Body.transform.localPosition.z);
        Func<float> alpha = () => step.meshRenderer.material.color.a;
        // Near the middle of its slide (|z| under 0.3) the step is almost transparent; near either
        // end (over 0.75) it is almost opaque again.
        Assert.True(TestGame.WaitFor(() => z() < 0.3f && alpha() < 0.2f, 3));
        Assert.True(TestGame.WaitFor(() => z() > 0.75f && alpha() > 0.9f, 3));
    }

    [Fact]
    public void SlashCutsTheOverhangAndNarrowsTheNextStep()
    {
        Play("slash");
        // Stopped 0.3 past the last step, the overhang is cut: 1 - 0.3 = 0.7 of the width stays,
        // rubble shows and the next moving step starts 0.7 wide.
        Stair cut = FreezeAt(LastZ() + 0.3f);
        Assert.Equal(0.7f, cut.Body.transform.localScale.z, 3);
        Assert.True(cut.rubble.activeSelf);
        Assert.Equal(0.7f, Moving().Body.transform.localScale.z, 3);
        Assert.True(LandsOn(cut));
    }

    [Fact]
    public void SlashStepWithNoOverlapFallsWithTheBall()
    {
        Play("slash");
        // Offset by the full width of 1, the step has no overlap: it is out of bounds, falls as a
        // physics body and stays the last active step while the round ends at 0.
        Stair step = FreezeAt(LastZ() + 1f);
        Assert.True(GamePlay.Instance.stairOutOfBound);
        Assert.False(step.rb.isKinematic);
        Assert.Same(step, StairManager.Instance.lastActiveStair);
        Assert.True(TestGame.WaitFor(() => GlobalData.isInGameOver));
        Assert.Equal(0, ScoreManager.score);
    }

    [Fact]
    public void SlashPerfectDropsRegrowTheWidthFromTheFourthOn()
    {
        Play("slash");
        // The first stop cuts the width to 0.7; the five stops that follow are perfect.
        FreezeAt(LastZ() + 0.3f);
        float[] widths = new float[5];
        for (int i = 0; i < 5; i++)
        {
            widths[i] = (float)Math.Round(FreezeAt(LastZ()).Body.transform.localScale.z, 3);
        }
        // Perfect drops one to three keep 0.7; the fourth regrows it to 0.9 and the fifth to the
        // full 1, and the combo counts all five.
        Assert.Equal(new[] { 0.7f, 0.7f, 0.7f, 0.9f, 1f }, widths);
        Assert.Equal(5, GamePlay.Instance.combo);
    }

    [Fact]
    public void FlipStopNearLevelCountsAndAnotherFaceDropsTheBall()
    {
        Play("flip");
        // 20 degrees off level still lands and scores; stopped upside down at 180 the step drops,
        // the ball falls and the score stays 1.
        Stair level = FlipAt(20f);
        Assert.True(LandsOn(level));
        Assert.True(TestGame.WaitFor(() => ScoreManager.score == 1));
        Stair upsideDown = FlipAt(180f);
        Assert.True(TestGame.WaitFor(() => GlobalData.isInGameOver));
        Assert.False(upsideDown.rb.isKinematic);
        Assert.True(Ball().isFallen);
        Assert.Equal(1, ScoreManager.score);
    }

    /// <summary>
    /// Rows give the angle at the tap, where the step settles, whether it matches and the bonus: 3
    /// settles level for a point; 30 and 330 settle at 10 and 350, matching without bonus; 100 and
    /// 180 stay put and fail; 280 settles at 270 and fails.
    /// </summary>
    [Theory]
    [InlineData(3f, 0f, true, 1)]
    [InlineData(30f, 10f, true, 0)]
    [InlineData(330f, 350f, true, 0)]
    [InlineData(100f, 100f, false, 0)]
    [InlineData(180f, 180f, false, 0)]
    [InlineData(280f, 270f, false, 0)]
    public void FlipStopSettlesByAngleBand(float angle, float settled, bool match, int bonus)
    {
        Play("flip");
        Stair step = FlipAt(angle);
        // Compared through Turn, so 350 and -10 count as equal, to one decimal place.
        Assert.Equal(0f, Turn(settled, step.Body.transform.localEulerAngles.z), 1);
        Assert.Equal(match, step.perfactMatch);
        Assert.Equal(bonus, ScoreManager.score);
    }

    [Fact]
    public void SpikeKillsEveryBallAtOnceAndEndsTheRoundOnce()
    {
        Play("spike");
        int spike = -1;
        // Up to eight steps are tried; each is checked one frame after it starts sliding, and a
        // step without a spike is stopped perfectly to bring on the next.
        for (int n = 0; n < 8 && spike < 0; n++)
        {
            Stair step = Moving();
            EngineHost.Frame();
            spike = Array.FindIndex(step.obstacles.colliders, c => c.activeSelf);
            if (spike < 0)
            {
                FreezeAt(LastZ());
            }
        }
        Assert.True(spike >= 0);
        // Taking the colliders 0.35 apart with index 1 in the middle, this shift brings the found
        // spike to z 0: index 0 gives +0.35, index 1 gives 0, index 2 gives -0.35.
        FreezeAt(-(spike - 1) * 0.35f);
        Assert.True(TestGame.WaitFor(() => Ball().deadBySpike));
        // One spike hit deactivates every ball at once.
        Assert.All(BallManager.Instance.balls, b => Assert.False(b.gameObject.activeSelf));
        Assert.True(GlobalData.isInGameOver);
        TestGame.Run("wait 1.5");
        // After the wait exactly one Score_ event is logged, so the round's end was handled once.
        Assert.Single(UnityEngine.Analytics.Analytics.Events, e => e.StartsWith("Score_"));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void SpikesFollowTheGemRule(bool gem)
    {
        Play("spike");
        Moving();
        Obstacles obstacles = StairManager.Instance.lastActiveStair.node.nextNode.stair.obstacles;
        bool middle = false, any = false;
        // The step's spikes are activated forty times, noting whether the middle collider (index
        // 1) or any collider ever showed.
        for (int i = 0; i < 40; i++)
        {
            obstacles.Active(gem);
            EngineHost.Frame();
            middle |= obstacles.colliders[1].activeSelf;
            any |= obstacles.colliders.Any(c => c.activeSelf);
        }
        // The gem floats over the middle of the step, so no middle spike shows with it.
        Assert.Equal(!gem, middle);
        // Some spike shows in either case; only the middle one depends on the gem.
        Assert.True(any);
    }

    [Fact]
    public void MultipleBallsFallOneByOneAndTheRoundEndsWhenAllHaveFallen()
    {
        Play("multiple");
        Assert.Equal(3, BallManager.Instance.balls.Length);
        // Shifted 0.35 back, the step leaves the ball on the front side without floor.
        Stair first = FreezeAt(-0.35f);
        Assert.True(LandsOn(first));
        Assert.True(TestGame.WaitFor(() => ScoreManager.score >= 1));
        // Exactly one ball falls from the shifted step while the others land, so the round goes
        // on.
        Assert.Single(BallManager.Instance.balls, b => b.isFallen);
        Assert.False(GlobalData.isInGameOver);
        // Offset 0.9 leaves too little step under the remaining balls: all fall, the round ends
        // and allBallDead is set.
        FreezeAt(0.9f);
        Assert.True(TestGame.WaitFor(() => GlobalData.isInGameOver));
        Assert.All(BallManager.Instance.balls, b => Assert.True(b.isFallen));
        Assert.True(BallManager.Instance.allBallDead);
    }

    [Fact]
    public void FirstPlayIsTheTutorialWhoseTapOverThePathEndsIt()
    {
        // On a plain Start the first DoPlay shows the tutorial.
        TestGame.Start();
        TestGame.Run("press Manage DoPlay");
        Assert.True(TestGame.WaitFor(() => ContextMenu.Instance.tutorial.activeSelf));
        Stair step = Moving();
        EngineHost.Frame();
        // In the tutorial the step slides over 3 seconds; once the tutorial ends the duration is
        // back to 0.5.
        Assert.Equal(3f, step.moveDuration);
        GameObject hand = ContextMenu.Instance.tutorialHand;
        // The hand stays hidden while IsToFreezeStairBody is false and shows once it turns true;
        // the tap is given only then.
        Assert.True(TestGame.WaitFor(() => !StairManager.Instance.IsToFreezeStairBody()));
        EngineHost.Frame();
        Assert.False(hand.activeSelf);
        Assert.True(TestGame.WaitFor(() => hand.activeSelf));
        Assert.True(StairManager.Instance.IsToFreezeStairBody());
        // A tap in that window ends the tutorial, stops the step and brings a new moving step, and
        // the stop then scores.
        TestGame.Run("tap");
        Assert.False(GlobalData.isInTutorial);
        Assert.False(ContextMenu.Instance.tutorial.activeSelf);
        Assert.False(step.isToMove);
        Assert.Equal(0.5f, step.moveDuration);
        Assert.True(Moving() != step);
        Assert.True(TestGame.WaitFor(() => ScoreManager.score >= 1));
    }

    [Fact]
    public void TutorialIgnoresTapsAwayFromThePathAndBackCancelsIt()
    {
        TestGame.Start();
        TestGame.Run("press NewUpdateInfo CloseUpdateInfo", "press Manage DoPlay");
        Stair step = Moving();
        // Waits for a moment when the step is off the freeze point and taps are not accepted; a
        // tap then changes nothing and the tutorial goes on.
        Assert.True(TestGame.WaitFor(() => !StairManager.Instance.IsToFreezeStairBody() && !GamePlay.Instance.isAvailableToTap));
        TestGame.Run("tap");
        Assert.True(GlobalData.isInTutorial);
        Assert.True(step.isToMove);
        // Escape leaves the tutorial without a round, within three seconds, and the menu shows
        // again.
        TestGame.Run("key escape");
        Assert.True(TestGame.WaitFor(() => !GamePlay.Instance.isPlayed && !GlobalData.isInTutorial, 3));
        Assert.False(ContextMenu.Instance.tutorial.activeSelf);
        Assert.True(ContextMenu.Instance.menu.activeSelf);
    }

    /// <summary>
    /// The escape key and the background command must pause alike.
    /// </summary>
    [Theory]
    [InlineData("key escape")]
    [InlineData("background")]
    public void PauseFreezesTheRoundUntilResume(string command)
    {
        Play("classic");
        Stair step = Moving();
        TestGame.Run(command);
        // Pause sets timeScale to 0 and shows the pause popup.
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("popup PAUSE", TestGame.Shown());
        float z = step.Body.transform.localPosition.z;
        // A tap and a second of waiting while paused neither stop the step nor move it.
        TestGame.Run("tap", "wait 1");
        Assert.True(step.isToMove);
        Assert.Equal(z, step.Body.transform.localPosition.z);
        // Submit on the pause popup resumes: timeScale is 1 again, the pause flag clears and the
        // step moves.
        TestGame.Run("press Notification Submit", "wait 0.5");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GlobalData.isInPause);
        Assert.NotEqual(z, step.Body.transform.localPosition.z);
    }

    [Fact]
    public void GemTouchedInPlayGivesARuby()
    {
        Play("classic");
        int before = IStore.GetBalance("vc");
        Stair step = Moving();
        // The gem on the moving step is turned on by hand, then the step is stopped perfectly, so
        // the ball lands there, collects it and gains one ruby.
        step.ruby.gameObject.SetActive(true);
        FreezeAt(LastZ());
        Assert.True(TestGame.WaitFor(() => IStore.GetBalance("vc") == before + 1));
        Assert.False(step.ruby.gameObject.activeSelf);
        Assert.Contains("UIRubyBalance: " + (before + 1), TestGame.Shown());
    }

    [Fact]
    public void FeaturedAdFreezesTheStepsUntilBackClosesIt()
    {
        TestGame.StartInMode("classic");
        // Choosing a mode from the GameMode scene opens the featured ad over the new round.
        TestGame.Run("press Navigation LoadLevel GameMode", "wait 2", "press ModeSelect ClassicMode");
        Assert.True(FeaturedAdUi.isOpen);
        Stair step = Moving();
        float z = step.Body.transform.localPosition.z;
        // While the ad is open the step does not move; escape closes it without leaving a pause,
        // and the step moves again.
        TestGame.Run("wait 0.3");
        Assert.Equal(z, step.Body.transform.localPosition.z);
        TestGame.Run("key escape");
        Assert.False(FeaturedAdUi.isOpen);
        Assert.False(GlobalData.isInPause);
        TestGame.Run("wait 0.1");
        Assert.NotEqual(z, step.Body.transform.localPosition.z);
    }

    /// <summary>
    /// Rows give mode, score, jump duration, one-chance jump duration and longest step slide:
    /// classic at 20 gives 0.7, 0.7 and about 0.5121; one_chance at 10 gives 1, 0.55 and about 0.6.
    /// </summary>
    [Theory]
    [InlineData("classic", 20, 0.7f, 0.7f, 0.512099f)]
    [InlineData("one_chance", 10, 1f, 0.55f, 0.599999f)]
    public void PaceFollowsTheScoreTables(string mode, int score, float jump, float oneChanceJump, float maxStep)
    {
        TestGame.StartInMode(mode);
        // The score is set directly, and a frame runs before the Difficulty values for that score
        // are read.
        ScoreManager.score = score;
        EngineHost.Frame();
        Assert.Equal(jump, Difficulty.BALL_JUMP_DURATION);
        Assert.Equal(oneChanceJump, Difficulty.ONE_CHANCE_BALL_JUMP_DURATION);
        Assert.Equal(maxStep, Difficulty.MAX_STAIR_MOVE_DURATION, 5);
    }

    /// <summary>
    /// Rows give mode, offset from the last step, slide direction and whether it snaps: in classic
    /// only 0.15 off while still sliding toward the last step snaps; sliding away, -0.15 going
    /// further down, or 0.3 off do not; slash never snaps.
    /// </summary>
    [Theory]
    [InlineData("classic", 0.15f, -1, true)]
    [InlineData("classic", 0.15f, 1, false)]
    [InlineData("classic", -0.15f, -1, false)]
    [InlineData("classic", 0.3f, -1, false)]
    [InlineData("slash", 0.15f, -1, false)]
    public void NearMissClosingInSnapsOntoTheLastStepForABonus(string mode, float offset, int direction, bool snapped)
    {
        Play(mode);
        float last = LastZ();
        Stair step = FreezeAt(last + offset, direction);
        TestGame.Run("wait 0.2");
        // A snapped step sits at the last step's z within 0.001, and the snap is worth one point.
        Assert.Equal(snapped, Mathf.Abs(step.Body.transform.localPosition.z - last) < 0.001f);
        Assert.Equal(snapped ? 1 : 0, ScoreManager.score);
    }

    [Fact]
    public void LandingOnTheRootStepScoresNothing()
    {
        Play("classic");
        // The ball starts on the root step; once the current node moves on to the next one, the
        // score must still be 0.
        Node root = GamePlay.Instance.currentNode;
        Assert.True(root.stair.isRoot);
        Assert.True(TestGame.WaitFor(() => GamePlay.Instance.currentNode == root.nextNode));
        Assert.Equal(0, ScoreManager.score);
    }

    static void Play(string mode)
    {
        TestGame.StartInMode(mode);
        TestGame.Run("press Manage DoPlay");
    }

    static Ball Ball()
    {
        return BallManager.Instance.balls[0];
    }

    /// <summary>
    /// The step that moves now, once play has begun.
    /// </summary>
    static Stair Moving()
    {
        // Waits until play is on and the last active step is sliding; a tap stops that step.
        Assert.True(TestGame.WaitFor(() => GlobalData.isInGamePlay && StairManager.Instance.lastActiveStair.isToMove));
        return StairManager.Instance.lastActiveStair;
    }

    /// <summary>
    /// The signed turn from angle a to angle b, in degrees within [-180, 180).
    /// </summary>
    static float Turn(float a, float b)
    {
        // Brings the difference into [-180, 180): Turn(350, 10) = (-340 + 540) % 360 - 180 = 20
        // and Turn(10, 350) = (340 + 540) % 360 - 180 = -20; C#'s % keeps the dividend's sign,
        // hence the +540 before the second %.
        return ((b - a) % 360f + 540f) % 360f - 180f;
    }

    static float LastZ()
    {
        // Local z of the last stopped step, the reference against which the tests place moving
        // steps.
        return StairManager.Instance.lastFixedStair.Body.transform.localPosition.z;
    }

    /// <summary>
    /// Taps while the moving step is at local z, travelling in the direction given (by default away
    /// from the last step, so that it is not pulled onto it).
    /// </summary>
    static Stair FreezeAt(float z, int direction = 0)
    {
        Stair step = Moving();
        step.isToMove = false;
        step.Body.transform.localPosition = new Vector3(0, 0, z);
        // By default the direction points away from the last step: with LastZ 0, z 0.3 gives 1, z
        // -0.35 gives -1, and z equal to LastZ gives 1.
        step.moveDirection = direction != 0 ? direction : (z >= LastZ() ? 1 : -1);
        TestGame.Run("tap");
        return step;
    }

    /// <summary>
    /// Taps while the spinning flip step stands at that angle.
    /// </summary>
    static Stair FlipAt(float angle)
    {
        Stair step = Moving();
        step.isToMove = false;
        // The angle is set about z, the axis FlipStopSettlesByAngleBand reads back.
        step.Body.transform.localEulerAngles = new Vector3(0, 0, angle);
        TestGame.Run("tap");
        return step;
    }

    /// <summary>
    /// True once a ball stands on that step (the camera is carried to it).
    /// </summary>
    static bool LandsOn(Stair step, float seconds = 5f)
    {
        // A ball stands on the step when GamePlay's last touched stair collider belongs to it; the
        // null check covers the time before any landing.
        return TestGame.WaitFor(() => GamePlay.Instance.lastStairCollider != null && GamePlay.Instance.lastStairCollider.stair == step, seconds);
    }
}
