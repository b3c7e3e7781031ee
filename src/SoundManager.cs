/*
 * Plays the first clip through this object's AudioSource on a button click, only while
 * GameController.soundOn equals 1.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioClip[] clips;
    private AudioSource source;

    private Player player;
    private Car[] cars;


    void Start()
    {
        source = GetComponent<AudioSource>();
        cars = FindObjectsOfType<Car>();
        player = FindObjectOfType<Player>();
    }

    public void ButtonClick()
    {
        if (GameController.soundOn == 1)
        {
            // clips needs at least one entry; an empty array throws IndexOutOfRangeException.
            source.clip = clips[0];
            source.Play();
        }
    }
}
