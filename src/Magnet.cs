/*
 * Keeps this object snapped to the player's position every frame.
 */
using System.Security.Cryptography;
using UnityEngine;

public class Magnet : MonoBehaviour
{
    public Transform playerTransform;
    void Update()
    {
        transform.position = playerTransform.position;
    }
}
