/*
 * Drifts a cloud to the left at a random speed. Start places it at an integer x in [-913, 913) and
 * a y in [minY, maxY). Once x drops below -1400, init moves it to x 1200–1499 with a new speed.
 */
using UnityEngine;

public class CloudDisplacement : MonoBehaviour
{

    float speed = -0.1f;
    public int maxY;
    public int minY;

    // Use this for initialization
    void Start()
    {
        speed = -Random.Range(0.01f, 0.05f);

        int x = Random.Range(-913, 913);
        int y = Random.Range(minY, maxY);
        transform.localPosition = new Vector3(x, y, 0);

    }

    void init()
    {

        speed = -Random.Range(0.01f, 0.05f);

        int x = Random.Range(1200, 1500);
        int y = Random.Range(minY, maxY);
        transform.localPosition = new Vector3(x, y, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // Speed is negative and multiplied by frame time, so the cloud moves 0.01 to 0.05 units
        // per second to the left.
        transform.Translate(speed * Time.deltaTime, 0f, 0f);

        if (transform.localPosition.x < -1400)
        {
            init();
        }
    }


}
