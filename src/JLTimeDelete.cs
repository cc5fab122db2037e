using UnityEngine;
using System.Collections;

/// <summary>
/// After time seconds either loads ScreenName or frees memory and destroys itself; one second
/// earlier, only in the destroy case, a cartoon transition is spawned so it covers the teardown.
/// </summary>
public class JLTimeDelete : MonoBehaviour {

    public string ScreenName;
    public float time = 5f;
    public bool ScreenAction = true;

	void Start () {
        StartCoroutine(StartDistroy());
        StartCoroutine(StartEffect());
	}

    IEnumerator StartDistroy() {
        yield return new WaitForSeconds(time);

        if (ScreenAction && ScreenName != string.Empty) {
            Application.LoadLevel(ScreenName);

        } else {
            //清除内存

            CleanRam.ThreadCleanRam.CleanRamAll();

            Destroy(gameObject);
        }
    }

    IEnumerator StartEffect() {
        yield return new WaitForSeconds(time-1f);
        // Mirrors the destroy branch: ScreenAction false or ScreenName empty; with time below 1
        // the delay is negative and the effect fires at once.
        if (!ScreenAction || ScreenName == string.Empty) {
            Instantiate((GameObject)Resources.Load("Transitions/SMCartoonTransition"));
        }
    }
}
