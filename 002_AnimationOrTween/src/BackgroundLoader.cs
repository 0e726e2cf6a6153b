/*
 * Sets this object's SpriteRenderer sprite on Awake from a Resources path chosen by the chapter in
 * GameplaySettings.
 */
using UnityEngine;

public class BackgroundLoader : MonoBehaviour
{
    public string[] BackgroundsForChapters;

    void Awake()
    {
        SetSpriteByChapter(GameplaySettings.Chapter);
    }

    public bool SetSpriteByChapter(int chapter)
    {
        // Chapters are 1-based: with 3 paths, only chapters 1 to 3 load. Anything else returns
        // false and leaves the current sprite alone.
        if (chapter <= 0 || chapter > BackgroundsForChapters.Length)
            return false;

        var backgroundSprite = Resources.Load<Sprite>(BackgroundsForChapters[chapter - 1]);
        Debug.Log("Srpite = " + backgroundSprite);
        GetComponent<SpriteRenderer>().sprite = backgroundSprite;
        return true;
    }

    // Update is called once per frame
    void Update()
    {
    
    }
}
