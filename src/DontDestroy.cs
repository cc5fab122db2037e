/*
 * Once destroy is set, keeps this object across scene loads and destroys it when its AudioSource
 * stops. The check starts after 1 s and repeats every 0.5 s.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour
{
    public bool destroy;
    // Use this for initialization
    void Start()
    {
        InvokeRepeating("Destroythis", 1f, 0.5f);
    }
    void Destroythis()
    {
        try
        {
            if (destroy)
            {
                DontDestroyOnLoad(this.gameObject);
                if (!GetComponent<AudioSource>().isPlaying)
                {

                    // Clearing the reference lets MusicManager create a new audio object on its
                    // next play.
                    MusicManager.getInstance().prefab_audio = null;
                    Destroy(this.gameObject);
                }
            }
        }
        catch (System.Exception _exception)
        {
            Debug.LogError(_exception);
            throw;
        }
    }
}
