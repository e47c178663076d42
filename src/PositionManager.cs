/*
 * Places the stickman at one of several preset spots saved in PlayerPrefs and centres the camera
 * on it. Each StickmanPosition holds a world position for this object and an offset for jumpBone
 * from that position. NextPos advances the index, wraps it past the last entry and writes it back
 * to "positionID". The menu resets that key to 0. The static main field exposes the most recently
 * started instance.
 */
using UnityEngine;

public class PositionManager : MonoBehaviour
{
    [System.Serializable]
    public class StickmanPosition
    {
        public Vector3 stickPos;
        public Vector3 jumpBonePos;
    }
    /// <summary>
    /// This is set in Start, so it is null until this object has started.
    /// </summary>
    public static PositionManager main;

    public int ints;
    public Transform jumpBone;
    public StickmanPosition [] positions;
    [HideInInspector]
    public int positionID;

    void Start()
    {
        main = this;
        positionID = PlayerPrefs.GetInt("positionID");
        // Passing false applies the saved index without advancing it. It also resets an
        // out-of-range saved value to 0.
        NextPos(false);
        // Only x and y follow the stickman's root; the camera keeps its own z.
        Camera.main.transform.position = new Vector3( jumpBone.root.position.x, jumpBone.root.position.y, Camera.main.transform.position.z);
    }

    public void NextPos(bool next = true)
    {
        if (next)
        {
            positionID++;
        }
        // With three positions, advancing from index 2 gives 3, which wraps back to 0.
        if (positionID >= positions.Length)
        {
            positionID = 0;
        }
        transform.position = positions[positionID].stickPos;
        // jumpBonePos is relative to stickPos, so the bone is placed at their sum.
        jumpBone.position = positions[positionID].stickPos + positions[positionID].jumpBonePos;
        PlayerPrefs.SetInt("positionID", positionID);
    }

    /// <summary>
    /// In the editor, each position is drawn as a sphere, and its jump bone as a cube joined to it
    /// by a line. The current index is highlighted in green and red.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        if (positions != null && positions.Length > 0 && positions[positionID] != null)
        {
            for (int i = 0; i < positions.Length; i++)
            {
                if (i == positionID)
                {
                    Gizmos.color = Color.green;
                    Gizmos.DrawWireSphere(positions[i].stickPos, 0.3f);
                    Gizmos.color = Color.grey;
                    Gizmos.DrawWireCube(positions[i].stickPos + positions[i].jumpBonePos, Vector3.one * 0.3f);
                    Gizmos.color = Color.red;
                    Gizmos.DrawLine(positions[i].stickPos, positions[i].stickPos + positions[i].jumpBonePos);
                }
                else
                {
                    Gizmos.color = Color.grey;
                    Gizmos.DrawWireSphere(positions[i].stickPos, 0.3f);
                    Gizmos.DrawWireCube(positions[i].stickPos + positions[i].jumpBonePos, Vector3.one * 0.3f);
                    Gizmos.DrawLine(positions[i].stickPos, positions[i].stickPos + positions[i].jumpBonePos);
                }
            }
        }
    }
}
