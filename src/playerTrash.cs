/*
 * Shared run state: the bag count and limit, pending coins and banked usableCoin.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "playerTrash")]
public class playerTrash : ScriptableObject
{
    public int sampahNow;
    public int coin;
    public int SampahMax;
    public int usableCoin;
}
