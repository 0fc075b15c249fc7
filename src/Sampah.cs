/*
 * Asset describing one kind of trash: the name that is shown, its coin value, its category and
 * whether picking it needs the broom.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Sampah")]
public class Sampah : ScriptableObject
{
    public string nama;
    public int koin;
    public bool isAnorganik;
    public bool needSapu;
}
