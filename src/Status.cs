/*
 * Shows the player's current trash count against its maximum in a UI text every frame, padding
 * counts below ten with a leading zero.
 */
using UnityEngine;
using UnityEngine.UI;
public class Status : MonoBehaviour
{
    public Text text;
    public playerTrash atribut;

    // Update is called once per frame
    void Update()
    {
        // For example, 7 with a maximum of 20 shows as 07/20, while 12 shows as 12/20.
        if (atribut.sampahNow < 10)
        {
            text.text = "0" + atribut.sampahNow.ToString() + "/" + atribut.SampahMax.ToString();
        }
        else
        {
            text.text = atribut.sampahNow.ToString() + "/" + atribut.SampahMax.ToString();
        }


}
}
