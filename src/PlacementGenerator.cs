/*
 * Only declares inspector fields for the object held in objects. They are grouped as raycast
 * settings (density, height limits, x and z ranges) and object variation (a 0 to 1
 * rotateTowardsNormal, a rotation range, and min and max scale).
 */
using UnityEngine;

public class PlacementGenerator : MonoBehaviour
{
    [SerializeField] private GameObject objects;

    [Header("Raycast Settings")]
    [SerializeField] private int density;
    [Space]
    [SerializeField] private float minHeight, maxHeight;
    [SerializeField] private Vector2 xRange, zRange;


    [Header("Object Variation Settings")]
    [SerializeField][Range(0f, 1f)] private float rotateTowardsNormal;
    [SerializeField] private Vector2 rotationRange;

    [SerializeField] private Vector3 minScale, maxScale;
}
