/*
 * Caches the Stair component of each stair object and chains their nodes in array order, first to
 * last. Enabling shows every stair with its Body hidden; disabling clears the last node's onward
 * link.
 */
using UnityEngine;

[ExecuteInEditMode]
public class StairBox : MonoBehaviour
{
    private const string STAIR_TAG = "Stair";
    public GameObject stairParent;
    public GameObject[] stairs;
    public GameObject center;
    public Stair[] stairInfos;
    public GameObject nextStairBoxNode;
    public int stairBoxNumber;
    public int MAX_FREQUENCY_TO_SHOW_DIAMOND = 4;
    public int DIAMOND_COLUMN_INDEX;
    public bool isToShowDiamond;

    void OnEnable()
    {
        for (int i = 0; i < stairInfos.Length; i++)
        {
            stairInfos[i].gameObject.SetActive(true);
            stairInfos[i].Body.SetActive(false);
        }
    }
    void Start()
    {
    }

    /// <summary>
    /// Assumes stairInfos holds at least one entry, because an empty array throws here.
    /// </summary>
    void OnDisable()
    {
        // Delete last jump point
        stairInfos[stairInfos.Length - 1].node.nextNode = null;
    }

    void GetStairInfos()
    {
        stairInfos = new Stair[stairs.Length];

        for (int i = 0; i < stairs.Length; i++)
        {
            stairInfos[i] = stairs[i].GetComponent<Stair>();
            // The last stair gets no link here, so the chain stops at it.
            if (i + 1 < stairs.Length)
            {
                stairInfos[i].node.nextNode = stairs[i + 1].GetComponent<Stair>().node;
            }
        }
    }
}
