/*
 * Describes one enemy type in an encounter: how many may appear and where each one stands. MinNum
 * is at least 1, and MaxNum is capped by the number of listed positions.
 */
using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu(menuName = "Enemy/EnemyGroup")]
public class EnemyGroup : ScriptableObject
{
    public Enemy Enemy;

    [SerializeField]
    private List<Vector3> EnemiesPosition;
    [SerializeField]
    private int minNum;
    [SerializeField]
    private int maxNum;
    [SerializeField]
    private int _row;


    public bool IsDummy;

    /// <summary>
    /// With more enemies than row, any leftover beyond full rows takes the front of the row just
    /// before the block that ends at the list's tail, and the rest fill the tail. For example, 6
    /// spots, row 3 and max 4 give indices 0, 3, 4, 5.
    /// </summary>
    public Vector3 EnemyPos(int num, int max)
    {
        int row = Mathf.Max(_row, 1);
        if (num > max) return Vector3.zero;
        if (max > maxNum) return Vector3.zero;
        if (MaxNum <= row)
        {
            return EnemiesPosition[num - 1];
        }
        else
        {
            if (num <= (max % row))
            {
                int offset = EnemiesPosition.Count - (((max - 1) / row) * row) - row;
                return EnemiesPosition[offset + num - 1];
            }
            else
            {
                return EnemiesPosition[EnemiesPosition.Count - 1 - (max - num)];
            }
        }
    }

    public int MinNum
    {
        get
        {
            return Mathf.Max(minNum, 1);
        }
    }
    public int MaxNum
    {
        get
        {
            return Mathf.Min(maxNum, EnemiesPosition.Count);
        }
    }
}
