/*
 * Plays one-shot clips through a single shared AudioSource, with one method for each game event.
 * Other scripts reach it through the static Instance set in Awake, so it must be awake before they
 * call.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;
    public AudioSource audioSource;
    public AudioClip playerShootClip;
    public AudioClip laserClip;
    public AudioClip enemyAttackedClip;
    public AudioClip tongueClip;
    public AudioClip pickGoldClip;
    public AudioClip eatMeatClip;
    public AudioClip flipCardClip;

    void Awake()
    {
        // If two of these wake, the last one to wake replaces Instance.
        Instance = this;
    }

    public void PlayerShootSound()
    {
        audioSource.PlayOneShot(playerShootClip);
    }

    public void LaserSound()
    {
        audioSource.PlayOneShot(laserClip);
    }

    public void EnemyAttackedSound()
    {
        audioSource.PlayOneShot(enemyAttackedClip);
    }

    public void TongueSound()
    {
        audioSource.PlayOneShot(tongueClip);
    }

    public void PickGoldSound()
    {
        audioSource.PlayOneShot(pickGoldClip);
    }

    public void EatMeatSound()
    {
        audioSource.PlayOneShot(eatMeatClip);
    }

    public void FlipCardSound()
    {
        audioSource.PlayOneShot(flipCardClip);
    }
}
