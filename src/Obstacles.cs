/*
 * Animates up to three spike obstacles on a stair, each paired with a collider at the same index.
 * Active rolls a random number that picks a spike set or none, and ActiveTutorial forces the
 * two-side set. Update then scales the chosen spikes each frame toward CURRENT_ZOOM_SCALE.
 * Deactive sets that target to zero, so the spikes shrink and are switched off once small enough.
 */
using UnityEngine;

public class Obstacles : MonoBehaviour {
    public GameObject[] obstacles;
    public GameObject[] colliders;
    float duration = 0.1f;
    Vector3 CURRENT_ZOOM_SCALE;
    int[] SPIKE_SET_MIDDLE = new int[1] { 1 };
    int[] SPIKE_SET_TWO_SIDE = new int[2] { 0, 2 };
    int[] SPIKE_SET_LEFT = new int[1] { 0 };
    int[] SPIKE_SET_RIGHT = new int[1] { 2 };
    /// <summary>
    /// 0 shows nothing, -1 marks tutorial mode, and any other value is a random roll that Update
    /// maps to a spike set.
    /// </summary>
    int NO_OF_OBSTACLES_TO_SHOW;
    bool isShowingRuby;

    private void OnEnable()
    {
        isShowingRuby = true;
        NO_OF_OBSTACLES_TO_SHOW = 0;
    }

    public void Active(bool isShowingRuby)
    {
        NO_OF_OBSTACLES_TO_SHOW = 0;
        this.isShowingRuby = isShowingRuby;
        // Growth target; Deactive later swaps it for PV.V_0_0_0.
        CURRENT_ZOOM_SCALE = PV.V_1_P75_1;
        if (!isShowingRuby)
            NO_OF_OBSTACLES_TO_SHOW = NoOfObstaclesToShow();
        else
            NO_OF_OBSTACLES_TO_SHOW = NoOfObstaclesToShowWithRuby();
        // Colliders start off; ShowSpike enables those of the shown set.
        for (int i = 0; i < colliders.Length; i++)
            colliders[i].SetActive(false);
    }

    public void ActiveTutorial()
    {
        NO_OF_OBSTACLES_TO_SHOW = 0;
        CURRENT_ZOOM_SCALE = PV.V_1_P75_1;
        NO_OF_OBSTACLES_TO_SHOW = -1;
        for (int i = 0; i < colliders.Length; i++)
            colliders[i].SetActive(false);
    }

    int NoOfObstaclesToShowWithRuby(){
        // Integer Random.Range excludes the upper bound, giving 1 to 5; only 2, 3 and 4 show
        // spikes, so 3 of 5 rolls do.
        return Random.Range(1, 6);
    }

    int NoOfObstaclesToShow(){
        // Gives 1 to 6; 2 to 5 show spikes, so 4 of 6 rolls do.
        return Random.Range(1, 7);
    }

    void Update(){
        // Outside active play or during the tutorial, only tutorial-mode stairs animate.
        if (!GlobalData.isInGamePlay || GlobalData.isInTutorial) {
            if (NO_OF_OBSTACLES_TO_SHOW == -1)
                ShowSpike(SPIKE_SET_TWO_SIDE);
            return;
        }
        if (isShowingRuby && NO_OF_OBSTACLES_TO_SHOW != 0) {
            switch (NO_OF_OBSTACLES_TO_SHOW) {
            case 2:
                ShowSpike (SPIKE_SET_TWO_SIDE);
                break;
            case 3:
                ShowSpike (SPIKE_SET_LEFT);
                break;
            case 4:
                ShowSpike (SPIKE_SET_RIGHT);
                break;
            default:
                break;
            }
        } else if(!isShowingRuby && NO_OF_OBSTACLES_TO_SHOW != 0){
            switch (NO_OF_OBSTACLES_TO_SHOW) {
            case 2:
                ShowSpike (SPIKE_SET_MIDDLE);
                break;
            case 3:
                ShowSpike (SPIKE_SET_TWO_SIDE);
                break;
            case 4:
                ShowSpike (SPIKE_SET_LEFT);
                break;
            case 5:
                ShowSpike (SPIKE_SET_RIGHT);
                break;
            default:
                break;
            }
        }
    }

    /// <summary>
    /// Scale moves toward the target by a factor of deltaTime / 0.1 each frame, about 0.17 at 60
    /// fps; when shrinking, a spike is disabled once its y scale is below 0.1.
    /// </summary>
    void ShowSpike(int[] spikeSets){
        for (int i = 0; i < spikeSets.Length; i++) {
            GameObject obs = obstacles [spikeSets [i]];
            GameObject collider = colliders [spikeSets [i]];
            collider.SetActive (true);
            if (obs.transform.localScale.y < 0.1f && CURRENT_ZOOM_SCALE == PV.V_0_0_0)
                obs.SetActive (false);
            else
                obs.SetActive (true);
            obs.transform.localScale = Vector3.Lerp (obs.transform.localScale, CURRENT_ZOOM_SCALE, Time.deltaTime / duration);
        }
    }

    public void Deactive(){
        CURRENT_ZOOM_SCALE = PV.V_0_0_0;
    }
}
